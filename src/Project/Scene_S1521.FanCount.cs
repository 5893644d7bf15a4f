/*
 * Counts the fan number up from m_CurrentFanWork toward its last value, or jumps there on a tap.
 * On the call where the count is finished or skipped, it plays the score-decided sound once, shows
 * the added-fan figure with its plus sign and parentheses, stops the count sound and starts the
 * experience count.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		void BeginCountIncFan()
		{
			m_LocalState = ELocalState.COUNTINCFAN;
			// Reset so the score-decided sound below can fire once per entry into this stage.
			m_ScoreDecidedSEPlayCount = 0;
			m_ParseTime = 0.0f;
		}

		void EventCountIncFan()
		{
			// An already finished count is treated like a skip tap, so the stage ends on the next
			// call even without input.
			bool isSkipTap = m_CurrentFanWork.getNow() >= m_CurrentFanWork.getLast();
			if( m_DummyToTap.IsTapped() == true ){
				// スキップする
				m_CurrentFanWork.skip();
				isSkipTap = true;
			}
			
			// PlayTypeCount is 0 while counting and 1 once finished or skipped; comparing it with
			// m_ScoreDecidedSEPlayCount limits the sound to one play.
			int PlayTypeCount = 0;
			if( isSkipTap == true ){
				++PlayTypeCount;
			}

			// スキップしない場合
			if( PlayTypeCount == 0 ){
				m_CurrentFanWork.update();
			}

			m_CurrentFanNumber.SetNumber( (int)m_CurrentFanWork.getNow() );

			if( PlayTypeCount > m_ScoreDecidedSEPlayCount ){
				m_ScoreDecidedSEPlayCount = PlayTypeCount;
				PlayLocalSE(GameStatus.SystemSoundID.SE_Score_Decided);
			}

			if( PlayTypeCount >= 1 ){
				// The final value overwrites the number set just above, so a skip shows the target
				// at once.
				m_CurrentFanNumber.SetNumber( (int)m_CurrentFanWork.getLast() );

				// 加算ファン数表示
				m_AddFanNumber.SetShow(true);
				// +表示
				m_PlusMark.SetShow(true);
				// 左括弧表示
				m_LeftParenthesis.SetShow(true);
				// 右括弧表示
				m_RightParenthesis.SetShow(true);
				
				StopCalcSound();

				// EXPカウント
				BeginCountExp();
			}
			else{
				StartCalcSound();
			}
		}
    }
}
