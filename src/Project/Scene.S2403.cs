/*
 * Drives the S2403 exchange shop's purchase flow each frame. Event checks, in priority order, a
 * running save, the header back button, the confirmation window, the result window and then the
 * scrolling item window, so only the topmost open layer reacts. A buy tap stores the item in
 * m_SelectedShopItem and opens the confirmation window, and YES hands that item to BeginSave.
 * UpdateSaveStatus polls the save popup until it succeeds, is cancelled or asks for a reboot. On
 * success, OpenResultWindow reads the save result, disposes the popup and shows a single-button
 * window that returns to S2401.
 */
using UnityEngine.Purchasing;
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public partial class S2403 : CGameScene
		{
			//-------------------------------------------------------------
			// Game Main.
			//-------------------------------------------------------------

			void Event() {

				// 保存処理を実行中.
				if (m_SaveStatusAndErrorPopup != null) {
					// While a save popup exists it takes all input; nothing below runs until
					// UpdateSaveStatus disposes it and sets the field back to null.
					UpdateSaveStatus();
					return;
				}

				// HEADERの戻るボタンを入力した.
				if (m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton()) {
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					m_GameSceneManager.BeginTransition( new S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
				}

				// 【購入する】確認ウィンドウが開いている.
				if (m_ConfirmWindow != null) {
					UpdateConfirmWindow();
					return;
				}

				// 結果ウィンドウが開いている.
				if (m_ResultWindow != null) {
					// YESボタンが選択された.
					if (m_ResultWindow.IsTappedYesButton()) {
						PlayTapSE();
						m_GameSceneManager.BeginTransition( new S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
					}
					return;
				}

				// This is reached only when no popup, confirmation or result window is open, so
				// the scrolling window sees input only while it is the top layer.
				m_Window.CheckInput(m_GameSceneManager.GetInputState());

				// 【購入する】ボタンが選択された. → 確認表示へ.
				GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem selectedShopItem = null;
				// IsTappedBuyButton fills selectedShopItem through ref, and the item is passed on
				// only when the call returns true.
				if (m_Window.IsTappedBuyButton(ref selectedShopItem)) {
					PlayTapSE();
					OpenConfirmWindow(selectedShopItem);
					return;
				}

				return;
			}

			void OpenConfirmWindow(GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem shopItem) {
				// 開いている可能性もあるので閉じておく.
				CloseConfirmWindow();

				// ウィンドウの操作を許可しないようにしておく.
				m_Window.ActiveControl(false);
				// Both input and colliders of the item list are switched off so taps cannot reach
				// it behind the confirmation window; the NO branch of UpdateConfirmWindow switches
				// them back on.
				m_Window.ColliderControl(false);

				string iconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small );

				//　交換元.
				string message = shopItem.m_priceItem.m_itemNum.ToString() + "を消費して、" + shopItem.m_getItem.getName(GameStatus.ItemNameType.NumSet_Type2) + "を購入しますか？\n";
				message += shopItem.m_getItem.getShopHelp();

				// The information line shows the item's lastTime, formatted with TimeUtil's
				// SetYMDHM date type and followed by a suffix.
				string getItemInformation = TimeUtil.GetStringTime(shopItem.lastTime, TimeUtil.DateType.SetYMDHM) + " 頃";

				m_ConfirmWindow = new CShopPopupWindow(
					iconName, iconName, message, "shop_text_fintime", new Vector2(558.0f, 393.0f), false,
					getItemInformation, string.Empty,
					"shop_btn_no", "shop_btn_yes", 0,
					m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				m_ConfirmWindow.ColliderControl(true);

				// The item is kept here so UpdateConfirmWindow can pass the same item to BeginSave
				// after this window has been disposed.
				m_SelectedShopItem = shopItem;
				return;
			}

			void UpdateConfirmWindow() {
				// NO が選択された.
				if (m_ConfirmWindow.IsTappedNoButton()) {
					// 音.
					PlaySE(GameStatus.SystemSoundID.SE_Back);

					// ウィンドウを閉じて、スクロールウィンドウの操作を再開する.
					CloseConfirmWindow();
					m_Window.ActiveControl(true);
					ColliderControlMain(true);
					return;
				}

				// YES が選択された.
				if (m_ConfirmWindow.IsTappedYesButton()) {
					// 音.
					PlayTapSE();

					// ウィンドウを閉じて、Collider を許可しておく.
					CloseConfirmWindow();
					// Colliders come back on here, but BeginSave switches them off again right
					// away; the list's input stays off, because only the NO and CANCEL paths call
					// ActiveControl(true).
					ColliderControlMain(true);

					// セーブへ.
					BeginSave(m_SelectedShopItem);
					return;
				}
			}

			void CloseConfirmWindow() {
				if (m_ConfirmWindow != null) {
					m_ConfirmWindow.Dispose( m_SpriteObserver );
					m_ConfirmWindow = null;
				}
			}

			void OpenResultWindow() {
				// 開いている可能性もあるので閉じておく.
				CloseResultWindow();

				// 結果.
				SaveStatus_Shop.Result saveStatusResult = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult();

				string iconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small );

				string message = saveStatusResult.textMessage;

				string getItemInformation = saveStatusResult.boostMessage;

				// 保存エラーポップアップを閉じる.
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup = null;

				// No title icon and no NO button name are given, so YES, handled in Event, is the
				// only way out of this window.
				m_ResultWindow = new CShopPopupWindow(
					string.Empty, iconName, message, "shop_text_fintime", new Vector2(558.0f, 393.0f), false,
					getItemInformation, string.Empty,
					string.Empty, "shop_btn_yes", 0,
					m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				m_ResultWindow.ColliderControl(true);
				m_Window.ColliderControl(false);
				return;
			}

			void CloseResultWindow() {
				if (m_ResultWindow != null) {
					m_ResultWindow.Dispose( m_SpriteObserver );
					m_ResultWindow = null;
				}
			}

			//-------------------------------------------------------------
			// Save.
			//-------------------------------------------------------------
			
			void BeginSave(GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem shopItem) {
				// SetupInitExchangeItem prepares the save for this item and Start launches it; the
				// popup then reports progress through Update on every frame.
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup< SaveStatus_Shop >(
					SaveStatus_Shop.SetupInitExchangeItem(shopItem).Start() as SaveStatus_Shop,
					GetGameObjectFactory() );

				// 周辺の Collider Off.
				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
				return;
			}

			void UpdateSaveStatus() {
				switch (m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState())) {
				case ESaveStatusAndErrorPopupStatus.UPDATING:
					// 更新中.
					return;
				case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
					// 保存Ｏｋ.
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					// リザルトウィンドウの表示.
					OpenResultWindow();
					break;
				case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
					// ポップアップ表示開始
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					// An error popup is starting, so everything else becomes untappable and only
					// the popup's collider stays on.
					m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					// ポップアップ表示中.
					return;
				case ESaveStatusAndErrorPopupStatus.CANCEL:
					// ポップアップ表示終了.ウィンドウを戻す.
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// The list regains the input that OpenConfirmWindow removed, and because the
					// popup field is null again, Event resumes normal handling on the next frame.
					m_Window.ActiveControl(true);
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:
					// 環境設定へ
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// On REBOOT the popup is disposed and the scene fades to S1011 instead of
					// returning to the shop.
					m_GameSceneManager.BeginTransition( new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN );
					break;
				}
				return;
			}
		}
	}
}
