/*
 * Builds and runs a modal sort popup for the memory card list: a dimmed backdrop, a 9-sliced
 * panel, a title, close, cancel and OK buttons, and two radio groups, one for sort order and one
 * for the sort key. The constructor seeds both groups from the passed CCardSortType by using the
 * integer value of its order and target enums as the selected radio index, so the order in which
 * buttons are added must match those enum values. Each frame Update polls the buttons and groups.
 * When OK is tapped it writes the chosen pair back into the game's sort setting, re-sorts the card
 * list view and refreshes the sort button. Dismissal is left to the caller through
 * IsTapCloseButton, and Dispose releases every part.
 */
using UnityEngine;

public class CMemorySortView
{
	private CHalfBlackBackSprite		m_Background;
	private CSprite						m_Base;
	private CTextSprite					m_TitleText;
	private CSprite						m_CloseButton;
	private CRadioButtonGroup			m_OrderRadioButtonGroup;
	private CSprite						m_BorderLine;
	private CRadioButtonGroup			m_TypeRadioButtonGroup;
	private CSprite						m_CancelButton;
	private CSprite						m_OKButton;

	/// <summary>
	/// ZOrder is the backdrop's depth; the panel sits one above it and every other control two
	/// above, so they all draw over the backdrop and panel.
	/// </summary>
	public CMemorySortView( int ZOrder, CCardSortType CardSortType, CGameObjectFactory GameObjectFactory )
	{
		m_Background			   = new CHalfBlackBackSprite( ZOrder, null, GameObjectFactory );
		// The panel is centred at (973, 540), and Set9Slice stretches the base image to 1130x862
		// while keeping its border slices at their own size.
		m_Base = GameObjectFactory.CreateUISprite( "common_img_popup2_base", "Base", new Vector2(973, 540), ZOrder+1 );
		m_Base.Set9Slice( new Vector2(1130, 862) );

		m_TitleText = GameObjectFactory.CreateTextSprite( "TitleText", new Vector2(973, 158), ZOrder+2, 48, new Vector2(1125, 99) );
		m_TitleText.SetText( "ソート", 0f, true );
		m_TitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );

		m_CloseButton = GameObjectFactory.CreateUISprite( "common_btn_close", "CloseButton", new Vector2(1524, 113), ZOrder+2 );

		m_OrderRadioButtonGroup = new CRadioButtonGroup();
		{
			Vector2 capacity = new Vector2( 180, 128 );
			// Each radio button takes two positions; the second one here works out to (842, 280)
			// after the -30 x shift. This button becomes index 0 of the order group.
			m_OrderRadioButtonGroup.Add( new CRadioButton( new Vector2(794, 280), new Vector2(872, 280)+new Vector2(-30,0), ZOrder+2, "昇順", capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_OrderRadioButtonGroup.Add( new CRadioButton( new Vector2(1073, 280), new Vector2(1151, 280)+new Vector2(-30,0), ZOrder+2, "降順" ,capacity, GameObjectFactory ) );
		}
		// The cast relies on the order enum's values matching the add order of the two buttons
		// above; GetOrderType casts back the same way.
		m_OrderRadioButtonGroup.SetState( (int)CardSortType.GetOrderType() );

		m_BorderLine = GameObjectFactory.CreateUISprite( "common_img_hr", "BorderLine", new Vector2(973, 341), ZOrder+2 );
		m_BorderLine.Set9Slice( new Vector2(1014, 16) );

		// Nine buttons are added, and their add order, not their screen position, is the index
		// matched to ECardSortTargetType. For example, the Life button is added last but one
		// (index 7), yet it sits at the left of the bottom row, while index 6 is the middle one.
		m_TypeRadioButtonGroup = new CRadioButtonGroup();
		// Three attribute buttons and the Life button take their labels from the game's attribute
		// name table rather than from fixed text.
		GameStatus.BaseCardAttrList baseCardAttrList = GameData.inst.m_baseCardAttrList;
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(567, 415), new Vector2(608, 415), ZOrder+2, "Lv.", capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(923, 415), new Vector2(965, 415), ZOrder+2, "レアリティ", capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(1277, 415), new Vector2(1319, 415), ZOrder+2, "信頼", capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(567, 540), new Vector2(608, 540), ZOrder+2, baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr1), capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(923, 540), new Vector2(965, 540), ZOrder+2, baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr2), capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(1277, 540), new Vector2(1319, 540), ZOrder+2, baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Attr3), capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(923, 667), new Vector2(965, 667), ZOrder+2, "キャラ／\n所属チーム", capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(567, 667), new Vector2(608, 667), ZOrder+2, baseCardAttrList.getAttrName(GameStatus.BaseCardAttrList.BaseCardAttr.Type.Life), capacity, GameObjectFactory ) );
		}
		{
			Vector2 capacity = new Vector2( 180, 128 );
			m_TypeRadioButtonGroup.Add( new CRadioButton( new Vector2(1277, 667), new Vector2(1319, 667), ZOrder+2, "入手", capacity, GameObjectFactory ) );
		}
		// The stored target type selects the button by its add index, so a value outside 0 to 8
		// has no matching button in this group.
		m_TypeRadioButtonGroup.SetState( (int)CardSortType.GetTargetType() );

		m_CancelButton   = GameObjectFactory.CreateUISprite( "common_btn_cancel", "CancelButton", new Vector2(741, 856), ZOrder+2 );
		m_OKButton       = GameObjectFactory.CreateUISprite( "common_btn_ok", "OKButton", new Vector2(1210, 856), ZOrder+2 );
	}

	/// <summary>
	/// Each part is disposed and its field set to null, so a second call does nothing, and
	/// ActiveControl and ColliderControl then skip the released parts.
	/// </summary>
	public void Dispose()
	{
		if( m_Background != null ){			m_Background.Dispose();				m_Background = null;		}
		if( m_Base != null ){				m_Base.Dispose();					m_Base = null;				}
		if( m_TitleText != null ){			m_TitleText.Dispose();				m_TitleText = null;			}
		if( m_CloseButton != null ){		m_CloseButton.Dispose();			m_CloseButton = null;		}
		if( m_OrderRadioButtonGroup != null ){		m_OrderRadioButtonGroup.Dispose();	m_OrderRadioButtonGroup = null;	}
		if( m_BorderLine != null ){			m_BorderLine.Dispose();				m_BorderLine = null;		}
		if( m_TypeRadioButtonGroup != null ){		m_TypeRadioButtonGroup.Dispose();	m_TypeRadioButtonGroup = null;	}
		if( m_CancelButton != null ){		m_CancelButton.Dispose();			m_CancelButton = null;		}
		if( m_OKButton != null ){			m_OKButton.Dispose();				m_OKButton = null;			}
	}

	public void ActiveControl( bool Active )
	{
		if( m_Background != null ){				m_Background.ActiveControl( Active );			}
		if( m_Base != null ){					m_Base.ActiveControl( Active );					}
		if( m_TitleText != null ){				m_TitleText.ActiveControl( Active );			}
		if( m_CloseButton != null ){			m_CloseButton.ActiveControl( Active );			}
		if( m_OrderRadioButtonGroup != null ){			m_OrderRadioButtonGroup.ActiveControl( Active );	}
		if( m_BorderLine != null ){				m_BorderLine.ActiveControl( Active );			}
		if( m_TypeRadioButtonGroup != null ){			m_TypeRadioButtonGroup.ActiveControl( Active );		}
		if( m_CancelButton != null ){			m_CancelButton.ActiveControl( Active );			}
		if( m_OKButton != null ){				m_OKButton.ActiveControl( Active );				}
	}

	/// <summary>
	/// Only parts that take taps, plus the border line, are switched here; the backdrop, panel and
	/// title keep their collider state.
	/// </summary>
	public void ColliderControl( bool Collider )
	{
		if( m_CloseButton != null ){			m_CloseButton.ColliderControl( Collider );		}
		if( m_OrderRadioButtonGroup != null ){			m_OrderRadioButtonGroup.ColliderControl( Collider );	}
		if( m_BorderLine != null ){				m_BorderLine.ColliderControl( Collider );		}
		if( m_TypeRadioButtonGroup != null ){			m_TypeRadioButtonGroup.ColliderControl( Collider );		}
		if( m_CancelButton != null ){			m_CancelButton.ColliderControl( Collider );		}
		if( m_OKButton != null ){				m_OKButton.ColliderControl( Collider );			}
	}

	public bool IsTapOKButton()
	{
		return	m_OKButton.IsTapped();
	}
	
	/// <summary>
	/// The close and cancel buttons count as the same action, so the caller needs only one check to
	/// dismiss the popup.
	/// </summary>
	public bool IsTapCloseButton()
	{
		return	(m_CloseButton.IsTapped() || m_CancelButton.IsTapped());
	}
	
	/// <summary>
	/// Input is polled before the tap queries below, so IsTapOKButton sees this frame's state. On
	/// OK the setting is updated first, and then the same object is passed to the list view and the
	/// sort button, so both see the new order and key.
	/// </summary>
	public void Update( CInputState InputState, GameData gameData, CMemoryCardListView CardListView, CMemorySortButton SortButton )
	{
		m_CloseButton.CheckInput( InputState, false, null );
		m_CancelButton.CheckInput( InputState, false, null );
		m_OKButton.CheckInput( InputState, false, null );
		if( m_OrderRadioButtonGroup != null ){			m_OrderRadioButtonGroup.Update( InputState, false );		}
		if( m_TypeRadioButtonGroup != null ){			m_TypeRadioButtonGroup.Update( InputState, false );		}
		if( IsTapOKButton() ){
			gameData.GetCardSortType().Set( GetOrderType(), GetTargetType() );
			CardListView.Sort( gameData.GetCardSortType() );
			SortButton.SetType( gameData.GetCardSortType() );
		}
	}

	/// <summary>
	/// Radio indices are cast straight to the enums, so the add order in the constructor defines
	/// the mapping in both directions.
	/// </summary>
	private	ECardSortOrderType	GetOrderType()			{ return (ECardSortOrderType) m_OrderRadioButtonGroup.GetState();				}
	private	ECardSortTargetType	GetTargetType()			{ return (ECardSortTargetType) m_TypeRadioButtonGroup.GetState();				}
}
