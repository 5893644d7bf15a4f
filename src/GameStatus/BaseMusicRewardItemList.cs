/*
 * Turns per-song reward rows into present item types for each difficulty and rank. Each row's four
 * score and four combo reward strings are parsed into id arrays stored by difficulty index. The
 * getters index those arrays by Difficulty and MusicRank, then build the present item through the
 * present item type list in GameData.inst.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicRewardItemList : StatusBase<BaseMusicRewardItemList.BaseMusicRewardItem, GameDataStruct.BaseMusicRewardItem>
	{
		public BaseMusicRewardItemList() : base(null){}
		public BaseMusicRewardItem getRewardItem(uint id)
		{
			foreach(BaseMusicRewardItem info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}
		public class BaseMusicRewardItem
		{
			public readonly uint m_id;
			private Mode[] m_mode;
			public BaseMusicRewardItem(GameDataStruct.BaseMusicRewardItem info){
				m_id = info.id;
				// Index 0 is left null and indexes 1 to 4 hold the four difficulties, so a
				// Difficulty value maps straight to its slot.
				m_mode = new Mode[5];
				for(int i=1;i<=4;i++){
					m_mode[i] = new Mode();
				}
				// Prepends two 0 entries so the row's own reward ids start at index 2, lining them
				// up with the MusicRank values the getters below index by.
				string extra = "0,0,";
				m_mode[1].m_scorePresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.score_reward1);
				m_mode[2].m_scorePresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.score_reward2);
				m_mode[3].m_scorePresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.score_reward3);
				m_mode[4].m_scorePresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.score_reward4);

				m_mode[1].m_comboPresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.combo_reward1);
				m_mode[2].m_comboPresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.combo_reward2);
				m_mode[3].m_comboPresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.combo_reward3);
				m_mode[4].m_comboPresentItemTypeIDs = Uitl.getStringArray_uint(extra+info.combo_reward4);
			}

			public BasePresentItemType getScorePresentType(Difficulty mode, MusicRank rank)
			{
				if(m_mode==null) return null;
				// Each missing or out-of-range step returns null instead of throwing: a Difficulty
				// past slot 4, the empty slot 0, or a rank beyond the parsed ids all give no
				// reward.
				if(m_mode.Length <= (int)mode) return null;
				Mode modedata = m_mode[(int)mode];
				if(modedata==null) return null;
				if(modedata.m_scorePresentItemTypeIDs==null) return null;
				if(modedata.m_scorePresentItemTypeIDs.Length <= (int)rank)return null;
				return GameData.inst.m_basePresentItemTypeList.getItemType(modedata.m_scorePresentItemTypeIDs[(int)rank]);
			}
			public BasePresentItemType getComboPresentType(Difficulty mode, MusicRank rank){
				if(m_mode==null) return null;
				if(m_mode.Length <= (int)mode) return null;
				Mode modedata = m_mode[(int)mode];
				if(modedata==null) return null;
				if(modedata.m_comboPresentItemTypeIDs==null) return null;
				if(modedata.m_comboPresentItemTypeIDs.Length <= (int)rank)return null;
				return GameData.inst.m_basePresentItemTypeList.getItemType(modedata.m_comboPresentItemTypeIDs[(int)rank]);
			}
			public class Mode
			{
				public uint[] m_scorePresentItemTypeIDs;
				public uint[] m_comboPresentItemTypeIDs;
				public Mode()
				{
				}
			}
		}
	}
}
