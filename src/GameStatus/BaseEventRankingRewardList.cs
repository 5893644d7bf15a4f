/*
 * Holds ranking reward records for each event. Each record has a group rank range, a personal rank
 * range and reward item ids, which are resolved to BasePresentItemTypeEx when the record is built.
 * GetRewards narrows the records of one event to those that carry items and whose group range
 * matches the given group rank.
 */
using System.Collections.Generic;
using System.Linq;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseEventRankingRewardList : StatusBase<BaseEventRankingRewardList.BaseEventRankingReward, GameDataStruct.BaseEventRankingReward>
	{
		public class BaseEventRankingReward
		{
			// 基礎データ
			private readonly uint				m_id;
			public readonly uint				m_eventId;
			private readonly int				m_groupRankingStart;		//グループ順位
			private readonly int				m_groupRankingEnd;
			public readonly int				m_rankingStart;					//個人順位
			public readonly int				m_rankingEnd;
			private readonly uint[]				m_reward;
			public readonly BasePresentItemTypeEx[]	m_rewards;
			//--------------------
			public BaseEventRankingReward(GameDataStruct.BaseEventRankingReward info)
			{
				m_id = info.id;
				m_eventId = info.event_id;
				m_groupRankingStart = info.group_ranking_start;
				m_groupRankingEnd = info.group_ranking_end;
				m_rankingStart = info.ranking_start;
				m_rankingEnd = info.ranking_end;
				// Item ids are resolved here in the constructor against the global present item
				// list, so that list must be loaded before these records; ids it doesn't know are
				// dropped.
				m_reward = Uitl.getStringArray_uint(info.reward);
				
			
				List<BasePresentItemTypeEx> l = new List<BasePresentItemTypeEx>();
				foreach(uint ItemID in m_reward){
					BasePresentItemTypeEx itemtype = global::GameData.inst.m_basePresentItemTypeList.getItemType(ItemID);
					if (itemtype == null){
						continue;
					}
					l.Add(itemtype);
				}
				m_rewards = l.ToArray();
			}

			private BaseEventList.BaseEvent m_event
			{
				get { return global::GameData.inst.m_baseEventList.GetEvent(m_eventId); }
			}

			//グループ報酬の取得
			public bool isRewardRank( int GroupRanking ) {
				// A group rank of 0 matches only records whose group range starts at 0. Any other
				// rank must fall inside the inclusive start to end range; for example, rank 3
				// matches 1 to 5 but not 6 to 10.
				if(GroupRanking == 0){
					if(m_groupRankingStart == 0){
						return true;
					}
				}else if(m_groupRankingStart <= GroupRanking && GroupRanking <= m_groupRankingEnd){
					return true;
				}
				return false;
			}
		}

		public BaseEventRankingRewardList() : base()
		{
		}

		/// <summary>
		/// グループ報酬取得.
		/// </summary>
	
		public BaseEventRankingReward[]	GetRewards(BaseEventList.BaseEvent _event, int GroupRanking)
		{
			List<BaseEventRankingReward>	ret = new List<BaseEventRankingReward>();
			foreach(BaseEventRankingReward grbr in m_list){
				if(grbr.m_eventId == _event.m_id){
					// Records whose item ids all failed to resolve are skipped even when their
					// rank matches.
					if(grbr.m_rewards.Length <= 0)
						continue;
					
					if( grbr.isRewardRank( GroupRanking ) ){
						ret.Add( grbr );
					}
				}
			}
			return ret.ToArray();
		}

	}
}
