/*
 * Builds a modal confirm popup over a half-black background. It holds a 9-sliced base, a title, a
 * close button, a description, a producer-name line, and cancel and OK buttons. All positions are
 * fixed screen coordinates set in the constructor. The background draws at ZOrder, the base at
 * ZOrder + 1 and every other part at ZOrder + 2. The caller runs CheckInput and then asks which
 * button was tapped; only the three buttons get colliders.
 */
using UnityEngine;
using Project;

public class NameConfirmWindow {
	/*============================================================================*/
	/*  Public                                                                    */
	/*============================================================================*/
	/* ctor */ public NameConfirmWindow( int ZOrder, string TitleText, string DescriptionText, string producerName, CGameObjectFactory GameObjectFactory ) {
		Vector2 BaseOffsetPos = new Vector2( 960, 531 );
		Vector2 CloseButtonOffsetPos = new Vector2( 1540, 251 );
		Vector2 TextOffsetPos = new Vector2( 960, 435 );
		Vector2 producerNameTextOffsetPos = new Vector2( 960, 560 );
		Vector2 LeftButtonOffsetPos = new Vector2( 728, 703 );
		Vector2 RightButtonOffsetPos = new Vector2( 1197, 703 );
		Vector2 BaseSize = new Vector2( 1180, 572 );
		float TitleTextHeight = 101;

		// Centres the title in the top strip of the base. Its y is 531 - 286 + 50.5 = 295.5, and
		// it spans the full base width.
		Vector2 TitleTextOffsetPos = BaseOffsetPos + new Vector2( 0, ( -BaseSize.y * 0.5f ) + ( TitleTextHeight * 0.5f ) );

		// Create
		m_Background = new CHalfBlackBackSprite( ZOrder, null, GameObjectFactory );
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.GraphicUI, "common_img_popup_base" ), "PopupBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseOffsetPos, ZOrder + 1, 1f );
		m_Base.Set9Slice( BaseSize );
		m_TitleText = GameObjectFactory.CreateTextSprite( "TitleText", TitleTextOffsetPos, ZOrder + 2, 48, new Vector2( BaseSize.x, TitleTextHeight ) );
		m_TitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_TitleText.SetText( TitleText, 0f, true );
		m_CloseButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "common_btn_close" ), "CloseButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, CloseButtonOffsetPos, ZOrder + 2, 1f );

		m_Description = GameObjectFactory.CreateTextSprite( "DescriptionText", TextOffsetPos, ZOrder + 2, 38, new Vector2( BaseSize.x, 70 ) );
		m_Description.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_Description.SetColor( Color.black );
		m_Description.SetText( DescriptionText, 0f, true );
		// FitRect runs after SetText so the rect is sized to the final text.
		m_Description.FitRect();

		m_producerNameText = GameObjectFactory.CreateTextSprite( "DescriptionText", producerNameTextOffsetPos, ZOrder + 2, 38, new Vector2( BaseSize.x, 70 ) );
		m_producerNameText.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_producerNameText.SetColor( Color.black );
		// The producer name is put into a fixed label, and the line is centred under the
		// description at y = 560.
		m_producerNameText.SetText( string.Format( "プロデューサー名：{0}", producerName ), 0f, true );
		m_producerNameText.FitRect();

		// The left button is the cancel art and the right button is the OK art; IsTappedLeftButton
		// and IsTappedRightButton map to these.
		m_LeftButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S4000, "common_btn_cancel" ), "LeftButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, LeftButtonOffsetPos, ZOrder + 2, 1f );
		m_RightButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S1700, "common_btn_ok" ), "RightButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, RightButtonOffsetPos, ZOrder + 2, 1f );
	} // NameConfirmWindow()

	public void Dispose() {
		// Each part is checked and set to null, so calling Dispose twice does nothing.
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
		if( m_CloseButton != null ) {
			m_CloseButton.Dispose();
			m_CloseButton = null;
		}
		if( m_Description != null ) {
			m_Description.Dispose();
			m_Description = null;
		}
		if( m_LeftButton != null ) {
			m_LeftButton.Dispose();
			m_LeftButton = null;
		}
		if( m_RightButton != null ) {
			m_RightButton.Dispose();
			m_RightButton = null;
		}
		if( m_producerNameText != null ) {
			m_producerNameText.Dispose();
			m_producerNameText = null;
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
		if( m_CloseButton != null ) {
			m_CloseButton.ActiveControl( Active );
		}
		if( m_Description != null ) {
			m_Description.ActiveControl( Active );
		}
		if( m_LeftButton != null ) {
			m_LeftButton.ActiveControl( Active );
		}
		if( m_RightButton != null ) {
			m_RightButton.ActiveControl( Active );
		}
		if( m_producerNameText != null ) {
			m_producerNameText.ActiveControl( Active );
		}
	} // ActiveControl()

	/// <summary>
	/// The base and the text parts never get colliders; only the close, cancel and OK buttons can
	/// take taps.
	/// </summary>
	public void ColliderControl( bool Collider ) {
		if( m_CloseButton != null ) {
			m_CloseButton.ColliderControl( Collider );
		}
		if( m_LeftButton != null ) {
			m_LeftButton.ColliderControl( Collider );
		}
		if( m_RightButton != null ) {
			m_RightButton.ColliderControl( Collider );
		}
	} // ColliderControl()

	/// <summary>
	/// No null checks here, so this must not run after Dispose. All three buttons are checked each
	/// call.
	/// </summary>
	public void CheckInput( CInputState InputState ) {
		m_CloseButton.CheckInput( InputState, false, null );
		m_LeftButton.CheckInput( InputState, false, null );
		m_RightButton.CheckInput( InputState, false, null );
	} // CheckInput()

	public bool IsTappedLeftButton() {
		return m_LeftButton.IsTapped();
	} // IsTappedLeftButton()

	public bool IsTappedRightButton() {
		return m_RightButton.IsTapped();
	} // IsTappedRightButton()

	public bool IsTappedCloseButton() {
		return m_CloseButton.IsTapped();
	} // IsTappedCloseButton()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	CHalfBlackBackSprite m_Background;
	CSprite m_Base;
	CTextSprite m_TitleText;
	CSprite m_CloseButton;
	CSprite m_LeftButton;
	CSprite m_RightButton;
	CTextSprite m_Description;
	CTextSprite m_producerNameText;
} // class NameConfirmWindow
