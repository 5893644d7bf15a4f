/*
 * Builds the shop's scrolling list of purchasable currency items. The constructor reads the item
 * array, lays out a 9-sliced background panel and an inner content rectangle, and creates a scroll
 * block list that is handed this window as its block factory. CreateByIndex, GetNumofBlock and
 * GetBlockHeight answer from that array and the fixed block size. The per-frame methods pass calls
 * on to the background sprite and the block list. Dispose releases both, and the other methods use
 * them without null checks, so they must not run after Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
using Project;

public class CShopBuyMoneyWindow : CScrollBlockFactory<CShopBuyMoney>
{
	/// <summary> 購入可能なお金リスト </summary>
	private GameStatus.BaseShopItemList.BaseShopItem[] m_BuyMoneyItemList;

	/// <summary> 非表示ゲームオブジェクトファクトリー </summary>
	private CGameObjectFactory m_GameObjectFactory;

	/// <summary> 矩形 </summary>
	private Rect m_Rect;

	/// <summary> ゾーンオーダー </summary>
	private int m_ZOrder;

	/// <summary> スプライト監視 </summary>
	private CSpriteObserver m_SpriteObserver;

	/// <summary> スプライト基準点 </summary>
	private CSpriteBasePos m_BasePos;

	/// <summary> スプライト奥行き </summary>
	private CSpriteBaseZ m_BaseZ;

    /// <summary> 背景画像 </summary>
    private CSprite m_Base;

	/// <summary> ブロックサイズ </summary>
	private Vector2 m_BlockSize;

	/// <summary> リスト </summary>
	private CScrollBlockList<CShopBuyMoney> m_BlockList;

	/// <summary>
	/// 初期化
	/// </summary>
	public CShopBuyMoneyWindow( int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		// 購入可能なお金リストを取得
		m_BuyMoneyItemList = GameStatus.ShopInfo.getInAppPurchase();

		// スプライト生成（背景）
		Vector2 BaseTopLeftPosition = new Vector2( 960.0f, 491.0f );
		Vector2 BaseSize = new Vector2( 1250.0f, 606.0f );
		Vector2 BlockInterval = new Vector2( 19.0f, 19.0f );
		// ContentSize is 1250 − 2 × 19 by 606 − 2 × 19, which is 1212 × 568. The content rect
		// below subtracts half the base size from BaseTopLeftPosition and adds the interval: x =
		// 960 − 625 + 19 = 354 and y = 491 − 303 + 19 = 207.
		Vector2 ContentSize = BaseSize - BlockInterval * 2.0f;
		m_BlockSize = new Vector2( ContentSize.x, 132.0f );
			
		// 非表示ゲームオブジェクトファクトリーを取得
		m_GameObjectFactory = GameObjectFactory;
		
		// 矩形を作成
		m_Rect = new Rect( BaseTopLeftPosition.x - BaseSize.x * 0.5f + BlockInterval.x, BaseTopLeftPosition.y - BaseSize.y * 0.5f + BlockInterval.y, ContentSize.x, ContentSize.y );
		
		// メンバ変数を初期化
		m_ZOrder = ZOrder;
		m_SpriteObserver = SpriteObserver;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		
		// The background uses ZOrder as given. The block list created afterwards and every block
		// it gets from CreateByIndex use ZOrder + 1.
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "common_img_flame2_base" ), "BuyMoneyBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseTopLeftPosition, ZOrder, 1.0f );
		m_Base.SetBase( BasePos, BaseZ );
		m_Base.Set9Slice( BaseSize );

		// ブロックリストを初期化
		m_BlockList = new CScrollBlockList<CShopBuyMoney>( m_Rect, m_ZOrder + 1, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory, 0.0f, 0.0f, 0.0f );
		
		// スプライト監視に登録
		SpriteObserver.Add( m_Base );
	}
		
	/// <summary>
	/// 破棄
	/// </summary>
	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Each member is released once and then nulled, so a repeated Dispose call skips it. The
		// base sprite is erased from the observer, which undoes its registration in the
		// constructor.
		if( m_BlockList != null ){
			m_BlockList.Dispose( SpriteObserver );
			m_BlockList = null;
		}
		
		if( m_Base != null ){
			SpriteObserver.Erase( m_Base );
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/// <summary>
	/// インデックスによるブロック生成
	/// </summary>
	public override CShopBuyMoney CreateByIndex( int Index, CSprite Mask )
	{
		// Block Index is placed at the content rect's origin plus 132 × Index in y, so Index 2
		// lands at (354, 207 + 264) = (354, 471). An Index outside the item array throws
		// IndexOutOfRangeException.
		return new CShopBuyMoney( m_BuyMoneyItemList[ Index ], m_Rect.position + new Vector2( 0.0f, m_BlockSize.y * Index ), m_ZOrder + 1, Mask, m_BasePos, m_BaseZ, m_BlockSize, m_GameObjectFactory, m_SpriteObserver );
	}
	
	/// <summary>
	/// ブロック数の取得
	/// </summary>
	public override int GetNumofBlock()
	{
		// The block count is the item count, so an empty array yields no blocks.
		return m_BuyMoneyItemList.Length;
	}
	
	/// <summary>
	/// ブロックの高さを取得
	/// </summary>
	public override float GetBlockHeight()
	{
		return m_BlockSize.y;
	}
	
	/// <summary>
	/// 有効状態の制御
	/// </summary>
	public void ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_BlockList.ActiveControl( Active );
	}
	
	/// <summary>
	/// 衝突判定状態の制御
	/// </summary>
	public void ColliderControl( bool Collider )
	{
		m_BlockList.ColliderControl( Collider );
	}
	
	/// <summary>
	/// ローディング更新
	/// </summary>
	public void UpdateLoading()
	{
		m_BlockList.UpdateLoading();
	}

	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_BlockList.UpdatePos();
	}

	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput( CInputState InputState )
	{
		if( m_BlockList.CheckInput( InputState ) ){
			return;
		}
	}

	/// <summary>
	/// 購入確認ボタンタップ判定取得
	/// </summary>
	public bool IsTappedBuyButton(ref GameStatus.BaseShopItemList.BaseShopItem shopItem)
	{
		// Null entries are skipped. shopItem is passed by reference to each block in turn, and the
		// loop returns at the first block that reports a tap, so later blocks are not asked. With
		// no tapped block the result is false.
		List<CShopBuyMoney> List = m_BlockList.GetList();
		foreach( CShopBuyMoney block in List ){
			if( block == null ){
				continue;
			}
			
			if( block.IsTappedBuyButton(ref shopItem)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// スクロールY座標の取得
	/// </summary>
	public float GetScrollY()
	{
		return m_BlockList.GetScrollY();
	}	
}
