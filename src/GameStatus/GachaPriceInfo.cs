/*
 * Price of one gacha pull option: the item that pays, the cost of a single pull, how many pulls
 * can be done at once, and the batch cost. The pull count and batch cost come from the player's
 * holdings when the object is built.
 */
namespace GameStatus
{
	public class GachaPriceInfo
	{
		public readonly LotItemType		m_lotItemType;				// ガチャ使用アイテムの種別
		public readonly ItemIDType		m_item_id;					// ガチャ使用アイテムのID
		public readonly int				m_useRepeatMax;				// ガチャ回数制限
		public readonly int				m_dispRepeatNum;			// ガチャ連続表示回数
		public readonly int				m_price1;					// 一回あたりのコスト
		public readonly int				m_priceRepeat;				// ガチャ連続コスト

		public BaseItemList.BaseItem getItemInfo()
		{
			return GameData.inst.m_baseItemList.getItem(this.m_item_id);
		}
		public enum LotItemType
		{
			Priority = 1,				// 優先
			Normal   = 2,				// 通常
		}

		public GachaPriceInfo(LotItemType type, ItemIDType id, int p1, int p10)
		{
			m_lotItemType = type;
			m_item_id = id;
			m_price1 = p1;
			int itemNum = GameData.inst.m_itemList.getItemNum(m_item_id);
			// Example with p1 300 and p10 3000: holding 3000 or more gives 10 pulls for 3000, and
			// holding 1000 gives 3 pulls for 900. p1 must not be zero, because it divides the
			// holdings below.
			if(itemNum >= p10)
			{
				m_useRepeatMax = m_dispRepeatNum = 10;
				m_priceRepeat = p10;
			}
			else
			{
				m_useRepeatMax = m_dispRepeatNum = itemNum/m_price1;
				m_priceRepeat = m_price1 * m_useRepeatMax;
				// When fewer than two pulls are affordable, m_useRepeatMax keeps the real count of
				// 0 or 1, while the display shows 10 at the full batch price; holding 500 gives 1
				// pull shown as 10 for 3000.
				if(m_useRepeatMax < 2)
				{
					m_dispRepeatNum = 10;		// 連続ガチャ表示数は10回
					m_priceRepeat = p10;		// 一括なので10回分のコストがかかる
				}
			}
		}
	}
}
