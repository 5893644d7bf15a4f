/*
 * Keeps card rarity rows, each reduced to an id and a display name, and turns a rarity id into its
 * name by a linear search of the loaded list.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseCardRarityList : StatusBase<BaseCardRarityList.BaseCardRarity, GameDataStruct.BaseCardRarity>
	{
		public BaseCardRarityList() : base(null){}



		/// <summary>
		/// Returns the first entry whose id matches, so duplicate ids resolve to the earliest one;
		/// null when none matches.
		/// </summary>
		private BaseCardRarity getRarity(uint id)
		{
			foreach(BaseCardRarity rarity in m_list)
			{
				if(rarity.m_id == id) return rarity;
			}
			return null;
		}
		
		//! レアリティ名取得
		public string getRarityName(uint id)
		{
			BaseCardRarity rarity = getRarity(id);
			// An unknown id yields a fixed placeholder message, so callers always get a
			// displayable string.
			if(rarity==null) return "不明なレアリティID参照";
			return rarity.m_name;
		}


		public class BaseCardRarity
		{
			public readonly uint m_id;
			public readonly string m_name;
			public BaseCardRarity(GameDataStruct.BaseCardRarity info)
			{
				m_id = info.id;
				m_name = info.rarity_name;
			}
		}

	}
}
