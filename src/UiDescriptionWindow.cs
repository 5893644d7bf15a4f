/*
 * Shows a help window of one or more image pages over a half-black backdrop, with a close button.
 * When there is more than one page, it also adds side arrows and horizontal swipe paging.
 * CheckInput feeds the close button and the swipe rect. Update keeps the view window built,
 * advances any running page snap, and then turns swipe input into dragging or a new snap. A snap
 * works as a small state machine: BeginLocalTransition enters TRANSITION_PAGE and remembers the
 * state to return to, UpdateLocalTransitionPage interpolates the scroll, and EndLocalTransition
 * restores that state.
 */
using UnityEngine;

/// <summary>
/// 説明ウィンドウ.
/// </summary>
public class UiDescriptionWindow {
	/// <summary>
	/// ローカルステート.
	/// </summary>
	private enum ELocalState {
		DEFAULT,
		TRANSITION_PAGE,
	}
	
	//==============================================================
	// メンバ
	//--------------------------------------------------------------
	
	//! ローカルステート.
	private ELocalState			m_LocalState;
	
	//! 背景画像.
	private CHalfBlackBackSprite		m_Background;
	
	//! 閉じるボタン画像
	private CSprite					m_CloseButton;
	
	//! ビューリスト.
	private UiDescriptionViewList	m_viewList;
	
	//! 左右矢印
	private CLRArrow				m_LRArrow;
	
	//! 矩形入力.
	private CInputRect				m_InputRect;
	//! スワイプ合計値
	private float					m_TotalScrollX;
	//! スクロール値.
	private float					m_BeginScrollX;
	//! スクロール値.
	private float					m_EndScrollX;
	//! ローカルステート移行.
	private float					m_LocalTransitionParseTime;
	//! 次のローカルステート.
	private ELocalState				m_NextLocalState;
	
	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	public UiDescriptionWindow( int[] fileNumber,int ZOrder, CGameObjectFactory GameObjectFactory, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		m_LocalState = ELocalState.DEFAULT;
		
		// ファイル名変更
		string[] fileNames = new string[ fileNumber.Length ];
		for( int i = 0; i < fileNames.Length; i++ )
		{
			// Each number is zero-padded to two digits, so 3 becomes imagehelp_03 and 12 becomes
			// imagehelp_12.
			fileNames[i] = string.Format("imagehelp_{0:D2}", fileNumber[i]);
		}
		
		m_Background = new CHalfBlackBackSprite( ZOrder, BaseZ, GameObjectFactory );

		// ビュー初期化.
		Vector2 Pos = new Vector2( 960, 540 );
		// Layers rise by one: the backdrop is at ZOrder, the pages at ZOrder+1, and the close
		// button and arrows at ZOrder+2.
		ZOrder++;
		m_viewList = new UiDescriptionViewList( fileNames, Pos, ZOrder, BasePos, BaseZ, GameObjectFactory );
		
		Vector2 SpriteSize = m_viewList.GetSize();
		ZOrder++;
		// Placed at the view's corner. With views 1200 by 800, Pos plus (600, -400) gives (1560,
		// 140).
		m_CloseButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S1700, "common_btn_close" ),
		                                    "CloseButton",
		                                    Project.Unity.Scene.Canvas.Layer1,
		                                    Project.Anchor.TopLeft,
		                                    Pos + new Vector2( SpriteSize.x, -SpriteSize.y ) / 2.0f,
		                                    ZOrder,
		                                    1.0f );
		m_CloseButton.SetBase( BasePos, BaseZ );

		float offsetX = SpriteSize.x / 2.0f;
		if ( 1 < fileNames.Length )
		{
			// The arrows sit 30 units outside the left and right edges of the page.
			m_LRArrow = new CLRArrow( new Vector2( Pos.x - offsetX - 30.0f, Pos.y ), 
			                          new Vector2( Pos.x + offsetX + 30.0f , Pos.y ), 
			                          ZOrder , GameObjectFactory, "common_img_arrow" );
			m_LRArrow.SetBase( BasePos, BaseZ );
			m_InputRect = new CInputRect( new Rect( Pos.x - offsetX, Pos.y - SpriteSize.y /2.0f, SpriteSize.x, SpriteSize.y ) );
		} 
		else 
		{
			m_LRArrow = null;
			// A single page gets no arrows and an input rect that covers no area.
			m_InputRect = new CInputRect( new Rect() );			
		}
		

		// 出現する矢印の調整
		UpdateShowButton();
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public void	Dispose() {
		if( m_Background != null )
		{
			m_Background.Dispose();
			m_Background = null;
		}
		
		if( m_LRArrow != null)
		{
			m_LRArrow.Dispose();
			m_LRArrow = null;
		}
		
		if( m_CloseButton != null )
		{
			m_CloseButton.Dispose();
			m_CloseButton = null;
		}
		
		if( m_viewList != null )
		{
			m_viewList.Dispose();
			// Holds an ordered list of card sprites and passes each call on to every non-null
			// entry, so a whole group of cards can be driven through one object. Entries may be
			// null because Add stores whatever it is given, and every loop skips them. IsLoading
			// and IsTapped fold the per-card answers into one bool that is true as soon as any
			// card answers true. Dispose releases all cards and drops the list; after that only
			// Dispose may be called again, since every other method reads m_List.
			m_viewList = null;
		}
	}

	/// <summary>
	/// アクティブ操作.
	/// </summary>
	public void	ActiveControl( bool Active ) {
		if( m_LRArrow != null )
		{
			m_LRArrow.ActiveControl( Active );
		}
		m_Background.ActiveControl( Active );
		m_viewList.ActiveControl( Active );
	}
	
	/// <summary>
	/// コライダー操作.
	/// </summary>
	public void	ColliderControl( bool Collider ) {
		m_CloseButton.ColliderControl( Collider );
		m_viewList.ColliderControl( Collider );
	}
	
	/// <summary>
	/// 入力チェック.
	/// </summary>
	/// <param name="InputState">入力状態</param>
	public void	CheckInput( CInputState InputState ) {
		
		if( m_CloseButton != null )
		{
			m_CloseButton.CheckInput( InputState, false, null );
		}
		
		// Feeds the swipe rect whose state CheckPageSwipe reads during Update.
		m_InputRect.Check( InputState );
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public void	Update() 
	{
		// BuildList runs first, so the pages around an index changed by the previous swipe exist
		// before they are moved.
		m_viewList.BuildList();
		UpdateLocalTransition();
		CheckPageSwipe();
		
		if( m_LRArrow != null )
		{
			m_LRArrow.UpdateFrame();
		}
		
	}
	
	
	/// <summary>
	/// 適切な矢印ボタン表示
	/// </summary>
	private void UpdateShowButton()
	{
		if( m_LRArrow != null )
		{
			m_LRArrow.SetShowLeft( m_viewList.GetCurrentPageIndex() > 0 );
			// For example, with three pages, index 0 shows only the right arrow and index 2 shows
			// only the left arrow.
			m_LRArrow.SetShowRight( m_viewList.GetCurrentPageIndex() < m_viewList.GetNumofPage() - 1 );
		}
	}
	
	/// <summary>
	/// 左右スワイプ切り替え
	/// </summary>
	private  void CheckPageSwipe()
	{
		if( m_InputRect.IsSwiping() ) 
		{
			// While the finger is down, each frame's x distance is both summed and applied, so the
			// pages follow the drag.
			float Move = m_InputRect.GetSwipeDistance().x;
			m_TotalScrollX += Move;
			if( m_viewList != null )
			{
				m_viewList.AddScrollX( Move );
			}
			
			m_viewList.UpdatePos();
		}
		else if( m_TotalScrollX != 0.0f ) 
		{
			// On release, a drag of at least 100 units changes the page. A leftward (negative)
			// drag goes to the next page and a rightward one to the previous page. A shorter drag
			// just springs back to the current page.
			if( m_TotalScrollX <= -100.0f )
			{
				m_viewList.AddPage( 1, false );
			}
			else if( m_TotalScrollX >= 100.0f )
			{
				m_viewList.AddPage( -1, false );
			}
			// The snap runs from where the drag left the scroll to the current page's position.
			m_BeginScrollX = m_viewList.GetScrollX();
			m_EndScrollX = m_viewList.GetCurrentPagePosX();
			m_TotalScrollX = 0;
			// The state to come back to once the snap ends is kept: the current one, or while a
			// snap is running, the one that snap returns to.
			BeginLocalTransition( m_LocalState == ELocalState.TRANSITION_PAGE ? m_NextLocalState : m_LocalState, ELocalState.TRANSITION_PAGE );
			m_viewList.UpdatePos();			
		}
	}

	/// <summary>
	/// ローカルステート更新.
	/// </summary>
	private void UpdateLocalTransition() {
	
		switch( m_LocalState )
		{
		case ELocalState.TRANSITION_PAGE: UpdateLocalTransitionPage(); break;
		}
	}
	
	/// <summary>
	/// ローカルステート更新[ページ遷移].
	/// </summary>
	private void UpdateLocalTransitionPage()
	{
		m_LocalTransitionParseTime += Time.deltaTime;
		
		// 距離が長いほど時間かける
		float parseTime = 0.01f * Mathf.Abs( m_EndScrollX - m_BeginScrollX ) / m_viewList.GetSize().x;
		
		// The duration is 0.01 seconds per page width travelled, so 600 units on 1200-wide pages
		// gives 0.005 seconds. A zero distance gives zero, so this branch ends the snap on its
		// first frame without dividing by it.
		if( m_LocalTransitionParseTime >= parseTime ) 
		{
			// Setting the exact end value keeps the strip from stopping short of the page by the
			// last frame's fraction.
			m_viewList.SetScrollX( m_EndScrollX );
			EndLocalTransition();
			m_viewList.UpdatePos();
		}
		else 
		{
			float scrollX = m_BeginScrollX;
			// This is linear interpolation: halfway through the time puts the scroll halfway from
			// begin to end.
			scrollX += ( m_EndScrollX - m_BeginScrollX ) * ( m_LocalTransitionParseTime / parseTime );
			m_viewList.SetScrollX( scrollX );
			m_viewList.UpdatePos();
		}
	}
	
	/// <summary>
	/// ローカルステート遷移開始.
	/// </summary>
	private void BeginLocalTransition( ELocalState NextLocalState, ELocalState TransitionState ) {
		m_LocalTransitionParseTime = 0.0f;
		m_NextLocalState = NextLocalState;
		m_LocalState = TransitionState;
		
		// The arrows are refreshed here because AddPage has already changed the current index.
		UpdateShowButton();
	}
	
	/// <summary>
	/// ローカルステート遷移終了.
	/// </summary>
	private void EndLocalTransition() {
		m_LocalState = m_NextLocalState;
		UpdateShowButton();
	}
	
	/// <summary>
	/// 座標更新.
	/// </summary>
	public void	UpdatePos() {
		if( m_viewList != null )
		{
			m_viewList.UpdatePos();
		}
		
		if( m_CloseButton != null )
		{
			m_CloseButton.UpdatePos();
		}

		if( m_LRArrow != null )
		{
			m_LRArrow.UpdatePos();
		}
	}
	
	/// <summary>
	/// 閉じるボタンのタップ検知.
	/// </summary>
	/// <returns>閉じるボタンがタップされたら<c>true</c>.</returns>
	public bool IsTappedCloseButton()
	{
		return m_CloseButton.IsTapped();
	}
}
