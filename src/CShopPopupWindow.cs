/*
 * Shows a shop confirmation panel. It holds a message, optional item and type images, a
 * before-and-after row (left text, plus optional icons, arrow and right text) and up to two
 * buttons. The constructor decides once which parts exist from its string arguments: an empty
 * string means the part is not built and its field stays null. The layout adapts to these choices,
 * shifting the message and the left text and moving the right button when there is no left one.
 * Later methods walk the same parts with null checks on the optional ones, and the two IsTapped
 * methods report false for a missing button.
 */
using UnityEngine;
using Project;

public class CShopPopupWindow
{
	/// <summary> 背景 </summary>
	private CSprite m_Base;

	/// <summary> アイテム </summary>
	private CSprite m_Item;

	/// <summary> テキスト </summary>
	private CTextSprite m_Text;

	/// <summary> タイプ </summary>
	private CSprite m_Type;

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

	/// <summary> いいえボタン </summary>
	private CSprite m_NoButton;
	
	/// <summary> はいボタン </summary>
	private CSprite m_YesButton;

	/// <summary>
	/// 初期化
	/// </summary>
	public CShopPopupWindow( string ItemCGName, string LRItemCGName, string Text, string TypeCGName, Vector2 TypeCGPos, bool ShowLRIcon, string LeftText, string RightText, string LeftButtonCGName, string RightButtonCGName, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		// ExistRightText controls whether the arrow and the right text are built, and whether the
		// left text sits at x 706 or further right at x 766. A null RightText differs from
		// string.Empty, so it counts as present.
		bool ExistRightText = ( RightText != string.Empty );

		// スプライト生成（背景）
		Vector2 BaseCenterPosition = new Vector2( 960.0f, 491.0f );
		Vector2 BaseSize = new Vector2( 1250.0f, 606.0f );
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "common_img_flame2_base" ), "ShopConfirmBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseCenterPosition, ZOrder, 1.0f );
		m_Base.SetBase( BasePos, BaseZ );
		m_Base.Set9Slice( BaseSize );

		// スプライト生成（アイテム）
		if( ItemCGName != string.Empty ){
			// The item image is built only for a non-empty ItemCGName and is anchored at (434,
			// 278).
			m_Item = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemCGName ), "Item", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 434.0f, 278.0f ), ZOrder + 1, 1.0f );
			m_Item.SetBase( BasePos, BaseZ );
		} else {
			m_Item = null;
		}

		// テキスト生成
		Vector2 Position = new Vector2( ( ItemCGName != string.Empty )? 488.0f: 391.0f, 277.0f );
		// The message starts at x 488 beside the item image, or at x 391 when there is no item, a
		// shift of 97.
		m_Text = GameObjectFactory.CreateTextSprite( "Text", Position, ZOrder + 1, 40, new Vector2( 1024.0f, 48.0f ) );
		m_Text.SetBase( BasePos, BaseZ );
		m_Text.SetColor( Color.black );
		m_Text.SetText( Text, 0.0f, true );

		// スプライト生成（タイプ）
		if( TypeCGName != string.Empty ){
			// TypeCGPos comes from the caller, so this is the one image placed by an argument
			// instead of a fixed position.
			m_Type = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, TypeCGName ), "Type", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, TypeCGPos, ZOrder + 1, 1.0f );
			m_Type.SetBase( BasePos, BaseZ );
		} else {
			m_Type = null;
		}

		// 左アイコンスプライト生成
		if( ShowLRIcon && LRItemCGName != string.Empty ){
			// The left and right icons need both ShowLRIcon and a non-empty LRItemCGName, so they
			// are built or skipped together. They use ZOrder + 2, one step above the other
			// elements at ZOrder + 1.
			m_LeftIcon = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, LRItemCGName ), "LeftIcon", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 626.0f, 391.0f ), ZOrder + 2, 1.0f );
			m_LeftIcon.SetBase( BasePos, BaseZ );
		} else {
			m_LeftIcon = null;
		}
		
		// 左テキスト作成
		m_LeftText = GameObjectFactory.CreateTextSprite( "LeftText", new Vector2( ExistRightText? 706.0f: 766.0f, 396.0f ), ZOrder + 1, 40, new Vector2( 768.0f, 48.0f ) );
		m_LeftText.SetBase( BasePos, BaseZ );
		m_LeftText.SetColor( Color.black );
		// LeftText is shown as given, even when empty. This sprite is always created, so later
		// methods use it without a null check.
		m_LeftText.SetText( LeftText, 0.0f, true );

		// 矢印スプライト生成
		if( ExistRightText ){
			// The arrow at x 975 sits between the left text at x 706 and the right text at x 1186.
			m_Arrow = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "shop_arrow_orange" ), "Arrow", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 975.0f, 396.0f ), ZOrder + 1, 1.0f );
			m_Arrow.SetBase( BasePos, BaseZ );
		} else {
			m_Arrow = null;
		}

		// 右アイコンスプライト作成
		if( ShowLRIcon && LRItemCGName != string.Empty ){
			m_RightIcon = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, LRItemCGName ), "RightIcon", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1106.0f, 391.0f ), ZOrder + 2, 1.0f );
			m_RightIcon.SetBase( BasePos, BaseZ );
		} else {
			m_RightIcon = null;
		}

		// 右テキスト作成
		if( ExistRightText ){
			m_RightText = GameObjectFactory.CreateTextSprite( "RightText", new Vector2( 1186.0f, 396.0f ), ZOrder + 1, 40, new Vector2( 512.0f, 48.0f ) );
			m_RightText.SetBase( BasePos, BaseZ );
			m_RightText.SetColor( Color.black );
			m_RightText.SetText( RightText, 0.0f, true );
		} else {
			m_RightText = null;
		}

		// いいえボタンスプライト生成
		if( LeftButtonCGName != string.Empty ){
			// Without a left button image there is no No button, and IsTappedNoButton then returns
			// false.
			m_NoButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, LeftButtonCGName ), "LeftButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 738.0f, 673.0f ), ZOrder + 1, 1.0f );
			m_NoButton.SetBase( BasePos, BaseZ );
		} else {
			m_NoButton = null;
		}
		
		// はいボタンスプライト生成
		if( RightButtonCGName != string.Empty ){
			// With both buttons present they sit at x 738 and x 1207. A lone Yes button moves to x
			// 975, the same x as the arrow. Without RightButtonCGName no Yes button exists,
			// whatever the left button is.
			Vector2 Position2 = ( LeftButtonCGName == string.Empty ) ? new Vector2( 975.0f, 673.0f ) : new Vector2( 1207.0f, 673.0f );
			m_YesButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, RightButtonCGName ), "RightButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Position2, ZOrder + 1, 1.0f );
			m_YesButton.SetBase( BasePos, BaseZ );
		} else {
			m_YesButton = null;
		}

		// スプライト監視に登録
		SpriteObserver.Add( m_Base );
		if( m_Item != null ){
			SpriteObserver.Add( m_Item );
		}
		SpriteObserver.Add( m_Text );
		if( m_Type != null ){
			SpriteObserver.Add( m_Type );
		}
		if( m_LeftIcon != null ){
			SpriteObserver.Add( m_LeftIcon );
		}
		SpriteObserver.Add( m_LeftText );
		if( m_Arrow != null ){
			SpriteObserver.Add( m_Arrow );
		}
		if( m_RightIcon != null ){
			SpriteObserver.Add( m_RightIcon );
		}
		if( m_RightText != null ){
			SpriteObserver.Add( m_RightText );
		}
		if( m_NoButton != null ){
			SpriteObserver.Add( m_NoButton );
		}
		if( m_YesButton != null ){
			SpriteObserver.Add( m_YesButton );
		}
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Each built sprite is erased from the observer before its Dispose and then nulled, so a
		// repeated call skips it. After this, the base, message and left text are null, and the
		// other methods would throw NullReferenceException on them.
		if( m_YesButton != null ){
			SpriteObserver.Erase( m_YesButton );
			m_YesButton.Dispose();
			m_YesButton = null;
		}

		if( m_NoButton != null ){
			SpriteObserver.Erase( m_NoButton );
			m_NoButton.Dispose();
			m_NoButton = null;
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
		
		if( m_Type != null ){
			SpriteObserver.Erase( m_Type );
			m_Type.Dispose();
			m_Type = null;
		}

		if( m_Text != null ){
			SpriteObserver.Erase( m_Text );
			m_Text.Dispose();
			m_Text = null;
		}

		if( m_Item != null ){
			SpriteObserver.Erase( m_Item );
			m_Item.Dispose();
			m_Item = null;
		}
		
		if( m_Base != null ){
			SpriteObserver.Erase( m_Base );
			m_Base.Dispose();
			m_Base = null;
		}
	}
	
	/// <summary>
	/// 有効状態の制御
	/// </summary>
	public void ActiveControl( bool Active )
	{
		// The base, message and left text always exist before Dispose, so only the optional parts
		// are null-checked.
		m_Base.ActiveControl( Active );
		if( m_Item != null ){
			m_Item.ActiveControl( Active );
		}
		m_Text.ActiveControl( Active );
		if( m_Type != null ){
			m_Type.ActiveControl( Active );
		}
		if( m_LeftIcon != null ){
			m_LeftIcon.ActiveControl( Active );
		}
		m_LeftText.ActiveControl( Active );
		if( m_Arrow != null ){
			m_Arrow.ActiveControl( Active );
		}
		if( m_RightIcon != null ){
			m_RightIcon.ActiveControl( Active );
		}
		if( m_RightText != null ){
			m_RightText.ActiveControl( Active );
		}
		if( m_NoButton != null ){
			m_NoButton.ActiveControl( Active );
		}
		if( m_YesButton != null ){
			m_YesButton.ActiveControl( Active );
		}
	}
	
	/// <summary>
	/// 衝突判定状態の制御
	/// </summary>
	public void ColliderControl( bool Collider )
	{
		// Only the buttons take colliders. If neither button was built, this does nothing.
		if( m_NoButton != null ){
			m_NoButton.ColliderControl( Collider );
		}
		if( m_YesButton != null ){
			m_YesButton.ColliderControl( Collider );
		}
	}
	
	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		// Repositions the base, item, message, type image and buttons. The left and right row is
		// not updated here.
		m_Base.UpdatePos();
		if( m_Item != null ){
			m_Item.UpdatePos();
		}
		m_Text.UpdatePos();
		if( m_Type != null ){
			m_Type.UpdatePos();
		}
		if( m_NoButton != null ){
			m_NoButton.UpdatePos();
		}
		if( m_YesButton != null ){
			m_YesButton.UpdatePos();
		}
	}
	
	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput( CInputState InputState )
	{
		// Each button that exists gets the input state. IsTappedNoButton and IsTappedYesButton
		// then read each button's own tap state.
		if( m_NoButton != null ){
			m_NoButton.CheckInput( InputState, false, null );
		}
		if( m_YesButton != null ){
			m_YesButton.CheckInput( InputState, false, null );
		}
	}

	/// <summary>
	/// 左ボタンのタップ判定処理
	/// </summary>
	public bool IsTappedNoButton()
	{
		// A missing No button counts as not tapped, so callers need no null check of their own.
		// IsTappedYesButton follows the same rule.
		if( m_NoButton == null ){
			return false;
		}

		return m_NoButton.IsTapped();
	}

	/// <summary>
	/// 右ボタンのタップ判定処理
	/// </summary>
	public bool IsTappedYesButton()
	{
		if( m_YesButton == null ){
			return false;
		}

		return m_YesButton.IsTapped();
	}
}
