/*
 * Runs the purchase flow for raising the memory holding limit. OpenConfirmWindow shows either an
 * "already at maximum" notice or a price confirmation built from the system price list. In
 * UpdateConfirmWindow, No returns to S2401, and Yes calls BeginSave, which starts a shop save and
 * turns off the colliders on the screen and the home UI set. UpdateSaveStatus then follows the
 * save popup's status until success opens a result window, cancel restores input, or a reboot
 * status moves to S1011 with a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using GameStatus;

namespace Project
{
public partial class Scene : MonoBehaviour {
    // Scene.S2406
    //   メモリー所持上限UPUI付きホームシーン
    public partial class S2406 : CGameScene {
        /// <summary>
        /// Closes any existing confirm window first, so only one is ever open. At the maximum, the
        /// window has only a message and a single OK image, with no icon, values or No button.
        /// </summary>
        private void OpenConfirmWindow()
        {
            CloseConfirmWindow();

            if (IsMemoryMax() == true)
            {
                m_ConfirmWindow = new CShopPopupWindow(
                    string.Empty,
                    string.Empty,
                    "メモリー所持上限はこれ以上拡張できません。",
                    "",
                    new Vector2(498.0f, 393.0f),
                    false,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    "common_btn_ok",
                    0,
                    m_BasePos,
                    m_BaseZ,
                    m_SpriteObserver,
                    GetGameObjectFactory()
                );
            }
            else
            {
                // Price data for the memory limit increase. m_price, m_value, m_nowValue and
                // m_resultValue fill the message and the before and after fields.
                BaseSystemPriceList.BaseSystemPrice systemPrice = GameData.inst.m_baseSystemPriceList.GetSystemPrice(BaseSystemPriceList.SystemPriceID.Memory_LimitUp);

                string iconName                  = GameData.inst.m_baseItemList.getItemIconName(ItemIDType.MoneyPiece, ItemIconType.Small);
                // Example: a price of 100 and a value of 5 produce a question asking whether to
                // spend 100 to raise the memory count by 5.
                string message                   = systemPrice.m_price.ToString() + "を消費して、メモリー所持数を" + systemPrice.m_value.ToString() + "増やしますか？";
                // Left field shows the current limit, right field the limit after purchase.
                string field1Left                = systemPrice.m_nowValue.ToString();
                string field1Right               = systemPrice.m_resultValue.ToString();

                m_ConfirmWindow = new CShopPopupWindow(
                    iconName,
                    string.Empty,
                    message,
                    "shop_text_shojisu",
                    new Vector2(498.0f, 393.0f),
                    false,
                    field1Left,
                    field1Right,
                    "shop_btn_no",
                    "shop_btn_yes",
                    0,
                    m_BasePos,
                    m_BaseZ,
                    m_SpriteObserver,
                    GetGameObjectFactory()
                );
            }
        }

        /// <summary>
        /// Both buttons are checked on each call. No always returns to S2401. In the maximum case
        /// the OK image occupies the Yes slot, so the second branch handles it.
        /// </summary>
        private void UpdateConfirmWindow()
        {
            if (m_ConfirmWindow.IsTappedNoButton() == true)
            {
                PlaySE(SystemSoundID.SE_Back);
                m_GameSceneManager.BeginTransition(new S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
            }

            if (m_ConfirmWindow.IsTappedYesButton() == true)
            {
                PlayTapSE();

                // Checked again at tap time. If the limit is already at maximum, no save is made
                // and the scene goes back to S2401.
                if (IsMemoryMax() == false)
                {
                    BeginSave();
                }
                else
                {
                    m_GameSceneManager.BeginTransition(new S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }
            }
        }

		/// <summary>
		/// Disposes through the observer and nulls the field, so calling it when nothing is open
		/// does nothing.
		/// </summary>
		private void CloseConfirmWindow()
		{
			if (m_ConfirmWindow != null) {
				m_ConfirmWindow.Dispose(m_SpriteObserver);
				m_ConfirmWindow = null;
			}
		}

        /// <summary>
        /// Reads the result from the running save status, so it must be called before that status
        /// is disposed; UpdateSaveStatus follows this order. The fields show the count before and
        /// after the purchase.
        /// </summary>
        private void OpenResultWindow()
        {
            CloseResultWindow();
            SaveStatus_Shop.Result result = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult();
            string message               = result.textMessage;
            string field1Left             = result.BuyFirstValue.ToString();
            string field1Right            = result.BuyNowValue.ToString();

            m_ResultWindow = new CShopPopupWindow(
                string.Empty,
                string.Empty,
                message,
                "shop_text_shojisu",
                new Vector2(498.0f, 393.0f),
                false,
                field1Left,
                field1Right,
                string.Empty,
                "shop_btn_yes",
                0,
                m_BasePos,
                m_BaseZ,
                m_SpriteObserver,
                GetGameObjectFactory()
            );
            // Only the result window is made tappable here.
            m_ResultWindow.ColliderControl(true);
        }

		private void CloseResultWindow()
		{
			if (m_ResultWindow != null) {
                m_ResultWindow.Dispose(m_SpriteObserver);
                m_ResultWindow = null;
			}
		}

		/// <summary>
		/// Start() is called inside the constructor argument, so the request is already running
		/// when the popup wrapper is created. The screen and home UI colliders are then turned off
		/// until a final status arrives.
		/// </summary>
		private void BeginSave()
		{
            m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_Shop>(SaveStatus_Shop.SetupInitBuyCardPocket(ShopInfo.getMemoryPocket()).Start() as SaveStatus_Shop, GetGameObjectFactory());

            ColliderControlMain(false);
            m_GameSceneManager.ColliderControlUISet(false);
        }

		/// <summary>
		/// UPDATING and DOPOPUP leave everything as it is. Each final status disposes the wrapper
		/// and nulls it exactly once.
		/// </summary>
		private void UpdateSaveStatus()
		{
            switch (m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState()))
            {
				case ESaveStatusAndErrorPopupStatus.UPDATING:
					break;
                case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                    // On success the confirm window closes, input comes back, the result window
                    // opens, and only then is the save status released.
                    CloseConfirmWindow();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    OpenResultWindow();
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                    break;
				// An error popup is opening, so the screen is locked and only the popup takes
				// taps.
				case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
					ColliderControlMain(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                    m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					break;
                case ESaveStatusAndErrorPopupStatus.CANCEL:
                    // Cancel drops the save and restores input; the confirm window stays open for
                    // another try.
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// Reboot leaves this scene for S1011 with a fade instead of a slide.
					m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
					break;
			}
		}
    }
}
}
