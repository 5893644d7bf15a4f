/*
 * Builds one row of a scrolling shop list that offers a product for purchase: a large product
 * icon, its name, its price with a fixed suffix, a buy button and a divider line. The constructor
 * creates the five sprites under the given mask and registers each with the sprite observer, and
 * Dispose erases and releases them in reverse order. SetScrollY places every sprite at the row
 * origin plus a fixed per-sprite offset plus the vertical scroll. IsTappedBuyButton hands back the
 * stored product once its button has been tapped.
 */
using UnityEngine;
using Project;
using GameStatus;
using Scene = Project.Unity.Scene;

public class CShopBuyMoney : CScrollBlock
{
	/// <summary>
	/// Product handed back by IsTappedBuyButton; kept exactly as passed to the constructor.
	/// </summary>
	private BaseShopItemList.BaseShopItem m_ShopItem;
	/// <summary>
	/// Last visibility applied by ActiveControl; it starts true, so a first call with true changes
	/// nothing.
	/// </summary>
	private bool m_Active;
	private Vector2 m_OriginPos;
	/// <summary>
	/// Per-sprite offsets from the row origin, fixed in the constructor and added to the origin and
	/// scroll in SetScrollY.
	/// </summary>
	private Vector2 m_ItemPos;
	private Vector2 m_ItemNamePos;
	private Vector2 m_ItemPricePos;
	private Vector2 m_BuyButtonPos;
	private Vector2 m_BorderLinePos;
	private CSprite m_Item;
	private CTextSprite m_ItemName;
	private CTextSprite m_ItemPriceText;
	private CSprite m_BuyButton;
	private CSprite m_BorderLine;

	public CShopBuyMoney(BaseShopItemList.BaseShopItem shopItem, Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Vector2 BlockSize, CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver)
	{
		m_ShopItem = shopItem;
		m_Active = true;
		m_OriginPos = Pos;

		// Every layout point below is made relative to this one, e.g. the icon offset is (429 -
		// 335, 277 - 188) = (94, 89).
		Vector2 centerPos = new Vector2(335.0f, 188.0f);

		m_ItemPos = new Vector2(429.0f, 277.0f) - centerPos;
		m_ItemNamePos = new Vector2(504.0f, 278.0f) - centerPos;
		m_ItemPricePos = new Vector2(522.0f, 278.0f) - centerPos;
		m_BuyButtonPos = new Vector2(1369.0f, 277.0f) - centerPos;
		m_BorderLinePos = new Vector2(940.0f, 343.0f) - centerPos;

		string itemName = GameData.inst.m_baseItemList.getItemIconName(shopItem.m_product_item.m_itemID, ItemIconType.Large);
		m_Item = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, itemName), "Item", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f);
		m_Item.SetParent(Mask, false);
		// Only the icon is scaled down; the other sprites keep scale 1.
		m_Item.SetLocalScale(0.85f);

		m_ItemName = GameObjectFactory.CreateTextSprite("ItemNameText", Vector2.zero, ZOrder, 36, new Vector2(768.0f, 48.0f));
		m_ItemName.SetParent(Mask);
		m_ItemName.SetColor(Color.black);
		m_ItemName.SetText(shopItem.m_product_name, 0.0f, true);

		m_ItemPriceText = GameObjectFactory.CreateTextSprite("PriceText", Vector2.zero, ZOrder, 36, new Vector2(700.0f, 78.0f));
		m_ItemPriceText.SetParent(Mask);
		m_ItemPriceText.SetColor(Color.black);
		m_ItemPriceText.SetTextAlignment(TextAnchor.MiddleRight);
		m_ItemPriceText.SetText(shopItem.m_price.ToString() + "円", 0.0f, true);

		// The button and divider draw one step above the icon and texts (ZOrder + 1).
		m_BuyButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "shop_btn_buy"), "BuyButton", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_BuyButton.SetParent(Mask);
		m_BuyButton.SetBase(BasePos, BaseZ);

		m_BorderLine = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "presentbox_hr"), "BorderLine", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_BorderLine.SetParent(Mask, false);
		m_BorderLine.Set9Slice(new Vector2(1132.0f, 16.0f));

		SpriteObserver.Add(m_Item);
		SpriteObserver.Add(m_ItemName);
		SpriteObserver.Add(m_ItemPriceText);
		SpriteObserver.Add(m_BuyButton);
		SpriteObserver.Add(m_BorderLine);
	}

	/// <summary>
	/// Releases sprites in reverse of creation order, erasing each from the observer before
	/// disposing it and nulling the field so a repeated call skips it.
	/// </summary>
	public override void Dispose(CSpriteObserver SpriteObserver)
	{
		if(m_BorderLine != null)
		{
			SpriteObserver.Erase(m_BorderLine);
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}

		if(m_BuyButton != null)
		{
			SpriteObserver.Erase(m_BuyButton);
			m_BuyButton.Dispose();
			m_BuyButton = null;
		}

		if(m_ItemPriceText != null)
		{
			SpriteObserver.Erase(m_ItemPriceText);
			m_ItemPriceText.Dispose();
			m_ItemPriceText = null;
		}

		if(m_ItemName != null)
		{
			SpriteObserver.Erase(m_ItemName);
			m_ItemName.Dispose();
			m_ItemName = null;
		}

		if(m_Item != null)
		{
			SpriteObserver.Erase(m_Item);
			m_Item.Dispose();
			m_Item = null;
		}
	}

	public override void ActiveControl(bool Active)
	{
		// Skipping an unchanged state means the sprites only ever receive real transitions.
		if(m_Active == Active)
		{
			return;
		}

		m_Item.ActiveControl(Active);
		m_ItemName.ActiveControl(Active);
		m_ItemPriceText.ActiveControl(Active);
		m_BuyButton.ActiveControl(Active);
		m_BorderLine.ActiveControl(Active);

		m_Active = Active;
	}

	/// <summary>
	/// The null check makes this a no-op after Dispose; the other per-sprite methods here require
	/// the row not yet disposed.
	/// </summary>
	public override void ColliderControl(bool Collider)
	{
		if(m_BuyButton != null)
		{
			m_BuyButton.ColliderControl(Collider);
		}
	}

	public override void UpdateLoading()
	{
	}

	public override void UpdatePos()
	{
		m_Item.UpdatePos();
		m_ItemName.UpdatePos();
		m_ItemPriceText.UpdatePos();
		m_BuyButton.UpdatePos();
		m_BorderLine.UpdatePos();
	}

	public override void CheckInput(CInputState InputState)
	{
	}

	public override void ClearInput()
	{
		m_BuyButton.ClearInput();
	}

	/// <summary>
	/// shopItem is written only when the button was tapped; on false the caller's value is left as
	/// it was.
	/// </summary>
	public bool IsTappedBuyButton(ref BaseShopItemList.BaseShopItem shopItem)
	{
		if(m_BuyButton.IsTapped() == false)
		{
			return false;
		}

		shopItem = m_ShopItem;

		return true;
	}

	/// <summary>
	/// Example: origin (204, 207) and ScrollY -50 put the icon at (204 + 94, 207 + 89 - 50) = (298,
	/// 246); every sprite moves by the same amount, so the row keeps its layout.
	/// </summary>
	public override void SetScrollY(float ScrollY)
	{
		Vector2 Scroll = new Vector2(0.0f, ScrollY);

		m_Item.SetPos(m_OriginPos + m_ItemPos + Scroll);
		m_ItemName.SetPos(m_OriginPos + m_ItemNamePos + Scroll);
		m_ItemPriceText.SetPos(m_OriginPos + m_ItemPricePos + Scroll);
		m_BuyButton.SetPos(m_OriginPos + m_BuyButtonPos + Scroll);
		m_BorderLine.SetPos(m_OriginPos + m_BorderLinePos + Scroll);
	}
}
