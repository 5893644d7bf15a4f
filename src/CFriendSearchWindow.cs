/*
 * Shows a friend-search popup over a half-black backdrop. It holds a numeric text box for a user
 * ID, a description line, a red error line, and search and cancel buttons. Each CheckInput passes
 * input to the parts and then lets the search button work only while the box holds text, dimming
 * it otherwise. The caller polls IsTappedOKButton or IsTappedCancelButton, reads GetText, and can
 * show a message through SetErrorMsg.
 */
using UnityEngine;
using UnityEngine.UI;
using Project;
using Scene = Project.Unity.Scene;

public class CFriendSearchWindow
{
	private CHalfBlackBackSprite	m_Background		= null;			//	背景スプライト
	private CPopupBase				m_Base				= null;			//	下地
	
	private CTextEditBox			m_TextEditBox		= null;
	private CTextSprite				m_Description		= null;
	private CTextSprite				m_ErrorText			= null;
	
	private CSprite					m_SearchButton		= null;			//	OKボタン
	private CSprite					m_CancelButton		= null;			//	NGボタン
	
	/// <summary>
	/// Holds the last value passed to ColliderControl. CheckInput can still turn the search
	/// button's collider off on its own.
	/// </summary>
	private bool					m_isCollider		= false;

	public CFriendSearchWindow( int ZOrder, CGameObjectFactory GameObjectFactory )
	{
		Vector2			WindowSize = new Vector2( 1139, 572 );
		Vector2			ScreenSize = new Vector2( 960, 531 );

		//	背景作成
		m_Background = new CHalfBlackBackSprite( ZOrder, null, GameObjectFactory );
		
		//	下地の作成
		m_Base = new CPopupBase( ScreenSize, ZOrder + 1, WindowSize, "フレンド検索", true, GameObjectFactory, "common_img_popup_base" );
		
		//	テキストボックスの作成
		m_TextEditBox = new CTextEditBox( string.Empty, false, new Vector2( 960, 421 ), new Vector2(904,90), new Vector2(527,421), new Vector2(859,50), ZOrder + 2, TextAnchor.MiddleLeft, false, GameObjectFactory, null, 0, "common_img_input_textbox" );
		// Restricts the box to Unity's integer-number content type, which leaves IsSafeUserIDText
		// to check only that the text is not empty.
		m_TextEditBox.SetContentType( InputField.ContentType.IntegerNumber );

		//	注釈
		m_Description = GameObjectFactory.CreateTextSprite( "Description", new Vector2( 568, 513 ) + new Vector2( 400, 0 ), ZOrder + 2, 30, new Vector2( WindowSize.x, 70 ) );
		m_Description.SetTextAlignment( TextAnchor.MiddleCenter );
		m_Description.SetColor( Color.black );
		m_Description.SetText( "ユーザーIDを入力してください。" );
		
		//	エラーテキスト
		m_ErrorText = GameObjectFactory.CreateTextSprite( "ErrorText", new Vector2( 568, 563 ) + new Vector2( 400, 0 ), ZOrder + 2, 30, new Vector2( WindowSize.x, 70 ) );
		// Starts with no text, and SetErrorMsg fills it.
		m_ErrorText.SetTextAlignment( TextAnchor.MiddleCenter );
		m_ErrorText.SetColor( Color.red );
		
		//	OKボタン作成
		m_SearchButton = new CSprite( GameObjectFactory.Create( EAssetGroup.CommonUI, "common_btn_ok" ), "SearchButton", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1192, 694 ), ZOrder + 2, 1.0f );
		
		//	CANCELボタン作成
		m_CancelButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S1700, "common_btn_cancel" ), "CancelButton", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 729, 694 ), ZOrder + 2, 1.0f );
		
		m_isCollider = false;
	}
	
	public void Dispose()
	{
		// Every part is checked and nulled, so Dispose can run twice. CheckInput and the query
		// methods dereference parts without checks and must not be called after it.
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if( m_TextEditBox != null )
		{
			m_TextEditBox.Dispose();
			m_TextEditBox = null;
		}

		if( m_Description != null )
		{
			m_Description.Dispose();
			m_Description = null;
		}

		if( m_ErrorText != null )
		{
			m_ErrorText.Dispose();
			m_ErrorText = null;
		}
		
		if (m_SearchButton != null)
		{
			m_SearchButton.Dispose();
			m_SearchButton = null;
		}
		
		if (m_CancelButton != null)
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
	}
	
	public void ActiveControl(bool Active)
	{
		if (m_Background != null)
		{
			m_Background.ActiveControl(Active);
		}
		
		if (m_Base != null)
		{
			m_Base.ActiveControl(Active);
		}
		
		if( m_TextEditBox != null )
		{
			m_TextEditBox.ActiveControl( Active );
		}
		
		if( m_Description != null )
		{
			m_Description.ActiveControl( Active );
		}

		if( m_ErrorText != null )
		{
			m_ErrorText.ActiveControl( Active );
		}

		if (m_SearchButton != null)
		{
			m_SearchButton.ActiveControl(Active);
		}
		
		if (m_CancelButton != null)
		{
			m_CancelButton.ActiveControl(Active);
		}
	}
	
	public void ColliderControl(bool Collider)
	{
		// The backdrop, the description and the error text take no part in collider control.
		m_isCollider = Collider;

		if (m_Base != null)
		{
			m_Base.ColliderControl(Collider);
		}
		
		if( m_TextEditBox != null )
		{
			m_TextEditBox.ColliderControl( Collider );
		}

		if (m_SearchButton != null)
		{
			m_SearchButton.ColliderControl(Collider);
		}

		if (m_CancelButton != null)
		{
			m_CancelButton.ColliderControl(Collider);
		}
	}
	
	public void CheckInput(CInputState InputState)
	{
		//	下地側
		m_Base.CheckInput(InputState);
		
		//	OK、CANCELボタン側
		m_SearchButton.CheckInput(InputState);
		m_CancelButton.CheckInput(InputState);

		m_TextEditBox.CheckInput( InputState );
		
		//	検索ボタン側、強制操作不能
		bool isSafeText = IsSafeUserIDText( m_TextEditBox.GetText() );

		m_SearchButton.ColliderControl(isSafeText);
		m_SearchButton.SetAlpha(isSafeText ? 1.0f : 0.5f);
	}
	
	public bool IsTappedOKButton()
	{
		return m_SearchButton.IsTapped();
	}
	
	public bool IsTappedCancelButton()
	{
		// The popup base's close button counts as cancel too.
		return ( m_CancelButton.IsTapped() || m_Base.IsTappedCloseButton() );
	}
	
	public	string		GetText()
	{
		return m_TextEditBox.GetText();
	}

	public void SetErrorMsg(string msg)
	{
		m_ErrorText.SetText( msg );
	}

	public bool IsCollider()
	{
		return m_isCollider;
	}

	/// <summary>
	/// Accepts any text of at least one character, so an empty box keeps search disabled.
	/// </summary>
	private static bool IsSafeUserIDText(string Text) {
		return Text.Length > 0;
	}
}
