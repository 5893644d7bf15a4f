/*
 * Shows the music entries returned by ShopInfo.getShowMusic as a scrolling list of purchase rows
 * inside a framed window. Each CShopBuyAppreciation row shows a small money-piece icon, the music
 * name, its shown price, a buy button and a divider, each sprite placed at the row origin plus a
 * fixed offset plus the scroll. CShopBuyAppreciationWindow draws the frame, creates a
 * CScrollBlockList and passes itself in as the factory that supplies the row count, the row height
 * and CreateByIndex, which builds the row for an index at its stacked position. Buy taps are found
 * by asking each live row in turn and returning the first tapped music entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Project;
using GameStatus;
using Scene = Project.Unity.Scene;

public class CShopBuyAppreciation : CScrollBlock
{
	/// <summary>
	/// Music entry handed back by IsTappedBuyButton when this row's button is tapped.
	/// </summary>
	private BaseMusicIDList.BaseMusicID m_MusicID;
	/// <summary>
	/// Last visibility applied; starts true, so ActiveControl(true) right after construction does
	/// nothing.
	/// </summary>
	private bool m_Active;
	private Vector2 m_OriginPos;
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

	public CShopBuyAppreciation(BaseMusicIDList.BaseMusicID musicID, Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Vector2 BlockSize, CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver)
	{
		m_MusicID = musicID;
		m_Active = true;
		m_OriginPos = Pos;

		// Offsets below are relative to this point, e.g. the buy button lands at (1519 - 185, 277
		// - 188) = (1334, 89) from the row origin.
		Vector2 centerPos = new Vector2(185.0f, 188.0f);

		m_ItemPos = new Vector2(1250.0f, 278.0f) - centerPos;
		m_ItemNamePos = new Vector2(249.0f, 276.0f) - centerPos;
		m_ItemPricePos = new Vector2(660.0f, 277.0f) - centerPos;
		m_BuyButtonPos = new Vector2(1519.0f, 277.0f) - centerPos;
		m_BorderLinePos = new Vector2(940.0f, 343.0f) - centerPos;

		// The icon is the same small money-piece icon on every row, not one chosen per music
		// entry.
		string itemName = GameData.inst.m_baseItemList.getItemIconName(ItemIDType.MoneyPiece, ItemIconType.Small);
		m_Item = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, itemName), "Item", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f);
		m_Item.SetParent(Mask, false);

		m_ItemName = GameObjectFactory.CreateTextSprite("ItemNameText", Vector2.zero, ZOrder, 36, new Vector2(768.0f, 48.0f));
		m_ItemName.SetParent(Mask);
		m_ItemName.SetColor(Color.black);
		m_ItemName.SetText(musicID.m_res.m_name, 0.0f, true);

		// Price text uses size 30, smaller than the name's 36, right-aligned in a 700 x 78 box.
		m_ItemPriceText = GameObjectFactory.CreateTextSprite("PriceText", Vector2.zero, ZOrder, 30, new Vector2(700.0f, 78.0f));
		m_ItemPriceText.SetParent(Mask);
		m_ItemPriceText.SetColor(Color.black);
		m_ItemPriceText.SetTextAlignment(TextAnchor.MiddleRight);
		// The shown price is printed as a bare number with no unit suffix.
		m_ItemPriceText.SetText(musicID.m_res.m_showPrice.ToString(), 0.0f, true);

		m_BuyButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "shop_btn_buy"), "BuyButton", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_BuyButton.SetParent(Mask);
		m_BuyButton.SetBase(BasePos, BaseZ);

		m_BorderLine = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "presentbox_hr"), "BorderLine", Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_BorderLine.SetParent(Mask, false);
		// The divider is stretched by 9-slicing to 1432 x 16 so its ends keep their shape.
		m_BorderLine.Set9Slice(new Vector2(1432.0f, 16.0f));

		SpriteObserver.Add(m_Item);
		SpriteObserver.Add(m_ItemName);
		SpriteObserver.Add(m_ItemPriceText);
		SpriteObserver.Add(m_BuyButton);
		SpriteObserver.Add(m_BorderLine);
	}

	/// <summary>
	/// Same reverse-order release as the row's creation; nulled fields make a repeated call a
	/// no-op.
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

	/// <summary>
	/// Early return keeps the sprites from being sent the state they already have.
	/// </summary>
	public override void ActiveControl(bool Active)
	{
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
	/// Null check lets this run after Dispose; the other forwarding methods require live sprites.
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
	/// musicID is written only when the button was tapped; otherwise the caller's value stays.
	/// </summary>
	public bool IsTappedBuyButton(ref BaseMusicIDList.BaseMusicID musicID)
	{
		if(m_BuyButton.IsTapped() == false)
		{
			return false;
		}

		musicID = m_MusicID;

		return true;
	}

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

public class CShopBuyAppreciationWindow : CScrollBlockFactory<CShopBuyAppreciation> 
{
	/// <summary>
	/// Fetched once in the constructor; both the row count and each row's contents come from this
	/// array for the window's lifetime.
	/// </summary>
	private BaseMusicIDList.BaseMusicID[] m_BuyAppreciationList;

	private CGameObjectFactory m_GameObjectFactory;
	private Rect m_Rect;
	private int m_ZOrder;
	private CSpriteObserver m_SpriteObserver;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CSprite m_Base;
	private Vector2 m_BlockSize;
	private CScrollBlockList<CShopBuyAppreciation> m_BlockList;

	public CShopBuyAppreciationWindow(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
	{
		m_BuyAppreciationList = ShopInfo.getShowMusic();

		// A 1550 x 606 frame centred at (960, 491) with a 19-pixel inset on every side leaves a
		// 1512 x 568 scroll area, and each row is 1512 wide and 132 tall.
		Vector2 WindowCenter = new Vector2(960.0f, 491.0f);
		Vector2 WindowSize = new Vector2(1550.0f, 606.0f);
		Vector2 WindowMergin = new Vector2(19.0f, 19.0f);
		Vector2 ActiveWindowSize = WindowSize - WindowMergin * 2.0f;
		m_BlockSize = new Vector2(ActiveWindowSize.x, 132.0f);

		m_GameObjectFactory = GameObjectFactory;

		// Top-left of the scroll area is 960 - 775 + 19 = 204 across and 491 - 303 + 19 = 207
		// down.
		m_Rect = new Rect(WindowCenter.x - WindowSize.x * 0.5f + WindowMergin.x, WindowCenter.y - WindowSize.y * 0.5f + WindowMergin.y, ActiveWindowSize.x, ActiveWindowSize.y);
		m_ZOrder = ZOrder;
		m_SpriteObserver = SpriteObserver;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;

		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "common_img_flame2_base"), "BuyMoneyBase", Scene.Canvas.Layer1, Anchor.TopLeft, WindowCenter, ZOrder, 1.0f);
		m_Base.SetBase(BasePos, BaseZ);
		m_Base.Set9Slice(WindowSize);

		// The list sits one draw step above the frame; passing this makes the window the list's
		// source of rows.
		m_BlockList = new CScrollBlockList<CShopBuyAppreciation>(m_Rect, m_ZOrder + 1, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory);

		SpriteObserver.Add(m_Base);
	}

	/// <summary>
	/// Releases the list and its rows before the frame, erasing the frame from the observer before
	/// disposing it; nulled fields guard a second call.
	/// </summary>
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		if(m_BlockList != null)
		{
			m_BlockList.Dispose(SpriteObserver);
			m_BlockList = null;
		}

		if(m_Base != null)
		{
			SpriteObserver.Erase(m_Base);
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/// <summary>
	/// Row Index sits 132 * Index below the area's top-left, e.g. index 2 at (204, 207 + 264) =
	/// (204, 471); rows draw at ZOrder + 2, above the list and frame.
	/// </summary>
	public override CShopBuyAppreciation CreateByIndex(int Index, CSprite Mask)
	{
		return new CShopBuyAppreciation(m_BuyAppreciationList[Index], m_Rect.position + new Vector2(0.0f, m_BlockSize.y * Index), m_ZOrder + 2, Mask, m_BasePos, m_BaseZ, m_BlockSize, m_GameObjectFactory, m_SpriteObserver);
	}

	/// <summary>
	/// An empty music array gives a list with no rows.
	/// </summary>
	public override int GetNumofBlock()
	{
		return m_BuyAppreciationList.Length;
	}

	public override float GetBlockHeight()
	{
		return m_BlockSize.y;
	}

	/// <summary>
	/// No null checks here, so this requires Dispose not yet called.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_BlockList.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		m_BlockList.ColliderControl(Collider);
	}
	
	public void UpdateLoading()
	{
		m_BlockList.UpdateLoading();
	}
	
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_BlockList.UpdatePos();
	}

	public void CheckInput(CInputState InputState)
	{
		// The list's result is unused here; tapped buttons are read separately through
		// IsTappedBuyButton.
		if(m_BlockList.CheckInput(InputState))
		{
		}
	}

	/// <summary>
	/// Looks only at rows the list currently holds, skipping null slots, and stops at the first
	/// tapped one, copying its entry into musicID; returns false with musicID untouched when none
	/// was tapped.
	/// </summary>
	public bool IsTappedBuyButton(ref BaseMusicIDList.BaseMusicID musicID)
	{
		List<CShopBuyAppreciation> cList = m_BlockList.GetList();

		foreach(CShopBuyAppreciation cCSBA in cList)
		{
			if(cCSBA == null)
			{
				continue;
			}

			if(cCSBA.IsTappedBuyButton(ref musicID))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Current scroll offset, read straight from the list.
	/// </summary>
	public float GetScrollY()
	{
		return m_BlockList.GetScrollY();
	}
}
