/*
 * Models event master records and keeps the user's progress for each event on the event object
 * itself. Event phases come from comparing TimeUtil.GetServerUnixTime with the start, end, result
 * and discard times: holding, then aggregating, then showing results. isEventPageDisp is true in
 * any of these phases. Reward, story and music lookups go through the global reward lists and
 * compare personal or group points with each reward's threshold. Ranking lists and points are
 * pushed in by the Update methods and read back by the getters, and BaseEventList finds events by
 * id or filters them by phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseEventList : StatusBase<BaseEventList.BaseEvent, GameDataStruct.BaseEvent>
	{
		public class BaseEvent
		{
			public enum EventType : int
			{
				Point          = 1,	// ポイント型
				ConfidenceUp   = 2,	// 特訓型
				Group          = 3,	// グループ型
				AllPlayers     = 4,	// 全プレイヤー型
			}
			//--------------------
			private UserRankingList m_UserRankingList_Top = new UserRankingList();
			private UserRankingList m_UserRankingList_My = new UserRankingList();
			private long ranking_score = 0;
			private long ranking_rank = 0;
			private long totalPoint = 0;
			//----------
			public readonly long				m_id;
			public readonly EventType			m_eventType;
			public readonly long				m_startTime;
			public readonly long				m_lastTime;
			public readonly long				m_resultTime;
			public readonly long				m_discardTime;
			public readonly string				m_bannerFile;
			public readonly string				m_backFile;
			private readonly uint[]				m_musicId;
			public readonly int					m_groupNum;
			public readonly string[]			m_groupName;
			public readonly string[]			m_groupImage;
			public readonly string				m_eventName;
			public readonly string				m_eventHelpAsset;
			//
			public readonly uint				m_solo_homecard_id;
			public readonly string[]			m_group_homeimage;
			//----------
			public BaseEvent(GameDataStruct.BaseEvent info)
			{
				m_id = info.id;
				m_eventType = (EventType)info.event_type;
				m_startTime = info.start_time;
				m_lastTime = info.end_time;
				m_resultTime = info.result_time;
				m_discardTime = info.discard_time;
				m_bannerFile = info.banner_file;
				m_backFile = info.back_file;
				// music_id arrives as a string parsed into uint ids; the ids are resolved against
				// the music list only when GetMusicID and its siblings run.
				m_musicId = Uitl.getStringArray_uint(info.music_id);
				m_groupNum = info.group_num;
				m_eventName = info.event_name;
				m_eventHelpAsset = info.event_help_file;
				// Null group names and images become empty arrays; otherwise String.Split cuts on
				// commas without trimming, so "A, B" keeps the leading space on its second entry.
				if (info.group_name == null){ m_groupName = new string[0]; }
				else { m_groupName = info.group_name.Split(','); }
				if (info.group_image == null){ m_groupImage = new string[0]; }
				else { m_groupImage = info.group_image.Split(','); }
				
				m_solo_homecard_id = info.solo_homecard_id;
				
				// Unlike the group arrays, home images stay null when empty, and
				// getEventCharacterAsset treats null or empty as the solo case.
				if(string.IsNullOrEmpty(info.group_homeimage)){
					m_group_homeimage = null;
				}else{
					string[] temp = info.group_homeimage.Split(',');
					m_group_homeimage = temp;
				}
			}
			//----------
			public BaseMusicIDList.BaseMusicID[] GetMusicID()
			{
				List<BaseMusicIDList.BaseMusicID> ret = new List<BaseMusicIDList.BaseMusicID>();
				// Ids not found in the music list are skipped, so the result can be shorter than
				// m_musicId.
				foreach(uint id in m_musicId){
					BaseMusicIDList.BaseMusicID bs = global::GameData.inst.m_baseMusicIDList.getMusicID(id);
					if (bs != null){
						ret.Add(bs);
					}
				}
				return ret.ToArray();
			}
			private BaseMusicInfoList.BaseMusicInfo[] GetMusicInfo()
			{
				List<BaseMusicInfoList.BaseMusicInfo> ret = new List<BaseMusicInfoList.BaseMusicInfo>();
				foreach(uint id in m_musicId){
					BaseMusicIDList.BaseMusicID bs = global::GameData.inst.m_baseMusicIDList.getMusicID(id);
					if (bs != null){
						ret.Add(bs.m_info);
					}
				}
				return ret.ToArray();
			}
			private BaseMusicResInfoList.BaseMusicResInfo[] GetMusicResInfo()
			{
				List<BaseMusicResInfoList.BaseMusicResInfo> ret = new List<BaseMusicResInfoList.BaseMusicResInfo>();
				foreach(uint id in m_musicId){
					BaseMusicIDList.BaseMusicID bs = global::GameData.inst.m_baseMusicIDList.getMusicID(id);
					if (bs != null){
						ret.Add(bs.m_res);
					}
				}
				return ret.ToArray();
			}

			/// <summary>
			/// イベント開催中?
			/// </summary>
			/// <returns><c>true</c>, if event was open, <c>false</c> otherwise.</returns>
			public bool IsHolding()
			{
				long nowunixtime = TimeUtil.GetServerUnixTime();
				// Both bounds are inclusive: an event is holding at exactly its start second and
				// its end second.
				return m_startTime <= nowunixtime && m_lastTime >= nowunixtime;
			}

			public bool IsAggregate()
			{
				// Aggregating covers the time after holding, up to and including m_resultTime.
				if (IsHolding()){ return false; }
				long nowunixtime = TimeUtil.GetServerUnixTime();
				return m_startTime <= nowunixtime && m_resultTime >= nowunixtime;
			}
			public string GetAggregateEndTime()
			{
				return TimeUtil.GetStringTime(m_resultTime,TimeUtil.DateType.MDHM);
			}
			public bool IsResulting()
			{
				// Resulting covers the time after aggregating, up to and including m_discardTime.
				// Each phase excludes the earlier ones, so at most one of the three is true at any
				// moment.
				if (IsHolding()){ return false; }
				if (IsAggregate()){ return false; }
				long nowunixtime = TimeUtil.GetServerUnixTime();
				return m_startTime <= nowunixtime && m_discardTime >= nowunixtime;
			}

			public bool isEventPageDisp()
			{
				if (IsHolding () || IsAggregate () || IsResulting ()) {
					return true;
				} else {
					return false;
				}
			}


			public BaseStory[] GetReleaseStorys()
			{
				List<BaseStory> l = new List<BaseStory>();
				// 個人報酬ストーリー
				BaseEventRewardList.BaseEventReward[]	rewards = GetRewardList(BaseEventRewardList.BaseEventReward.Type.Individual, true);
				if (rewards != null){
					foreach(BaseEventRewardList.BaseEventReward reward in rewards){
						if (GetPoint() >= reward.m_point && reward.m_rewardStoryId != 0){
							BaseStory story = global::GameData.inst.m_baseStoryList.getStory(reward.m_rewardStoryId);
							if (story != null){
								l.Add(story);
							}
						}
					}
				}
				// みんなの報酬ストーリー
				rewards = GetRewardList(BaseEventRewardList.BaseEventReward.Type.Group, true);
				if (rewards != null){
					foreach(BaseEventRewardList.BaseEventReward reward in rewards){
						if (GetGroupPoint() >= reward.m_point && reward.m_rewardStoryId != 0){
							BaseStory story = global::GameData.inst.m_baseStoryList.getStory(reward.m_rewardStoryId);
							if (story != null){
								l.Add(story);
							}
						}
					}
				}
				return l.ToArray();
			}
			public BaseMusicResInfoList.BaseMusicResInfo[] GetReleaseMusics()
			{
				List<BaseMusicResInfoList.BaseMusicResInfo> l = new List<BaseMusicResInfoList.BaseMusicResInfo>();
				// 個人報酬楽曲
				BaseEventRewardList.BaseEventReward[]	rewards = GetRewardList(BaseEventRewardList.BaseEventReward.Type.Individual, true);
				if (rewards != null){
					foreach(BaseEventRewardList.BaseEventReward reward in rewards){
						// Same thresholds as GetReleaseStorys, but collects music resources by
						// m_rewardMusicId.
						if (GetPoint() >= reward.m_point && reward.m_rewardMusicId != 0){
							BaseMusicResInfoList.BaseMusicResInfo res = global::GameData.inst.m_baseMusicResInfoList.getInfo(reward.m_rewardMusicId);
							if (res != null){
								l.Add(res);
							}
						}
					}
				}
				// みんなの報酬楽曲
				rewards = GetRewardList(BaseEventRewardList.BaseEventReward.Type.Group, true);
				if (rewards != null){
					foreach(BaseEventRewardList.BaseEventReward reward in rewards){
						if (GetGroupPoint() >= reward.m_point && reward.m_rewardMusicId != 0){
							BaseMusicResInfoList.BaseMusicResInfo res = global::GameData.inst.m_baseMusicResInfoList.getInfo(reward.m_rewardMusicId);
							if (res != null){
								l.Add(res);
							}
						}
					}
				}
				return l.ToArray();
			}
			public BaseEventRewardList.BaseEventReward[] GetRewardList(BaseEventRewardList.BaseEventReward.Type type, bool isReleaseInfo=false)
			{
				return global::GameData.inst.m_baseEventRewardList.GetRewards(this, type, isReleaseInfo);
			}
			public BaseEventRewardList.BaseEventReward GetNextReward(BaseEventRewardList.BaseEventReward.Type type)
			{
				BaseEventRewardList.BaseEventReward[] rewards =  GetRewardList(type);
				// A type other than Individual or Group is compared against 0 points.
				int nowPoint = 0;
				if (type == BaseEventRewardList.BaseEventReward.Type.Individual){
					nowPoint = GetPoint();
				}
				if (type == BaseEventRewardList.BaseEventReward.Type.Group){
					nowPoint = GetGroupPoint();
				}
				// Returns the first reward in list order whose threshold exceeds the current
				// points, skipping rewards with no items. For example, thresholds 100 (no items),
				// 200 and 300 with 50 points return the 200 reward.
				foreach(BaseEventRewardList.BaseEventReward r in rewards){
					if (r.m_point > nowPoint) {
						if (r.m_rewards == null || r.m_rewards.Length <= 0) {
							continue;
						}
						return r;
					}
				}
				return null;
			}
			public long GetNextPoint(BaseEventRewardList.BaseEventReward.Type type)
			{
				BaseEventRewardList.BaseEventReward[] rewards =  GetRewardList(type);
				int nowPoint = 0;
				if (type == BaseEventRewardList.BaseEventReward.Type.Individual){
					nowPoint = GetPoint();
				}
				if (type == BaseEventRewardList.BaseEventReward.Type.Group){
					nowPoint = GetGroupPoint();
				}
				foreach(BaseEventRewardList.BaseEventReward r in rewards){
					if (r.m_point > nowPoint) {
						if (r.m_rewards == null || r.m_rewards.Length <= 0) {
							continue;
						}
						// The distance to that same reward; for example, 50 points with the next
						// reward that has items at 200 gives 150. Returns 0 when no such reward
						// remains.
						return r.m_point - nowPoint;
					}
				}
				return 0;
			}

			//-----------------------------
			public BaseEventRankingRewardList.BaseEventRankingReward[] GetRankingRewardList(  int GroupRanking )
			{
				return global::GameData.inst.m_baseEventRankingRewardList.GetRewards( this, GroupRanking );
			}
			/// <summary>
			/// 現在情報の取得
			/// </summary>
			
			//----------------------------
			private UserEventScoreList.UserEventScore GetScoreInfo()
			{
				return null;
			}
			public int GetGroupNo()
			{
				UserEventScoreList.UserEventScore score = GetScoreInfo();
				// With no score record, the group number is 0, which getEventCharacterAsset turns
				// into no image; GetGroupPoint likewise gives 0.
				if (score == null){
					return 0;
				}
				return score.m_group;
			}
			public void SetGroupNo_Test(int no)
			{
			}
			public int GetPoint()
			{
				UserEventScoreList.UserEventScore score = GetScoreInfo();
				if (score == null){
					// Without a score record, points come from totalPoint and fall back to the
					// ranking score only when totalPoint is 0. For example, totalPoint 0 and
					// ranking score 820 gives 820. The long is narrowed to int.
					long temp = totalPoint;
					if(temp == 0)
						temp =System.Math.Max(temp, ranking_score);
					
				return (int)temp;
				}
				return score.m_point;
			}
			public int GetGroupPoint()
			{
				UserEventScoreList.UserEventScore score = GetScoreInfo();
				if (score == null){
					return 0;
				}
				return score.m_groupPoint;
			}
			public int GetUserRankingNo()
			{
				return (int)ranking_rank;
			}
			/// <summary> イベントのアップデート時に得る TOPランキングリスト </summary>
			public UserRankingList GetTopRanking()
			{
				return m_UserRankingList_Top;
			}
			/// <summary> イベントのアップデート時に得る 自分のランキングリスト </summary>
			public UserRankingList GetUserRanking()
			{
				return m_UserRankingList_My;
			}
			public void UpdateTopRanking(UserRankingList list){
				m_UserRankingList_Top = list;
			}

			public void UpdateMyRanking(UserRankingList list){
				m_UserRankingList_My = list;
				// Scans the whole list, so if several entries report isMy, the last one sets the
				// stored score and rank.
				foreach(UserRankingList.UserRanking user in list){
					if(user.isMy()){
						ranking_score = user.m_score;
						ranking_rank = user.m_rankingNo;
					}
				}
			}
			
			public void UpdateUserData(EventUserData userdata)
			{
				// UpdateUserData and UpdateUserPoint overwrite the same total, so whichever runs
				// last wins.
				totalPoint = userdata.total_point;
			}
			
			public void UpdateUserPoint(long user_point){
				totalPoint = user_point;
			}
			
			/// <summary> チーム用。自分が所属しているグループによって表示する画像が異なる </summary>
			public string getEventCharacterAsset()
			{
				// Solo events use the home image of the m_solo_homecard_id card. Group events take
				// the image at group number minus one, so group 1 uses index 0, and group 0 or a
				// number past the array yields null.
				if(m_group_homeimage == null || m_group_homeimage.Length <= 0){
					CardInfo info = global::GameData.inst.m_baseCardList.getCardInfo(m_solo_homecard_id);
					if (info == null){ return null; }
					return info.getCardFile(CardImageType.HomeChara);
				}else{
					int n = GetGroupNo()-1;
					if(n >= 0 && n < m_group_homeimage.Length)	return m_group_homeimage[n];
				}
				return null;
			}
			
			
		}
		//--------------------
		public BaseEventList() : base()
		{
		}
		//--------------------
		public BaseEvent GetEvent(long id)
		{
			foreach(BaseEvent ev in m_list){
				long	target = ev.m_id;
				// The first event with a matching id wins.
				if (target.Equals(id)){
					return ev;
				}
			}
			return null;
		}
		public bool isHoldingEvent(long id)
		{
			BaseEvent ev = GetEvent(id);
			if (ev == null){
				return false;
			}
			return ev.IsHolding();
		}
		public bool isHoldingEventAll()
		{
			BaseEvent[] ev = GetHoldingEvent();
			if (ev == null){
				return false;
			}
			return ev.Length > 0;
		}
		public BaseEvent[] GetHoldingEvent()
		{
			List<BaseEvent>	ret = new List<BaseEvent>();
			foreach(BaseEvent ev in m_list){
				if (ev.IsHolding()){
					ret.Add(ev);
				}
			}
			return ret.ToArray();
		}
		public BaseEvent[] GetEventHomeLink()
		{
			List<BaseEvent>	ret = new List<BaseEvent>();
			foreach(BaseEvent ev in m_list){
				// Includes events in the holding, aggregating or result phase, in list order.
				if (ev.isEventPageDisp()){
					ret.Add(ev);
				}
			}
			return ret.ToArray();
		}




		public string getEventName(long id)
		{
			BaseEvent ev = GetEvent(id);
			if (ev == null){
				// Unknown ids fall back to a fixed generic label rather than null.
				return "イベント";
			}
			return ev.m_eventName;
		}
	}
}
