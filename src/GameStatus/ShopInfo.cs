/*
 * Static helpers that read the shop screen's data from GameData.inst. They return the price rows
 * for two system price ids, the user's birthday as an int, and arrays of shop items, music and
 * exchange items. Each array is built fresh, so the caller can change it without touching the game
 * data.
 */
using System.Collections.Generic;


namespace GameStatus
{
	public class ShopInfo
	{
		public ShopInfo(){}


		/// <summary>
		/// 応援ポケットを返す。
		/// </summary>
		public static BaseSystemPriceList.BaseSystemPrice getLP ()
		{
			return GameData.inst.m_baseSystemPriceList.GetSystemPrice(BaseSystemPriceList.SystemPriceID.LP_Recovery);
		}
		
		/// <summary>
		/// メモリーポケットを返す。
		/// </summary>
		public static BaseSystemPriceList.BaseSystemPrice getMemoryPocket ()
		{
			return GameData.inst.m_baseSystemPriceList.GetSystemPrice(BaseSystemPriceList.SystemPriceID.Memory_LimitUp);
		}

		/// <summary>
		/// ユーザーの誕生日を返す(YYYYMMDD)
		/// </summary>
		public static int getUserBirthDayYYYYMMDD()
		{
			return GameData.inst.m_userCommon.getBirthdayYYYYMMDD();
		}
		
		/// <summary>
		/// 課金リストを返す
		/// </summary>
		public static BaseShopItemList.BaseShopItem[] getInAppPurchase()
		{
			List<BaseShopItemList.BaseShopItem> ret = new List<BaseShopItemList.BaseShopItem>();
			
			// Copies every shop item in the list's own order. No filter is applied.
			foreach(BaseShopItemList.BaseShopItem item in GameData.inst.m_baseShopItemList)
			{
				ret.Add(item);
			}
			return ret.ToArray();
		}
		
		/// <summary>
		/// 表示できる楽曲リストを返す。
		/// </summary>
		public static BaseMusicIDList.BaseMusicID[] getShowMusic()
		{
			List<BaseMusicIDList.BaseMusicID> ret = new List<BaseMusicIDList.BaseMusicID>();
			
			foreach(BaseMusicIDList.BaseMusicID musicID in GameData.inst.m_baseMusicSelectTableList.getMusicList(MusicDeliveryType.Default))
			{
				// Only default-delivery music is considered. A tune is kept when isShowMode is
				// false and isUse is true.
				if(musicID.isShowMode)
					continue;
				if(!musicID.isUse)
					continue;
				
				ret.Add(musicID);
			}
			return ret.ToArray();
		}		
		
		/// <summary>
		/// アピールカラーを交換するアイテムを返す
		/// </summary>
		public static BaseExchangeShopItemList.BaseExchangeShopItem[] getExchangeItem()
		{
			List<BaseExchangeShopItemList.BaseExchangeShopItem> ret = new List<BaseExchangeShopItemList.BaseExchangeShopItem>();
			foreach (BaseExchangeShopItemList.BaseExchangeShopItem item in GameData.inst.m_baseExchangeShopItemList)
			{
				// Only items whose m_useItemNow equals 1 are kept. Any other value, 0 included, is
				// left out.
				if (item.m_useItemNow != 1)
					continue;
				
				ret.Add(item);
			}
			return ret.ToArray();
		}
		
		public static void DebugLog ()
		{
		}
	}
}
