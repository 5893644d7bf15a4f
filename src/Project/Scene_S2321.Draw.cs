/*
 * Drives the save-result popup and the gacha animation for the card gacha scene. UpdateSaveStatus
 * polls the save popup each call and, on success, passes the returned card list into a new S2321,
 * so the result is shown by a fresh scene instance. When the popup asks for input, the popup alone
 * receives it. PlayGachaAnimation builds the animation at most once. EventGachaAnimation starts
 * the animation when loading ends, then fades m_FadeIn out over half a second before disposing the
 * animation and giving input back to the scene.
 */
using UnityEngine;

namespace Project
{
    public partial class Scene
    {
        /// <summary>
        /// ショップ_カードガチャシーン.
        /// </summary>
        public partial class S2321 : CGameScene
        {
            private void UpdateSaveStatus()
            {
                // The popup is polled with the current input on every call, and the switch reacts
                // to the state it returns.
                var Status = m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState());
                switch (Status)
                {
                    case ESaveStatusAndErrorPopupStatus.UPDATING:
                        {
                            return;
                        }
                    case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                        {
                            // The card list must be read before CloseSaveStatus, because that call
                            // disposes the popup and nulls the field that holds the save status.
                            var result   = m_SaveStatusAndErrorPopup.GetSaveStatus().getCardList();
                            CloseSaveStatus();
                            m_GameSceneManager.BeginTransition(new S2321(m_GameSceneManager,result,m_GachaType,m_Gacha1), ESceneTransitionType.FADEOUTIN);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                        {
                            // The scene and the shared UI are locked first, and then only the
                            // popup's colliders are enabled, so the popup alone takes taps.
                            ColliderControlMain(false);
                            m_GameSceneManager.ColliderControlUISet(false);
                            m_SaveStatusAndErrorPopup.ColliderControl(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.CANCEL:
                        {
                            m_SaveStatusAndErrorPopup.Dispose();
                            m_SaveStatusAndErrorPopup = null;
                            ColliderControlMain(true);
                            m_GameSceneManager.ColliderControlUISet(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.REBOOT:
                        {
                            m_SaveStatusAndErrorPopup.Dispose();
                            m_SaveStatusAndErrorPopup = null;
                            m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                            break;
                        }
                }
            }

            private void CloseSaveStatus()
            {
                if (m_SaveStatusAndErrorPopup == null) return;
                m_SaveStatusAndErrorPopup.Dispose();
                m_SaveStatusAndErrorPopup = null;
            }

            private void PlayGachaAnimation(GameStatus.CardInfo[] cards)
            {
                // Returns early while an animation exists, so repeated calls never build a second
                // one.
                if (m_gachaAnimation != null) return;
                m_gachaAnimation = new GachaAnimation(cards, (GameStatus.BaseGachaTypeList.Type)m_GachaType.m_info.gacha_type, GetGameObjectFactory());
            }

            /// <summary>
            /// ガチャアニメーション監視処理.
            /// </summary>
            private void EventGachaAnimation()
            {
                // This check runs on every call; once loading has finished, the loading mask is
                // hidden and Start is called.
                if (!m_gachaAnimation.IsLoading())
                {
                    LoadingMask.SetNowLoading(false, true, true);
                    m_gachaAnimation.Start();
                }

                if (m_gachaAnimation.IsEndAnimation())
                {
                    //ポップアップ表示
                    SetShowPopup(true);
                    //フェードイン
                    float time = 0.5f;
                    // Example: with 0.25 s accumulated, fadeInAlpha is 0.5 and the overlay alpha
                    // is 0.5. At 0.5 s or more the value clamps to 1, the overlay alpha reaches 0,
                    // and the branch below ends the animation.
                    float fadeInAlpha = Mathf.Min(m_FadeInParseTime / time, 1.0f);
                    m_FadeIn.SetAlpha(1 - fadeInAlpha);
                    if (fadeInAlpha >= 1.0f)
                    {
                        m_gachaAnimation.Dispose();
                        m_gachaAnimation = null;
                        ColliderControlMain(true);
                        m_GameSceneManager.ColliderControlUISet(true);
                    }
                    else
                    {
                        // Time is added after the alpha is computed, so the fade completes on the
                        // frame after the accumulated time first reaches 0.5 s.
                        m_FadeInParseTime += Time.deltaTime;
                    }
                }
            }

            private void SetShowPopup(bool Show)
            {
                m_ResultView.SetShow(Show);
            }
        }
    }
}
