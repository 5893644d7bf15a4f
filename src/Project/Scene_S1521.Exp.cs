/*
 * Runs the experience count, the level-up effect and the info popup stages of the S1521 result
 * sequence. Each stage has a Begin method that sets m_LocalState and resets m_ParseTime, and an
 * Event method that advances it once per call. EventCountExp steps m_Exp and then either starts
 * the level-up effect, when the start and last levels differ, or calls EventPrePopupKeyWait.
 * EventLevelUp fades in, holds, fades out and then calls EventPrePopupKeyWait, which builds the
 * popup text. If that text is empty, control goes straight to the coin count; otherwise it waits
 * for OK first.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		void BeginCountExp()
		{
			m_LocalState = ELocalState.COUNTEXP;
			
			PlayLocalSE(GameStatus.SystemSoundID.SE_Ex_Point);
			// The level-up sound is started and paused at once, so that later a paused check can
			// Resume it rather than start it from the beginning.
			SystemSound se = GetSE(GameStatus.SystemSoundID.SE_Lv_Up);
			se.Play();
			se.Pause();
			
			// m_ParseTime is shared by every stage, so each Begin method zeroes it before its
			// stage reads it.
			m_ParseTime = 0.0f;
		}

		void EventCountExp()
		{
			// A tap only calls skip(); the update() call below is what reports that the count has
			// finished.
			if( m_DummyToTap.IsTapped() == true ){
				// スキップする
				m_Exp.skip();
			}

			// update() returns true once the count is complete; on that call the final values are
			// shown instead of the in-progress ones.
			if( m_Exp.update() == true ){
				//Lv表示
				m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateLevel();
				m_LevelNumber.SetNumber( m_Exp.getLast().m_level );

				// EXPゲージ表示
				m_EXPGauge.Update( m_Exp.getLast().m_exp, m_Exp.getLast().m_nextExp, m_Exp.getLast().isLimit );

				StopCalcSound();
				
				// The start and last levels are compared, so a single call that crosses several
				// levels still shows the level-up effect only once.
				if( m_Exp.getStart().m_level != m_Exp.getLast().m_level )
				{
					// レベルアップ演出に移行
					BeginLevelUp();
				}
				else
				{
					// 情報ポップアップを作成して終了へ
					EventPrePopupKeyWait();
				}
			}
			else
			{
				// Fill ratio of the current level; if nextExp is 0 the division is skipped and the
				// ratio stays 0, e.g. exp 0 of 100 also gives 0.
				float ExpGaugeWork = 0.0f;
				if( m_Exp.getNow().m_nextExp != 0 ){
					ExpGaugeWork = (float)m_Exp.getNow().m_exp / (float)m_Exp.getNow().m_nextExp;
				}
				
				//Lv表示
			    m_LevelNumber.SetNumber( m_Exp.getNow().m_level );

				//EXPゲージ表示
				m_EXPGauge.Update( m_Exp.getNow().m_exp, m_Exp.getNow().m_nextExp, m_Exp.getNow().isLimit );
				
				// A ratio of exactly 0 means the gauge is at empty, for example right after
				// rolling into a new level, or that nextExp is 0. The point sound is restarted
				// only if it is not playing. The level-up sound is resumed if it is paused, or
				// restarted if it has ended.
				if ( ExpGaugeWork == 0.0f )
				{
					SystemSound exp_se = GetSE(GameStatus.SystemSoundID.SE_Ex_Point);
					if( exp_se.IsPlayEnd() == true ){
						// 再生前or再生後（通常ここ）
						exp_se.Play();
					}

					SystemSound lvup_se = GetSE(GameStatus.SystemSoundID.SE_Lv_Up);
					if( lvup_se.IsPaused() == true ){
						// ポーズ中
						lvup_se.Resume();
					}else if( lvup_se.IsPlayEnd() == true ){
						// 再生前or再生後
						lvup_se.Play();
					}
				}
				
				// While counting, the looping count sound is requested on every call;
				// StopCalcSound above ends it when the count finishes.
				StartCalcSound();
			}
		}
		
		void BeginLevelUp()
		{
			m_LocalState = ELocalState.LEVELUP;

			// Both sprites are shown at alpha 0 so the first EventLevelUp call fades them in from
			// invisible.
			m_ResultBase.SetShow(true);
			m_LevelUpSprite.SetShow(true);
			
			m_ResultBase.SetAlpha(0.0f);
			m_LevelUpSprite.SetAlpha(0.0f);

			// プロデューサーレベルアップボイス再生
			GameStatus.BaseSystemSound sound = GameData.inst.m_systemSoundList.getScene(GameData.inst.m_userCommon.m_mainCard.getIdolID(), GameStatus.SystemSoundType.ProducerLvUp);
			// A voice for the main card's idol is played only when the sound list has an entry for
			// it; otherwise the effect runs silently.
			if (sound != null)
			{
				m_levelUpVoice = sound.createPlayer(false, false);
				m_levelUpVoice.Play();
			}

			m_ParseTime = 0.0f;
		}
		
		void EventLevelUp()
		{
			// Timeline in seconds of m_ParseTime: 0–1 fade in, 1–2 full alpha, 2–3 fade out, then
			// the popup.
			const float LevelUpAnimationTime = 1.0f;// アニメーション時間.
			const float LevelUpViewTime = 1;// 表示時間.

			// 演出開始フェードイン
			if( m_ParseTime < LevelUpAnimationTime )
			{
				// Setting the time to 1.0 ends the fade-in; the shared increment at the bottom
				// then places the next call in the hold branch.
				if( m_DummyToTap.IsTapped() == true ){
					// 演出早送り
					m_ParseTime = 1.0f;
				}

				float Rate = m_ParseTime / LevelUpAnimationTime;
				m_ResultBase.SetAlpha(Rate);
				m_LevelUpSprite.SetAlpha(Rate);
			}
			else if( m_ParseTime < LevelUpAnimationTime + LevelUpViewTime )
			{
				// Jumping to 1 + 1×2 = 3 seconds means the next call computes a Rate of at least 1
				// and finishes at once.
				if( m_DummyToTap.IsTapped() == true ){
					// 演出早送り
					m_ParseTime = LevelUpAnimationTime + LevelUpViewTime * 2.0f;
				}

				m_ResultBase.SetAlpha(1.0f);
				m_LevelUpSprite.SetAlpha(1.0f);
			}
			else
			{
				const float LevelUpClearAnimationTime = LevelUpAnimationTime;// アニメーション時間.
				
				if( m_DummyToTap.IsTapped() == true ){
					// 演出早送り
					m_ParseTime = LevelUpAnimationTime + LevelUpViewTime + LevelUpClearAnimationTime;
				}

				// For example, m_ParseTime 2.25 gives Rate (2.25 − 2) / 1 = 0.25, so alpha is
				// 0.75.
				float Rate = (m_ParseTime - (LevelUpAnimationTime + LevelUpViewTime)) / LevelUpClearAnimationTime;
				if ( Rate >= 1.0f )
				{
					m_ResultBase.SetShow(false);
					m_LevelUpSprite.SetShow(false);
					
					// 情報ポップアップを作成して終了へ
					EventPrePopupKeyWait();
					// The return skips the time increment, because the stage has handed over
					// control.
					return;
				}
				else
				{
					m_ResultBase.SetAlpha(1.0f - Rate);
					m_LevelUpSprite.SetAlpha(1.0f - Rate);
				}
			}

			m_ParseTime += Time.deltaTime;
		}

		void BeginPrePopupKeyWait()
		{
			m_LocalState = ELocalState.PREPOPUPKEYWAIT;

			m_ParseTime = 0.0f;
		}

		void EventPrePopupKeyWait()
		{
            // Goes straight to building the popup without entering PREPOPUPKEYWAIT.
            BeginUpdateInfoPopupWindow();
		}

	    void BeginUpdateInfoPopupWindow()
		{
            // The popup body is built from up to four parts in a fixed order: level and LP change,
            // new music log, new story log, reward text.
            string ContentsText = string.Empty;

            string OKButtonText = "確認";

            if (m_Exp.getStart().m_level != m_Exp.getLast().m_level)
            {
                OKButtonText = "ＬＶが上がりました！";
                ContentsText += string.Format("<center>Ｐ.ＬＶ {0} → {1}<br>ＬＰ {2} → {3}<br></center>",
                    m_Exp.getStart().m_level, m_Exp.getLast().m_level, m_LP.getStart(), m_LP.getLast());
            }

            // Each getAndClear call empties its log, so the text is consumed here whether or not
            // the popup ends up shown.
            string newMusicText = GameData.inst.m_userMusicList.getAndClearNewMusicLog();
            if (newMusicText != null)
            {
                ContentsText += newMusicText;
            }

            string newStoryText = GameData.inst.m_userStoryList.getAndClearNewStoryLog();
            if (newStoryText != null)
            {
                ContentsText += newStoryText;
            }

            string rewardText = GameData.inst.getRemunerationItemsTextAndClear();
            if (rewardText != null)
            {
                ContentsText += rewardText;
            }

            // 表示内容が無ければコインカウントへ
            if (string.IsNullOrEmpty(ContentsText))
            {
                // Nothing to report, so the popup is skipped and the coin count begins on the same
                // call.
                BeginCountCoin();
                return;
            }

            // ポップアップへ
            m_LocalState = ELocalState.UPDATEINFOPOPUP;
            m_PopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SCENEPOPUP, OKButtonText, ContentsText, GetGameObjectFactory(), CPopupMode.OK, "OK", string.Empty, true, 0);
            // Main-scene and UI-set colliders are turned off so that only the popup takes input;
            // EventUpdateInfoPopupWindow turns them back on.
            ColliderControlMain(false);
            m_GameSceneManager.ColliderControlUISet(false);
            m_PopupWindow.ColliderControl(true);

            // ポップアップタイムクリア
            m_ParseTime = 0.0f;

            // Runs only when the popup is actually shown.
            NativeLoader.CancelLPRecoveryNotification();
		}

        void EventUpdateInfoPopupWindow()
        {
            // The popup is fed the manager's input each call and is polled for an OK tap.
            m_PopupWindow.Update(m_GameSceneManager.GetInputState());
            if (m_PopupWindow.IsTappedOKButton())
            {
                // The order matters: colliders are restored before the popup is disposed and
                // nulled, and then the coin count starts.
                PlayTapSE();
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
                m_PopupWindow.Dispose();
                m_PopupWindow = null;
                BeginCountCoin();
            }
        }
    }
}
