/*
 * Item master table offering lookups by item id for name, unit text and key, fixed sprite names
 * for currency and ticket items at three icon sizes, and availability checks. An item flagged as
 * event-dependent counts as usable only while at least one of its events is being held. isShopAdd
 * combines that check with the item's existence, and the exchange shop filters its entries with
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseItemList情報
	/// </summary>
	///=============================================================
	public class BaseItemList : StatusBase<BaseItemList.BaseItem, GameDataStruct.BaseItem>
	{
		public BaseItemList() : base(null){}

		/// <summary>
		/// Only the coin, piece and three ticket ids have sprite names. Any other id or icon type
		/// returns null, so callers must handle null.
		/// </summary>
		public string getItemIconName(ItemIDType id,ItemIconType icontype)
		{
			switch(icontype)
			{
			case ItemIconType.Small:
				switch(id)
				{
				case ItemIDType.MoneyCoin:  return "common_icon_coin";
				case ItemIDType.MoneyPiece: return "common_icon_orb";
				case ItemIDType.TicketR:    return "common_icon_ticket_R";
				case ItemIDType.TicketHR:   return "common_icon_ticket_HR";
				case ItemIDType.TicketSR:   return "common_icon_ticket_SR";
				}
				break;
			case ItemIconType.Large:
				switch(id)
				{
				case ItemIDType.MoneyCoin:  return "presentbox_item_coin";
				case ItemIDType.MoneyPiece: return "presentbox_item_kakera";
				case ItemIDType.TicketR:    return "presentbox_item_ticket_R";
				case ItemIDType.TicketHR:   return "presentbox_item_ticket_HR";
				case ItemIDType.TicketSR:   return "presentbox_item_ticket_SR";
				}
				break;
			case ItemIconType.LargeBack:
				switch(id)
				{
				case ItemIDType.MoneyCoin:  return "common_img_thumb_coin";
				case ItemIDType.MoneyPiece: return "common_img_thumb_memory";
				case ItemIDType.TicketR:    return "common_img_thumb_ticket_R";
				case ItemIDType.TicketHR:   return "common_img_thumb_ticket_HR";
				case ItemIDType.TicketSR:   return "common_img_thumb_ticket_SR";
				}
				break;
			}
			return null;
		}
		/// <summary>
		/// Linear scan that returns the first item with the id, or null.
		/// </summary>
		public BaseItem getItem(ItemIDType id)
		{
			foreach(var item in this.m_list)
			{
				if(item.m_id == id)
				{
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// This helper and the unit and key helpers below return an empty string rather than null
		/// for unknown ids.
		/// </summary>
		public string getItemName(ItemIDType id)
		{
			BaseItem item = getItem(id);
			if(item == null)return string.Empty;
			return item.m_text1;
		}
		public string getItemUnitName(ItemIDType id)
		{
			BaseItem item = getItem(id);
			if(item == null)return string.Empty;
			return item.m_text2;
		}
		public string getItemKeyName(ItemIDType id)
		{
			BaseItem item = getItem(id);
			if(item == null)return string.Empty;
			return item.m_key;
		}

		/// <summary>
		/// Returns false for an unknown id and for an event item while none of its events is being
		/// held.
		/// </summary>
		public bool isShopAdd(ItemIDType id)
		{
			BaseItem item = getItem (id);
			if(item == null) return false;
			if(!item.IsUse()) return false;
			return true;
		}
		///=============================================================
		/// <summary>
		/// クラス＠BaseItem情報
		/// </summary>
		///=============================================================
		public class BaseItem
		{
			public readonly ItemIDType m_id;					// ID
			public readonly string m_key;						// キーネーム
			public readonly string m_text1;						// 名称
			public readonly string m_text2;						// 単位
			public readonly string m_comment;					// コメント
			public readonly ItemUseType m_useType;				// トークンアイテムの使用タイプ
			public readonly int    m_limitNums;					// 最大所持数
			/// <summary>
			/// Holds the three item_use_value fields in order. The exchange shop adds index 1 to
			/// the server unix time as the boost duration.
			/// </summary>
			public readonly int    []	useOptValue = new int[3];
			public readonly bool m_eventFlag;					// イベントに依存
			public readonly long   [] m_eventId;				// イベントに依存する場合のイベントID
			public BaseItem(GameDataStruct.BaseItem info)
			{
				m_id						= (ItemIDType)info.id;
				m_key						= info.item_key_name;
				m_text1						= info.item_text1;
				m_text2						= info.item_text2;
				m_limitNums					= info.max_quantity;
				m_comment					= info.item_comment;
				m_useType					= (ItemUseType)info.item_use_type;
				useOptValue[0]				= info.item_use_value1;
				useOptValue[1]				= info.item_use_value2;
				useOptValue[2]				= info.item_use_value3;
				
				m_eventFlag					= (info.event_flag==1);
				// A null event_id gives an empty array. With the event flag set, IsUse then takes
				// the else branch, finds no events and returns false.
				m_eventId					= info.event_id==null ? new long[0] : Uitl.getStringArray_long(info.event_id);
			}
			public bool IsUse()
			{
				if(m_eventFlag)
				{
					// イベント依存
					BaseEventList.BaseEvent [] eventList = null;
					// A list holding a single 0 means any event being held counts. Otherwise each
					// id is looked up, and ids with no event are skipped; for example, "12,15"
					// checks events 12 and 15.
					if(m_eventId.Length == 1 && m_eventId[0] == 0)
					{
						// 全開催イベント
						eventList = GameData.inst.m_baseEventList.GetHoldingEvent();
					}
					else
					{
						List<BaseEventList.BaseEvent> holdingEvents = new List<BaseEventList.BaseEvent>();
						foreach(var n in m_eventId)
						{
							uint itemEventId = (uint)n;
							BaseEventList.BaseEvent eventListInformation = GameData.inst.m_baseEventList.GetEvent(itemEventId);
							if(eventListInformation == null)
							{
								continue;
							}
							if(eventListInformation.IsHolding() == true)
							{
								holdingEvents.Add(eventListInformation);
							}
						}
						eventList = holdingEvents.ToArray();
					}

					if(eventList.Length == 0)
					{
						// 開催期間外
						return false;
					}
				}
				// Items without the event flag are always usable.
				return true;
			}
		}
	}
}
