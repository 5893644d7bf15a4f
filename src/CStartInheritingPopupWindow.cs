/*
 * Builds a simple message popup on the same panel layout as the inheriting input view: a title, a
 * centred description and an OK button, with an optional cancel button. When the cancel button is
 * left out, the OK button moves from beside it to the centre. Every method that touches
 * m_CancelButton checks it for null, so the popup works in either form. The owner polls the two
 * IsTapped methods; CheckInput and UpdatePos do nothing.
 */
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;
using Anchor = Project.Anchor;

public class CStartInheritingPopupWindow
{
	private CPopupBase						m_Base							= null;
	private CTextSprite						m_Text							= null;
	private CSprite							m_CancelButton					= null;
	private CSprite							m_DecideButton					= null;

	public CStartInheritingPopupWindow( string TitleText, string DescriptionText, bool UseCancelButton,
											int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
											CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		var BasePanelPos	 		= new Vector2( 960.0f, 540.0f );
		var BasePanelSize	 		= new Vector2( 1470.0f, 750.0f );
		m_Base = new CPopupBase( BasePanelPos, ZOrder, BasePanelSize, TitleText, true, GameObjectFactory, "home_img_popup_base" );
		m_Base.SetBase( BasePos, BaseZ );

		var TextPos					= new Vector2( 960.0f, 520.0f );
		m_Text = GameObjectFactory.CreateTextSprite( "Text", TextPos, ZOrder + 1, 40, new Vector2( 1400.0f, 48.0f ) );
		m_Text.SetBase( BasePos, BaseZ );
		// Centred both horizontally and vertically at y 520, close to the panel's 540 centre.
		m_Text.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_Text.SetColor( Color.black );
		m_Text.SetText( DescriptionText, 0.0f, true );

		if ( UseCancelButton == true )
		{
			m_CancelButton = new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_cancel" ), "RightButton", Canvas.Layer1, Anchor.TopLeft, new Vector2( 728.0f, 801.0f ), ZOrder + 1, 1.0f );
			m_CancelButton.SetBase( BasePos, BaseZ );
		}
		else
		{
			m_CancelButton = null;
		}

		// With a cancel button, the two buttons sit at x 728 and 1197. Alone, the OK button is
		// centred at x 960, the same x as the panel.
		var DecideButtonPos = UseCancelButton ? new Vector2( 1197.0f, 801.0f ) : new Vector2( 960.0f, 801.0f );
		m_DecideButton = new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_ok" ), "RightButton", Canvas.Layer1, Anchor.TopLeft, DecideButtonPos, ZOrder + 1, 1.0f );
		m_DecideButton.SetBase( BasePos, BaseZ );

		m_Base.SetSpriteObserver( SpriteObserver );
		SpriteObserver.Add( m_Text );
		// Cancel is registered only when it exists, matching the null check in Dispose.
		if ( m_CancelButton != null ) SpriteObserver.Add( m_CancelButton );
		SpriteObserver.Add( m_DecideButton );
	}


	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Parts are released in reverse order of creation and nulled, so a second Dispose call
		// does nothing.
		if ( m_DecideButton != null )
		{
			SpriteObserver.Erase( m_DecideButton );
			m_DecideButton.Dispose();
			m_DecideButton = null;
		}
		if ( m_CancelButton != null )
		{
			SpriteObserver.Erase( m_CancelButton );
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
		if ( m_Text != null )
		{
			SpriteObserver.Erase( m_Text );
			m_Text.Dispose();
			m_Text = null;
		}
		if ( m_Base != null )
		{
			m_Base.Dispose( SpriteObserver );
			m_Base = null;
		}
	}

	public void ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_Text.ActiveControl( Active );
		if ( m_CancelButton != null )
		{
			m_CancelButton.ActiveControl( Active );
		}
		m_DecideButton.ActiveControl( Active );
	}

	public void ColliderControl( bool Collider )
	{
		m_Base.ColliderControl( Collider );
		if ( m_CancelButton != null )
		{
			m_CancelButton.ColliderControl( Collider );
		}
		m_DecideButton.ColliderControl( Collider );
	}

	/// <summary>
	/// There are no edit boxes here, so there is no per-frame input to pass on.
	/// </summary>
	public void CheckInput( CInputState InputState )
	{
	}

	public bool IsTappedCancelButton()
	{
		// The panel's close button still counts as cancel, so this can return true even for a
		// popup built without a cancel button.
		if ( m_CancelButton != null && m_CancelButton.IsTapped() ) return true;
		return m_Base.IsTappedCloseButton();
	}

	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}

	public void UpdatePos()
	{
	}
}
