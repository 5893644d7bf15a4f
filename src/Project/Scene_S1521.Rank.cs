/*
 * Shows the rank sprite with a scale animation, and plays the rank-comment voice once if one
 * exists. A tap at any point leaves for the friend-request stage.
 */
using UnityEngine;



namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
        void BeginShowRank()
		{
			m_LocalState = ELocalState.SHOWRANK;
            PlayLocalSE(GameStatus.SystemSoundID.SE_Rank_Decided);

            // パタパタタイム
			m_ParseTime = 0.0f;
		}

		void EventShowRank()
		{
			if( m_DummyToTap.IsTapped() == true ){
				// フレンド申請へ
				BeginFriendRequest();
			}
			else{
				// m_RankTime is passed by ref, so the animation's progress is kept in that field
				// between calls.
				UpdateSpriteScaleAnimation(m_RankSprite, true, ref m_RankTime, m_RankTotalTime);

                // m_PlayRankCommentVoice makes the voice start only on the first call that reaches
                // this branch.
                if ((m_RankCommentVoice != null) && (!m_PlayRankCommentVoice))
                {
                    m_RankCommentVoice.Play(null);
                    m_PlayRankCommentVoice = true;
                }
			}
		}		
    }
}
