/*
 * Lists the user's cards so that one can be picked as the awakening partner for a given source
 * card. The constructor keeps the source card, the currently selected card and the list's scroll
 * X, and it requests the shared background, title bar, header and sort button. Initialize builds
 * the list view and disables the cards that cannot be used with the source card. Update keeps list
 * loading going, but it runs Event only while both the active and collider flags are set. Event
 * sends input either to an open sort view or to the back button, the card list and the sort
 * button. Every transition passes the list's current scroll X so the position can be restored
 * later.
 */
using UnityEngine;
namespace Project {
public partial class Scene : MonoBehaviour {

	// オーラアウェーク素材選択画面
	public class S1733 : CGameScene
	{
		// 交換前のカードのデータ
		private GameStatus.UserCard m_SourceUserCardData;
		// 交換後のカードのデータ
		private GameStatus.UserCard m_SelectedUserCardData;

		// 交換素材リスト
		private CMemoryCardListView m_MemoryCardListView;
		// カードリストの初期スクロール座標Ｘ
		private float m_CardListScrollX;

		// ソート表示
		private CMemorySortView m_MemorySortView;


		// 初期化
		public S1733( CGameSceneManager GameSceneManager, GameStatus.UserCard SourceUserCardData, GameStatus.UserCard SelectedUserCardData, float CardListScrollX ) : base( GameSceneManager, null, null )
		{
			// 交換前のカードのデータ
			m_SourceUserCardData = SourceUserCardData;
			// 交換後のカードのデータ
			m_SelectedUserCardData = SelectedUserCardData;

			// 交換素材リスト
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
			// Both views get the m_Active field, not the InputActive argument.
			if (m_MemoryCardListView != null) { m_MemoryCardListView.ActiveControl(m_Active); }

			if (m_MemorySortView != null) { m_MemorySortView.ActiveControl( m_Active ); }
		}


		/// <summary>
		/// 反応制御
		/// </summary>
		public override void onColliderControl( bool InputCollider )
		{
			// As in onActiveControl, the m_Collider field is forwarded rather than the
			// InputCollider argument.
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

			if( m_MemorySortView != null ){ m_MemorySortView.Dispose(); m_MemorySortView = null; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// BGM再生
			PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

			// The list is built over the shared user card list held in Scene.m_GameData, which is
			// also passed to the list view below.
			CMemoryCardList MemoryCardList = new CMemoryCardList( Scene.m_GameData.m_userCardList );

			// 覚醒ベースにできないカードをリストから除外する
			MemoryCardList.SetDisableCanTapLimitEvolve( m_SourceUserCardData );

			// カードリスト
			m_MemoryCardListView = new CMemoryCardListView( false, MemoryCardList, null, Scene.m_GameData.m_userCardList, m_GameSceneManager.GetGameData().GetCardSortType(), true, m_BasePos, m_BaseZ, m_CardListScrollX, GetGameObjectFactory(), GetNumberSpriteFactory() );

			// 画面タイトル
			m_GameSceneManager.SetNextTitleText( GameStatus.TextID.MemoryAwareSelect );
			// 説明文
			m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.MemoryAwareSelectHelp );
		}

		/// <summary>
		/// 読み込み中判定
		/// </summary>
		public override bool IsLoading()
		{
			// カードリスト
			if( m_MemoryCardListView != null && m_MemoryCardListView.IsLoading() )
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
			if( m_MemoryCardListView != null ){ m_MemoryCardListView.UpdateLoading(); }

			// Loading advances even while the scene is inactive or has colliders off; only input
			// handling is skipped.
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
				// While the sort view exists, it takes all input and the header, list and sort
				// button are not polled. It is given the game data, the list view and the sort
				// button.
				m_MemorySortView.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager.GetGameData(), m_MemoryCardListView, m_GameSceneManager.GetMemoryUISet().GetSortButton() );

				if( m_MemorySortView.IsTapOKButton() == true )
				{
					// OK plays the tap sound and Close plays the back sound, but both close the
					// view the same way.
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
					// Back returns to S1732 with the previously selected card unchanged. Execution
					// continues after BeginTransition, so the list is still updated in this frame.
					m_GameSceneManager.BeginTransition( new S1732(m_GameSceneManager, m_SourceUserCardData, m_SelectedUserCardData, m_MemoryCardListView.GetScrollX()), ESceneTransitionType.SLIDERIGHT );
				}

				// カードリスト
				m_MemoryCardListView.Update( m_GameSceneManager.GetInputState() );

				// カードリストの、カードがタップされた場合
				GameStatus.UserCard userCardData = null;

				// IsTappedCard fills userCardData through ref. The tapped card becomes the new
				// selected card handed back to S1732, while the source card stays the same.
				if( m_MemoryCardListView.IsTappedCard( ref userCardData ) == true )
				{
					PlayTapSE();
					m_GameSceneManager.BeginTransition( new S1732(m_GameSceneManager, m_SourceUserCardData, userCardData, m_MemoryCardListView.GetScrollX()), ESceneTransitionType.SLIDERIGHT );
				}
				// カードリストの、カードが長押しされた場合
				else if( m_MemoryCardListView.IsLongTappedCard( ref userCardData ) == true )
				{
					PlayTapSE();
					// A long press is checked only when there was no tap. It opens the detail
					// scene S1762 with page index 0, the return name "S1733", both cards and no
					// selected-card list, so that scene has the context it needs to come back
					// here.
					m_GameSceneManager.BeginTransition( new S1762(m_GameSceneManager, userCardData, 0, m_MemoryCardListView.GetScrollX(), "S1733", m_SourceUserCardData, m_SelectedUserCardData, null), ESceneTransitionType.SLIDELEFT );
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
			// This guard stops a second sort view from being created while one is already open.
			if( m_MemorySortView != null )
			{
				return;
			}

			m_MemorySortView = new CMemorySortView( 100, m_GameSceneManager.GetGameData().GetCardSortType(), GetGameObjectFactory() );

			// Only the sort view keeps its colliders on; CloseSortView turns the list and shared
			// UI colliders back on.
			ColliderControlMain( false );
			m_MemorySortView.ColliderControl( true );
			m_GameSceneManager.ColliderControlUISet( false );

		}

		/// <summary>
		/// ソートを閉じる
		/// </summary>
		private void CloseSortView()
		{
			// With no sort view open, this returns early so colliders are not re-enabled for no
			// reason.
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
