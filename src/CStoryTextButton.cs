/*
 * Pairs a label with a new flag, and draws them as a button: a base sprite, left-pivoted black
 * text inset from its top-left corner, and a NEW mark at 0.6 scale when the flag is set. Every
 * part hangs under the given parent sprite. Input and taps go to the base sprite only, while show,
 * active and base-position calls reach every part that exists.
 */
using UnityEngine;

public struct CStoryTextData
{
	public string	text;
	public bool		isNew;

	public	CStoryTextData( string text, bool isNew )
	{
		this.text = text;
		this.isNew = isNew;
	}
};


public class CStoryTextButton
{
	////////////////////////////////////////////////////////////////////////
	//	Constructor/Destructor

	public CStoryTextButton( Vector2 Pos, CStoryTextData data, CSprite ParentSprite, CGameObjectFactory GameObjectFactory )
	{
		// ボタン
		m_Base = GameObjectFactory.CreateUISprite( "common_btn_empty_on", "ButtonBase", Pos );
		m_Base.SetParent( ParentSprite, false );

		// テキスト
		Vector2 textPos = Pos + m_Base.GetSize() * -0.5f + new Vector2( 116.0f, 51.0f );
		// The text position is the button's top-left corner plus (116,51); for example, a 600x100
		// button at (960,540) puts the text at (776,541).
		m_Text = GameObjectFactory.CreateTextSprite( "ButtonText", textPos, 1, 26, new Vector2( 530.0f, 110.0f ) );
		m_Text.SetParent( ParentSprite );
		m_Text.SetPivot( new Vector2( 0.0f, 0.5f ) );
		m_Text.SetColor( Color.black );
		m_Text.SetText( data.text, 0.0f, true );

		// NEW Mark
		if( data.isNew )
		{
			// The NEW mark sits near the top-left corner, offset by (112,52) times 0.3, which is
			// (33.6,15.6).
			Vector2 newMarkPos = Pos + m_Base.GetSize() * -0.5f + new Vector2( 112.0f, 52.0f ) * 0.5f * 0.6f;
			m_NewMark = GameObjectFactory.CreateUISprite( "common_img_new", "New", newMarkPos, 2 );
			m_NewMark.SetParent( ParentSprite, false );
			m_NewMark.SetLocalScale( 0.6f );
		}
		else
		{
			m_NewMark = null;
		}
	}


	public void	Dispose()
	{
		if( m_NewMark != null )
		{
			m_NewMark.Dispose();
			m_NewMark = null;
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
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if( m_Text != null )
		{
			m_Text.ActiveControl( Active );
		}
		if( m_NewMark != null )
		{
			m_NewMark.ActiveControl( Active );
		}
	}


	public void		ColliderControl( bool Collider )
	{
		if( m_Base != null )
		{
			m_Base.ColliderControl( Collider );
		}
	}


	public void		SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		m_Base.SetBase( BasePos, BaseZ );
		m_Text.SetBase( BasePos, BaseZ );
		// The NEW mark may be null, so each call that reaches it checks for null first.
		if( m_NewMark != null )
		{
			m_NewMark.SetBase( BasePos, BaseZ );
		}
	}


	public void		UpdatePos()
	{
		m_Base.UpdatePos();
		m_Text.UpdatePos();
		if( m_NewMark != null )
		{
			m_NewMark.UpdatePos();
		}
	}
	public void		SetShow( bool Show )
	{
		m_Base.SetShow( Show );
		m_Text.SetShow( Show );
		if( m_NewMark != null )
		{
			m_NewMark.SetShow( Show );
		}
	}


	////////////////////////////////////////////////////////////////////////
	//	Input

	public void		CheckInput( CInputState InputState )
	{
		m_Base.CheckInput( InputState, false );
	}


	public void		ClearInput()
	{
		m_Base.ClearInput();
	}


	public bool		IsTapped()
	{
		return ( m_Base.IsTapped() );
	}


	////////////////////////////////////////////////////////////////////////
	//	Variable

	private	CSprite		m_Base;
	private	CTextSprite	m_Text;
	private	CSprite		m_NewMark;
}
