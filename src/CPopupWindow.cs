/*
 * Shows a fixed 960×540 modal message box centered at (960, 540). It contains a CPopupBase frame
 * with no close button, a scrollable text view for the message, a scroll bar only when the text
 * overflows, and one or two buttons along the bottom. The optional dimming backdrop sits at
 * ZOrder, the frame at +1, the text at +2, the scroll bar at +3 and the buttons at +6. Callers
 * drive it each frame with Update and then read IsTappedOKButton or IsTappedCancelButton.
 */
using UnityEngine;

public class CPopupWindow : CCtrlBase
{
	private CHalfBlackBackSprite	m_Background;		//背景の暗幕
	private CPopupBase	m_Base;						//ポップアップウィンドウのベース

	private CSimpleWebView	m_MainText;				//テキスト
	private CScrollBar		m_ScrollBar;			//テキストスクロールバー

	private CPopupButton	m_OKButton;		//OKボタン
	private CPopupButton	m_CancelButton;	//NGボタン

	public enum ECaptionStyle { NORMAL, CONFIRM }

	/// <summary>
	/// Delegates to the main constructor, so the font size takes its default.
	/// </summary>
	public CPopupWindow( int ZOrder, string TitleText, string MessageText, CGameObjectFactory GameObjectFactory, CPopupMode mode, string ButtonName1, string ButtonName2, bool UseBackground, ECaptionStyle CaptionStyle )
		: this( ZOrder, TitleText, MessageText, GameObjectFactory, mode, ButtonName1, ButtonName2, UseBackground )
	{
	}

	public CPopupWindow( int ZOrder, string TitleText, string MessageText, CGameObjectFactory GameObjectFactory, CPopupMode mode=CPopupMode.YES_NO, string ButtonName1="はい", string ButtonName2="いいえ", bool UseBackground=false, int fontsize=0 )
	{
		// Any non-positive size, including the default 0, falls back to 36.
		if( fontsize <= 0 )
		{
			fontsize	= 36;
		}

		Vector2	WindowSize	= new Vector2( 960, 540 );
		Vector2	Center		= new Vector2( 960, 540 );

		//背景の暗幕
		if( UseBackground )
		{
			m_Background	= new CHalfBlackBackSprite( ZOrder, null, GameObjectFactory );
		}
		else
		{
			m_Background	= null;
		}

		//ポップアップウィンドウのベース
		float	TitleAreaHeight	= 101;		//タイトル文字のエリアの高さ
		m_Base	= new CPopupBase( Center, ZOrder + 1, WindowSize, TitleText, false, GameObjectFactory );

		//本文
		Vector2	MessagePos	= new Vector2( 16, 8 );
		// The text area starts below the title band and leaves 160 px at the bottom for the
		// buttons: x = 960-480+16 = 496, y = 540-270+101+8 = 379, width 960-32 = 928, height
		// 540-101-160 = 279.
		Rect	MessageRect	= new Rect( Center.x - WindowSize.x * 0.5f + MessagePos.x, Center.y - WindowSize.y * 0.5f + TitleAreaHeight + MessagePos.y, WindowSize.x - MessagePos.x * 2, WindowSize.y - TitleAreaHeight - 160 );
		m_MainText	= new CSimpleWebView( fontsize, ZOrder + 2, false, MessageRect, new CSimpleWebModel( MessageText ), GameObjectFactory, string.Empty );

		//テキストスクロールバー
		if( m_MainText.CanScroll() )
		{
			// Trimming 64, the scroll box's own height, and starting 32 px down keeps the box
			// inside the text area; with the figures above it travels 215 px, from y 411 to 626.
			float	BoxHeight	= MessageRect.height - 64;
			m_ScrollBar	= new CScrollBar( new Vector2( MessageRect.x + MessageRect.width - 24, MessageRect.y + 32 ), ZOrder + 3, BoxHeight, GameObjectFactory );
			UpdateScrollBoxPos();
		}
		else
		{
			m_ScrollBar	= null;
		}

		//下部のボタン1ラインにしか対応してない
		float	LineHeight		= WindowSize.x * 0.8f;
		// Two buttons share 80% of the window width with a 5% gap between them, so each is
		// (768-48)/2 = 360 wide and 100 tall.
		float	GapSidePixel	= WindowSize.x * 0.05f;
		float	GapCenterPixel	= ( ( LineHeight - GapSidePixel ) / 2 );
		Vector2	ButtonSize		= new Vector2( GapCenterPixel, 100 );

		//ボタン
		switch( mode )
		{
		case CPopupMode.YES_NO:
			// OK lands right of center at x 960+24+180 = 1164 and Cancel left of center at 756,
			// both at y 540+270-100 = 710.
			Vector2	OKButtonPos	= Center + new Vector2( +GapSidePixel * 0.5f + ButtonSize.x * 0.5f, WindowSize.y * 0.5f - ButtonSize.y );
			Vector2	CNButtonPos	= Center + new Vector2( -GapSidePixel * 0.5f - ButtonSize.x * 0.5f, WindowSize.y * 0.5f - ButtonSize.y );
			m_OKButton		= new CPopupButton( OKButtonPos, ZOrder + 6, ButtonSize, ButtonName1, GameObjectFactory );
			m_CancelButton	= new CPopupButton( CNButtonPos, ZOrder + 6, ButtonSize, ButtonName2, GameObjectFactory );
			break;
		case CPopupMode.OK:
			Vector2 OKButtonPos2 = Center + new Vector2(0, WindowSize.y * 0.5f - ButtonSize.y);
			// An empty first name is shown as "OK"; with no cancel button, IsTappedCancelButton
			// stays false.
			m_OKButton = new CPopupButton(OKButtonPos2,ZOrder + 6, ButtonSize, (ButtonName1 == string.Empty ? "OK" : ButtonName1), GameObjectFactory);
			m_CancelButton = null;
			break;
		}
	}

	/// <summary>
	/// Disposes the children in reverse creation order and passes no observer to the frame.
	/// </summary>
	public override void Dispose()
	{
		//ボタン
		if( m_CancelButton != null )
		{
			m_CancelButton.Dispose();
			m_CancelButton	= null;
		}
		if( m_OKButton != null )
		{
			m_OKButton.Dispose();
			m_OKButton	= null;
		}

		//テキストスクロールバー
		if( m_ScrollBar != null )
		{
			m_ScrollBar.Dispose();
			m_ScrollBar	= null;
		}

		//本文
		if( m_MainText != null )
		{
			m_MainText.Dispose();
			m_MainText	= null;
		}

		//ポップアップウィンドウのベース
		if( m_Base != null )
		{
			m_Base.Dispose( null );
			m_Base	= null;
		}

		//背景の暗幕
		if( m_Background != null )
		{
			m_Background.Dispose();
			m_Background	= null;
		}
	}

	public override void ActiveControl( bool Active )
	{
		if( m_Background != null )
		{
			m_Background.ActiveControl( Active );
		}
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if( m_MainText != null )
		{
			m_MainText.ActiveControl( Active );
		}
		if( m_ScrollBar != null )
		{
			m_ScrollBar.ActiveControl( Active );
		}
		if( m_OKButton != null )
		{
			m_OKButton.ActiveControl( Active );
		}
		if( m_CancelButton != null )
		{
			m_CancelButton.ActiveControl( Active );
		}
	}

	public override void ColliderControl( bool Collider )
	{
		if( m_OKButton != null )
		{
			m_OKButton.ColliderControl( Collider );
		}
		if( m_CancelButton != null )
		{
			m_CancelButton.ColliderControl( Collider );
		}
	}

	/// <summary>
	/// The buttons read input before the text view updates, and the scroll box is moved afterwards,
	/// so the bar follows any scrolling done in this frame.
	/// </summary>
	public void	Update( CInputState InputState )
	{
		m_OKButton.CheckInput( InputState );
		if( m_CancelButton != null )
		{
			m_CancelButton.CheckInput( InputState );
		}

		string	NextPageURL	= string.Empty;
		m_MainText.Update( InputState, ref NextPageURL );

		if( m_ScrollBar != null )
		{
			m_ScrollBar.UpdatePos();
		}
		UpdateScrollBoxPos();
	}

	public bool IsTappedOKButton()
	{
		return m_OKButton.IsTapped();
	}

	public bool	IsTappedCancelButton()
	{
		if( m_CancelButton == null )
		{
			return false;
		}

		return m_CancelButton.IsTapped();
	}

	private void UpdateScrollBoxPos()
	{
		if( m_MainText == null ) return;
		if( m_ScrollBar == null ) return;

		// Maps the text's scroll rate to a box position; at rate 0.5 with a 215 px range, the box
		// sits 107.5 px from its origin.
		m_ScrollBar.SetBoxPosByRate( m_MainText.GetScrollRate() );
	}
}
