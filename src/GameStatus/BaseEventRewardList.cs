/*
 * Wraps event reward rows and picks out those for one event and ranking type. Each reward turns
 * its item id list into present item entries when it is built, dropping ids the present item table
 * does not return. GetRewards filters rows by type and event, leaves out rows with no items unless
 * release info is asked for, and marks items as obtained once the event's points reach the row's
 * threshold.
 */
using System.Collections.Generic;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// EventReward可変情報
	/// </summary>
	///=============================================================
	public class BaseEventRewardList : StatusBase<BaseEventRewardList.BaseEventReward, GameDataStruct.BaseEventReward>
	{
		public BaseEventRewardList() : base(null){}

		///=============================================================
		/// <summary>
		/// EventRewardInfo
		/// </summary>
		///=============================================================
		public class BaseEventReward
		{
			private readonly uint			m_id;				// id
			public readonly uint			m_eventId;			// 対象イベントID（event_tableのid）
			public readonly Type			m_type;				// 報酬獲得タイプ
			public readonly int				m_group;			// 報酬獲得グループ（0は無効）
			public readonly uint			m_point;			// 獲得必要ポイント（0は無効）
			private readonly uint[]			m_reward;			// 報酬（item_table id配列）
			public readonly uint			m_rewardStoryId;	// 達成報酬ストーリーID（story_table id）
			public readonly uint			m_rewardMusicId;	// 達成報酬楽曲ID（music_table id）
			public readonly BasePresentItemTypeEx[] m_rewards;	// 報酬

			///=============================================================
			/// <summary>
			/// イベントに対応したリワード情報
			/// </summary>
			///=============================================================
			public BaseEventReward(GameDataStruct.BaseEventReward info)
			{
				m_id					= info.id;
				m_eventId				= info.event_id;
				m_type					= (Type)info.type;
				m_group					= info.group;
				m_point					= info.point;
				// Ids that getItemType does not find are dropped below, so m_rewards can be
				// shorter than m_reward, or empty.
				m_reward				= Uitl.getStringArray_uint(info.reward);
				m_rewardStoryId			= info.reward_story_id;
				m_rewardMusicId			= info.reward_music_id;

				List<BasePresentItemTypeEx> rewardInfoList = new List<BasePresentItemTypeEx>();
				foreach(uint itemID in m_reward)
				{
					BasePresentItemTypeEx rewardItem = GameData.inst.m_basePresentItemTypeList.getItemType(itemID);
					if(rewardItem != null)
					{
						rewardInfoList.Add(rewardItem);
					}
				}

				m_rewards = rewardInfoList.ToArray();
			}


			///=============================================================
			/// <summary>
			/// リワード付きイベント情報.
			/// </summary>
			///=============================================================
			private BaseEventList.BaseEvent m_event{ get { return GameData.inst.m_baseEventList.GetEvent(m_eventId); } }

			///=============================================================
			/// <summary>
			/// 報酬獲得タイプ.
			/// </summary>
			///=============================================================
			public enum Type
			{
				/// <summary>
				/// 個人ランキング報酬.
				/// </summary>
				Individual = 1,

				/// <summary>
				/// 団体ランキング報酬.
				/// </summary>
				Group      = 2,
			}
		}

		///=============================================================
		/// <summary>
		/// 対象イベントの報酬取得.
		/// 
		/// 達成状態を退避した配列を返します.
		/// </summary>
		///=============================================================
		public BaseEventReward[] GetRewards(BaseEventList.BaseEvent _event, BaseEventReward.Type type, bool isReleaseInfo = false)
		{
			List<BaseEventReward> list = new List<BaseEventReward>();

			foreach(BaseEventReward reward in m_list)
			{
				// Both filters must match. _event must not be null, because its m_id is read for
				// every row.
				if(reward.m_type != type || reward.m_eventId != _event.m_id)
				{
					continue;
				}

				// With isReleaseInfo (the story and song unlocks) every row is listed, also one
				// with no items.
				if(!isReleaseInfo)
				{
					// Rows whose items all failed to resolve are left out of ordinary listings.
					if(reward.m_rewards.Length == 0) continue;

					// Example: with GetPoint at 500 and m_point at 300, every item in the row is
					// flagged; with m_point at 800, the flags are left as they are. This method
					// only ever sets the flags, so a flag set by an earlier call stays set.
					if(_event.GetPoint() >= reward.m_point) for(int i = 0; i < reward.m_rewards.Length; i++)
					{
						reward.m_rewards[i].m_isGetFlag = true;
					}
				}
				// The result keeps the order of m_list.
				list.Add(reward);
			}

			return list.ToArray();
		}
	}
}
