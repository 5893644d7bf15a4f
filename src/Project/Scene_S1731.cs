/*
 * Lists the user's cards for awakening selection and routes taps to other scenes. The constructor
 * stores the incoming scroll position, sets one-view-wide slide offsets and requests the header
 * and sort button UI. Initialize builds the list view, and Event handles input. While the sort
 * view is open, only the sort view is updated. Otherwise a tap opens S1732, a long tap opens
 * S1762, back goes to S1701 and the sort button opens the sort view. Colliders swap between the
 * list view and the sort view.
 */
using UnityEngine;

namespace Project
{
	public partial class Scene : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// マッスル：覚醒選択。
		/// </summary>
		public class S1731 : CGameScene
		{
			private CMemoryCardListView		m_MemoryCardListView;	//!< メモリーカードリスト
			/// <summary>
			/// This is the horizontal scroll given by the caller. Initialize passes it to the list
			/// view.
			/// </summary>
			private float					m_CardListScrollX;
			private CMemorySortView			m_MemorySortView;		//!< 並び替えビュー。

			//--------------------------------------------------------------
			// シーン基本

			// コンストラクタ。
			public S1731(CGameSceneManager GameSceneManager, float CardListScrollX) : base(GameSceneManager, null, null)
			{
				// Both views stay null until Initialize or OpenSortView creates them, and the null
				// checks elsewhere rely on that.
				this.m_MemoryCardListView = null;
				this.m_CardListScrollX = CardListScrollX;
				this.m_MemorySortView = null;

				// ページ遷移距離。
				this.SetLeftOffsetPos(new Vector2(-this.GetViewSize().x, 0));
				// Slide transitions move the scene by exactly one view width to either side.
				this.SetRightOffsetPos(new Vector2(this.GetViewSize().x, 0));

				// ユーザーインターフェースをクリア。
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();			// 背景。
				this.m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
				this.m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

				this.m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
				this.m_GameSceneManager.GetMemoryUISet().SetNextUseSortButton();
			}

			//--------------------------------------------------------------
			// アクセサ

			// アクティブ制御処理。
			public override void onActiveControl(bool InputActive)
			{
				// Like the scene's collider state, each view follows the scene's m_Active flag
				// rather than the argument.
				if (this.m_MemoryCardListView != null)
					this.m_MemoryCardListView.ActiveControl(this.m_Active);
				if (this.m_MemorySortView != null)
					this.m_MemorySortView.ActiveControl(this.m_Active);
			}

			// コライダー制御処理。
			public override void onColliderControl(bool InputCollider)
			{
				// The sort view follows the scene collider only while it is open.
				this.ColliderControlMain(this.m_Collider);
				if (this.m_MemorySortView != null)
					this.m_MemorySortView.ColliderControl(this.m_Collider);
			}
			private void ColliderControlMain(bool Collider)
			{
				if (this.m_MemoryCardListView != null)
					this.m_MemoryCardListView.ColliderControl(Collider);
			}

			// 破棄処理。
			public override void Dispose()
			{
				if (this.m_MemoryCardListView != null)
				{
					this.m_MemoryCardListView.Dispose();
					this.m_MemoryCardListView = null;
				}
				if (this.m_MemorySortView != null)
				{
					this.m_MemorySortView.Dispose();
					this.m_MemorySortView = null;
				}
				// This runs on every dispose, even when no view was created.
				GameData.inst.m_userCardList.SaveLocalFlag(true);	// 念の為。
			}

			//--------------------------------------------------------------
			// シーンロード

			// 初期化処理。
			public override void Initialize()
			{
				this.PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

				CMemoryCardList MemoryCardList = new CMemoryCardList(Scene.m_GameData.m_userCardList);
				// With this set to false, the list is built so cards at the evolution limit cannot
				// be tapped.
				MemoryCardList.SetCanTapLimitEvolve(false);

				// The current scroll restores the list position when this scene is re-entered from
				// another one.
				this.m_MemoryCardListView = new CMemoryCardListView(false, MemoryCardList,
					null, Scene.m_GameData.m_userCardList, this.m_GameSceneManager.GetGameData().GetCardSortType(), true,
					this.m_BasePos, this.m_BaseZ, this.m_CardListScrollX, this.GetGameObjectFactory(), this.GetNumberSpriteFactory());

				this.m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryAwake);
				this.m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.MemoryAwakeHelp);
			}

			// ロード完了待ち処理。
			public override bool IsLoading()
			{
				// 読み込み中か。
				if (this.m_MemoryCardListView != null && this.m_MemoryCardListView.IsLoading())
					return true;
				return false;
			}

			//--------------------------------------------------------------
			// 更新

			public override void Update()
			{
				if (this.m_MemoryCardListView != null)
					this.m_MemoryCardListView.UpdateLoading();

				// Input is processed only while the scene is both active and accepting colliders.
				if (this.m_Active && this.m_Collider)
					this.Event();
			}

			public override void UpdatePos()
			{
				// The list view is repositioned after the base position is updated, so it follows
				// slide transitions.
				base.UpdatePos();

				if (this.m_MemoryCardListView != null)
					this.m_MemoryCardListView.UpdatePos();
			}

			//--------------------------------------------------------------

			private void Event()
			{
				// （ソートボタンビューがある場合）
				if (this.m_MemorySortView != null)
				{
					// While the sort view is open, only it is updated. The return below keeps the
					// list, back button and sort button from reacting in the same frame.
					this.m_MemorySortView.Update(this.m_GameSceneManager.GetInputState(), this.m_GameSceneManager.GetGameData(), this.m_MemoryCardListView, this.m_GameSceneManager.GetMemoryUISet().GetSortButton());
					// OKを押したら
					if (this.m_MemorySortView.IsTapOKButton())
					{
						this.PlayTapSE();
						// Confirming with OK and closing both dispose the view; they differ only
						// in the sound played.
						this.CloseSortView();
					}
					// 閉じるボタンを押したら
					else if (this.m_MemorySortView.IsTapCloseButton())
					{
						this.PlaySE(GameStatus.SystemSoundID.SE_Back);
						this.CloseSortView();
					}
					return;
				}
				this.m_MemoryCardListView.Update(this.m_GameSceneManager.GetInputState());

				// （カードリストビュー）カードをタップしたら
				GameStatus.UserCard UserCard = null;
				// A tap is checked before a long tap, and the else-if allows only one of these
				// card transitions per frame. UserCard is filled through ref.
				if (this.m_MemoryCardListView.IsTappedCard(ref UserCard))
				{
					this.PlayTapSE();
					// The list's current scroll is handed on so that the next scene receives it.
					this.m_GameSceneManager.BeginTransition(new Scene.S1732(this.m_GameSceneManager, UserCard, null, this.m_MemoryCardListView.GetScrollX()), ESceneTransitionType.SLIDELEFT);
				}
				// （カードリストビュー）カードを長押しされたら
				else if (this.m_MemoryCardListView.IsLongTappedCard(ref UserCard))
				{
					this.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S1762(this.m_GameSceneManager, UserCard, 0, this.m_MemoryCardListView.GetScrollX(), "S1731", null, null, null, 0), ESceneTransitionType.SLIDELEFT);
				}

				// 戻る
				if (this.m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
				{
					this.PlaySE(GameStatus.SystemSoundID.SE_Back);
					this.m_GameSceneManager.BeginTransition(new Scene.S1701(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
				}

				// マッスル並び替えボタン。
				if (this.m_GameSceneManager.GetMemoryUISet().GetSortButton().IsTapped())
				{
					this.PlayTapSE();
					this.OpenSortView();
				}
			}

			//--------------------------------------------------------------
			// マッスル

			// ボックス並び替えビューを開く。
			private void OpenSortView()
			{
				// This guard prevents a second sort view from being created over an open one.
				if (this.m_MemorySortView != null)
					return;

				this.m_MemorySortView = new CMemorySortView(100, this.m_GameSceneManager.GetGameData().GetCardSortType(), this.GetGameObjectFactory());
				// Only the sort view keeps a collider while it is open. CloseSortView restores the
				// list view and UI set colliders in reverse.
				this.ColliderControlMain(false);
				this.m_MemorySortView.ColliderControl(true);
				this.m_GameSceneManager.ColliderControlUISet(false);
			}

			// ボックス並び替えビューを閉じる。
			private void CloseSortView()
			{
				// This guard makes closing a sort view that is not open do nothing.
				if (this.m_MemorySortView == null)
					return;

				this.m_MemorySortView.Dispose();
				this.m_MemorySortView = null;
				this.ColliderControlMain(true);
				this.m_GameSceneManager.ColliderControlUISet(true);
			}
		}
	}
}
