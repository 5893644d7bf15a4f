/*
 * Makes a labelled button from a 9-sliced base sprite with black, centered text one Z step above
 * it. Only the base sprite receives input and collider changes, so taps are detected on the base
 * alone.
 */
using UnityEngine;

public class CPopupButton
{
	private CSprite	m_Base;		
	private CTextSprite	m_Text;		//文字

	public CPopupButton( Vector2 Pos, int ZOrder, Vector2 Size, string Text, CGameObjectFactory GameObjectFactory )
	{
		m_Base		= new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_empty_on" ), "ButtonBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, 1.0f );
		m_Base.Set9Slice( Size );

		m_Text	= GameObjectFactory.CreateTextSprite( "ButtonText", Pos, ZOrder + 1, 48, Size );
		m_Text.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_Text.SetColor( Color.black );
		m_Text.SetText( Text );
	}

	/// <summary>
	/// Disposes the text before the base, the reverse of creation order, and nulls both, so a
	/// second call does nothing.
	/// </summary>
	public void	Dispose()
	{
		if( m_Text != null )
		{
			m_Text.Dispose();
			m_Text	= null;
		}

		if( m_Base != null )
		{
			m_Base.Dispose();
			m_Base	= null;
		}
	}

	public void ActiveControl( bool Active )
	{
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}

		if( m_Text != null )
		{
			m_Text.ActiveControl( Active );
		}
	}

	public void	ColliderControl( bool Collider )
	{
		if( m_Base != null )
		{
			m_Base.ColliderControl( Collider );
		}		
	}

	public void	CheckInput( CInputState InputState )
	{
		m_Base.CheckInput( InputState, false );
	}

	public bool IsTapped()
	{
		return m_Base.IsTapped();
	}
}
