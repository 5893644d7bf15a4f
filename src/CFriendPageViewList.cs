/*
 * Manages a horizontally paged friend list and builds its pages lazily. The base receives (Length
 * + 3) / 4, which is one page per four friends rounded up, and a page is built only when it lies
 * within one of the current page. The constructor loads the sprites every friend view shares and
 * creates a level-number sprite factory, and each page is handed both. Loading, input and tap
 * queries are forwarded to the pages built so far.
 */
using UnityEngine;
using Project;
using Scene = Project.Unity.Scene;

public class CFriendPageViewList : CPageViewList<CFriendPageView>
{
	private EFriendViewType			m_FriendViewType;
	private	GameStatus.FriendCommonList			m_FriendList;
	private CNumberSpriteFactory	m_NumberSpriteFactory;
	private CNumberSpriteFactory	m_LVNumberSpriteFactory;
	private CGameObjectReserver				m_GameObjectReserver;

	/// <summary>
	/// (FriendList.Length + 3) / 4 rounds up: 9 friends give 3 pages, 8 give 2, and none gives 0.
	/// </summary>
	public CFriendPageViewList ( Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Rect MaskRect,
		EFriendViewType FriendViewType, GameStatus.FriendCommonList FriendList,
		CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory,
		Transform PoolTransform )
		: base( Scene.Canvas.Layer1, Pos, ZOrder, BasePos, BaseZ, MaskRect, ( FriendList.Length + 3 ) / 4, GameObjectFactory )
	{
		m_FriendViewType = FriendViewType;
		
		m_FriendList = FriendList;
		
		m_NumberSpriteFactory = NumberSpriteFactory;

		// This level-number factory is created here and disposed in Dispose, unlike
		// m_NumberSpriteFactory, which comes from the caller and is only dropped there.
		m_LVNumberSpriteFactory = new CNumberSpriteFactory( "common_num_card_lv{0}", GameObjectFactory, PoolTransform );
		
		//	リソースの準備
		m_GameObjectReserver = new CGameObjectReserver();

		// The reserver must be filled before BuildList below, because each page is built with it.
		m_GameObjectReserver.Add( "common_img_flame3_base", GameObjectFactory.Create( EAssetGroup.S4000, "common_img_flame3_base" ) );
		m_GameObjectReserver.Add( "common_img_lv_w", GameObjectFactory.Create( EAssetGroup.S4000, "common_img_lv_w" ) );
		m_GameObjectReserver.Add( "common_num_card_lv", GameObjectFactory.Create( EAssetGroup.S4000, "common_num_card_lv" ) );

		m_GameObjectReserver.Add( "friend_img_login_base", GameObjectFactory.Create( EAssetGroup.S4000, "friend_img_login_base" ) );

		m_GameObjectReserver.Add( "friend_btn_request_apply", GameObjectFactory.Create( EAssetGroup.S4000, "friend_btn_request_apply" ) );
		m_GameObjectReserver.Add( "friend_btn_profile", GameObjectFactory.Create( EAssetGroup.S4000, "friend_btn_profile" ) );
		m_GameObjectReserver.Add( "friend_btn_request_cancel", GameObjectFactory.Create( EAssetGroup.S4000, "friend_btn_request_cancel" ) );
		m_GameObjectReserver.Add( "friend_btn_request_refusal", GameObjectFactory.Create( EAssetGroup.S4000, "friend_btn_request_refusal" ) );

		BuildList();
		
		UpdateBase();
		Common.ObjectSorting( m_Mask.GetSprite().GetGameObject() );
	}
	
	override public void Dispose()
	{
		// Base teardown runs first, and only then are the reserver and the level-number factory
		// that the pages were built with released.
		base.Dispose();
		
		if( m_GameObjectReserver != null )
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
		
		if( m_LVNumberSpriteFactory != null )
		{
			m_LVNumberSpriteFactory.Dispose();
			m_LVNumberSpriteFactory = null;
		}
		
		m_NumberSpriteFactory = null;
	}
	
	//	リソースのロード関連
	public	void	UpdateLoading()
	{
		if( m_List != null )
		{
			foreach( CFriendPageView Page in m_List )
			{
				if( Page != null )
				{
					Page.UpdateLoading();
				}
			}
		}
	}
	
	public	bool	IsLoading()
	{
		if( m_List != null )
		{
			foreach( CFriendPageView Page in m_List )
			{
				if( Page != null && ( Page.IsLoading() == true ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	override public		void		BuildList()
	{
		// Only pages within one of the current page are created, and the rest stay null until a
		// later call finds them in range. With current page 0, indices 0 and 1 are built; with
		// page 4, indices 3 to 5. Pages that already exist are kept, not rebuilt.
		for( int Index = 0; Index < m_List.Count; Index++ )
		{
			bool	InShowRange = ( Index >= m_CurrentPageIndex - 1 ) && ( Index <= m_CurrentPageIndex + 1 );
			
			if( !InShowRange )
			{
				continue;
			}
			
			if( m_List[ Index ] == null )
			{
				// Each page is shifted right by one mask width per index, so page 2 starts two
				// mask widths from m_Pos.
				CFriendPageView	Page = new CFriendPageView(
					m_Layer,
					m_Pos + new Vector2( m_MaskRect.size.x * Index, 0.0f ),
					m_ZOrder + 1,
					Index,
					m_Mask.GetSprite(),
					m_FriendViewType,
					m_FriendList,
					m_GameObjectFactory,
					m_NumberSpriteFactory,
					m_LVNumberSpriteFactory,
					m_GameObjectReserver);
				
				// A new page is bound to the list's base position and Z as soon as it is created.
				Page.SetBase( m_BasePos, m_BaseZ );
				
				m_List[ Index ] = Page;
			}
		}
	}
	
	//	以下個別の関数
	public	void			CheckInput( CInputState InputState )
	{
		if( m_List != null )
		{
			foreach( CFriendPageView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.CheckInput( InputState );
				}
			}
		}
	}
	
	public	bool			IsTappedLeftButton( ref GameStatus.FriendCommon userFriend )
	{
		if( m_List != null )
		{
			foreach( CFriendPageView Friend in m_List )
			{
				if( Friend != null && ( Friend.IsTappedLeftButton( ref userFriend ) == true ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public	bool			IsTappedRightButton( ref GameStatus.FriendCommon userFriend )
	{
		if( m_List != null )
		{
			foreach( CFriendPageView Friend in m_List )
			{
				if( Friend != null && ( Friend.IsTappedRightButton( ref userFriend ) == true ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
