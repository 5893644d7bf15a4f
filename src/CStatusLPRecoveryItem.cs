/*
 * Represents one row of a scrolling list showing an item. The row has a large item icon, a name
 * text, a remaining label, a scaled-down copy of the icon, a count text and a divider line. Every
 * sprite is created at the origin and parented to the scroll mask. Each gets its real position
 * only when SetScrollY adds the row origin, a fixed per-sprite offset and the scroll amount. As a
 * CScrollBlock, it is driven by its owner through ActiveControl, SetScrollY, UpdatePos and
 * Dispose. The sprite observer is optional and used only when given.
 */
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;
using Anchor = Project.Anchor;

public class CStatusLPRecoveryItem : CScrollBlock
{
	// ベース情報
	private bool										m_Active						= false;

	/// <summary>
	/// Row origin in the scroll area; it is set once here and combined with each offset in
	/// SetScrollY.
	/// </summary>
	private Vector2										m_OriginPos						= Vector2.zero;

	private Vector2										m_ItemPos						= Vector2.zero;
	private Vector2										m_ItemNamePos					= Vector2.zero;
	private Vector2										m_RemainTextPos					= Vector2.zero;
	private Vector2										m_SmallItemPos					= Vector2.zero;
	private Vector2										m_NumofPos						= Vector2.zero;
	private Vector2										m_BorderLinePos					= Vector2.zero;

	// ギフト
	private CSprite										m_Item							= null;

	// アイテム名
	private CTextSprite									m_ItemName						= null;

	// 残り
	private CTextSprite									m_RemainText					= null;

	// 小アイテム画像
	private CSprite										m_SmallItem						= null;

	// 枚数
	private CTextSprite 								m_Numof							= null;

	// 区切り線
	private CSprite										m_BorderLine					= null;

	// コンストラクタ
	public CStatusLPRecoveryItem( Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Vector2 BlockSize, CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver )
	{
		//-------------------------
		// ベース生成
		//-------------------------
		m_Active		= true;

		// 本アイテムの位置情報を格納
		m_OriginPos		= Pos;

		// Each layout point below has this offset subtracted. For example, the icon at (350, 304)
		// becomes (120, 88) relative to the row origin.
		var MaskOffset = new Vector2( 230.0f, 216.0f );
		m_ItemPos			= new Vector2(  350.0f, 304.0f) - MaskOffset;
		m_ItemNamePos		= new Vector2(  429.0f, 306.0f) - MaskOffset;
		m_RemainTextPos		= new Vector2( 1259.0f, 306.0f) - MaskOffset;
		m_SmallItemPos		= new Vector2( 1382.0f, 304.0f) - MaskOffset;
		m_NumofPos			= new Vector2( 1427.0f, 306.0f) - MaskOffset;
		m_BorderLinePos		= new Vector2(  975.0f, 370.0f) - MaskOffset;

		// アイコンの名前を取得 (メモリのカケラ)
		var	ItemIconName = GameData.inst.m_baseItemList.getItemIconName( GameStatus.ItemIDType.MoneyPiece, GameStatus.ItemIconType.Large );
		// ギフトアイテム
		m_Item = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemIconName ), "Item", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f );
		// Created at zero and parented to the mask, so SetScrollY must run before the row shows in
		// its place.
		m_Item.SetParent( Mask, false );

		// アイテム名
		m_ItemName = GameObjectFactory.CreateTextSprite( "ItemNameText", Vector2.zero, ZOrder, 40, new Vector2( 768.0f, 48.0f ) );
		m_ItemName.SetParent( Mask );
		m_ItemName.SetColor( Color.black );
		m_ItemName.SetText( "想い出のカケラ50でLPをxx回復する", 0.0f, true );

		// 残り
		m_RemainText = GameObjectFactory.CreateTextSprite( "RemainText", Vector2.zero, ZOrder, 40, new Vector2( 256.0f, 48.0f ) );
		m_RemainText.SetParent( Mask );
		m_RemainText.SetColor( Color.black );
		m_RemainText.SetTextAlignment( TextAnchor.MiddleLeft, false );
		m_RemainText.SetText( "残り", 0.0f, true );

		// 小アイテム
		m_SmallItem = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, ItemIconName ), "SmallItem", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f );
		m_SmallItem.SetParent( Mask , false);
		// The small icon reuses the same icon asset as the large one, scaled to 0.65.
		m_SmallItem.SetLocalScale( 0.65f );

		// 枚数
		m_Numof = GameObjectFactory.CreateTextSprite( "NumofText", Vector2.zero, ZOrder, 40, new Vector2( 256.0f, 48.0f ) );
		m_Numof.SetParent( Mask );
		m_Numof.SetColor( Color.black );
		m_Numof.SetText( "999999999", 0.0f, true );

		// 区切り線
		m_BorderLine = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "presentbox_hr" ), "BorderLine", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f );
		m_BorderLine.SetParent( Mask , false);
		// The divider is one Z step above the rest of the row and is stretched by nine-slice to
		// 1412 by 16.
		m_BorderLine.Set9Slice( new Vector2( 1412.0f, 16.0f ) );

		// スプライトオブザーバーを設定
		if ( SpriteObserver != null )
		{
			// Registration is skipped when no observer is given, and Dispose skips Erase in the
			// same case, so the same observer or null should reach both.
			SpriteObserver.Add( m_Item );
			SpriteObserver.Add( m_ItemName );
			SpriteObserver.Add( m_RemainText );
			SpriteObserver.Add( m_SmallItem );
			SpriteObserver.Add( m_Numof );
			SpriteObserver.Add( m_BorderLine );
		}
	}

	// ベース破棄: スプライトオブサーバーから破棄
	public override void Dispose( CSpriteObserver SpriteObserver )
	{
		//-------------------------
		// 区切り線
		//-------------------------
		if ( m_BorderLine != null )
		{
			// Sprites are torn down in exact reverse order of creation, and each is guarded and
			// nulled, so a second Dispose call does nothing.
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_BorderLine );
			}
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}

		//-------------------------
		// 枚数
		//-------------------------
		if ( m_Numof != null )
		{
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_Numof );
			}
			m_Numof.Dispose();
			m_Numof = null;
		}

		//-------------------------
		// 小アイテム画像
		//-------------------------
		if ( m_SmallItem != null )
		{
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_SmallItem );
			}
			m_SmallItem.Dispose();
			m_SmallItem = null;
		}

		//-------------------------
		// 残り文字
		//-------------------------
		if ( m_RemainText != null )
		{
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_RemainText );
			}
			m_RemainText.Dispose();
			m_RemainText = null;
		}

		//-------------------------
		// ギフト名
		//-------------------------
		if ( m_ItemName != null )
		{
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_ItemName );
			}
			m_ItemName.Dispose();
			m_ItemName = null;
		}
		
		//-------------------------
		// ギフト画像
		//-------------------------
		if ( m_Item != null )
		{
			if ( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_Item );
			}
			m_Item.Dispose();
			m_Item = null;
		}
	}

	// アイテム全体の表示・非表示を行う
	public override void ActiveControl( bool Active )
	{
		// Returns early when the state is unchanged. A call that does change it must come before
		// Dispose, since the sprites below are used without null checks.
		if ( m_Active == Active ) return ;
		
		//-------------------------
		// ギフト画像
		//-------------------------
		m_Item.ActiveControl( Active );

		//-------------------------
		// ギフト名
		//-------------------------
		m_ItemName.ActiveControl( Active );
		
		//-------------------------
		// 残り文字
		//-------------------------
		m_RemainText.ActiveControl( Active );

		//-------------------------
		// 小アイテム画像
		//-------------------------
		m_SmallItem.ActiveControl( Active );

		//-------------------------
		// 枚数
		//-------------------------
		m_Numof.ActiveControl( Active );

		//-------------------------
		// 区切り線
		//-------------------------
		m_BorderLine.ActiveControl( Active );

		// Stored only after every sprite has been switched, so the next call compares against the
		// state actually applied.
		m_Active = Active;
	}

	public override void ColliderControl( bool Collider )
	{
		// Only the small icon has its collider set; the other sprites are left as they are.
		if ( m_SmallItem != null )
		{
			m_SmallItem.ColliderControl( Collider );
		}
	}

	public override void UpdateLoading()
	{
	}

	public override void UpdatePos()
	{
		// Sprites are used without null checks, so this must run before Dispose.
		m_Item.UpdatePos();
		m_ItemName.UpdatePos();
		m_RemainText.UpdatePos();
		m_SmallItem.UpdatePos();
		m_Numof.UpdatePos();
		m_BorderLine.UpdatePos();
	}

	// 入力情報のチェック
	public override void CheckInput( CInputState InputState )
	{
	}

	// 入力情報のクリア
	public override void ClearInput()
	{
		// Only the small icon's input is cleared, matching the collider handling above.
		m_SmallItem.ClearInput();
	}

	// 別クラス(CScrollPane)から座標を設定されることもあるため、ローカル座標を扱う
	// このクラス(オブジェクト)が子オブジェクトとして動いている、ということです
	public override void SetScrollY( float ScrollY )
	{
		// Only the y coordinate scrolls, and x stays at origin plus offset. Example: origin (0,
		// 200) with ScrollY −50 puts the icon at (0 + 120, 200 + 88 − 50) = (120, 238).
		var localPos = new Vector2( 0.0f, ScrollY );

		m_Item.SetPos( m_OriginPos + m_ItemPos + localPos );
		m_ItemName.SetPos( m_OriginPos + m_ItemNamePos + localPos );
		m_RemainText.SetPos( m_OriginPos + m_RemainTextPos + localPos );
		m_SmallItem.SetPos( m_OriginPos + m_SmallItemPos + localPos );
		m_Numof.SetPos( m_OriginPos + m_NumofPos + localPos );
		m_BorderLine.SetPos( m_OriginPos + m_BorderLinePos + localPos );
	}
}
