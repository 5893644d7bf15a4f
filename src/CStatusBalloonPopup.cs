/*
 * Manages a small speech-balloon popup: a nine-slice background sprite with one left-aligned black
 * text sprite drawn one Z step above it, both tied to the same base position. The caller sets the
 * text, toggles visibility with SetShow and calls UpdatePos. m_Show caches the last visibility, so
 * repeated SetShow calls with the same value skip the sprite calls. Nothing here touches a sprite
 * observer, and every method null-checks the sprites, so calls after Dispose are ignored.
 */
using UnityEngine;

public class CStatusBalloonPopup
{
	private CSprite										m_Base							= null;
	private CTextSprite									m_Text							= null;

	/// <summary>
	/// Starts true, so a first SetShow(true) does nothing and only SetShow(false) changes the
	/// sprites.
	/// </summary>
	private bool										m_Show							= true;

	/////////////////////////////////////////////////
	// コンストラクタです
	//
	// >param	Vector2			Pos				ポジションのデフォルト値
	// >param	int				ZOrder			ZOrderのデフォルト値
	// >param	CSpriteBasePos	BasePos			基準ポジションの設定
	// >param	CGameObjectFactory GameObjectFactory 
	/////////////////////////////////////////////////
	public CStatusBalloonPopup( Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CGameObjectFactory GameObjectFactory )
	{
		// 背景の矢印付きダイアログ作る
		m_Base = GameObjectFactory.CreateUISprite( "common_baloon_s", "BalloonPopupBase", Pos, ZOrder );
		m_Base.SetBasePos( BasePos );
		// Background has a fixed 514 by 56 size; SetText never resizes it to fit longer text.
		m_Base.Set9Slice( new Vector2( 514.0f, 56.0f ) );

		// テキストスプライト作る
		m_Text = GameObjectFactory.CreateTextSprite( "BalloonPopupText", Pos + new Vector2( -237.0f, 0.0f ), ZOrder + 1, 24, new Vector2( 786, 32 ) );
		m_Text.SetBasePos( BasePos );
		m_Text.SetColor( Color.black );
		m_Text.SetTextAlignment( TextAnchor.MiddleLeft, true );

		m_Show = true;
	}

	/////////////////////////////////////////////////
	// デスクラクタです
	/////////////////////////////////////////////////
	public void Dispose()
	{
		if ( m_Text != null )
		{
			m_Text.Dispose();
			m_Text = null;
		}
		if ( m_Base != null )
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/////////////////////////////////////////////////
	// ダイアログの表示を切り替えします
	//
	// >param	bool			Active
	// >return	なし
	/////////////////////////////////////////////////
	public void ActiveControl( bool Active )
	{
		// ActiveControl does not update m_Show, so IsShow reports only what SetShow last set.
		if ( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if ( m_Text != null )
		{
			m_Text.ActiveControl( Active );
		}
	}

	/////////////////////////////////////////////////
	// 表示座標を更新します
	/////////////////////////////////////////////////
	public void UpdatePos()
	{
		if ( m_Base != null )
		{
			m_Base.UpdatePos();
		}
		if ( m_Text != null )
		{
			m_Text.UpdatePos();
		}
	}

	/////////////////////////////////////////////////
	// ダイアログに表示する文字列を設定します
	//
	// >param	string Text 表示する文字列
	// >return  なし
	/////////////////////////////////////////////////
	public void SetText( string Text )
	{
		if ( m_Text == null )
		{
			return;
		}

		m_Text.SetText( Text, 0.0f, true );
	}

	/////////////////////////////////////////////////
	// 表示・非表示を設定します
	// 表示・非表示時のアニメーションはありません
	//
	// >param	bool Show 表示する場合にtrue
	// >return  なし
	/////////////////////////////////////////////////
	public void SetShow( bool Show )
	{
		if ( m_Show == Show )
		{
			return;
		}

		if ( m_Base != null )
		{
			m_Base.SetShow( Show );
		}
		if ( m_Text != null )
		{
			m_Text.SetShow( Show );
		}

		// Updated even when the sprites are already disposed, so IsShow always returns the last
		// requested state.
		m_Show = Show;
	}

	/////////////////////////////////////////////////
	// 表示されているかどうかを返します
	//
	// >return  bool 表示されている場合にtrue
	/////////////////////////////////////////////////
	public bool IsShow()
	{
		return m_Show;
	}
}
