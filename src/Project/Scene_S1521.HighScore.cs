/*
 * Counts the high-score number toward its final value on each call. When the count ends, it shows
 * the exact last value, swaps the count sound for the score-decided sound and moves to the rank
 * display.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		void EventCountHighScore()
		{
			if( m_DummyToTap.IsTapped() == true ){
				// 演出早送り
				m_ParseTime = 1.0f;
			}

			m_HighScoreWork.update();
			
			// The value is cast to int for display, so fractional progress is truncated.
			m_HighScoreNumber.SetNumber( (int)m_HighScoreWork.getNow() );

			if ( m_HighScoreWork.isEnd() == true )
			{
				// ハイスコアカウント終了時
				m_HighScoreNumber.SetNumber( (int)m_HighScoreWork.getLast() );
				StopCalcSound();
				PlayLocalSE(GameStatus.SystemSoundID.SE_Score_Decided);

				// ランク表示へ
				BeginShowRank();
			}
			else
			{
				StartCalcSound();
			}
		}
    }
}
