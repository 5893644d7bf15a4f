/*
 * Runs the later result stages in order: coin count, then one scroll-and-count pair per
 * event-point view if any exist, then the trust scroll and count, then a wait for a tap that goes
 * to scene S1101. Each Begin method sets m_LocalState and zeroes the shared m_ParseTime. Each
 * Event method advances one call's worth. m_CurrentEventPointIndex selects the current event-point
 * view, and m_isSePlay limits its decided sound to once per view.
 */
using UnityEngine;



namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		void BeginCountCoin()
		{
            m_LocalState = ELocalState.COUNTCOIN;

            m_ParseTime = 0.0f;
        }

		void EventCountCoin()
		{
			// A tap skips the coin count; leaving the stage needs a tap on a call where isEnd() is
			// already true.
			if( m_DummyToTap.IsTapped() == true ){
				// スキップする
				m_CoinWork.skip();
			}
			
			if ( m_CoinWork.isEnd() == true )
			{
				// カウント終了時
				m_CoinNumber.SetNumber( (int)m_CoinWork.getLast() );
				StopCalcSound();

				if( m_DummyToTap.IsTapped() == true ){
					BeginNextIncFanPopup();
				}
			}
			else
			{
				// The number is set before update(), so the shown value trails the counter by one
				// step until the end branch shows the last value.
				m_CoinNumber.SetNumber( (int)m_CoinWork.getNow() );
				m_CoinWork.update();

				StartCalcSound();
			}
		}

        void BeginNextIncFanPopup()
        {
            if (IsNeedShowEventPoint())
            {
                // イベントポイント増加演出へ
                BeginScrollToEventPoint();
            }
            else
            {
                // 信頼度増加演出へ
                BeginScrollToTrust();
            }
        }

        /// <summary>
        /// A null list counts as no event points; otherwise views remain while the index is below
        /// Count.
        /// </summary>
        bool IsNeedShowEventPoint()
        {
            if (m_EventPointViewList == null)
            {
                return false;
            }

            return m_CurrentEventPointIndex < m_EventPointViewList.Count;
        }

        void BeginScrollToEventPoint()
        {
            m_LocalState = ELocalState.SCROLLTOEVENTPOINT;

            // スクロールタイム
            m_ParseTime = 0.0f;
        }

        void EventScrollToEventPoint()
        {
            // The first event page scrolls in from the inc-fan page; later pages scroll in from
            // the previous event-point view.
            CSprite currentOffsetBase = m_CurrentEventPointIndex == 0 ? m_IncFanOffsetBase : m_EventPointViewList[m_CurrentEventPointIndex - 1].GetOffsetBaseSprite();
            CLiveResultEventPointView nextEventPointView = m_EventPointViewList[m_CurrentEventPointIndex];

            if (ScrollBase(currentOffsetBase, nextEventPointView.GetOffsetBaseSprite()))
            {
                // イベントポイントを増やす
                BeginCountEventPoint();
            }
        }

        void BeginCountEventPoint()
        {
            m_LocalState = ELocalState.COUNTEVENTPOINT;

            m_ParseTime = 0.0f;
        }

        void EventCountEventPoint()
        {
            m_EventPointViewList[m_CurrentEventPointIndex].Update();
            // IsEndCountEventPoint needs taps: the first tap finishes an unfinished count, and a
            // tap after the count has finished moves on.
            if (IsEndCountEventPoint())
            {
                // For example, with 3 views the index goes 0→1→2; at index 2 the trust scroll
                // begins and the index stays at 2.
                if (m_CurrentEventPointIndex < m_EventPointViewList.Count - 1)
                {
                    ++m_CurrentEventPointIndex;
                    BeginScrollToEventPoint();
                }
                else
                {
                    BeginScrollToTrust();
                }

                //  SEカウント用
                m_isSePlay = false;
            }
            else
            {
                if (m_EventPointViewList[m_CurrentEventPointIndex].IsEndCount())
                {
                    // The decided sound plays once, on the first call after the view's own count
                    // ends without a tap.
                    if (!m_isSePlay)
                    {
                        m_isSePlay = true;
                        StopCalcSound();
                        PlayLocalSE(GameStatus.SystemSoundID.SE_Score_Decided);
                    }
                }
                else
                {
                    StartCalcSound();
                }
            }
        }

        bool IsEndCountEventPoint()
        {
            if (m_DummyToTap.IsTapped())
            {
                if (!m_EventPointViewList[m_CurrentEventPointIndex].IsEndCount())
                {
                    m_EventPointViewList[m_CurrentEventPointIndex].FinishCount();
                    return false;
                }

                return true;
            }
            return false;
        }

		void BeginScrollToTrust()
		{
			m_LocalState = ELocalState.SCROLLTOTRUST;

			// スクロールタイム
			m_ParseTime = 0.0f;
		}

		void EventScrollToTrust()
		{
            // The character moves left by half the view width, e.g. from (−700, 129) to (−1340,
            // 129) for a width of 1280.
            Vector2 IdolSpriteStartPos = new Vector2(-700.0f, 129.0f);
            Vector2 IdolSpriteEndPos = IdolSpriteStartPos + new Vector2(-GetViewSize().x * 0.5f, 0.0f);
            // After the event-point stages the index stays on the last view, so
            // IsNeedShowEventPoint is still true and that view scrolls out. With no list, the
            // inc-fan page scrolls out.
            CSprite currentOffsetBase = IsNeedShowEventPoint() ? m_EventPointViewList[m_CurrentEventPointIndex].GetOffsetBaseSprite() : m_IncFanOffsetBase;

            if (ScrollBase(currentOffsetBase, m_TrustOffsetBase))
			{
				// Character座標調整
				m_Character.SetPos( IdolSpriteEndPos );

				// 信頼度カウント表示へ
				BeginCountTrust();
			}
			else
			{
				// ScrollBase has already advanced m_ParseTime on this call, and Vector2.Lerp
				// clamps the fraction to 0–1.
				m_Character.SetPos( Vector2.Lerp(
					IdolSpriteStartPos,
					IdolSpriteEndPos,
					m_ParseTime / 1.0f
				) );
			}
		}

		void BeginCountTrust()
		{
			m_LocalState = ELocalState.COUNTTRUST;
			
			// 信頼度カウント時間
			m_ParseTime = 0.0f;
		}

		void EventCountTrust()
		{
			// Every card view is updated on every call, including views that have already
			// finished.
			foreach( CLiveResultCardParamView cardparam in m_CardParamViewList ){
				cardparam.Update();
			}

			if( IsEndCountTrustAnimation() == true ){
				// 信頼度完全終了
				StopCalcSound();

				bool isMaxTrust = false;
				// The trust-max sound is played if at least one card reached max trust; otherwise
				// the score-decided sound is played.
				foreach( CLiveResultCardParamView cardparam in m_CardParamViewList ){
					if( cardparam.IsMaxTrust() == true ){
						isMaxTrust = true;
						break;
					}
				}

				if( isMaxTrust == true ){
					PlayLocalSE(GameStatus.SystemSoundID.SE_Trust_Max);
				}else{
					PlayLocalSE(GameStatus.SystemSoundID.SE_Score_Decided);
				}
				
				// 経験値取得後の反応待ちへ
				BeginKeyWaitAfterExp();
			}else{
				StartCalcSound();
			}
		}

		bool IsEndCountTrustAnimation()
		{
			// True only when every card view has ended its animation; an empty list counts as
			// ended.
			foreach( CLiveResultCardParamView cardparam in m_CardParamViewList ){
				if( cardparam.IsEndAnimation() == false ){
					return false;
				}
			}
			
			return true;
		}

		void BeginKeyWaitAfterExp()
		{
			m_LocalState = ELocalState.KEYWAITAFTEREXP;

			m_ParseTime = 0.0f;
		}

		void EventKeyWaitAfterExp()
		{
			if( m_DummyToTap.IsTapped() == true ){
				// ホームに戻る
				m_GameSceneManager.BeginTransition( new Scene.S1101( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
			}
		}
    }
}
