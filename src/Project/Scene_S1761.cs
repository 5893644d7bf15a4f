/*
 * Shows the user's whole card list as an overview. The constructor records the list's scroll X and
 * requests the shared background, home menu, title bar, header and sort button. Initialize builds
 * the list view over every user card without disabling any. Update keeps loading going and runs
 * Event only while the active and collider flags are both set. Event either drives an open sort
 * view or handles back to S1701, card taps that open the detail scene, and the sort button.
 * Dispose releases both views and then saves the user card list's local flag.
 */
using UnityEngine;

namespace Project {
// おもいで概要画面
public partial class Scene : MonoBehaviour
{
	public class S1761 : CGameScene
	{
		// カードリスト
		private CMemoryCardListView m_MemoryCardListView;
		// カードリストの初期スクロール座標Ｘ
		private float m_CardListScrollX;

		// ソート表示
		private CMemorySortView m_MemorySortView;


		// 初期化
		public S1761( CGameSceneManager GameSceneManager, float CardListScrollX ) : base( GameSceneManager, null, null )
		{
			// カードリスト
			m_MemoryCardListView = null;
			// カードリストの初期スクロール座標Ｘ
			m_CardListScrollX = CardListScrollX;

			// ソート表示
			m_MemorySortView = null;

			// The left and right offsets are set to one full view width on each side.
			SetLeftOffsetPos( new Vector2(-GetViewSize().x, 0f) );
			SetRightOffsetPos( new Vector2(GetViewSize().x, 0f) );

			// 背景
			m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
			// ホームメニュー
			m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
			// タイトルバー
			m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			// ヘッダー
			m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
			// ソート
			m_GameSceneManager.GetMemoryUISet().SetNextUseSortButton();
		}

		/// <summary>
		/// 表示制御
		/// </summary>
		public override void onActiveControl( bool InputActive )
		{
			// The views get the m_Active field, not the InputActive argument.
			if (m_MemoryCardListView != null) { m_MemoryCardListView.ActiveControl(m_Active); }

			if (m_MemorySortView != null) { m_MemorySortView.ActiveControl( m_Active ); }
		}


		/// <summary>
		/// 反応制御
		/// </summary>
		public override void onColliderControl( bool InputCollider )
		{
			// The m_Collider field is used for both the list and an open sort view; the argument
			// is not read.
			ColliderControlMain( m_Collider );

			if( m_MemorySortView != null )
			{
				m_MemorySortView.ColliderControl( m_Collider );
			}

		}

		/// <summary>
		/// 反応制御可否
		/// </summary>
		private void ColliderControlMain( bool Collider )
		{
			if ( m_MemoryCardListView != null )
			{
				m_MemoryCardListView.ColliderControl(Collider);
			}
		}

		/// <summary>
		/// 後処理
		/// </summary>
		public override void Dispose()
		{
			if ( m_MemoryCardListView != null ){ m_MemoryCardListView.Dispose(); m_MemoryCardListView = null; }

			// After both views are released, the local flag save on the user card list runs on
			// every call to Dispose.
			if( m_MemorySortView != null ){ m_MemorySortView.Dispose(); m_MemorySortView = null; }

            // データのセーブ
            GameData.inst.m_userCardList.SaveLocalFlag(true);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// BGM再生
			PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

			// Unlike the awakening picker, this list applies no restriction, so all cards can be
			// tapped.
			CMemoryCardList MemoryCardList = new CMemoryCardList( Scene.m_GameData.m_userCardList );

			// カードリスト
			m_MemoryCardListView = new CMemoryCardListView( false, MemoryCardList, null, Scene.m_GameData.m_userCardList, m_GameSceneManager.GetGameData().GetCardSortType(), false, m_BasePos, m_BaseZ, m_CardListScrollX, GetGameObjectFactory(), GetNumberSpriteFactory() );

			// 画面タイトル
			m_GameSceneManager.SetNextTitleText( GameStatus.TextID.MemoryListTitle );
			// 説明文
			m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.MemoryListHelp );
		}

		/// <summary>
		/// 読み込み中判定
		/// </summary>
		public override bool IsLoading()
		{
			// カードリスト
			if( m_MemoryCardListView != null && m_MemoryCardListView.IsLoading() == true )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			// カードリスト
			if( m_MemoryCardListView != null ){ m_MemoryCardListView.UpdateLoading(); }


			// Loading runs every frame, but input is read only while the scene is active and its
			// colliders are on.
			if( m_Active == false || m_Collider == false )
			{
				return;
			}

			// 処理遷移
			Event();
		}

		/// <summary>
		/// 位置更新
		/// </summary>
		public override void UpdatePos()
		{
			// ベースの位置の更新
			base.UpdatePos();

			// カードリスト
			if( m_MemoryCardListView != null ){ m_MemoryCardListView.UpdatePos(); }

		}

		// 処理遷移
		private void Event()
		{
			// ソートボタンが押された場合
			if( m_MemorySortView != null )
			{
				// An open sort view takes all input, so back, list and sort button checks wait
				// until it closes.
				m_MemorySortView.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager.GetGameData(), m_MemoryCardListView, m_GameSceneManager.GetMemoryUISet().GetSortButton() );

				if( m_MemorySortView.IsTapOKButton() == true )
				{
					// OK and Close differ only in the sound played; both dispose the view and
					// restore colliders.
					PlayTapSE();
					CloseSortView();
				}
				else if( m_MemorySortView.IsTapCloseButton() == true )
				{
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					CloseSortView();
				}
			}
			else
			{
				// 戻るボタンが押された場合
				if( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() == true)
				{
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					// There is no return after this transition, so the list is still updated in
					// this frame.
					m_GameSceneManager.BeginTransition( new S1701(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN );
				}

				// カードリスト
				m_MemoryCardListView.Update( m_GameSceneManager.GetInputState() );


				// カードリストの、カードがタップされた場合
				GameStatus.UserCard userCardData = null;

				if( m_MemoryCardListView.IsTappedCard( ref userCardData ) == true )
				{
					PlayTapSE();
					// The detail scene gets page index 0, the current scroll X and the return name
					// "S1761". Exchange cards and the selected list are null because this list is
					// not part of an exchange.
					m_GameSceneManager.BeginTransition( new S1762(m_GameSceneManager, userCardData, 0, m_MemoryCardListView.GetScrollX(), "S1761", null, null, null), ESceneTransitionType.SLIDELEFT );
				}

				// ソートボタンが押された場合
				if( m_GameSceneManager.GetMemoryUISet().GetSortButton().IsTapped() == true )
				{
					PlayTapSE();
					OpenSortView();
				}
			}
		}


		/// <summary>
		/// ソートを開く
		/// </summary>
		private void OpenSortView()
		{
			// This guard keeps a single sort view; repeated taps on the sort button while it is
			// open do nothing.
			if( m_MemorySortView != null )
			{
				return;
			}

			m_MemorySortView = new CMemorySortView( 100, m_GameSceneManager.GetGameData().GetCardSortType(), GetGameObjectFactory() );

			// The list and shared UI colliders are turned off so that only the sort view responds;
			// CloseSortView turns them back on.
			ColliderControlMain( false );
			m_MemorySortView.ColliderControl( true );
			m_GameSceneManager.ColliderControlUISet( false );

		}

		/// <summary>
		/// ソートを閉じる
		/// </summary>
		private void CloseSortView()
		{
			// When no sort view is open, this returns without touching any colliders.
			if( m_MemorySortView == null )
			{
				return;
			}

			m_MemorySortView.Dispose();
			m_MemorySortView	= null;

			ColliderControlMain( true );
			m_GameSceneManager.ColliderControlUISet( true );
		}


	}
}
}
