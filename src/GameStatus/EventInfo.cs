/*
 * Builds debug text describing events: their type, state, asset files, period, points, point and
 * ranking rewards, and the ranking table. DebugLog_EventType_Common composes these sections by
 * calling the reward and ranking formatters, each of which returns plain text with one line per
 * entry. The static DebugLog overloads walk the event list and dispatch on event type.
 */
using static GameDataStruct;
using System;
using UnityEngine;

namespace GameStatus
{
    public class EventInfo
    {
        public EventInfo()
        {
        }

        /// <summary>
        /// Iterates every event in the base event list and hands each one to the type dispatcher
        /// below.
        /// </summary>
        public static void DebugLog()
        {
            foreach (BaseEventList.BaseEvent info in GameData.inst.m_baseEventList)
            {
                EventInfo.DebugLog(info);
            }
        }

        /// <summary>
        /// Event types outside the four listed cases fall through and nothing is done.
        /// </summary>
        public static void DebugLog(BaseEventList.BaseEvent info)
        {
            switch (info.m_eventType)
            {
                case BaseEventList.BaseEvent.EventType.Point:
                    EventInfo.DebugLog_EventType_Point(info);
                    break;
                case BaseEventList.BaseEvent.EventType.Group:
                    EventInfo.DebugLog_EventType_Group(info);
                    break;
                case BaseEventList.BaseEvent.EventType.AllPlayers:
                    EventInfo.DebugLog_EventType_AllPlayers(info);
                    break;
                case BaseEventList.BaseEvent.EventType.ConfidenceUp:
                    EventInfo.DebugLog_EventType_ConfidenceUp(info);
                    break;
            }
        }

        /// <summary>
        /// Each reward tier becomes one line: the required point value followed by its rewards in
        /// brackets. An empty list yields an empty string.
        /// </summary>
        public static string DebugLog_Reward(BaseEventRewardList.BaseEventReward[] list)
        {
            string text = string.Empty;
            BaseEventRewardList.BaseEventReward[] array = list;
            for (int i = 0; i < array.Length; i++)
            {
                BaseEventRewardList.BaseEventReward baseEventReward = array[i];
                string text2 = text;
                text = string.Concat(new object[]
                {
                    text2,
                    "達成Pt ",
                    baseEventReward.m_point,
                    "   報酬："
                });
                BasePresentItemTypeEx[] rewards = baseEventReward.m_rewards;
                for (int j = 0; j < rewards.Length; j++)
                {
                    BasePresentItemTypeEx basePresentItemTypeEx = rewards[j];
                    text2 = text;
                    // The GET marker and the five-space alternative have the same width, so
                    // brackets line up whether or not the reward was received.
                    text = string.Concat(new object[]
                    {
                        text2,
                        " [",
                        basePresentItemTypeEx,
                        " ",
                        (!basePresentItemTypeEx.m_isGetFlag) ? "     " : "(GET)",
                        "] "
                    });
                }
                text += "\n";
            }
            return text;
        }

        /// <summary>
        /// Works like DebugLog_Reward, but each tier line is indented and keyed by a rank range
        /// instead of points.
        /// </summary>
        public static string DebugLog_RankingReward(BaseEventRankingRewardList.BaseEventRankingReward[] list)
        {
            string text = string.Empty;
            BaseEventRankingRewardList.BaseEventRankingReward[] array = list;
            for (int i = 0; i < array.Length; i++)
            {
                BaseEventRankingRewardList.BaseEventRankingReward baseEventRankingReward = array[i];
                string text2;
                // A tier covering one rank prints just that rank. Otherwise the start and end are
                // shown as a span, for example 11 to 50.
                if (baseEventRankingReward.m_rankingStart == baseEventRankingReward.m_rankingEnd)
                {
                    text2 = text;
                    text = string.Concat(new object[]
                    {
                        text2,
                        "    ランキング順位 ",
                        baseEventRankingReward.m_rankingStart,
                        " 位"
                    });
                }
                else
                {
                    text2 = text;
                    text = string.Concat(new object[]
                    {
                        text2,
                        "    ランキング順位 ",
                        baseEventRankingReward.m_rankingStart,
                        "～",
                        baseEventRankingReward.m_rankingEnd,
                        " 位"
                    });
                }
                BasePresentItemTypeEx[] rewards = baseEventRankingReward.m_rewards;
                for (int j = 0; j < rewards.Length; j++)
                {
                    BasePresentItemTypeEx basePresentItemTypeEx = rewards[j];
                    text2 = text;
                    text = string.Concat(new object[]
                    {
                        text2,
                        " [",
                        basePresentItemTypeEx,
                        " ",
                        (!basePresentItemTypeEx.m_isGetFlag) ? "     " : "(GET)",
                        "] "
                    });
                }
                text += "\n";
            }
            return text;
        }

        /// <summary>
        /// Starts with the player's own rank, then lists the entries from GetUserRanking in its
        /// enumeration order.
        /// </summary>
        public static string DebugLog_UserRanking(BaseEventList.BaseEvent info)
        {
            string text = string.Empty;
            // A rank number of 0 means no ranking is available yet, so a placeholder is printed
            // instead of a position.
            int userRankingNo = info.GetUserRankingNo();
            string text2 = text;
            text = string.Concat(new object[]
            {
                text2,
                "自分の順位：",
                (userRankingNo != 0) ? (userRankingNo + " 位") : "-------(未集計)",
                "\n"
            });
            UserRankingList userRanking = info.GetUserRanking();
            // Writes one line per ranking entry with its rank, score and friend name, tagged by
            // isMy as the player's own or another user's.
            foreach (UserRankingList.UserRanking current in userRanking)
            {
                text2 = text;
                text = string.Concat(new object[]
                {
                    text2,
                    current.m_rankingNo,
                    " 位 ： ",
                    current.m_score,
                    " pt  ユーザー：",
                    current.m_friend.m_name,
                    " ",
                    (!current.isMy()) ? "(他人)" : "(自分)",
                    "\n"
                });
            }
            return text;
        }

        /// <summary>
        /// Sections are separated by dashed lines, and each subsection comes from the formatters
        /// above, so any change to their line layout shows up here.
        /// </summary>
        public static string DebugLog_EventType_Common(BaseEventList.BaseEvent info, string typeText)
        {
            string text = string.Empty;
            string text2 = text;
            text = string.Concat(new object[]
            {
                text2,
                "イベントタイプ： ",
                typeText,
                "(",
                info.m_eventType,
                ")\n"
            });
            // Later checks overwrite earlier ones. When several states hold, resulting beats
            // aggregate, which beats holding; when none holds, the text stays as not holding.
            string text3 = "非開催";
            if (info.IsHolding())
            {
                text3 = "開催中";
            }
            if (info.IsAggregate())
            {
                text3 = "集計中";
            }
            if (info.IsResulting())
            {
                text3 = "結果発表中";
            }
            text2 = text;
            text = string.Concat(new string[]
            {
                text2,
                "イベント名：",
                info.m_eventName,
                text3,
                "\n"
            });
            // Asset names are shown with a .unity3d suffix that is added here, not read from the
            // data.
            text = text + "背景ファイル：" + info.m_backFile + ".unity3d\n";
            text = text + "ホーム用バナーファイル：" + info.m_bannerFile + ".unity3d\n";
            text = text + "ヘルプ用ファイル：" + info.m_eventHelpAsset + ".unity3d\n";
            text = text + "イベント画面左側表示用アセットファイル：" + info.getEventCharacterAsset() + ".unity3d\n";
            // Start and last times are formatted with TimeUtil's SetFull date type and joined as a
            // range.
            text2 = text;
            text = string.Concat(new string[]
            {
                text2,
                "イベント期間：",
                TimeUtil.GetStringTime(info.m_startTime, TimeUtil.DateType.SetFull),
                "  ～  ",
                TimeUtil.GetStringTime(info.m_lastTime, TimeUtil.DateType.SetFull),
                "\n"
            });
            text2 = text;
            // The point total comes from GetPoint at the moment the text is built.
            text = string.Concat(new object[]
            {
                text2,
                "獲得済みポイント：",
                info.GetPoint(),
                "\n"
            });
            text += "--------------------------------\n";
            // Only Individual point rewards are listed, passing false as the second argument;
            // ranking rewards are fetched with argument 0.
            text = text + "【ポイント達成報酬】\n" + EventInfo.DebugLog_Reward(info.GetRewardList(BaseEventRewardList.BaseEventReward.Type.Individual, false));
            text += "--------------------------------\n";
            text += "--------------------------------\n";
            text = text + "【ランキング報酬】\n" + EventInfo.DebugLog_RankingReward(info.GetRankingRewardList(0));
            text += "--------------------------------\n";
            text += "--------------------------------\n";
            text = text + "【順位】\n" + EventInfo.DebugLog_UserRanking(info);
            return text + "--------------------------------\n";
        }

        public static void DebugLog_EventType_Point(BaseEventList.BaseEvent info)
        {
        }

        public static void DebugLog_EventType_Group(BaseEventList.BaseEvent info)
        {
        }

        public static void DebugLog_EventType_AllPlayers(BaseEventList.BaseEvent info)
        {
        }

        public static void DebugLog_EventType_ConfidenceUp(BaseEventList.BaseEvent info)
        {
        }
    }
}
