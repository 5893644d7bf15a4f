/*
 * Runs a shop scene that unlocks a song's live viewing mode in exchange for currency. Initialize
 * builds either a scrolling song list or, when no song is offered, an OK-only window that leads
 * back to S2401. Event passes input to the topmost open layer, checked in this order: save popup,
 * confirmation, no-item window, result window, then the list. A buy tap stores the song, and YES
 * starts a save through SaveStatus_Shop. On success, a result window shows before and after
 * counts; its back button rebuilds the list and its other button fades to S1501.
 */
using UnityEngine.Purchasing;
using UnityEngine;

namespace Project {
	public partial class Scene : MonoBehaviour {
		public class S2404 : CGameScene {
			CShopBuyAppreciationWindow		m_Window;

			/// <summary>
			/// Holds the song chosen in the list from OpenConfirmWindow until BeginSave.
			/// </summary>
			GameStatus.BaseMusicIDList.BaseMusicID				m_SelectedShopItem;

			CShopPopupWindow				m_ConfirmWindow;
			/// <summary>
			/// Shown in place of m_Window when no song can be unlocked; while it is used, m_Window
			/// stays null.
			/// </summary>
			CShopPopupWindow				m_ConfirmWindowForNoItem;
			CShopPopupWindow				m_ResultWindow;

			/// <summary>
			/// Set by BeginSave and cleared on success, cancel or reboot; while it is set, Event
			/// routes all input to it.
			/// </summary>
			CSaveStatusAndErrorPopup<SaveStatus_Shop>			m_SaveStatusAndErrorPopup;

			//-------------------------------------------------------------
			// Scene Setup.
			//-------------------------------------------------------------

			public S2404(CGameSceneManager GameSceneManager) : base(GameSceneManager, null, null) {
				m_Window = null;

				m_SelectedShopItem = null;

				m_ConfirmWindow = null;
				m_ConfirmWindowForNoItem = null;
				m_ResultWindow = null;

				m_SaveStatusAndErrorPopup = null;

				// Offsets the scene one view width to the right of its base position.
				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

				// UI.
				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				// These calls choose which shared home and memory UI parts the next scene uses;
				// the home menu is given the slide transition.
				m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
				m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
				m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
				return;
			}

			public override void onActiveControl(bool InputActive) {
				// Forwards the scene's m_Active flag to every window that currently exists,
				// skipping null ones.
				if (m_Window != null) { m_Window.ActiveControl(m_Active); }

				if (m_ConfirmWindow != null) { m_ConfirmWindow.ActiveControl(m_Active); }
				if (m_ConfirmWindowForNoItem != null) { m_ConfirmWindowForNoItem.ActiveControl(m_Active); }
				if (m_ResultWindow != null) { m_ResultWindow.ActiveControl(m_Active); }

				if (m_SaveStatusAndErrorPopup != null) { m_SaveStatusAndErrorPopup.ActiveControl(m_Active); }
				return;
			}

			public override void onColliderControl(bool InputCollider) {
				// Applies the scene's own m_Collider state to all open windows through
				// ColliderControlMain.
				ColliderControlMain(m_Collider);
				return;
			}

			private void ColliderControlMain(bool Collider) {
				if (m_Window != null) { m_Window.ColliderControl(Collider); }
				
				if (m_ConfirmWindow != null) { m_ConfirmWindow.ColliderControl(Collider); }
				if (m_ConfirmWindowForNoItem != null) { m_ConfirmWindowForNoItem.ColliderControl(Collider); }
				if (m_ResultWindow != null) { m_ResultWindow.ColliderControl(Collider); }

				if (m_SaveStatusAndErrorPopup != null) { m_SaveStatusAndErrorPopup.ColliderControl(Collider); }
				
				return;
			}

			/// <summary>
			/// Tears windows down from the top layer first (save popup, result, no-item window,
			/// confirmation, then the list) and nulls each field, so a second call does nothing.
			/// </summary>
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

				if (m_ConfirmWindowForNoItem != null) {
					m_ConfirmWindowForNoItem.Dispose( m_SpriteObserver );
					m_ConfirmWindowForNoItem = null;
				}

				// 最終確認ウィンドウを閉じる.
				if (m_ConfirmWindow != null) {
					m_ConfirmWindow.Dispose( m_SpriteObserver );
					m_ConfirmWindow = null;
				}

				// メインウィンドウを閉じる.
				if (m_Window != null) {
					m_Window.Dispose( m_SpriteObserver );
					m_Window = null;
				}
				return;
			}

			/// <summary>
			/// CreateFirstWindow builds its window with m_BasePos and m_BaseZ passed directly, so
			/// it does not depend on the SetBase call that follows it.
			/// </summary>
			public override void Initialize() {

				PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

				// ウィンドウの初期化状態を作る.
				CreateFirstWindow();

				// 描画に必要な情報を渡す.
				m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

				// Header.
				m_GameSceneManager.SetNextTitleText( GameStatus.TextID.Shop );
				m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.ShopBuyApprecationHelp );
				return;
			}

			public override void Update() {
				// 操作受付中.
				if (m_Active && m_Collider) { Event(); }	// イベント.
				return;
			}

			public override void UpdatePos() {
				base.UpdatePos();
				// Only the list window is repositioned here; the popups are not moved by
				// UpdatePos.
				if (m_Window != null) { m_Window.UpdatePos(); }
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

				// 【購入する】確認ウィンドウが開いている.
				if (m_ConfirmWindow != null) {
					UpdateConfirmWindow();
					return;
				}

				// 購入できるアイテムがないウィンドウが開いている.
				if (m_ConfirmWindowForNoItem != null) {
					// OKボタンが選択された.
					if (m_ConfirmWindowForNoItem.IsTappedYesButton()) {
						PlayTapSE();
						// The no-item window's single OK button reports as YES and leads back to
						// S2401.
						m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
					}
					return;
				}

				// 結果ウィンドウが開いている.
				if (m_ResultWindow != null) {
					UpdateResultWindow();
					return;
				}

				// メインウィンドウ.
				if (m_Window != null) {
					// This is reached only when no popup is open, so the list handles input only
					// while it is the top layer.
					m_Window.CheckInput(m_GameSceneManager.GetInputState());

					// 【購入する】ボタンが選択された. → 確認表示へ.
					GameStatus.BaseMusicIDList.BaseMusicID selectedShopItem = null;
					if (m_Window.IsTappedBuyButton(ref selectedShopItem)) {
						PlayTapSE();
						OpenConfirmWindow(selectedShopItem);
					}
					return;
				}

				return;
			}

			void CreateFirstWindow() {
				// アイテムが無い場合は専用ウィンドウを出す.
				if (GameStatus.ShopInfo.getShowMusic().Length <= 0) {
					m_ConfirmWindowForNoItem = new CShopPopupWindow(
						string.Empty, string.Empty, "現在解放できる曲はありません。", string.Empty, new Vector2(498.0f, 393.0f), false,
						string.Empty, string.Empty,
						string.Empty, "common_btn_ok", 0,
						m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
					return;
				}

				// This list is created only when at least one song is offered.
				m_Window = new CShopBuyAppreciationWindow(0, m_BasePos, m_BaseZ, 0.0f, m_SpriteObserver, GetGameObjectFactory() );
				return;
			}

			void OpenConfirmWindow(GameStatus.BaseMusicIDList.BaseMusicID shopItem) {
				// 開いている可能性もあるので閉じておく.
				CloseConfirmWindow();

				// ウィンドウの操作を許可しないようにしておく.
				m_Window.ActiveControl(false);
				// List input and colliders are switched off behind the confirmation; the NO path
				// and the CANCEL path of the save restore them.
				m_Window.ColliderControl(false);

				string iconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small );

				// The message is built from the song's m_showPrice and m_name in its m_res data.
				string message = shopItem.m_res.m_showPrice.ToString() + "を消費して、" + shopItem.m_res.m_name + "のライブ鑑賞モードを解放しますか？";

				// No sub-title image is given and the size is Vector2.zero; the NO and YES buttons
				// are handled in UpdateConfirmWindow.
				m_ConfirmWindow = new CShopPopupWindow(
					iconName, iconName, message, string.Empty, Vector2.zero, false,
					string.Empty, string.Empty,
					"shop_btn_no", "shop_btn_yes", 0,
					m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				m_ConfirmWindow.ColliderControl(true);

				// The song is kept so BeginSave can receive it after this window is disposed.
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
					// The list's input stays off, and BeginSave switches colliders off again
					// immediately.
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

				// 【使用前】 / 【使用後】 の整形テキストを作る.
				SaveStatus_Shop.Result saveStatusResult = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult();

				// The save result's before and after counts become the result window's two
				// information strings; for example, values 3 and 4 become "3" and "4".
				int buy_itemnum0 = saveStatusResult.UseItemFirstValue;		//保有数を増やす前
				int buy_itemnum1 = saveStatusResult.UseItemNowValue;		//購入後の数

				string iconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Small );

				string titleMessage = string.Empty;
				string message = saveStatusResult.textMessage;

				string getItemInformation0 = buy_itemnum0.ToString();
				string getItemInformation1 = buy_itemnum1.ToString();

				// 保存エラーポップアップを閉じる.
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup = null;

				// The true flag and the back/live button pair set this window apart from the
				// confirmation; NO is the back button and YES opens viewing mode in
				// UpdateResultWindow.
				m_ResultWindow = new CShopPopupWindow(
					titleMessage, iconName, message, string.Empty, Vector2.zero, true,
					getItemInformation0, getItemInformation1,
					"shop_btn_back", "shop_btn_live", 0,
					m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory() );
				m_ResultWindow.ColliderControl(true);
				// Only the result window takes taps; the list's collider stays off until the back
				// button rebuilds the list.
				m_Window.ColliderControl(false);
				return;
			}

			void UpdateResultWindow() {

				// もどるが選択された.
				if (m_ResultWindow.IsTappedNoButton()) {
					PlaySE(GameStatus.SystemSoundID.SE_Back);

					// ウィンドウを閉じる.
					CloseResultWindow();

					// ウィンドウを作り直す.
					m_Window.Dispose( m_SpriteObserver );
					m_Window = null;
					CreateFirstWindow();

					// Colliderの操作を許可しておく.
					ColliderControlMain(true);
					return;
				}
				
				// 鑑賞モードが選択された.
				if (m_ResultWindow.IsTappedYesButton()) {
					PlayTapSE();
					// Fades to S1501, passing null as its second constructor argument.
					m_GameSceneManager.BeginTransition( new Scene.S1501(m_GameSceneManager, null), ESceneTransitionType.FADEOUTIN );
				}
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
			
			void BeginSave(GameStatus.BaseMusicIDList.BaseMusicID shopItem) {
				// SetupInitBuyMusicShowMode prepares the save for this song, and Start launches
				// it.
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup< SaveStatus_Shop >(
					SaveStatus_Shop.SetupInitBuyMusicShowMode(shopItem).Start() as SaveStatus_Shop,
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
					// While an error popup shows, only its collider is on.
					m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					// ポップアップ表示中.
					return;
				case ESaveStatusAndErrorPopupStatus.CANCEL:
					// ポップアップ表示終了.
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// The list regains the input that OpenConfirmWindow removed, so the player can
					// choose again.
					m_Window.ActiveControl(true);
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
