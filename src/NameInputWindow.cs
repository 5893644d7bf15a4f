/*
 * Builds a modal name-entry popup over a half-black background. It holds a 9-sliced base, a title,
 * a text edit box, a description and one action button whose art the caller names. Each CheckInput
 * turns the button's collider on only while the typed text is 1 to 10 characters long, and then
 * passes input to the button and the edit box. GetText reads the edit box, and
 * IsTappedPositiveButton reports the action button.
 */
using UnityEngine;
using Project;

public class NameInputWindow {
	/*============================================================================*/
	/*  Public                                                                    */
	/*============================================================================*/
	/* ctor */ public NameInputWindow( int ZOrder, string TitleText, string DescriptionText, string buttonCGName, CGameObjectFactory GameObjectFactory ) {
		Vector2 BaseOffsetPos = new Vector2( 960, 540 );
		Vector2 CloseButtonOffsetPos = new Vector2( 518, 562 );
		Vector2 EditOffsetPos = new Vector2( 944, 562 );
		Vector2 TextOffsetPos = new Vector2( 960, 435 );
		Vector2 buttonOffsetPos = new Vector2( 960, 703 );
		Vector2 BaseSize = new Vector2( 1180, 572 );
		Vector2 textBoxsize = new Vector2( 894, 90 );
		float TitleTextHeight = 101;

		// Same title placement as the confirm window, but the base is at y = 540, so 540 - 286 +
		// 50.5 = 304.5.
		Vector2 TitleTextOffsetPos = BaseOffsetPos + new Vector2( 0, ( -BaseSize.y * 0.5f ) + ( TitleTextHeight * 0.5f ) );

		// Create
		m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.GraphicUI, "common_img_popup_base" ), "PopupBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseOffsetPos, ZOrder + 1, 1f );
		m_Base.Set9Slice( BaseSize );
		m_TitleText = GameObjectFactory.CreateTextSprite("TitleText", TitleTextOffsetPos, ZOrder + 2, 48, new Vector2(BaseSize.x, TitleTextHeight));
		m_TitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_TitleText.SetText(TitleText, 0f, true);
		// The edit box starts with empty text, so the action button has no collider until
		// something is typed.
		m_TextEditBox = new CTextEditBox(string.Empty, false, EditOffsetPos, textBoxsize, CloseButtonOffsetPos, new Vector2(859, 50f), ZOrder + 2, TextAnchor.UpperLeft, true, GameObjectFactory, null, 10, "common_img_flame");
		m_Description = GameObjectFactory.CreateTextSprite( "DescriptionText", TextOffsetPos, ZOrder + 2, 38, new Vector2( BaseSize.x, 70 ) );
		m_Description.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_Description.SetColor( Color.black );
		m_Description.SetText( DescriptionText, 0f, true );
		m_Description.FitRect();
		// The caller's buttonCGName is always loaded from the S4000 asset group.
		m_button = new CSprite( GameObjectFactory.Create( EAssetGroup.S4000, buttonCGName ), "LeftButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, buttonOffsetPos, ZOrder + 2, 1f );
	} // NameInputWindow()

	public void Dispose() {
		if( m_Background != null ) {
			m_Background.Dispose();
			m_Background = null;
		}
		if( m_Base != null ) {
			m_Base.Dispose();
			m_Base = null;
		}
		if( m_TitleText != null ) {
			m_TitleText.Dispose();
			m_TitleText = null;
		}
		if( m_TextEditBox != null ) {
			// The edit box's Dispose takes an argument, and null is passed here.
			m_TextEditBox.Dispose(null);
			m_TextEditBox = null;
		}
		if( m_Description != null ) {
			m_Description.Dispose();
			m_Description = null;
		}
		if( m_button != null ) {
			m_button.Dispose();
			m_button = null;
		}
	} // Dispose()

	public void ActiveControl( bool Active ) {
		if( m_Background != null ) {
			m_Background.ActiveControl( Active );
		}
		if( m_Base != null ) {
			m_Base.ActiveControl( Active );
		}
		if( m_TitleText != null ) {
			m_TitleText.ActiveControl( Active );
		}
		if( m_TextEditBox != null ) {
			m_TextEditBox.ActiveControl( Active );
		}
		if( m_Description != null ) {
			m_Description.ActiveControl( Active );
		}
		if( m_button != null ) {
			m_button.ActiveControl( Active );
		}
	} // ActiveControl()

	public void ColliderControl( bool Collider ) {
		if( m_TextEditBox != null ) {
			m_TextEditBox.ColliderControl( Collider );
		}
		if( m_button != null ) {
			m_button.ColliderControl( Collider );
		}
	} // ColliderControl()

	public void CheckInput( CInputState InputState ) {
		// This runs each frame before the button reads input, and it overrides any earlier
		// ColliderControl call on the button. For example, "" (length 0) turns the collider off,
		// "abc" turns it on and 11 characters turn it off.
		m_button.ColliderControl( 1 <= GetText().Length && GetText().Length <= 10);
		m_button.CheckInput( InputState, false, null );
		m_TextEditBox.CheckInput( InputState );
	} // CheckInput()

	public bool IsTappedPositiveButton() {
		return m_button.IsTapped();
	} // IsTappedPositiveButton()

	public string GetText() {
		// After Dispose this returns empty, so the length check in CheckInput sees 0.
		if( m_TextEditBox == null ) {
			return string.Empty;
		}
		return m_TextEditBox.GetText();
	} // GetText()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	CHalfBlackBackSprite m_Background;
	CSprite m_Base;
	CTextSprite m_TitleText;
	CTextEditBox m_TextEditBox;
	CTextSprite m_Description;
	CSprite m_button;
} // class NameInputWindow
