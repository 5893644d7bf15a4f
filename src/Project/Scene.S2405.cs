/*
 * Runs the scene that refills LP in exchange for currency. Initialize opens a single window right
 * away: an OK-only notice when LP has already reached its maximum, or otherwise a YES/NO
 * confirmation showing the current and resulting values against that maximum. YES starts a save
 * through SaveStatus_Shop.SetupInitBuyLP. On success, the confirmation closes and a result window
 * shows before and after counts from the save result. Its YES button returns to S2401, as do NO,
 * OK and the header back button. Event gives input to the save popup first, then the confirmation,
 * then the result window.
 */
using UnityEngine.Purchasing;
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public class S2405 : CGameScene
		{
			/// <summary>
			/// Holds either the LP-full notice or the purchase confirmation; OpenConfirmWindow
			/// decides which.
			/// </summary>
			CShopPopupWindow		m_ConfirmWindow;
			CShopPopupWindow		m_ResultWindow;

			/// <summary>
			/// Set by BeginSave and cleared on success, cancel or reboot; while it is set, Event
			/// sends all input to it.
			/// </summary>
			CSaveStatusAndErrorPopup<SaveStatus_Shop>	m_SaveStatusAndErrorPopup;

			//-------------------------------------------------------------
			// Scene Setup.
			//-------------------------------------------------------------

			public S2405(CGameSceneManager GameSceneManager) : base(GameSceneManager, null, null) {
				m_ConfirmWindow = null;
				m_ResultWindow = null;

				m_SaveStatusAndErrorPopup = null;

				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

				// UI.
				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
				m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
				m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
				return;
			}

			public override void onActiveControl(bool InputActive) {
				// Only the two shop windows receive the active state here; the save popup is not
				// included.
				if (m_ConfirmWindow != null) { m_ConfirmWindow.ActiveControl(m_Active); }
				if (m_ResultWindow != null) { m_ResultWindow.ActiveControl(m_Active); }

				return;
			}

			public override void onColliderControl(bool InputCollider) {
				ColliderControlMain(m_Collider);
				return;
			}

			/// <summary>
			/// The save popup's collider is switched together with both windows.
			/// </summary>
			private void ColliderControlMain(bool Collider) {
				if (m_SaveStatusAndErrorPopup != null) { m_SaveStatusAndErrorPopup.ColliderControl(Collider); }

				if (m_ConfirmWindow != null) { m_ConfirmWindow.ColliderControl(Collider); }
				if (m_ResultWindow != null) { m_ResultWindow.ColliderControl(Collider); }
				return;
			}

			public override void Dispose() {

				// 保存エラーポップアップを閉じる.
				if (m_SaveStatusAndErrorPopup != null) {
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
				}

				// 結果ウィンドウを閉じる.
				if (m_ResultWindow != null) {
					m_ResultWindow.Dispose( m_SpriteObserver );
					m_ResultWindow = null;
				}

				// 最終確認ウィンドウを閉じる.
				if (m_ConfirmWindow != null) {
					m_ConfirmWindow.Dispose( m_SpriteObserver );
					m_ConfirmWindow = null;
				}
				return;
			}

			public override void Initialize() {

				// The confirmation opens during Initialize, so this scene has no list and starts
				// directly on the dialog.
				PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

				// ウィンドウの初期化状態を作る.
				OpenConfirmWindow();

				// 描画に必要な情報を渡す.
				m_SpriteObserver.SetBase( m_BasePos, m_BaseZ );

				// Header.
				m_GameSceneManager.SetNextTitleText( GameStatus.TextID.Shop );
				m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.ShopLPHelp );
				return;
			}

			public override void Update() {
				// 操作受付中.
				if (m_Active && m_Collider) { Event(); }	// イベント.
				return;
			}

			public override void UpdatePos() {
				base.UpdatePos();
				// Only the confirmation window follows position updates.
				if (m_ConfirmWindow != null) { m_ConfirmWindow.UpdatePos(); }
				return;
			}

			//-------------------------------------------------------------
			// Game Main.
			//-------------------------------------------------------------

			void Event() {

				// 保存処理を実行中.
				if (m_SaveStatusAndErrorPopup != null) {
					UpdateSaveStatus();
					return;
				}

				// HEADERの戻るボタンを入力した.
				if (m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton()) {
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
				}

				// 確認ウィンドウが開いている.
				if (m_ConfirmWindow != null) {
					UpdateConfirmWindow();
					return;
				}

				// 結果ウィンドウが開いている.
				if (m_ResultWindow != null) {
					// Yesが選択された.
					if (m_ResultWindow.IsTappedYesButton()) {
						PlayTapSE();
						m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
					}
					return;
				}

				return;
			}

			bool IsLPMax() {
				GameStatus.BaseSystemPriceList.BaseSystemPrice value = GameStatus.ShopInfo.getLP();
				// Returns true when m_nowValue is at or above m_maxValue, for example 10 out of a
				// maximum of 10; in that case no refill is offered.
				return ( value.m_nowValue >= value.m_maxValue );
			}

			void OpenConfirmWindow() {
				// 開いている可能性もあるので閉じておく.
				CloseConfirmWindow();

				// IsLPMax reads the price list entry itself, so the entry is fetched again in the
				// else branch.
				if (IsLPMax()) {
					// ダイアログを出す.
					m_ConfirmWindow = new CShopPopupWindow(
						string.Empty, string.Empty, "LPはこれ以上回復できません。", string.Empty, new Vector2(498.0f, 393.0f), false,
						string.Empty, string.Empty,
						string.Empty, "common_btn_ok", 0,
						m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				}
				else {
					// This entry supplies the price, the current value, the resulting value and
					// the maximum.
					GameStatus.BaseSystemPriceList.BaseSystemPrice value = GameStatus.ShopInfo.getLP();

					// 通貨アイコン.
					string iconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small );

					// 最終確認表示.
					string message = value.m_price.ToString() + "を消費して、ＬＰを回復しますか？";

					// 使用前 / 使用後 情報.
					string getItemInformation0 = value.m_nowValue.ToString() + " / " + value.m_maxValue.ToString();
					// For example, m_nowValue 3, m_resultValue 10 and m_maxValue 10 produce "3 /
					// 10" before and "10 / 10" after.
					string getItemInformation1 = value.m_resultValue.ToString() + " / " + value.m_maxValue.ToString();

					m_ConfirmWindow = new CShopPopupWindow(
						iconName, iconName, message, "shop_txt_lp", new Vector2(498.0f, 393.0f), false,
						getItemInformation0, getItemInformation1,
						"shop_btn_no", "shop_btn_yes", 0,
						m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				}
				return;
			}

			void UpdateConfirmWindow() {
				// NO が選択された.
				if (m_ConfirmWindow.IsTappedNoButton()) {
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					// NO leaves for S2401, because this scene has no list to return to.
					m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
					return;
				}

				// YES が選択された.
				if (m_ConfirmWindow.IsTappedYesButton()) {
					PlayTapSE();

					// The LP-full notice has only an OK button, which reports as YES, so this
					// check sends it back to S2401 instead of starting a save.
					if (IsLPMax()) {
						m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
						return;
					}

					BeginSave();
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

				// 【使用前】 / 【使用後】 の整形テキストを作る.
				SaveStatus_Shop.Result saveStatusResult = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult();

				// The save result supplies the before, after and maximum values; for example, 3,
				// 10 and 10 produce "3/10" and "10/10".
				int buyFirstValue = saveStatusResult.BuyFirstValue;		//保有数を増やす前
				int buyNowValue = saveStatusResult.BuyNowValue;			//購入後の数の情報.

				string message = saveStatusResult.textMessage;

				string getItemInformation0 = buyFirstValue.ToString() + "/" + saveStatusResult.BuyMaxValue.ToString();
				string getItemInformation1 = buyNowValue.ToString() + "/" + saveStatusResult.BuyMaxValue.ToString();

				// No icons are passed and the NO slot is empty, so YES is the only button shown.
				m_ResultWindow = new CShopPopupWindow(
					string.Empty, string.Empty, message, "shop_txt_lp", new Vector2(498.0f, 393.0f), false,
					getItemInformation0, getItemInformation1,
					string.Empty, "shop_btn_yes", 0,
					m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				// The result window's collider is switched on explicitly here.
				m_ResultWindow.ColliderControl(true);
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
			
			void BeginSave() {
				// SetupInitBuyLP receives the current LP price entry, and Start launches the save.
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup< SaveStatus_Shop >(
					SaveStatus_Shop.SetupInitBuyLP(GameStatus.ShopInfo.getLP()).Start() as SaveStatus_Shop,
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
				// The confirmation is closed first so that only the result window remains.
				case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
					// 保存Ｏｋ.

					CloseConfirmWindow();

					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);

					// リザルトウィンドウの表示.
					OpenResultWindow();
					// Disposal comes after OpenResultWindow, because that method reads the save
					// result from this popup.
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;

					break;
				case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
					// ポップアップ表示開始
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					// ポップアップ表示中.
					return;
				case ESaveStatusAndErrorPopupStatus.CANCEL:
					// ポップアップ表示終了.ウィンドウを戻す.
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// The confirmation is still open, so restoring colliders lets the player
					// choose YES or NO again.
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:
					// 環境設定へ
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// On REBOOT the popup is disposed and the scene fades to S1011.
					m_GameSceneManager.BeginTransition( new Scene.S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN );
					break;
				}
				return;
			}
		}
	}
}
