/*
 * Sets up and runs the page that prepares awakening one card, using a second card as material. The
 * constructor stores both cards and the card-list scroll position and requests the shared
 * background, menu, title bar and header. Initialize builds the sprites, registers them with the
 * sprite observer and fills the level and coin texts. Each frame, Update advances card loading
 * and, when the scene is active and takes collider input, calls Event. Event sends input first to
 * an open confirm popup, then to the save popup, and otherwise to the back button, the card slots
 * and the awaken button. Accepting the confirm popup starts the card-evolution save, with page and
 * UI-set colliders kept off until the save popup hands input back.
 */
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;

namespace Project
{
	public partial class Scene : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// マッスル：覚醒。
		/// </summary>
		public partial class S1732 : CGameScene
		{
			// マッスル
			private GameStatus.UserCard					m_UserCardData;			// !<パラメータを強化されるカードの情報。
			private GameStatus.UserCard					m_SelectedUserCardData;	// !<選択会話カードのカードの情報もしナシならば<c>null</c>。
			private CSprite 							m_FrameBase;			// !<ブロックフレーム。
			private CCardSprite 						m_SourceCard;			// !<強化対象カード。
			private CCardSprite 						m_SelectedCard;			// !<選択中カード。
			private CSprite 							m_EmptyCard;			// !<未選択カード。
			private CSprite 							m_PlusLabel;			// !<プラスラベル。
			private CMemoryStrengthenParamView			m_LvParam;				// !<レベルパラメータ。
			private CMemoryStrengthenParamView			m_CoinParam;			// !<コインパラメータ。
			private CSprite								m_AwareButton;			// !<覚醒するボタン。。
			/// <summary>
			/// Scroll position of the card list this page was entered from. It is passed unchanged
			/// to S1731 on back and to S1733 on a card tap, so the list can be restored.
			/// </summary>
			private float								m_CardListScrollX;
			private CPopupWindow m_ConfirmPopupWindow;			// !<確認フレーム
			private CSaveStatusAndErrorPopup<SaveStatus_CardEvolution> m_SaveStatusAndErrorPopup;			// !<エラーフレーム

			//--------------------------------------------------------------
			// シーン基本

			// コンストラクタ。
			public S1732(CGameSceneManager GameSceneManager, GameStatus.UserCard cardData, GameStatus.UserCard SelectedUserCardData, float CardListScrollX) : base(GameSceneManager, null, null)
			{
				// The material card may be null. Initialize, ColliderControlMain and UpdateParams
				// each branch on it.
				this.m_UserCardData = cardData;
				this.m_SelectedUserCardData = SelectedUserCardData;
				this.m_CardListScrollX = CardListScrollX;

				// マッスル
				this.m_FrameBase = null;
				// Every part starts as null, so onActiveControl, ColliderControlMain and Dispose
				// skip it through their null checks if they run before Initialize.
				this.m_SourceCard = null;
				this.m_SelectedCard = null;
				this.m_EmptyCard = null;
				this.m_PlusLabel = null;
				this.m_LvParam = null;
				this.m_CoinParam = null;
				this.m_AwareButton = null;
				this.m_ConfirmPopupWindow = null;
				this.m_SaveStatusAndErrorPopup = null;

				// ページ遷移距離。
				this.SetLeftOffsetPos(new Vector2(-this.GetViewSize().x, 0));
				// Both offsets are one full view width, so the slide transition moves the page
				// completely off the left or right edge.
				this.SetRightOffsetPos(new Vector2(this.GetViewSize().x, 0));

				// ユーザーインターフェースをクリア。
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();			// 背景。
				this.m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
				this.m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

				// The memory header supplies the back button that Event polls.
				this.m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
			}

			//--------------------------------------------------------------
			// アクセサ

			// アクティブ制御処理。
			public override void onActiveControl(bool InputActive)
			{
				// Each part follows the scene's m_Active flag, not the InputActive argument.
				if (this.m_FrameBase != null)
					this.m_FrameBase.ActiveControl(this.m_Active);
				if (this.m_SourceCard != null)
					this.m_SourceCard.ActiveControl(this.m_Active);
				if (this.m_SelectedCard != null)
					this.m_SelectedCard.ActiveControl(this.m_Active);
				if (this.m_EmptyCard != null)
					this.m_EmptyCard.ActiveControl(this.m_Active);
				if (this.m_PlusLabel != null)
					this.m_PlusLabel.ActiveControl(this.m_Active);
				if (this.m_LvParam != null)
					this.m_LvParam.ActiveControl(this.m_Active);
				if (this.m_CoinParam != null)
					this.m_CoinParam.ActiveControl(this.m_Active);
				if (this.m_AwareButton != null)
					this.m_AwareButton.ActiveControl(this.m_Active);
				if (this.m_ConfirmPopupWindow != null)
					this.m_ConfirmPopupWindow.ActiveControl(this.m_Active);
				if (this.m_SaveStatusAndErrorPopup != null)
					this.m_SaveStatusAndErrorPopup.ActiveControl(this.m_Active);
			}

			// コライダー制御処理。
			public override void onColliderControl(bool InputCollider)
			{
				// The scene's m_Collider flag is used, not the InputCollider argument. The same
				// routine is called with explicit false or true while popups open and close.
				this.ColliderControlMain(this.m_Collider);
			}
			private void ColliderControlMain(bool Collider)
			{
				if (this.m_SourceCard != null)
					this.m_SourceCard.ColliderControl(Collider);
				if (this.m_SelectedCard != null)
					this.m_SelectedCard.ColliderControl(Collider);
				if (this.m_EmptyCard != null)
					this.m_EmptyCard.ColliderControl(Collider);
				// The awaken button takes taps only when a material card is selected. With none
				// selected it stays dimmed and never reacts.
				if (this.m_AwareButton != null && this.m_SelectedUserCardData != null)
					this.m_AwareButton.ColliderControl(Collider);
				// Open popups are switched together with the page. A page-wide disable therefore
				// also turns them off until their own collider is re-enabled.
				if (this.m_ConfirmPopupWindow != null)
					this.m_ConfirmPopupWindow.ColliderControl(Collider);
				if (this.m_SaveStatusAndErrorPopup != null)
					this.m_SaveStatusAndErrorPopup.ColliderControl(Collider);
			}

			// 破棄処理。
			public override void Dispose()
			{
				// The save popup is disposed first. The confirm popup is not released here.
				if (this.m_SaveStatusAndErrorPopup != null)
				{
					this.m_SaveStatusAndErrorPopup.Dispose();
					this.m_SaveStatusAndErrorPopup = null;
				}

				// マッスル
				if (this.m_FrameBase != null)
				{
					// Each field is set to null after disposal, so a second Dispose call skips it.
					this.m_FrameBase.Dispose();
					this.m_FrameBase = null;
				}
				if (this.m_SourceCard != null)
				{
					this.m_SourceCard.Dispose();
					this.m_SourceCard = null;
				}
				if (this.m_SelectedCard != null)
				{
					this.m_SelectedCard.Dispose();
					this.m_SelectedCard = null;
				}
				if (this.m_EmptyCard != null)
				{
					this.m_EmptyCard.Dispose();
					this.m_EmptyCard = null;
				}
				if (this.m_PlusLabel != null)
				{
					this.m_PlusLabel.Dispose();
					this.m_PlusLabel = null;
				}
				if (this.m_LvParam != null)
				{
					this.m_LvParam.Dispose();
					this.m_LvParam = null;
				}
				if (this.m_CoinParam != null)
				{
					this.m_CoinParam.Dispose();
					this.m_CoinParam = null;
				}
				if (this.m_AwareButton != null)
				{
					this.m_AwareButton.Dispose();
					this.m_AwareButton = null;
				}
			}

			//--------------------------------------------------------------
			// シーンロード

			// 初期化処理。
			public override void Initialize()
			{
				this.PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

				// マッスル
				int Z = 0;
				// Positions are top-left anchored. The frame base is 9-sliced to 1076×622 to
				// enclose the page content.
				this.m_FrameBase = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "common_img_flame2_base"), "FrameBase", Canvas.Layer1, Anchor.TopLeft, new Vector2(953, 486), Z + 0, 1);
				this.m_FrameBase.Set9Slice(new Vector2(1076, 622));
				// The source card sits on the left at x 708. The material card or empty slot sits
				// on the right at x 1170, and the plus label is between them at x 952. The level
				// and coin texts sit 200 lower, at y 583, under each card.
				this.m_SourceCard = new CCardSprite(this.m_UserCardData, GameStatus.CardImageType.Default, new Vector2(708, 383), Z + 1, 0.30026454f, null, null, null, this.GetGameObjectFactory());
				this.m_SourceCard.SetDownSemiTransparent(false);
				int AddCoin = 0;	// 余分にかかるコイン数
				// The extra cost is added only when a material card is chosen. AddCoin is not read
				// again in this method.
				if (this.m_SelectedUserCardData != null)
				{
					AddCoin += this.m_SelectedUserCardData.getEvolveMaterialUseCoin();
					this.m_SelectedCard = new CCardSprite(this.m_SelectedUserCardData, GameStatus.CardImageType.Default, new Vector2(1170, 383), Z + 1, 0.30026454f, null, null, null, this.GetGameObjectFactory());
				}
				else
				{
					this.m_SelectedCard = null;
				}
				// Exactly one of the selected card or the empty placeholder exists. Both sit at
				// the same spot and both lead to the material selection screen.
				if (this.m_SelectedCard == null)
					this.m_EmptyCard = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "memory_card_empty_s"), "EmptyCard", Canvas.Layer1, Anchor.TopLeft, new Vector2(1170, 383), Z + 1, 1);
				else
					this.m_EmptyCard = null;
				this.m_PlusLabel = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "memory_card_plus"), "PlusLabel", Canvas.Layer1, Anchor.TopLeft, new Vector2(952, 384), Z + 1, 1);
				this.m_LvParam = new CMemoryStrengthenParamView("memory_txt_lvrimit2", new Vector2(708, 583), Z + 1, this.GetGameObjectFactory(), 0f, 0f);
				this.m_CoinParam = new CMemoryStrengthenParamView("memory_txt_needcoin1", new Vector2(1170, 583), Z + 1, this.GetGameObjectFactory(), 0f, 0f);
				// The awaken button shares the plus label's x of 952 and sits below the texts at y
				// 698.
				this.m_AwareButton = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "memory_btn_awake"), "AwareButton", Canvas.Layer1, Anchor.TopLeft, new Vector2(952, 698), Z + 1, 1);
				// The button is dimmed to half alpha when there is no material card, to match its
				// collider being off.
				if (this.m_SelectedUserCardData == null)	// カードが選択されていない場合
					this.m_AwareButton.SetAlpha(0.5f);

				// 基本セット
				this.m_SpriteObserver.Add(this.m_FrameBase);
				// Card sprites and parameter views register themselves through SetSpriteObserver,
				// while plain sprites are added to the observer directly.
				this.m_SourceCard.SetSpriteObserver(this.m_SpriteObserver);
				if (this.m_SelectedCard != null)
					this.m_SelectedCard.SetSpriteObserver(this.m_SpriteObserver);
				if (this.m_EmptyCard != null)
					this.m_SpriteObserver.Add(this.m_EmptyCard);
				this.m_SpriteObserver.Add(this.m_PlusLabel);
				this.m_LvParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_CoinParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_SpriteObserver.Add(this.m_AwareButton);
				// SetBase runs after every part is registered, so each one gets the scene base
				// position and Z.
				this.m_SpriteObserver.SetBase(this.m_BasePos, this.m_BaseZ);

				// 更新
				this.UpdateParams();

				// ユーザーインタフェース変更要求。
				this.m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryAwarePrepare);
				this.m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.MemoryAwarePrepareHelp);
			}

			// ロード完了待ち処理。
			public override bool IsLoading()
			{
				// マッスル
				if (this.m_SourceCard != null && this.m_SourceCard.IsLoading())
					return true;
				// Only the two card sprites are polled for loading. The other parts are not
				// checked.
				if (this.m_SelectedCard != null && this.m_SelectedCard.IsLoading())
					return true;
				return false;
			}

			//--------------------------------------------------------------
			// 更新

			public override void Update()
			{
				// マッスル
				if (this.m_SourceCard != null)
					this.m_SourceCard.UpdateLoading();
				if (this.m_SelectedCard != null)
					this.m_SelectedCard.UpdateLoading();

				// Event runs only while the scene is both active and accepting collider input.
				if (this.m_Active && this.m_Collider)
					this.Event();
			}

			//--------------------------------------------------------------

			private void Event()
			{
				// （確認フレーム表示中の場合）
				if (this.m_ConfirmPopupWindow != null)
				{
					// The early return keeps the page's buttons from reacting in the same frame as
					// the popup.
					this.UpdateConfirmPopupWindow();
					return;
				}

				// （エラーフレーム表示中の場合）
				if (this.m_SaveStatusAndErrorPopup != null)
				{
					// The save popup takes all input while it exists, in the same way as the
					// confirm popup.
					this.UpdateSaveStatus();
					return;
				}


				// 戻る
				if (this.m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
				{
					this.PlaySE(GameStatus.SystemSoundID.SE_Back);
					// The back button returns to the card list at the scroll position it was
					// entered with.
					this.m_GameSceneManager.BeginTransition(new Scene.S1731(this.m_GameSceneManager, this.m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
				}

				// マッスル
				if (this.m_SelectedCard != null && this.m_SelectedCard.IsTapped())
				{
					this.PlayTapSE();
					// These tap checks are not exclusive, so more than one can fire in a frame.
					// Both card slots open S1733 with the same arguments: the source card, the
					// current material (possibly null) and the scroll position.
					this.m_GameSceneManager.BeginTransition(new Scene.S1733(this.m_GameSceneManager, this.m_UserCardData, this.m_SelectedUserCardData, this.m_CardListScrollX), ESceneTransitionType.SLIDELEFT);
				}
				if (this.m_EmptyCard != null && this.m_EmptyCard.IsTapped())
				{
					this.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S1733(this.m_GameSceneManager, this.m_UserCardData, this.m_SelectedUserCardData, this.m_CardListScrollX), ESceneTransitionType.SLIDELEFT);
				}
				// 覚醒ボタン。
				if (this.m_AwareButton.IsTapped())
				{
					// No material check is made here. That check is in ColliderControlMain, which
					// enables this button's collider only when a material card is set.
					this.PlayTapSE();
					this.OpenConfirmPopupWindow();
				}
			}

			//--------------------------------------------------------------
			// マッスル

			// パラメータの更新
			private void UpdateParams()
			{
				// 選択カードが居るとき更新。
				if (this.m_SelectedUserCardData != null)
				{
					// 予想結果が必要。
					SaveStatus_CardEvolution.Result ForecastResult = SaveStatus_CardEvolution.getResult_Forecast(this.m_UserCardData, this.m_SelectedUserCardData);
					// レベルパラメータ。
					this.m_LvParam.SetNumberText(string.Format("{0,3}(+{1})", ForecastResult.LimitLevel.getLast(), ForecastResult.LimitLevel.getAddNum()));

					// コストパラメータ。
					this.m_CoinParam.SetNumberText(ForecastResult.useCoin.ToString());
				}
				else
				{	// さもなくば表示無し。
					// レベルパラメータ。
					this.m_LvParam.SetNumberText("");
					// コストパラメータ。
					this.m_CoinParam.SetNumberText("");
				}
			}

			//--------------------------------------------------------------

			// 確認フレームを開く。
			private void OpenConfirmPopupWindow()
			{
				// Any earlier popup is disposed first, so repeated opening never leaks a window.
				this.CloseConfirmPopupWindow();
				// The window is placed at the scene-popup Z order and uses YES_NO mode with the
				// two labels given. UpdateConfirmPopupWindow polls its cancel and OK buttons.
				this.m_ConfirmPopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SCENEPOPUP, "覚醒確認", "覚醒しますか？",
					this.GetGameObjectFactory(), CPopupMode.YES_NO, "はい", "いいえ", true, 0);
				// The page and the shared UI are locked, and then only the popup's own collider is
				// enabled.
				this.ColliderControlMain(false);
				this.m_GameSceneManager.ColliderControlUISet(false);
				this.m_ConfirmPopupWindow.ColliderControl(true);
			}

			// 確認フレームを監視する。
			private void UpdateConfirmPopupWindow()
			{
				// The popup is updated with the current input state before its buttons are read.
				this.m_ConfirmPopupWindow.Update(this.m_GameSceneManager.GetInputState());
				// [キャンセル]ボタンを押したら
				if (this.m_ConfirmPopupWindow.IsTappedCancelButton())
				{
					this.PlaySE(GameStatus.SystemSoundID.SE_Back);
					this.CloseConfirmPopupWindow();
					// On cancel, input is restored here. On OK it stays locked because the save
					// popup takes over.
					this.ColliderControlMain(true);
					this.m_GameSceneManager.ColliderControlUISet(true);
				}
				// [OK]ボタンを押したら
				else if (this.m_ConfirmPopupWindow.IsTappedOKButton())
				{
					this.PlayTapSE();
					// Closing the confirm popup before BeginSaveStatus leaves only the save popup,
					// which Event routes to from the next frame.
					this.CloseConfirmPopupWindow();
					// 下層入力を無効にして、通信開始
					this.BeginSaveStatus();
				}
			}

			// 確認フレームを閉じる。
			private void CloseConfirmPopupWindow()
			{
				// The null check makes a call with nothing open do nothing, as happens from
				// OpenConfirmPopupWindow.
				if (this.m_ConfirmPopupWindow == null)
					return;
				this.m_ConfirmPopupWindow.Dispose();
				this.m_ConfirmPopupWindow = null;
			}

			//--------------------------------------------------------------

			private void BeginSaveStatus()
			{
				// Any earlier save popup is closed first, so at most one save request popup
				// exists.
				this.CloseSaveStatus();
				// The evolution save is started at once, and its status and error handling belong
				// to the popup. UI input stays off while it runs.
				this.m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_CardEvolution>(SaveStatus_CardEvolution.SetupInit(this.m_UserCardData, this.m_SelectedUserCardData).Start() as SaveStatus_CardEvolution, this.GetGameObjectFactory());
				this.ColliderControlMain(false);
				this.m_GameSceneManager.ColliderControlUISet(false);

			}
		}
		//--------------------------------------------------------------
	}
}
