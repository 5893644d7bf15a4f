/*
 * Builds one page of a friend list: up to four friend views in a 2 × 2 grid, taken from the shared
 * friend list starting at PageNumber × 4. Every other method passes the same call on to each view
 * on the page. The tap queries stop at the first view that reports a tap and leave the chosen
 * friend in the ref argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFriendPageView : CGameSceneObject
{
	private List<CFriendView>		m_List;

	//	コンストラクタ
	public CFriendPageView( GameObject layer,
							Vector2 Pos,
							int ZOrder,
							int PageNumber,
							CSprite MaskSprite,
							EFriendViewType FriendViewType,
							GameStatus.FriendCommonList FriendList,
							CGameObjectFactory GameObjectFactory,
							CNumberSpriteFactory NumberSpriteFactory,
							CNumberSpriteFactory LVNumberSpriteFactory,
							CGameObjectReserver GameObjectReserver)
	{
		m_List = new List<CFriendView>();

		int		cx
		,		cy
		;

		// Page n covers friend indices 4n to 4n + 3, so page 2 starts at 8.
		int start = PageNumber * 4;

		// The outer loop picks the column and the inner loop the row, so the left column fills top
		// to bottom before the right one. Start and start+1 go to x 505, start+2 and start+3 to x
		// 1415, with rows at y 318 and 641 relative to Pos.
		for ( cx = 0; cx < 2; cx++ )
		{
			for ( cy = 0; cy < 2; cy++ )
			{
				// break leaves only the row loop, and the column loop then breaks again at once,
				// so a short last page just holds fewer views. With 6 friends, page 1 gets two
				// views, both in the left column.
				if ( start >= FriendList.Length ) { break; }

				GameStatus.FriendCommon	userFriend = FriendList[start];

				Vector2		BasePos = Pos + new Vector2( 505.0f + 910 * cx, 318 + 323 * cy );

				m_List.Add( new CFriendView( layer, BasePos, ZOrder, MaskSprite, FriendViewType, userFriend, GameObjectFactory, NumberSpriteFactory, LVNumberSpriteFactory, GameObjectReserver ) );

				start++;
			}
		}
	}

	override public void Dispose()
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.Dispose();
				}
			}
			
			// Nulling the list makes every later call on this page do nothing.
			m_List = null;
		}
	}

	override public	void	ActiveControl( bool Active )
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.ActiveControl( Active );
				}
			}
		}
	}
	
	override public	void	ColliderControl( bool Collider )
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.ColliderControl( Collider );
				}
			}
		}
	}
	
	//	リソースのロード関連
	public	void	UpdateLoading()
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.UpdateLoading();
				}
			}
		}
	}
	
	public	bool	IsLoading()
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null && ( Friend.IsLoading() == true ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	override public	void	SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.SetBase( BasePos, BaseZ );
				}
			}
		}
	}
	
	override public	void	UpdatePos()
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend != null )
				{
					Friend.UpdatePos();
				}
			}
		}
	}
	
	//	以下個別の関数
	public		void			CheckInput( CInputState InputState )
	{

		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				// There is no null check here or in the tap queries because views are only ever
				// added as newly created objects, so the list holds no nulls.
				Friend.CheckInput( InputState );
			}
		}
	}
	public		bool			IsTappedLeftButton( ref GameStatus.FriendCommon userFriend )
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				// Returns at the first view that reports a tap, with userFriend as that view wrote
				// it.
				if( Friend.IsTappedLeftButton( ref userFriend ) == true )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	public		bool			IsTappedRightButton( ref GameStatus.FriendCommon userFriend )
	{
		if( m_List != null )
		{
			foreach( CFriendView Friend in m_List )
			{
				if( Friend.IsTappedRightButton( ref userFriend ) == true )
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
