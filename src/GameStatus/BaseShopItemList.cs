/*
 * Loads shop items, keeping only rows whose platform value is 2, and finds one by id. Each item
 * copies its row's name, price, product id and text, and wraps the added item id and count in an
 * ItemTypeInfo of ItemType.Item.
 */
using System;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseShopItemList : StatusBase<BaseShopItemList.BaseShopItem, GameDataStruct.BaseShopItem>
	{
		public BaseShopItemList() : base(null){}
		/// <summary>
		/// Replaces the whole list: it clears first, so a null input leaves the list empty without
		/// setting isData, and null rows are skipped.
		/// </summary>
		public override void update(GameDataStruct.BaseShopItem[] list){
			try {
				clear();
				if(list==null) return;
				foreach(GameDataStruct.BaseShopItem info in list)
				{
					if(info==null) continue;
					if(info.platform==2) add(new BaseShopItem(info));
				}
				isData=true;
			} catch(Exception e){
				 throw e; 
			}
		}
		
		public BaseShopItem getID(uint id)
		{
			foreach(BaseShopItem info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}
		public class BaseShopItem
		{
			public readonly uint m_id;
			public readonly string m_product_name;
			public readonly int m_price;
			public ItemTypeInfo m_product_item;
			private readonly int m_platform;
			public readonly string m_product_id;
			public readonly string m_introduction_text;	
			private GameDataStruct.BaseShopItem m_info;
			public BaseShopItem(GameDataStruct.BaseShopItem info)
			{
				m_info = info;
				m_id = info.id;
				m_product_name = info.product_name;
				m_price = info.price;
				m_platform = info.platform;
				m_product_id = info.product_id;
				m_introduction_text = info.introduction_text;

				m_product_item = new ItemTypeInfo(ItemType.Item, info.add_item_id, info.add_item_num);
			}
		}
	}
}
