/*
 * Builds a back button from three sprites: a stretched title base, a left-pivoted title text and
 * the back button itself. All three are bound to one base position and Z, so a single UpdatePos
 * moves them together. Show and active calls reach all three sprites, while input, collider and
 * tap calls go only to the button sprite. SetScrollX sets the private base position and then
 * refreshes the sprites.
 */
using UnityEngine;

public class CStoryBackButton
{
	////////////////////////////////////////////////////////////////////////
	//	Constructor/Destructor

	public CStoryBackButton( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, string TitleText, CGameObjectFactory GameObjectFactory )
	{
		// The button keeps its own base position as a child of the caller's, so SetScrollX can
		// shift this button alone.
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = BaseZ;
		m_BasePos.SetParent( BasePos );

		m_Base = GameObjectFactory.CreateUISprite( "common_img_title_base", "BackButtonBase", new Vector2( 1611.0f, 236.0f ), 0 );
		// Stretches the base to 683 wide by 9-slice and keeps its texture height.
		m_Base.Set9Slice( new Vector2( 683.0f, m_Base.GetSize().y ) );

		m_Text = GameObjectFactory.CreateTextSprite( "ButtonText", new Vector2( 1403.0f, 238.0f ), 1, 34, new Vector2( 530.0f, 110.0f ) );
		m_Text.SetPivot( new Vector2( 0.0f, 0.5f ) );
		m_Text.SetText( TitleText, 0.0f, true );

		m_Button = GameObjectFactory.CreateUISprite( "common_btn_back", "BackButton", new Vector2( 1202.0f, 238.0f ), 1 );

		// Binding happens after every sprite exists; each one then positions itself relative to
		// the shared base position and Z.
		m_Base.SetBase( m_BasePos, m_BaseZ );
		m_Text.SetBase( m_BasePos, m_BaseZ );
		m_Button.SetBase( m_BasePos, m_BaseZ );
	}


	public void	Dispose()
	{
		if( m_Button != null )
		{
			m_Button.Dispose();
			m_Button = null;
		}
		if( m_Text != null )
		{
			m_Text.Dispose();
			m_Text = null;
		}
		if( m_Base != null )
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}


	////////////////////////////////////////////////////////////////////////
	//	Control

	public void		ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_Text.ActiveControl( Active );
		m_Button.ActiveControl( Active );
	}


	public void		ColliderControl( bool Collider )
	{
		m_Button.ColliderControl( Collider );
	}


	public void		SetShow( bool Show )
	{
		m_Base.SetShow( Show );
		m_Text.SetShow( Show );
		m_Button.SetShow( Show );
	}


	public void	SetText( string Text )
	{
		m_Text.SetText( Text, 0.0f, true );
	}


	public void		SetScrollX( float ScrollX )
	{
		// Only X scrolls, and the Y offset is reset to 0 on every call; UpdatePos must follow or
		// the sprites keep their old place.
		m_BasePos.Set( new Vector2( ScrollX, 0.0f ) );
		UpdatePos();
	}


	public void		UpdatePos()
	{
		m_Base.UpdatePos();
		m_Text.UpdatePos();
		m_Button.UpdatePos();
	}


	////////////////////////////////////////////////////////////////////////
	//	Input

	public void		CheckInput( CInputState InputState )
	{
		m_Button.CheckInput( InputState, false );
	}


	public void		ClearInput()
	{
		m_Button.ClearInput();
	}


	public bool		IsTapped()
	{
		return ( m_Button.IsTapped() );
	}


	////////////////////////////////////////////////////////////////////////
	//	Variable

	private	CSpriteBasePos	m_BasePos;
	private	CSpriteBaseZ	m_BaseZ;
	private	CSprite			m_Base;
	private	CTextSprite		m_Text;
	private	CSprite			m_Button;
}
