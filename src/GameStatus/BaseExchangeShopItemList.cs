/*
 * Exchange shop entries, each trading a price item for a granted item. Enumeration is filtered
 * through the item table, so entries whose granted item is unknown, or tied to events that are not
 * being held, are hidden. lastTime gives an expiry timestamp for boost items.
 */
using System.Collections.Generic;

namespace GameStatus
{
	// アイテム交換所
	public class BaseExchangeShopItemList : StatusBase<BaseExchangeShopItemList.BaseExchangeShopItem, GameDataStruct.BaseExchangeShopItem>
	{
		public BaseExchangeShopItemList() : base(null) { }

		/// <summary>
		/// The filter runs and builds a new array on every read, so the result follows the current
		/// event state.
		/// </summary>
		protected override BaseExchangeShopItem[] getEnumeratorList
		{
			get
			{
				List<BaseExchangeShopItem> list = new List<BaseExchangeShopItem>();
				foreach(var item in this.m_list)
				{
					// 実在しないアイテムは除外
					if(!GameData.inst.m_baseItemList.isShopAdd(item.m_getItem.m_itemID)) continue;

					list.Add(item);
				}
				return list.ToArray();
			}
		}

		public class BaseExchangeShopItem
		{
			public readonly uint	m_id;				// id
			public ItemTypeInfo		m_getItem;			// 獲得アイテム
			public ItemTypeInfo		m_priceItem;		// 交換必要アイテム
			public readonly int		m_useItemNow;		// 獲得アイテムを使用する（ブースト系の時にのみ起動）

			public BaseExchangeShopItem(GameDataStruct.BaseExchangeShopItem info)
			{
				m_id			= info.id;
				m_useItemNow	= info.use_item_now;
				// The granted item and the price are both typed as plain items.
				m_getItem = new ItemTypeInfo(ItemType.Item, info.item_id, info.item_num);
				m_priceItem = new ItemTypeInfo(ItemType.Item, info.price_item_id, info.price_item_num);
			}

			public long lastTime
			{
				get
				{
					var item_info = GameData.inst.m_baseItemList.getItem(m_getItem.m_itemID);
					if(item_info != null)
					{
						switch(item_info.m_useType)
						{
							// Expiry is the server unix time plus the item's second option value;
							// for example, 1,000,000 plus 3600 gives 1,003,600. Unknown items and
							// items that are not boosts give 0.
							case ItemUseType.BoostEXPUp:   return TimeUtil.GetServerUnixTime() + item_info.useOptValue[1];
							case ItemUseType.BoostFanUp:   return TimeUtil.GetServerUnixTime() + item_info.useOptValue[1];
							case ItemUseType.BoostEventPtUp: return TimeUtil.GetServerUnixTime() + item_info.useOptValue[1];
						}
					}
					return 0;
				}
			}
		}
	}
}
