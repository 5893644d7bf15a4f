/*
 * Holds card growth curves keyed by rarity and growth type, and works out experience totals per
 * level. add takes an entry that wraps one source row and stores two entries, one for each of the
 * row's two rarity column sets, so getGrow can look up by a single rarity ID. Experience grows as
 * an arithmetic series: the cost of each level step rises by the add value per level.
 */
namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// base_card_grow情報
	/// </summary>
	///=============================================================
	public class BaseCardGrowList : StatusBase<BaseCardGrowList.BaseCardGrow,GameDataStruct.BaseCardGrow>
	{
		public BaseCardGrowList() : base(null) {}

		/// <summary>
		/// Linear scan that returns the first entry matching both growth type and rarity, or null
		/// when none does.
		/// </summary>
		public BaseCardGrow getGrow(uint rarityID, int growtype)
		{
			foreach(var data in this.m_list)
			{
				if(data.m_type == growtype && data.m_rarity == rarityID)return data;
			}
			return null;
		}

		protected override void add(BaseCardGrow data)
		{
			// The entry passed in is not kept itself; only its two expanded copies go into the
			// list.
			this.m_list.Add(new BaseCardGrow(data,1));
			this.m_list.Add(new BaseCardGrow(data,2));
		}

		///=============================================================
		/// <summary>
		/// カードの成長タイプ情報
		/// </summary>
		///=============================================================
		public class BaseCardGrow
		{
			public readonly uint m_rarity;
			public readonly int m_type;
			public readonly int m_defval;
			public readonly int m_addval;
			public readonly int m_maxlv;
			public readonly int m_maxfriendly;
			public readonly GameDataStruct.BaseCardGrow m_info;

			public BaseCardGrow(GameDataStruct.BaseCardGrow info) : base()
			{
				this.m_info = info;
			}

			/// <summary>
			/// rarity selects column set 1 or 2; any other value leaves m_rarity, m_maxlv and
			/// m_maxfriendly at zero.
			/// </summary>
			public BaseCardGrow(BaseCardGrow src,int rarity)
			{
				m_info = src.m_info;
				m_type = src.m_info.grow_type;
				if(rarity == 1)
				{
					m_rarity = src.m_info.rarity_id0;
					m_maxlv = src.m_info.max_level0;
					m_maxfriendly = src.m_info.max_friendly0;
				}
				if(rarity == 2)
				{
					m_rarity = src.m_info.rarity_id1;
					m_maxlv = src.m_info.max_level1;
					m_maxfriendly = src.m_info.max_friendly1;
				}
				m_defval = src.m_info.exp_default;
				m_addval = src.m_info.add_value;
			}

			public int GetTotalExp(int lv)
			{
				// 一つ下げる(Lvが１から始まるようなので)
				lv--;

				if(lv <= 0)
				{
					return 0;
				}

				// Example with defval 100, addval 10, lv 4: lv becomes 3, giving 300 + 10*3*2/2 =
				// 330. lv*(lv-1) is always even, so the halving is exact.
				return (this.m_defval*lv)+((this.m_addval*lv*(lv-1))/2);
			}

			public int GetNeedExp(int lv)
			{
				// Equals defval + addval*(lv-1) for lv of 1 or more; with the numbers above,
				// GetNeedExp(4) = 460 - 330 = 130.
				return GetTotalExp(lv+1)-GetTotalExp(lv);
			}
		}
	}
}
