/*
 * Shows a small popup over a half-black backdrop. It holds a titled panel with a message, an
 * optional item icon, an optional before-and-after row (left icon and text, arrow, right icon and
 * text) and an OK button. The constructor decides which optional parts exist from whether
 * ItemCGName, LeftText and RightText are empty. Absent parts stay null, and later methods
 * null-check the optional fields but use the backdrop, base, title, text and OK button directly.
 * The backdrop is handled on its own and is never registered with the sprite observer. The OK
 * button is the only input element.
 */
using UnityEngine;
using Project;

public class CShopMiniPopupWindow
{
	/// <summary> 背景 </summary>
	private CHalfBlackBackSprite m_Background;
	
	/// <summary> 背景 </summary>
	private CSprite m_Base;
	
	/// <summary> タイトル </summary>
	private CTextSprite m_Title;

	/// <summary> アイコン </summary>
	private CSprite m_Icon;

	/// <summary> テキスト </summary>
	private CTextSprite m_Text;

	/// <summary> 左アイコン </summary>
	private CSprite m_LeftIcon;

	/// <summary> 左テキスト </summary>
	private CTextSprite m_LeftText;

	/// <summary> 矢印 </summary>
	private CSprite m_Arrow;

	/// <summary> 右アイコン </summary>
	private CSprite m_RightIcon;

	/// <summary> 右テキスト </summary>
	private CTextSprite m_RightText;

	/// <summary> OKボタン </summary>
	private CSprite m_OKButton;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public CShopMiniPopupWindow( string ItemCGName, string TitleText, string Text, string LeftText, string RightText, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		// 背景を初期化
		m_Background = new CHalfBlackBackSprite( ZOrder, BaseZ, GameObjectFactory );
		
		// Layering: the backdrop takes ZOrder, the panel ZOrder + 1, and every element on the
		// panel ZOrder + 2.
		Vector2 BaseCenterPosition = new Vector2( 953.0f, 481.0f );
		Vector2 BaseSize = new Vector2( 866.0f, 480.0f );

		// スプライト生成（背景）
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "common_img_popup2_base" ), "ShopMiniPopupBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseCenterPosition, ZOrder + 1, 1.0f );
		m_Base.SetBase( BasePos, BaseZ );
		m_Base.Set9Slice( BaseSize );

		// タイトルテキスト作成
		m_Title = GameObjectFactory.CreateTextSprite( "Text", new Vector2( 955.0f, 285.0f ), ZOrder + 2, 40, new Vector2( 768.0f, 48.0f ) );
		m_Title.SetBase( BasePos, BaseZ );
		m_Title.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_Title.SetText( TitleText, 0.0f, true );
		
		// A non-empty ItemCGName turns on all three icon sprites (main, left and right), each
		// loaded from the same asset name. A null name also differs from string.Empty, so it
		// counts as present.
		if( ItemCGName != string.Empty ){
			// アイコンスプライト生成
			m_Icon = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemCGName ), "Icon", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 575.0f, 396.0f ), ZOrder + 2, 1.0f );
			m_Icon.SetBase( BasePos, BaseZ );
		} else {
			m_Icon = null;
		}

		// テキスト生成
		if( ItemCGName != string.Empty ){
			// With an icon, the message starts at (620, 392), just right of the icon at (575,
			// 396). Without one, it is centre-aligned at (936, 437). In both branches the text is
			// created at the origin and then moved with SetPos.
			m_Text = GameObjectFactory.CreateTextSprite( "Text", Vector2.zero, ZOrder + 2, 40, new Vector2( 768.0f, 48.0f ) );
			m_Text.SetBase( BasePos, BaseZ );
			m_Text.SetPos( new Vector2( 620.0f, 392.0f ) );
			m_Text.SetColor( Color.black );
			m_Text.SetText( Text, 0.0f, true );
		} else {
			m_Text = GameObjectFactory.CreateTextSprite( "Text", Vector2.zero, ZOrder + 2, 40, new Vector2( 768.0f, 48.0f ) );
			m_Text.SetBase( BasePos, BaseZ );
			m_Text.SetTextAlignment( TextAnchor.MiddleCenter, true );
			m_Text.SetPos( new Vector2( 936.0f, 437.0f ) );
			m_Text.SetColor( Color.black );
			m_Text.SetText( Text, 0.0f, true );
		}

		if( ItemCGName != string.Empty ){
			// 左アイコンスプライト生成
			m_LeftIcon = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemCGName ), "LeftIcon", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 684.0f, 482.0f ), ZOrder + 2, 1.0f );
			m_LeftIcon.SetBase( BasePos, BaseZ );
		} else {
			m_LeftIcon = null;
		}
		
		// 左テキスト作成
		if( LeftText != string.Empty ){
			// The left text is created only for a non-empty LeftText, whatever the icon setting.
			m_LeftText = GameObjectFactory.CreateTextSprite( "Text", new Vector2( 729.0f, 484.0f ), ZOrder + 2, 40, new Vector2( 512.0f, 48.0f ) );
			m_LeftText.SetBase( BasePos, BaseZ );
			m_LeftText.SetColor( Color.black );
			m_LeftText.SetText( LeftText, 0.0f, true );
		} else {
			m_LeftText = null;
		}

		// 矢印スプライト生成
		if( RightText != string.Empty ){
			// The arrow depends on RightText, not LeftText, so a row with left text but no right
			// text shows no arrow.
			m_Arrow = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "shop_arrow_orange" ), "Arrow", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 963.0f, 487.0f ), ZOrder + 2, 1.0f );
			m_Arrow.SetBase( BasePos, BaseZ );
		} else {
			m_Arrow = null;
		}

		// 右アイコンスプライト作成
		if( ItemCGName != string.Empty ){
			// The right icon and text sit at x 1127 and 1173, after the arrow at x 963, just as
			// the left pair sits at x 684 and 729 before it.
			m_RightIcon = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemCGName ), "LeftIcon", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1127.0f, 482.0f ), ZOrder + 2, 1.0f );
			m_RightIcon.SetBase( BasePos, BaseZ );
		} else {
			m_RightIcon = null;
		}

		// 右テキスト作成
		if( RightText != string.Empty ){
			m_RightText = GameObjectFactory.CreateTextSprite( "Text", new Vector2( 1173.0f, 484.0f ), ZOrder + 2, 40, new Vector2( 512.0f, 48.0f ) );
			m_RightText.SetBase( BasePos, BaseZ );
			m_RightText.SetColor( Color.black );
			m_RightText.SetText( RightText, 0.0f, true );
		} else {
			m_RightText = null;
		}

		// OKボタンスプライト作成
		m_OKButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "common_btn_ok" ), "OKButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 957.0f, 612.0f ), ZOrder + 2, 1.0f );
		m_OKButton.SetBase( BasePos, BaseZ );

		// スプライト監視に登録
		SpriteObserver.Add( m_Base );
		SpriteObserver.Add( m_Title );
		if( m_Icon != null ){
			SpriteObserver.Add( m_Icon );
		}
		SpriteObserver.Add( m_Text );
		if( m_LeftIcon != null ){
			SpriteObserver.Add( m_LeftIcon );
		}
		if( m_LeftText != null ){
			SpriteObserver.Add( m_LeftText );
		}
		if( m_Arrow != null ){
			SpriteObserver.Add( m_Arrow );
		}
		if( m_RightIcon != null ){
			SpriteObserver.Add( m_RightIcon );
		}
		if( m_RightText != null ){
			SpriteObserver.Add( m_RightText );
		}
		SpriteObserver.Add( m_OKButton );
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Release runs in reverse of creation. Each sprite is erased from the observer before it
		// is disposed, and each field is nulled so a second Dispose call skips it. The backdrop
		// was never registered, so it is disposed last without Erase.
		if( m_OKButton != null ){
			SpriteObserver.Erase( m_OKButton );
			m_OKButton.Dispose();
			m_OKButton = null;
		}

		if( m_RightText != null ){
			SpriteObserver.Erase( m_RightText );
			m_RightText.Dispose();
			m_RightText = null;
		}

		if( m_RightIcon != null ){
			SpriteObserver.Erase( m_RightIcon );
			m_RightIcon.Dispose();
			m_RightIcon = null;
		}

		if( m_Arrow != null ){
			SpriteObserver.Erase( m_Arrow );
			m_Arrow.Dispose();
			m_Arrow = null;
		}

		if( m_LeftText != null ){
			SpriteObserver.Erase( m_LeftText );
			m_LeftText.Dispose();
			m_LeftText = null;
		}

		if( m_LeftIcon != null ){
			SpriteObserver.Erase( m_LeftIcon );
			m_LeftIcon.Dispose();
			m_LeftIcon = null;
		}

		if( m_Text != null ){
			SpriteObserver.Erase( m_Text );
			m_Text.Dispose();
			m_Text = null;
		}

		if( m_Icon != null ){
			SpriteObserver.Erase( m_Icon );
			m_Icon.Dispose();
			m_Icon = null;
		}

		if( m_Title != null ){
			SpriteObserver.Erase( m_Title );
			m_Title.Dispose();
			m_Title = null;
		}
		
		if( m_Base != null ){
			SpriteObserver.Erase( m_Base );
			m_Base.Dispose();
			m_Base = null;
		}
		
		// 背景を破棄
		if( m_Background != null ){
			m_Background.Dispose();
			m_Background = null;
		}
	}
	
	/// <summary>
	/// 有効状態の制御
	/// </summary>
	public void ActiveControl( bool Active )
	{
		// 背景を有効化制御
		m_Background.ActiveControl( Active );

		// Required parts are toggled without checks and would throw NullReferenceException after
		// Dispose. Optional parts are skipped when null.
		m_Base.ActiveControl( Active );
		m_Title.ActiveControl( Active );
		if( m_Icon != null ){
			m_Icon.ActiveControl( Active );
		}
		m_Text.ActiveControl( Active );
		if( m_LeftIcon != null ){
			m_LeftIcon.ActiveControl( Active );
		}
		if( m_LeftText != null ){
			m_LeftText.ActiveControl( Active );
		}
		if( m_Arrow != null ){
			m_Arrow.ActiveControl( Active );
		}
		if( m_RightIcon != null ){
			m_RightIcon.ActiveControl( Active );
		}
		if( m_RightText != null ){
			m_RightText.ActiveControl( Active );
		}
		m_OKButton.ActiveControl( Active );
	}
	
	/// <summary>
	/// 衝突判定状態の制御
	/// </summary>
	public void ColliderControl( bool Collider )
	{
		// Only the OK button takes a collider, since it is the single input element.
		m_OKButton.ColliderControl( Collider );
	}
	
	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		// Only the panel, icon, message and OK button are repositioned here. The title and the
		// before-and-after row are not updated by this method.
		m_Base.UpdatePos();
		if( m_Icon != null ){
			m_Icon.UpdatePos();
		}
		m_Text.UpdatePos();
		m_OKButton.UpdatePos();
	}
	
	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput( CInputState InputState )
	{
		m_OKButton.CheckInput( InputState, false, null );
	}

	/// <summary>
	/// OKボタンのタップ判定処理
	/// </summary>
	public bool IsTappedOKButton()
	{
		return m_OKButton.IsTapped();
	}
}
