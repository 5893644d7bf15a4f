/*
 * Builds and drives the data-inheriting input popup: a titled panel with a description, two
 * labelled edit boxes for an inheriting code and a password, and cancel and decide buttons. The
 * constructor places every part at ZOrder + 1 over the panel and ties each one to the shared
 * BasePos and BaseZ. Each frame the owner calls CheckInput, which feeds input to both boxes and
 * then enables the decide button only when both texts pass the character and length rules. The
 * owner polls the two IsTapped methods and reads the texts through the getters. Dispose must come
 * last, because the other methods use the parts without null checks.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Canvas = Project.Unity.Scene.Canvas;
using Anchor = Project.Anchor;

public class CStartInheritingInputView
{
	/// <summary>
	/// Panel behind everything else; it carries the title passed in and a close button that
	/// IsTappedCancelButton treats as cancel.
	/// </summary>
	private CPopupBase						m_Base							= null;
	private CTextSprite						m_Text							= null;
	private CTextEditBox					m_UserIDTextEditBox				= null;
	private CTextSprite						m_UserIDText					= null;
	private CTextEditBox					m_PasswordTextEditBox			= null;
	private CTextSprite						m_PasswordText					= null;
	private CSprite							m_CancelButton					= null;
	private CSprite							m_DecideButton					= null;

	public CStartInheritingInputView( int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		var BasePanelPos	 		= new Vector2( 960.0f, 540.0f );
		var BasePanelSize	 		= new Vector2( 1470.0f, 750.0f );
		m_Base = new CPopupBase( BasePanelPos, ZOrder, BasePanelSize, "データ引継ぎ", true, GameObjectFactory, "home_img_popup_base" );
		m_Base.SetBase( BasePos, BaseZ );

		var TextPos					= new Vector2( 960.0f, 321.0f );
		m_Text = GameObjectFactory.CreateTextSprite( "Text", TextPos, ZOrder + 1, 40, new Vector2( 1400.0f, 48.0f ) );
		m_Text.SetBase( BasePos, BaseZ );
		m_Text.SetTextAlignment( TextAnchor.UpperCenter, false );
		m_Text.SetPivot( new Vector2( 0.5f, 0.5f ) );
		m_Text.SetColor( Color.black );
		m_Text.SetText( "引継ぎコードとパスワードを入力して、プレイデータを引継ぎます。\nお手元に引継ぎ元の端末がある場合は\n「メニュー」→「データ引継ぎ」から、ご自身のデータをご確認ください。", 0.0f, true );

		var UserIDTextEditBoxPos	= new Vector2( 1072.0f, 547.0f );
		var UserIDTextEditBoxSize	= new Vector2(  680.0f, 90.0f );
		var UserIDTextPos			= new Vector2(  772.0f, 547.0f );
		var UserIDTextSize			= new Vector2(  550.0f, 90.0f );
		m_UserIDTextEditBox = new CTextEditBox( string.Empty, false, UserIDTextEditBoxPos, UserIDTextEditBoxSize, UserIDTextPos, UserIDTextSize, ZOrder + 1, TextAnchor.MiddleLeft, true, GameObjectFactory, null, 0, "common_img_input_textbox" );
		m_UserIDTextEditBox.SetBase( BasePos, BaseZ );

		var UserIDPos				= new Vector2( 408.0f, 546.0f  );
		m_UserIDText = GameObjectFactory.CreateTextSprite( "UserIDText", UserIDPos, ZOrder + 1, 40, new Vector2( 256.0f, 48.0f ) );
		m_UserIDText.SetBase( BasePos, BaseZ );
		m_UserIDText.SetColor( Color.black );
		m_UserIDText.SetText( "引継ぎコード:", 0.0f, true );

		var PasswordTextBoxPos		= new Vector2( 1072.0f, 657.0f );
		var PasswordTextBoxSize		= new Vector2(  680.0f,  90.0f );
		var PasswordTextPos			= new Vector2(  772.0f, 657.0f );
		var PasswordTextSize		= new Vector2(  550.0f,  90.0f );
		m_PasswordTextEditBox = new CTextEditBox( string.Empty, false, PasswordTextBoxPos, PasswordTextBoxSize, PasswordTextPos, PasswordTextSize, ZOrder + 1, TextAnchor.MiddleLeft, true, GameObjectFactory, null, 20, "common_img_input_textbox" );
		m_PasswordTextEditBox.SetBase( BasePos, BaseZ );

		var PasswordPos				= new Vector2( 408.0f, 665.0f  );
		m_PasswordText = GameObjectFactory.CreateTextSprite( "PasswordText", PasswordPos, ZOrder + 1, 40, new Vector2( 256.0f, 48.0f ) );
		m_PasswordText.SetBase( BasePos, BaseZ );
		m_PasswordText.SetColor( Color.black );
		m_PasswordText.SetText( "パスワード:", 0.0f, true );

		var CancelButtonPos			= new Vector2( 728.0f, 801.0f );
		var DecideButtonPos			= new Vector2(1197.0f, 801.0f );
		m_CancelButton = new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_cancel" ), "RightButton", Canvas.Layer1, Anchor.TopLeft, CancelButtonPos, ZOrder + 1, 1.0f );
		m_CancelButton.SetBase( BasePos, BaseZ );
		m_DecideButton = new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_inheriting" ), "RightButton", Canvas.Layer1, Anchor.TopLeft, DecideButtonPos, ZOrder + 1, 1.0f );
		m_DecideButton.SetBase( BasePos, BaseZ );

		// The panel registers its own parts through SetSpriteObserver. The edit boxes are not
		// added here and are released by their own Dispose(SpriteObserver).
		m_Base.SetSpriteObserver( SpriteObserver );
		SpriteObserver.Add( m_Text );
		SpriteObserver.Add( m_PasswordText );
		SpriteObserver.Add( m_CancelButton );
		SpriteObserver.Add( m_DecideButton );
	}

	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Parts are released in exact reverse order of creation, and each is guarded and nulled,
		// so a second Dispose call does nothing.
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
		if ( m_PasswordText != null )
		{
			SpriteObserver.Erase( m_PasswordText );
			m_PasswordText.Dispose();
			m_PasswordText = null;
		}
		if ( m_PasswordTextEditBox != null )
		{
			m_PasswordTextEditBox.Dispose( SpriteObserver );
			m_PasswordTextEditBox = null;
		}
		if ( m_UserIDText != null )
		{
			SpriteObserver.Erase( m_UserIDText );
			m_UserIDText.Dispose();
			m_UserIDText = null;
		}
		if ( m_UserIDTextEditBox != null )
		{
			m_UserIDTextEditBox.Dispose( SpriteObserver );
			m_UserIDTextEditBox = null;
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
		m_UserIDTextEditBox.ActiveControl( Active );
		m_UserIDText.ActiveControl( Active );
		m_PasswordTextEditBox.ActiveControl( Active );
		m_PasswordText.ActiveControl( Active );
		m_CancelButton.ActiveControl( Active );
		m_DecideButton.ActiveControl( Active );
	}

	public void ColliderControl( bool Collider )
	{
		// Only the panel, the two edit boxes and the buttons have their colliders switched; the
		// text sprites are left alone. Turning the decide button on here lasts only until the next
		// CheckInput, which sets its collider from the validation result again.
		m_Base.ColliderControl( Collider );
		m_UserIDTextEditBox.ColliderControl( Collider );
		m_PasswordTextEditBox.ColliderControl( Collider );
		m_CancelButton.ColliderControl( Collider );
		m_DecideButton.ColliderControl( Collider );
	}

	public void CheckInput( CInputState InputState )
	{
		// Both boxes take input before validation, so the decide button state follows the text as
		// it stands after this frame's input.
		m_UserIDTextEditBox.CheckInput( InputState );
		m_PasswordTextEditBox.CheckInput( InputState );
		// Example: code "abc123" with password "pass1234" enables the button. The same code with
		// "pass12" (6 characters) or "pass-1234" (hyphen) disables it.
		var DecideButtonActive = IsSafeTakeOverCode( m_UserIDTextEditBox.GetText() ) && IsSafePasswordText( m_PasswordTextEditBox.GetText() );
		m_DecideButton.ColliderControl( DecideButtonActive );
		// When invalid, the decide button stays visible but is drawn at half opacity and has no
		// collider.
		m_DecideButton.SetAlpha( DecideButtonActive ? 1.0f : 0.5f );
	}

	public bool IsTappedCancelButton()
	{
		// A tap on the panel's close button counts the same as a tap on the cancel button.
		return m_Base.IsTappedCloseButton() || m_CancelButton.IsTapped();
	}

	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}

	public void UpdatePos()
	{
		// Only the edit boxes are refreshed; the other sprites are not repositioned here.
		m_UserIDTextEditBox.UpdatePos();
		m_PasswordTextEditBox.UpdatePos();
	}

	public string GetUserIDText()
	{
		return m_UserIDTextEditBox.GetText();
	}

	public string GetPasswordText()
	{
		return m_PasswordTextEditBox.GetText();
	}

	private static bool IsSafeTakeOverCode( string TakeOverCode )
	{
		// An empty code fails here before the regex runs. The regex alone would also reject it,
		// since it needs at least one character.
		if ( TakeOverCode.Length < 1 )
		{
			return false;
		}
		// Accepts only ASCII digits and Latin letters. For example, "A1b2" passes, while "ab_1" or
		// a code with a space fails.
		var re = new Regex( @"^[0-9a-zA-Z]+$" );
		if ( re.IsMatch( TakeOverCode ) == false )
		{
			return false;
		}

		return true;
	}

	public static bool IsSafePasswordText( string Password )
	{
		// Requires at least 7 characters, with no upper bound checked here. For example, "abc1234"
		// passes and "abc123" fails. The same character set as the code is then required.
		if ( Password.Length < 7 )
		{
			return false;
		}
		var re = new Regex( @"^[0-9a-zA-Z]+$" );
		if ( re.IsMatch( Password ) == false )
		{
			return false;
		}
		
		return true;
	}
}
