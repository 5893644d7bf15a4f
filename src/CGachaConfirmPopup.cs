/*
 * Shows a confirmation popup before a gacha draw. It looks up the cost item's name and held count
 * from GameData.inst and picks the single or repeat price. It then lays out a question, the count
 * held and the count left after paying, with close, cancel and OK buttons. All parts use fixed
 * screen positions starting at the SCENEPOPUP layer. The owner calls Update each frame to feed the
 * three buttons, asks IsTappedCancelButton or IsTappedDecideButton, and calls Dispose when done;
 * the popup only displays values and reports taps.
 */
using UnityEngine;
using GameStatus;
using Project;

public class CGachaConfirmPopup
{
	CHalfBlackBackSprite m_Background;
	CSprite m_Base;
	CSprite m_CloseButton;
	CItemSprite m_ItemIcon;
	CTextSprite m_Text;
	CTextSprite m_PossessText;
	CNumberSprite m_PossessNumber;
	CSprite m_PossessUnderline;
	CTextSprite m_SearchedText;
	CNumberSprite m_SearchedNumber;
	CSprite m_SearchedUnderline;
	CSprite m_CancelButton;
	CSprite m_DecideButton;

	/// <summary>
	/// Every value is read once here; nothing in this class updates the shown counts afterwards.
	/// </summary>
	public CGachaConfirmPopup(GachaPriceInfo priceInfo, bool Gacha1, CGameObjectFactory GameObjectFactory)
	{
		int ZOrder = (int)CGameSceneManager.EZOrder.SCENEPOPUP;
		ItemIDType itemID = priceInfo.m_item_id;
		string itemName = GameData.inst.m_baseItemList.getItemName(itemID);
		// Gacha1 true selects m_price1, false selects m_priceRepeat.
		int itemPrice = Gacha1 ? priceInfo.m_price1 : priceInfo.m_priceRepeat;
		int itemHave = GameData.inst.m_itemList.getItemNum(itemID);
		// Clamped at zero: holding 120 with a price of 50 shows 70, but holding 30 shows 0 rather
		// than -20.
		int itemAfter = Mathf.Max(0, itemHave - itemPrice);
		// Item name, price and the item info's m_text2 are joined with no separators, followed by
		// the fixed question; the \n puts the question on a second line.
		string text = string.Format("{0}{1}{2}を消費して\n想い出（メモリー）を探しますか？", itemName, itemPrice, priceInfo.getItemInfo().m_text2);

		// 背景
		m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
		
		// ベース
		m_Base = GameObjectFactory.CreateUISprite("common_img_flame2_base", "PopupBase", new Vector2(956.0f, 538.0f), ZOrder + 1);
		m_Base.Set9Slice(new Vector2(970.0f, 560.0f));
		
		// 閉じるボタン
		m_CloseButton = GameObjectFactory.CreateUISprite("common_btn_close", "CloseButton", new Vector2(1440.0f, 264.0f), ZOrder + 2);
		
		// 使用するアイテムのアイコン
		m_ItemIcon = new CItemSprite(ItemType.Item, itemID, ItemIconType.Small, 0, GameData.inst.m_baseCardList, CardImageType.Default, 1.0f, 1.0f, new Vector2(512.0f + 60.0f, 338f), ZOrder + 2, null, new CSpriteBasePos(), new CSpriteBaseZ(), GameObjectFactory);
		
		// こちらの文章
		m_Text = GameObjectFactory.CreateTextSprite("Text", new Vector2(564.0f + 66.0f, 336.0f), ZOrder + 2, 36, new Vector2(768.0f, 48.0f));
		m_Text.SetColor(Color.black);
		m_Text.SetText(text);
		
		// 所持アイテム
		m_PossessText = GameObjectFactory.CreateTextSprite("PossessText", new Vector2(572.0f + 65.0f, 464.0f + 7.0f), ZOrder + 2, 36, new Vector2(768.0f, 48.0f));
		m_PossessText.SetTextAlignment(TextAnchor.MiddleLeft);
		m_PossessText.SetColor(Color.black);
		m_PossessText.SetText("所持" + itemName);
		
		// 所持アイテムの数値
		m_PossessNumber = GameObjectFactory.CreateNumberSprite(new Vector2(1205.0f + 65.0f, 457.0f + 7.0f), ZOrder + 2, CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 7, 1.0f);
		// Both counts use 7 right-justified, fixed-width digits with the same right x of 1270, so
		// the held and remaining values line up.
		m_PossessNumber.SetRightJustified(true);
		m_PossessNumber.SetFixedWidth(true);
		m_PossessNumber.SetNumber(itemHave);
		
		// 所持アイテムの下線
		m_PossessUnderline = GameObjectFactory.CreateUISprite("gacha_line_blue4px", "PossessUnderline", new Vector2(956.0f, 489.0f + 7.0f), ZOrder + 2);
		m_PossessUnderline.Set9Slice(new Vector2(652.0f, 4.0f));
		
		// 探索後アイテム
		m_SearchedText = GameObjectFactory.CreateTextSprite("SearchedText", new Vector2(572.0f + 65.0f, 544.0f + 7.0f), ZOrder + 2, 36, new Vector2(768.0f, 48.0f));
		m_SearchedText.SetTextAlignment(TextAnchor.MiddleLeft);
		m_SearchedText.SetColor(Color.black);
		m_SearchedText.SetText("想い出探索後");

		// 探索後アイテムの数値
		m_SearchedNumber = GameObjectFactory.CreateNumberSprite(new Vector2(1205.0f + 65.0f, 537.0f + 7.0f), ZOrder + 2, CNumberSprite.ECGType.RESULT_NUM_PERFECT, Color.white, 7, 1.0f);
		m_SearchedNumber.SetRightJustified(true);
		m_SearchedNumber.SetFixedWidth(true);
		m_SearchedNumber.SetNumber(itemAfter);
		
		// 探索後アイテムの下線
		m_SearchedUnderline = GameObjectFactory.CreateUISprite("gacha_line_blue4px", "SearchedUnderline", new Vector2(956.0f, 569.0f + 7.0f), ZOrder + 2);
		m_SearchedUnderline.Set9Slice(new Vector2(652.0f, 4.0f));
		
		// キャンセルボタン
		m_CancelButton = GameObjectFactory.CreateUISprite("common_btn_cancel", "CancelButton", new Vector2(722.0f, 695.0f), ZOrder + 2);
		
		// 決定ボタン
		m_DecideButton = GameObjectFactory.CreateUISprite("common_btn_ok", "DecideButton", new Vector2(1191.0f, 695.0f), ZOrder + 2);
	}

	/// <summary>
	/// Releases parts in reverse creation order, background last; each field is nulled, so
	/// repeating the call does nothing more.
	/// </summary>
	public void Dispose()
	{
		if (m_DecideButton != null)
		{
			m_DecideButton.Dispose();
			m_DecideButton = null;
		}
		
		if (m_CancelButton != null)
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
		
		if (m_SearchedUnderline != null)
		{
			m_SearchedUnderline.Dispose();
			m_SearchedUnderline = null;
		}
		
		if (m_SearchedNumber != null)
		{
			m_SearchedNumber.Dispose();
			m_SearchedNumber = null;
		}
		
		if (m_SearchedText != null)
		{
			m_SearchedText.Dispose();
			m_SearchedText = null;
		}
		
		if (m_PossessUnderline != null)
		{
			m_PossessUnderline.Dispose();
			m_PossessUnderline = null;
		}
		
		if (m_PossessNumber != null)
		{
			m_PossessNumber.Dispose();
			m_PossessNumber = null;
		}
		
		if (m_PossessText != null)
		{
			m_PossessText.Dispose();
			m_PossessText = null;
		}
		
		if (m_Text != null)
		{
			m_Text.Dispose();
			m_Text = null;
		}
		
		if (m_ItemIcon != null)
		{
			m_ItemIcon.Dispose();
			m_ItemIcon = null;
		}
		
		if (m_CloseButton != null)
		{
			m_CloseButton.Dispose();
			m_CloseButton = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
	}

	/// <summary>
	/// No null checks here, so calling this after Dispose throws.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Background.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_CloseButton.ActiveControl(Active);
		m_ItemIcon.ActiveControl(Active);
		m_Text.ActiveControl(Active);
		m_PossessText.ActiveControl(Active);
		m_PossessNumber.ActiveControl(Active);
		m_PossessUnderline.ActiveControl(Active);
		m_SearchedText.ActiveControl(Active);
		m_SearchedNumber.ActiveControl(Active);
		m_SearchedUnderline.ActiveControl(Active);
		m_CancelButton.ActiveControl(Active);
		m_DecideButton.ActiveControl(Active);
	}

	/// <summary>
	/// Only the three buttons take collider changes.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		m_CloseButton.ColliderControl(Collider);
		m_CancelButton.ColliderControl(Collider);
		m_DecideButton.ColliderControl(Collider);
	}

	/// <summary>
	/// Passes this frame's input to the same three buttons the tap queries read.
	/// </summary>
	public void Update(CInputState InputState)
	{
		m_CloseButton.CheckInput(InputState, false, null);
		m_CancelButton.CheckInput(InputState, false, null);
		m_DecideButton.CheckInput(InputState, false, null);
	}
	
	public bool IsTappedCancelButton()
	{
		// The close button and the cancel button both count as cancel, so the caller handles a
		// single result for either.
		return m_CloseButton.IsTapped() || m_CancelButton.IsTapped();
	}
	
	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}
}
