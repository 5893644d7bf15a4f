/*
 * Sets up the scene for buying a memory limit increase, built from a confirmation window, a result
 * window and a save popup; each field is null until created and set back to null when disposed.
 * Initialize opens the confirmation immediately, points the sprite observer at the base position
 * and sets the shop title and help text. Update calls Event only while the scene is both active
 * and accepting colliders, and Event routes input to the save popup, the confirmation or the
 * result window, in that order. IsMemoryMax reports whether the Memory_LimitUp entry has reached
 * its maximum.
 */
using UnityEngine.Purchasing;
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public partial class S2406 : CGameScene
		{
			CShopPopupWindow		m_ConfirmWindow;
			CShopPopupWindow		m_ResultWindow;

			/// <summary>
			/// Non-null while a save runs; during that time Event sends all input to
			/// UpdateSaveStatus.
			/// </summary>
			CSaveStatusAndErrorPopup<SaveStatus_Shop>	m_SaveStatusAndErrorPopup;

			//-------------------------------------------------------------
			// Scene Setup.
			//-------------------------------------------------------------

			public S2406(CGameSceneManager GameSceneManager) : base(GameSceneManager, null, null) {
				m_ConfirmWindow = null;
				m_ResultWindow = null;

				m_SaveStatusAndErrorPopup = null;

				// Offsets the scene one view width to the right of its base position.
				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

				// UI.
				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
				m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
				m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
				return;
			}

			public override void onActiveControl(bool InputActive) {
				if (m_ConfirmWindow != null) { m_ConfirmWindow.ActiveControl(m_Active); }
				if (m_ResultWindow != null) { m_ResultWindow.ActiveControl(m_Active); }

				return;
			}

			public override void onColliderControl(bool InputCollider) {
				ColliderControlMain(m_Collider);
				return;
			}

			/// <summary>
			/// Called with the scene's m_Collider value whenever the collider state changes.
			/// </summary>
			private void ColliderControlMain(bool Collider) {
				if (m_SaveStatusAndErrorPopup != null) { m_SaveStatusAndErrorPopup.ColliderControl(Collider); }

				if (m_ConfirmWindow != null) { m_ConfirmWindow.ColliderControl(Collider); }
				if (m_ResultWindow != null) { m_ResultWindow.ColliderControl(Collider); }
				return;
			}

			/// <summary>
			/// Releases the save popup, the result window and the confirmation in that order,
			/// nulling each field so a second call does nothing.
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

				// 最終確認ウィンドウを閉じる.
				if (m_ConfirmWindow != null) {
					m_ConfirmWindow.Dispose( m_SpriteObserver );
					m_ConfirmWindow = null;
				}
				return;
			}

			public override void Initialize() {

				PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

				// ウィンドウの初期化状態を作る.
				OpenConfirmWindow();

				// 描画に必要な情報を渡す.
				m_SpriteObserver.SetBase( m_BasePos, m_BaseZ );

				// Header.
				m_GameSceneManager.SetNextTitleText( GameStatus.TextID.Shop );
				m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.ShopBuyMemoryHelp );
				return;
			}

			public override void Update() {
				// 操作受付中.
				if (m_Active && m_Collider) { Event(); }	// イベント.
				return;
			}

			public override void UpdatePos() {
				base.UpdatePos();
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
						// The result window's YES returns to S2401.
						m_GameSceneManager.BeginTransition( new Scene.S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
					}
					return;
				}

				return;
			}

			bool IsMemoryMax() {
				// Reads the Memory_LimitUp entry from GameData's price list and treats it as full
				// when m_nowValue is at or above m_maxValue, for example 5 out of 5.
				GameStatus.BaseSystemPriceList.BaseSystemPrice value = GameData.inst.m_baseSystemPriceList.GetSystemPrice( GameStatus.BaseSystemPriceList.SystemPriceID.Memory_LimitUp );
				return ( value.m_nowValue >= value.m_maxValue );
			}
		}
	}
}
