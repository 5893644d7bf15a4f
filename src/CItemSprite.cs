/*
 * Shows one reward entry as either an item icon or a card, chosen by the item type given to the
 * constructor. At most one of the two sprites exists: the icon for Item, the card for Card, and
 * neither for any other type. With neither, every method does nothing and GetPos returns zero. All
 * other methods forward to whichever sprite exists. An optional sprite observer is registered at
 * construction and should be passed again to Dispose.
 */
using UnityEngine;

public class CItemSprite
{
	// ---------------------------------------------------------------- //
	// 定数宣言
	// ---------------------------------------------------------------- //

	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	// アイテムスプライト
	private CSprite m_Item;
	// カードスプライト
	private CCardSprite m_Card;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CItemSprite(GameStatus.ItemType itemType,
		GameStatus.ItemIDType itemIDType,GameStatus.ItemIconType itemIconType,
		uint cardID,
		GameStatus.BaseCardList baseCardList,GameStatus.CardImageType cardImageType,
		float ItemScale,float CardScale,Vector2 Pos,
		int ZOrder,CSprite ParentSprite,
		CSpriteBasePos BasePos,CSpriteBaseZ BaseZ,CGameObjectFactory GameObjectFactory,
		CSpriteObserver SpriteObserver=null)
	{
		switch (itemType)
		{
		case GameStatus.ItemType.Item:
			{
				// An empty or missing icon name leaves m_Item null instead of building a sprite.
				string ItemIconName = GameData.inst.m_baseItemList.getItemIconName(itemIDType,itemIconType);
				if (string.IsNullOrEmpty(ItemIconName)==false)
				{
					// 指定スプライトが見つからない場合があるので作れない時はnullにしている
					m_Item = new CSprite(
						GameObjectFactory.Create(EAssetGroup.S1000,ItemIconName),
						"Item",Project.Unity.Scene.Canvas.Layer1,Project.Anchor.TopLeft,Vector2.zero,ZOrder);
					if (ParentSprite!=null)
					{
						m_Item.SetParent(ParentSprite,false);
					}
					// The base position and depth are attached only when both are given.
					if (BasePos!=null && BaseZ!=null)
					{
						m_Item.SetBase(BasePos,BaseZ);
					}
					// 親が無い時にもスケールを使いたいので、親を持つかどうかと関係なくスケールを使う
					m_Item.SetLocalScale(ItemScale);
					m_Item.SetPos(Pos);
				}
				else
				{
					m_Item = null;
				}
			}
			m_Card = null;
			break;
		case GameStatus.ItemType.Card:
			{
				// The card's data is looked up in the card list by cardID; ItemScale and the icon
				// arguments are not used in this case.
				m_Card = new CCardSprite(
					baseCardList.getCardInfo(cardID),cardImageType,
					Pos,ZOrder,CardScale,BasePos,BaseZ,ParentSprite,
					GameObjectFactory);
			}
			m_Item = null;
			break;
		default:
			m_Item = null;
			m_Card = null;
			break;
		}

		// 画像のリソースはCSpriteObserverで管理する
		if (SpriteObserver != null)
		{
			// The icon is added to the observer directly, while the card registers its own sprites
			// through SetSpriteObserver.
			if (m_Item != null) SpriteObserver.Add(m_Item);
			if (m_Card != null) m_Card.SetSpriteObserver(SpriteObserver);
		}
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose(CSpriteObserver SpriteObserver = null)
	{
		if (m_Card != null)
		{
			m_Card.Dispose(SpriteObserver);
			m_Card = null;
		}
		if (m_Item != null)
		{
			// The icon is removed from the observer before it is disposed; with no observer, that
			// step is skipped.
			if (SpriteObserver != null)
			{
				SpriteObserver.Erase(m_Item);
			}
			m_Item.Dispose();
			m_Item = null;
		}
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		if (m_Item != null) m_Item.ActiveControl(Active);
		if (m_Card != null) m_Card.ActiveControl(Active);
	}

	/**
	 *	@brief  当たり判定制御
	 */
	public void ColliderControl(bool Collider)
	{
		if (m_Item != null) m_Item.ColliderControl(Collider);
		if (m_Card != null) m_Card.ColliderControl(Collider);
	}

	/**
	 *	@brief	ローディング更新
	 */
	public void UpdateLoading()
	{
		if (m_Card != null) m_Card.UpdateLoading();
	}

	/**
	 *	@brief	ローディング中
	 */
	public bool IsLoading()
	{
		// Only a card loads in steps here, so an icon or an empty entry always reports that it is
		// not loading.
		if (m_Card==null) return false;
		return m_Card.IsLoading();
	}

	/**
	 *	@brief	入力チェック
	 */
	public void CheckInput(CInputState InputState)
	{
		if (m_Item != null) m_Item.CheckInput(InputState);
		if (m_Card != null) m_Card.CheckInput(InputState);
	}

	/**
	 *	@brief	タップされた
	 *	@retval	true	されたぞ
	 */
	public bool IsTapped()
	{
		// True when whichever sprite exists was tapped; false for an empty entry.
		if (m_Item!=null && m_Item.IsTapped()==true) return true;
		if (m_Card!=null && m_Card.IsTapped()==true) return true;
		return false;
	}

	/**
	 *	@brief	位置設定
	 */
	public void SetPos(Vector2 Pos)
	{
		if (m_Item != null) m_Item.SetPos(Pos);
		if (m_Card != null) m_Card.SetPos(Pos);
	}
	/**
	 *	@brief	位置取得
	 */
	public Vector2 GetPos()
	{
		// The icon is checked first, though the constructor never sets both sprites.
		if (m_Item != null) return m_Item.GetPos();
		if (m_Card != null) return m_Card.GetPos();
		else return Vector2.zero;
	}
	/**
	 *	@brief	位置更新
	 */
	public void UpdatePos()
	{
		if (m_Item != null) m_Item.UpdatePos();
		if (m_Card != null) m_Card.UpdatePos();
	}
}
