/*
 * Builds a scrolling popup that lists talk log entries, one fixed-height block per entry. The
 * constructor preloads the sprites the blocks share into a reserver, creates the popup base, and
 * then creates a scroll block list that is handed this window as its block factory. The overrides
 * below report the entry count and the block height, and build the block for a given index.
 * Per-frame calls forward loading, positioning and input to the base and the list, and the tap
 * queries read their results back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFriendCommentWindow : CScrollBlockFactory<CFriendCommentBlock>
{
	private GameStatus.UserTalklogList			m_CommentDataList			= null;

	private float								m_BlockHeight				= 0f;
	
	private CGameObjectFactory					m_GameObjectFactory			= null;

	private Rect								m_Rect						= new Rect();
	
	private int									m_ZOrder					= 0;
	
	private CSpriteBasePos						m_BasePos					= null;	
	private CSpriteBaseZ						m_BaseZ						= null;

	private CGameObjectReserver					m_GameObjectReserver		= null;
	
	private CPopupBase							m_Base						= null;
	
	private CScrollBlockList<CFriendCommentBlock>
												m_BlockList					= null;
	
	public CFriendCommentWindow( int ZOrder, GameStatus.UserTalklogList CommentDataList, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, float BeginScrollY,
								CGameObjectFactory GameObjectFactory )
	{
		m_CommentDataList = CommentDataList;
		
		m_BlockHeight = 233.0f;
		
		// The visible list area is three and a half blocks tall: 233 × 3.5 = 815.5. The window
		// height is then 102 + 815.5 + 5 = 922.5.
		float			pHeight = m_BlockHeight * 3.5f;
		Vector2			ScreenSize = new Vector2( 960, 540 );
		Vector2			WindowSize = new Vector2( 1580, 102+pHeight + 5 );
		
		m_GameObjectFactory = GameObjectFactory;
		
		// The list rect is 1442 wide and centred on x = 960, so it starts at 239. Its top sits 102
		// below the window's top edge: 540 − 922.5 / 2 + 102 = 180.75.
		m_Rect = new Rect( ScreenSize.x - 721, ScreenSize.y + WindowSize.y * (-0.5f) + 102, 1442, pHeight );
		
		m_ZOrder = ZOrder;
		
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		
		//	リソースの準備
		m_GameObjectReserver = new CGameObjectReserver();
		
		// Sprites added here are shared by every comment block, each of which receives this
		// reserver in CreateByIndex.
		m_GameObjectReserver.Add( "64Panel", GameObjectFactory.Create( EAssetGroup.S0000, "64Panel" ) );
		
		m_GameObjectReserver.Add( "friend_img_arrow", GameObjectFactory.Create( EAssetGroup.S4000, "friend_img_arrow" ) );
		m_GameObjectReserver.Add( "friend_img_bubble_me", GameObjectFactory.Create( EAssetGroup.S4000, "friend_img_bubble_me" ) );
		m_GameObjectReserver.Add( "friend_img_bubble_you", GameObjectFactory.Create( EAssetGroup.S4000, "friend_img_bubble_you" ) );
		
		m_GameObjectReserver.Add( "common_img_hr", GameObjectFactory.Create( EAssetGroup.S1700, "common_img_hr" ) );

		//	背景作成
		m_Base = new CPopupBase( ScreenSize, ZOrder, WindowSize, "コメント閲覧", true, GameObjectFactory, "common_img_popup_base" );

		//	スクロールバーの追加
		m_BlockList = new CScrollBlockList<CFriendCommentBlock>( m_Rect, ZOrder + (int)1, BasePos, BaseZ, BeginScrollY, this, GameObjectFactory, 32.0f, 0, 16f );
		
		m_Base.SetBase( BasePos, BaseZ );
	}
	
	public	void	Dispose()
	{
		// Releases the list first, then the base, and the reserver last, because the blocks the
		// list built were given that reserver. Each field is nulled, so a second call does
		// nothing.
		if( m_BlockList != null )
		{
			m_BlockList.Dispose();
			m_BlockList = null;
		}
		
		if( m_Base != null )
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if( m_GameObjectReserver != null )
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
	}
	
	override public CFriendCommentBlock CreateByIndex( int Index, CSprite Mask )
	{
		// Index must lie from 0 to GetNumofBlock() − 1. Blocks stack downward from the list rect's
		// top by one block height each, so index 2 starts 466 below it. They sit one Z step above
		// the list (ZOrder + 2).
		GameStatus.UserTalklogList.UserTalklog	A = m_CommentDataList[ Index ];
		
		return new CFriendCommentBlock( m_Rect.position + new Vector2(0, m_BlockHeight *Index), m_ZOrder + (int)2, A, Mask, m_BasePos, m_BaseZ, new Vector2( 1441, m_BlockHeight ), m_GameObjectFactory, m_GameObjectReserver );
	}
	
	override public	int		GetNumofBlock()
	{
		return m_CommentDataList.Length;
	}
	
	override public	float	GetBlockHeight()
	{
		return m_BlockHeight;
	}

	public		void			ActiveControl( bool Active )
	{
		// These null checks, like those in ColliderControl, make the call a no-op after Dispose.
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		
		if( m_BlockList != null )
		{
			m_BlockList.ActiveControl( Active );
		}
	}
	
	public		void			ColliderControl( bool Collider )
	{
		if( m_Base != null )
		{
			m_Base.ColliderControl( Collider );
		}
		
		if( m_BlockList != null )
		{
			m_BlockList.ColliderControl( Collider );
		}
	}
	
	public		void			UpdateLoading()
	{
		// UpdateLoading through IsTappedFriend dereference the list and the base without checks,
		// so they may only be called between construction and Dispose.
		m_BlockList.UpdateLoading();
	}
	
	public		bool			IsLoading()
	{
		return m_BlockList.IsLoading();
	}

	public		void			UpdatePos()
	{
		m_Base.UpdatePos();
		m_BlockList.UpdatePos();
	}
	
	public		void			CheckInput( CInputState InputState )
	{
		m_Base.CheckInput( InputState );

		// When the list reports that it handled the input, the base's collider is turned off and
		// its pending input cleared, so the same touch does not also act on the popup base, such
		// as its close button. Otherwise the base's collider is switched back on at every call.
		if( m_BlockList.CheckInput( InputState ) == true )
		{
			m_Base.ColliderControl( false );	//	ヌケターン不能問題
			m_Base.ClearInput();
		}
		else
		{
			m_Base.ColliderControl( true );
		}
	}
	
	public		float			GetScrollY()
	{
		return m_BlockList.GetScrollY();
	}
	
	public		bool			IsTappedCloseButton()
	{
		return m_Base.IsTappedCloseButton();
	}
	
	public bool IsTappedFriend( ref long FriendID )
	{
		// Returns at the first block that reports a tap, with FriendID as that block wrote it.
		// Null slots in the list's blocks are skipped.
		List<CFriendCommentBlock> blocks = m_BlockList.GetList();
		foreach (CFriendCommentBlock block in blocks)
		{
			if (block == null) { continue; }
			
			if (block.IsTappedFriend( ref FriendID ))
			{
				return true;
			}
		}
		
		return false;
	}
}
