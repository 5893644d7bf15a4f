/*
 * Lays out a ten-slot grid of selected cards for the strengthen screen: occupied slots get card
 * thumbnails and the rest get empty-slot images. Both lists are driven together for visibility,
 * colliders, observers and input. A tap on either list counts as a tap on the view, and only the
 * card list reports loading.
 */
using UnityEngine;

public class CMemoryStrengthenCardListView
{
	private	CCardSpriteList					m_CardList;
	private	CSpriteList						m_EmptyCardList;

	public CMemoryStrengthenCardListView( int ZOrder, CMemorySelectedCardList SelectedCardList, CGameObjectFactory GameObjectFactory )
	{
		m_CardList					 = new CCardSpriteList();
		m_EmptyCardList				 = new CSpriteList();

		int	Loop;
		// Slots fill row by row, six on the first row and four on the second; slot 7 gives x = 764
		// + 203*1 = 967 and y = 344 + 282 = 626.
		for( Loop = 0; Loop < 10; ++Loop ){
			float	posX = 764 + (203*(Loop%6));
			float	PosY = 344 + (282*(Loop<6?0:1));
			// Cards fill the first GetNumof() slots in list order; if more than ten are selected,
			// only the first ten are shown.
			if( Loop < SelectedCardList.GetNumof() ){
				m_CardList.Add( new CCardSprite( SelectedCardList.GetUserCardData(Loop), GameStatus.CardImageType.Thumbnail, new Vector2( posX, PosY), ZOrder, 0.95767194f, null, null, null, GameObjectFactory ) );
			} else {
				// Each empty sprite is named after its slot, e.g. EmptyCard7.
				m_EmptyCardList.Add( GameObjectFactory.CreateUISprite( "memory_card_empty_s", string.Format("EmptyCard{0}",Loop ), new Vector2(posX, PosY), ZOrder ) );
			}
		}
	}

	public void Dispose()
	{
		if( m_EmptyCardList != null ){			m_EmptyCardList.Dispose();						m_EmptyCardList = null;				}
		if( m_CardList != null ){				m_CardList.Dispose();							m_CardList = null;					}
	}

	public void ActiveControl( bool Active )
	{
		m_CardList.ActiveControl( Active );
		m_EmptyCardList.ActiveControl( Active );
	}

	public void ColliderControl( bool Collider )
	{
		m_CardList.ColliderControl( Collider );
		m_EmptyCardList.ColliderControl( Collider );
	}

	public void UpdateLoading()
	{
		m_CardList.UpdateLoading();
	}
	
	public bool IsLoading()
	{
		if( m_CardList.IsLoading() )				return	true;
		return	false;
	}

	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		m_CardList.SetSpriteObserver( SpriteObserver );
		m_EmptyCardList.SetSpriteObserver( SpriteObserver );
	}

	public void CheckInput( CInputState InputState )
	{
		m_CardList.CheckInput( InputState, false, null );
		m_EmptyCardList.CheckInput( InputState );
	}

	public bool IsTapped()
	{
		if( m_CardList.IsTapped() ){				return	true;			}
		if( m_EmptyCardList.IsTapped() ){			return	true;			}
		return	false;
	}
}
