/*
 * Converts player level and experience using rows read from the exp table. Lookups pick the row
 * for the highest level not above the one requested. CalcLevel uses each row's next-level
 * experience to carry added experience through level ups, up to the level cap in m_baseCommon.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BasePLvList : StatusBase<BasePLvList.BasePLv, GameDataStruct.BaseExpTable>
	{
		public BasePLvList() : base(null){}

		/// <summary>
		/// Rows 1, 5 and 10 with level 7 give row 5. With no row at or below the level, the first
		/// row in list order is returned, and an empty list gives null, which the getters turn into
		/// 0.
		/// </summary>
		private BasePLv get(int level)
		{
			BasePLv p = null;
			foreach(BasePLv lv in m_list)
			{
				if(p==null) p = lv;
				if(lv.m_level <= level && p.m_level <= lv.m_level){
					p = lv;
				}
			}
			return p;
		}
		//! 次のレベルアップまでの必要経験値
		public int getNextExp(int level)
		{
			BasePLv lvdata = get(level);
			if(lvdata!=null) return lvdata.m_next_exp;
			return 0;
		}


		//! アイドルランクから、所持可能なファンの人数を取得する
		public long getFanLimit(int level){
			BasePLv lvdata = get(level);
			if(lvdata!=null) return lvdata.m_limitFanNums;
			return 0;
		}
		//! 加算LP
		public int getAddLP(int level){
			BasePLv lvdata = get(level);
			if(lvdata!=null) return lvdata.m_addLP;
			return 0;
		}
		//! 追加最大カード数
		public int getAddMaxCard(int level){
			BasePLv lvdata = get(level);
			if(lvdata!=null) return lvdata.m_addCard;
			return 0;
		}
		//! レベル加算からのレベルと経験値を取得
		public void CalcLevel(int nowLv, int nowExp, int addExp, out int resultLv, out int resultExp)
		{
			nowExp += addExp;
			while(true){
				// レベル制限
				if(nowLv>=GameData.inst.m_baseCommon.m_LimitLevel)
				{
					nowLv = GameData.inst.m_baseCommon.m_LimitLevel;
					nowExp = 0;
					break;
				} else {
					// プレイヤーレベルアップ
					int next_exp = getNextExp(nowLv);
					// A row with no positive next exp stops the level-up loop, leaving the surplus
					// to the clamp after it.
					if(next_exp <= 0) break;

					if(nowExp >= next_exp){ // ユーザーレベルアップ
						nowLv++;
						nowExp-=next_exp;
					} else {
						break;
					}
				}
			}
			// Keeps experience below the current level's requirement; a level whose next exp is 0
			// or less ends with 0 experience after the final clamp.
			int next_exp2 = getNextExp(nowLv);
			if(nowExp >= next_exp2){
				nowExp = next_exp2-1;
			}
			if(nowExp<0)nowExp=0;
			resultLv = nowLv;
			resultExp = nowExp;
		}
		public void CalcLevel(int addExp, out int resultLv, out int resultExp)
		{
			// Starts from the player's current level and experience in m_userCommon.
			CalcLevel(GameData.inst.m_userCommon.m_lv,GameData.inst.m_userCommon.m_exp,addExp, out resultLv, out resultExp);
		}
		

		public class BasePLv
		{
			public readonly uint m_level;
			public readonly int m_next_exp;
			private readonly uint m_limitIdolRankID;
			public readonly int m_addLP;
			public readonly int m_addCard;
			public BasePLv(GameDataStruct.BaseExpTable info){
				m_level = info.id;
				m_next_exp = info.next_exp;
				m_addLP = info.add_lp_max;
				m_addCard = info.add_card_max;
				m_limitIdolRankID = info.limit_idol_rank_id;
			}
			public long m_limitFanNums{get{return GameData.inst.m_baseIdolRankList.getLimitFans(m_limitIdolRankID);}}
		}

	}
}
