/*
 * Runs a popup log window that acts as the factory for a scroll list of log rows. The list asks it
 * for the row count, the row height and each row by index. Button and divider objects are
 * registered once in a reserver and handed to every row. Input goes to the popup and to the list,
 * and when the list reports input the popup's collider is turned off and its input cleared.
 */
using UnityEngine;

public class CStoryLogWindow : CScrollBlockFactory< CStoryLogBlock >
{
	////////////////////////////////////////////////////////////////////////
	//	Constructor/Destructor

	public CStoryLogWindow( int ZOrder, CStoryLogDataList LogDataList, CGameObjectFactory GameObjectFactory )
	{
		m_LogDataList = LogDataList;

		float	HeaderHeight = 101.0f;
		Vector2	OriginPos = new Vector2( 960.0f, 111.0f );
		m_BlockSize = new Vector2( 960.0f, 194.0f );

		m_GameObjectFactory = GameObjectFactory;

		// The scroll area is 1431 wide, centred on x 960 and placed below the header: x = 244.5, y
		// = 111 + 50.5 + 8 = 169.5, height = 997 - 101 - 24 = 872.
		m_Rect = new Rect
		(
			OriginPos.x - 1431.0f * 0.5f,
			OriginPos.y + HeaderHeight * 0.5f + 8.0f,
			1431.0f,
			997.0f - HeaderHeight - 24.0f
		);

		m_ZOrder = ZOrder;

		m_GameObjectReserver = new CGameObjectReserver();
		m_GameObjectReserver.Add( "story_btn_sound", GameObjectFactory.Create( EAssetGroup.S1200, "story_btn_sound" ) );
		m_GameObjectReserver.Add( "common_img_hr", GameObjectFactory.Create( EAssetGroup.S1700, "common_img_hr" ) );

		Vector2	Size = new Vector2( 1580.0f, 997.0f );
		m_Base = new CPopupBase( new Vector2( 960.0f, 560.0f ), ZOrder, Size, "ログ", true, GameObjectFactory, "common_img_popup_base" );

		// Passes this window as the list's block factory, with a 16 gap value.
		m_BlockList = new CScrollBlockList< CStoryLogBlock >( m_Rect, m_ZOrder + 1, new CSpriteBasePos(), new CSpriteBaseZ(), 1.0f, this, m_GameObjectFactory, 0.0f, 0.0f, 16.0f );
	}


	public void	Dispose()
	{
		if( m_Base != null )
		{
			m_Base.Dispose( null );
			m_Base = null;
		}
		if( m_BlockList != null )
		{
			m_BlockList.Dispose( null );
			m_BlockList = null;
		}

		if( m_GameObjectReserver != null )
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
	}


	public override CStoryLogBlock	CreateByIndex( int Index, CSprite Mask )
	{
		var	StoryInfo = m_LogDataList.GetData( Index );

        // Row i starts at the scroll area's top-left plus i times 194; for example, row 3 sits at
        // y 169.5 + 582 = 751.5.
        var temp = m_Rect.position;
        temp.y += ( m_BlockSize.y * Index );

		// Rows draw at ZOrder + 2, one above the list's own order.
		return ( new CStoryLogBlock( temp, m_ZOrder + 2, StoryInfo, Mask, m_GameObjectFactory, m_GameObjectReserver ) );
	}


	public override int		GetNumofBlock()
	{
		return ( m_LogDataList.GetNumof() );
	}


	public override float	GetBlockHeight()
	{
		return ( m_BlockSize.y );
	}


	public void		ActiveControl( bool Active )
	{
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if( m_BlockList != null )
		{
			m_BlockList.ActiveControl( Active );
		}
	}


	public void		ColliderControl( bool Collider )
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


	public void		CheckInput( CInputState InputState )
	{
		m_Base.CheckInput( InputState );
		// When the list reports input, the popup's collider is turned off so one touch does not
		// also act on the popup.
		if( m_BlockList.CheckInput( InputState ) )
		{
			m_Base.ColliderControl( false );
			m_Base.ClearInput();
		}
		else
		{
			m_Base.ColliderControl( true );
		}
	}


	////////////////////////////////////////////////////////////////////////
	//	Action

	public bool		IsTappedCloseButton()
	{
		return ( m_Base.IsTappedCloseButton() );
	}


	/// <summary>
	/// Returns at the first row whose voice button was tapped and skips null entries.
	/// </summary>
	public bool		IsTappedVoicePlayButton( ref string Voice )
	{
		var	BlockList = m_BlockList.GetList();

		foreach( var Block in BlockList )
		{
			if( Block == null )
			{
				continue;
			}

			if( Block.IsTappedVoicePlayButton( ref Voice ) )
			{
				return ( true );
			}
		}

		return ( false );
	}


	////////////////////////////////////////////////////////////////////////
	//	Variable

	private	CStoryLogDataList				m_LogDataList;
	private	CGameObjectFactory				m_GameObjectFactory;
	private	Rect							m_Rect;
	private	int								m_ZOrder;
	private	CGameObjectReserver				m_GameObjectReserver;
	private	CPopupBase						m_Base;
	private	Vector2							m_BlockSize;
	private	CScrollBlockList< CStoryLogBlock >	m_BlockList;
}
