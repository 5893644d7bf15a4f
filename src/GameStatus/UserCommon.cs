/*
 * Wraps the player's own server profile and derives display values from it and from other global
 * lists. These include current LP from elapsed time, a relative last-login text, a checked
 * birthday, age-based purchase limits, badge counts for presents, friends and news, and counts of
 * cleared songs. Most values are read-only copies set once in the constructor, so a changed
 * profile needs a new instance. UserCommonList keeps the received records and publishes the first
 * one as GameData.inst.m_userCommon after each update.
 */
using System.Collections.Generic;

using System;

using UnityEngine;

using static GameDataStruct;


namespace GameStatus
{
    public class UserCommon
    {
        public readonly GameDataStruct.UserCommon m_orginfo;

        public readonly string m_name;

        readonly int m_lp;

        public readonly int m_max_lp;

        public readonly long m_lp_lastDate;

        public readonly long m_regist_date;

        public readonly long m_update_date;

        readonly TutorialStateType m_tutorialState;

        readonly int m_birthday_date;

        readonly int purchase_amount;

        public readonly int m_card_max;

        readonly uint m_mainCardID;

        public readonly int m_mainCardLv;

        public readonly string m_comment;

        public readonly int[] m_attr_total;

        public readonly int[] m_attr_one;


        public UserCommon ( GameDataStruct.UserCommon info )
        {
            // A regist_date of 0 marks a record with no registered user. Only the user id is kept,
            // in m_notUserID, and m_id becomes 0. Every other field keeps its default, which
            // leaves m_name and the attribute arrays null.
            if ( info.regist_date == 0 )
            {
                m_id = 0;
                m_notUserID = info.user_id;

                return;
            }
            m_orginfo = info;

            m_id   = info.user_id;

            m_name = info.user_name;

            // An empty name is replaced by the user id as text, so a display name is always
            // present.
            if ( string.IsNullOrEmpty(m_name) )
            {
                m_name = string.Empty + info.user_id;
            }

            m_lv  = info.level;
            m_exp = info.exp;

            m_lp      = info.live_point;
            m_max_lp  = info.max_live_point;

            m_lp_lastDate = info.last_live_point_update_date;

            m_card_max   = info.card_max;

            m_mainCardID = info.main_card_id;
            m_mainCardLv = info.main_card_level;

            m_comment = info.comment_text;

            // Both arrays have 5 slots indexed by UserUnitList.Rank. The slots named here take the
            // main unit totals; any slot not named stays 0.
            m_attr_total = new int[5];
            m_attr_total[(int)UserUnitList.Rank.Visual]  = info.main_unit_attr1_total;
            m_attr_total[(int)UserUnitList.Rank.Vocal]   = info.main_unit_attr2_total;
            m_attr_total[(int)UserUnitList.Rank.Dance]   = info.main_unit_attr3_total;
            m_attr_total[(int)UserUnitList.Rank.Life]    = info.main_unit_attr4_total;

            m_attr_one  = new int[5];
            // m_mainCard reads m_mainCardID and m_mainCardLv, so this block must run after those
            // are set above. Any exception while reading the main card's stats is caught and
            // leaves the values at 0.
            try {
                if ( m_mainCard != null )
                {
                    m_attr_one[(int) UserUnitList.Rank.Visual] = m_mainCard.getAttr1();
                    m_attr_one[(int) UserUnitList.Rank.Vocal]  = m_mainCard.getAttr2();
                    m_attr_one[(int) UserUnitList.Rank.Dance]  = m_mainCard.getAttr3();
                    m_attr_one[(int) UserUnitList.Rank.Life]   = m_mainCard.getLife();
                }
            } catch {}

            m_regist_date = info.regist_date;

            m_update_date = info.update_date;
            m_tutorialState = (TutorialStateType)info.tutorial_state;

            m_birthday_date = info.birthday_date;

            purchase_amount = info.purchase_amount;
        }

        public long m_id { get; private set; }

        public long m_notUserID { get; private set; }

        public int m_lv { get; private set; }

        public int m_exp { get; private set; }

        public int m_exp_next
        {
            get
            {
                // Looked up from the player level table for the current level on each access.
                return GameData.inst.m_basePLvList.getNextExp(m_lv);
            }
        }

        /// <summary>
        /// Any stored state other than End and Scenario1 to Scenario4 is reported as Init.
        /// </summary>
        public TutorialStateType getTutorialState ( )
        {
            switch ( m_tutorialState )
            {
                case TutorialStateType.End:
                    return TutorialStateType.End;
                case TutorialStateType.Scenario1:
                    return TutorialStateType.Scenario1;
                case TutorialStateType.Scenario2:
                    return TutorialStateType.Scenario2;
                case TutorialStateType.Scenario3:
                    return TutorialStateType.Scenario3;
                case TutorialStateType.Scenario4:
                    return TutorialStateType.Scenario4;
            }

            return TutorialStateType.Init;
        }

        /// <summary>
        /// Steps from Scenario1 through Scenario4 to End, and stays at End. Any other state, such
        /// as Init, moves to Scenario1.
        /// </summary>
        public TutorialStateType getNextTutorialState ( )
        {
            switch ( m_tutorialState )
            {
                case TutorialStateType.End:
                    return TutorialStateType.End;
                case TutorialStateType.Scenario1:
                    return TutorialStateType.Scenario2;
                case TutorialStateType.Scenario2:
                    return TutorialStateType.Scenario3;
                case TutorialStateType.Scenario3:
                    return TutorialStateType.Scenario4;
                case TutorialStateType.Scenario4:
                    return TutorialStateType.End;
            }

            return TutorialStateType.Scenario1;
        }


        /// <summary>
        /// Counts the entries in the global present box whose read flag is false; recomputed on
        /// each access.
        /// </summary>
        public int m_newPresentNum
        {
            get
            {
                int num = 0;

                for ( int i = 0; i < GameData.inst.m_UserPresentBoxList.Length; i++ )
                {
                    num +=  GameData.inst.m_UserPresentBoxList[i].m_isRead ? 0 : 1;
                }

                return num;
            }
        }

        /// <summary>
        /// Sums new accepted friends, new pending requests and new talk log entries, each as
        /// counted by its own list.
        /// </summary>
        public int m_newFriendNum
        {
            get
            {
                int num = 0;

                num += GameData.inst.m_userFriendList.GetFriendNewCount(FriendState.Friend);
                num += GameData.inst.m_userFriendList.GetFriendNewCount(FriendState.Pending);
                num += GameData.inst.m_userTalkLogList.GetFriendNewCount();

                return num;
            }
        }

        /// <summary>
        /// Returns 1 unless a read version is saved and equals the current version of the news
        /// bundle. With no saved version, the badge therefore shows 1.
        /// </summary>
        public int m_newInfoNum
        {
            get
            {
                int lastVersion = 0;

                if ( LocalSave.GetInt(LocalSaveDataType.Flag_NewsReadLastVersion, ref lastVersion) )
                {
                    BaseFile bf = GameData.inst.m_baseFileList.getInfo("news.unity3d");

                    if ( bf.m_Version == lastVersion )
                    {
                        return 0;
                    }
                }

                return 1;
            }
        }



        /// <summary>
        /// A new CardInfo is built on every access. When the stored main card id has no base card,
        /// the first stage card of the first base card is used instead. null is returned only when
        /// the base card list is empty.
        /// </summary>
        public CardInfo m_mainCard
        {
            get
            {
                CardInfo card = new CardInfo(m_mainCardID, m_mainCardLv);

                if ( card.card == null )
                {
                    if ( GameData.inst.m_baseCardList.Length <= 0 )
                    {
                        return null;
                    }

                    // DB error bypass function
                    card = new CardInfo(GameData.inst.m_baseCardList[0].m_stage[0].m_cardID, m_mainCardLv);
                }

                return card;
            }
        }


        /// <summary>
        /// Counts distinct songs, not score entries. Several score ids can resolve to the same
        /// resource id, and each resource id is counted once when any of its entries has a clear at
        /// this difficulty. Scores with no music entry are skipped.
        /// </summary>
        public int getClearMusicCount ( Difficulty difficulty )
        {
            List<uint> songPlayedAlready = new List<uint>();

            foreach ( UserMusicScoreList.UserMusicScore score in GameData.inst.m_userMusicScoreList )
            {
                if ( score.getClearCount(difficulty) == 0 )
                {
                    continue;
                }

                BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID(score.m_id);

                if ( mData == null )
                {
                    continue;
                }

                // 演奏済み楽曲はスキップ
                if ( songPlayedAlready.Contains(mData.m_info.m_res.m_id) )
                {
                    continue;
                }

                // 演奏済み楽曲をリストに登録
                songPlayedAlready.Add(mData.m_info.m_res.m_id);
            }

            return songPlayedAlready.Count;
        }

        /// <summary>
        /// Uses the same counting as getClearMusicCount, but an entry qualifies only when its combo
        /// rank at this difficulty is S.
        /// </summary>
        public int getFullComboMusicCount ( Difficulty difficulty )
        {
            List<uint> songPlayedAlready = new List<uint>();

            foreach ( UserMusicScoreList.UserMusicScore score in GameData.inst.m_userMusicScoreList )
            {
                if ( score.getComboRankID(difficulty).Equals(MusicRank.S) == false )
                {
                    continue;
                }

                BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID(score.m_id);

                if ( mData == null )
                {
                    continue;
                }

                // 演奏済み楽曲はスキップ
                if ( songPlayedAlready.Contains(mData.m_info.m_res.m_id) )
                {
                    continue;
                }

                // 演奏済み楽曲をリストに登録
                songPlayedAlready.Add(mData.m_info.m_res.m_id);
            }

            return songPlayedAlready.Count;
        }

        public int getGetStoryCount ( )
        {
            return GameData.inst.m_userStoryList.Length;
        }


        /// <summary>
        /// Sums the fan counts of all idols into a long.
        /// </summary>
        public long getTotalFanNum ( )
        {
            long num = 0;

            for ( int i = 0; i < GameData.inst.m_userIdolList.Length; i++ )
            {
                num += GameData.inst.m_userIdolList[i].m_fanNums;
            }

            return num;
        }


        /// <summary>
        /// The date is packed as YYYYMMDD: 20010315 splits into 2001, 3 and 15 and is returned
        /// unchanged. Out-of-range values give 0. The day only needs to be 1 to 31, whatever the
        /// month.
        /// </summary>
        public int getBirthdayYYYYMMDD ( )
        {
            int YYYY = ( m_birthday_date / 10000 % 10000 );
            int MM   = ( m_birthday_date /   100 %   100 );
            int DD   = ( m_birthday_date         %   100 );

            // サーバーからのレスポンスに『誕生日』が入ってくるケースと、
            // 未入力・不正の対応で『0』が入っているケースがあるため。
            if ( ( YYYY < 1800 ) || ( YYYY > 2200 ) )
            {
                return 0;
            }
            if ( ( MM < 1 ) || ( MM > 12 ) )
            {
                return 0;
            }
            if ( ( DD < 1 ) || ( DD > 31 ) )
            {
                return 0;
            }

            return m_birthday_date;
        }

        public int getPurchaseNow ( )
        {
            return purchase_amount;
        }

        /// <summary>
        /// Both purchase lookups pass the checked birthday, so an unset or invalid birthday reaches
        /// the limit list as 0.
        /// </summary>
        public int getPurchaseMax ( )
        {
            return GameData.inst.m_baseAgeLimitList.getLimitFormBirthdayYYYYMMDD(getBirthdayYYYYMMDD());
        }

        public long getPurchaseUpdateDate ( )
        {
            return GameData.inst.m_baseAgeLimitList.getLimitUpdateDateYYYYMMDD(getBirthdayYYYYMMDD());
        }


        public int getFriendLimitNum ( )
        {
            return 20;
        }


        /// <summary>
        /// Measures the time since the last update in server time. Under 60 seconds gives the fixed
        /// text, then whole minutes, whole hours, and from one day on whole days capped at 999. For
        /// example, 7200 seconds gives 2 hours and 90000 seconds gives 1 day.
        /// </summary>
        public string m_lastLoginText
        {
            get
            {
                long nowUnixTime = TimeUtil.GetServerUnixTime();

                long lastDiff;

                if ( nowUnixTime > m_update_date )
                {
                    // if switch to offline mode from online mode, update-time may bigger than now-time, it should be 0 in this situation
                    lastDiff = nowUnixTime - m_update_date;
                }
                else
                {
                    lastDiff = 0;
                }

                if ( lastDiff < 60 )
                {
                    return "たった今";
                }
                if ( lastDiff < 3600 )
                {
                    return "" + ( lastDiff / 60 ) + "分前";
                }
                if ( lastDiff < 86400 )
                {
                    return "" + ( lastDiff / 3600 ) + "時間前";
                }

                lastDiff = lastDiff / 3600 / 24;

                if ( lastDiff > 999 )
                {
                    lastDiff = 999;
                }

                return "" + lastDiff + "日前";
            }
        }



        public int getLpRecoverySec ( )
        {
            return GameData.inst.m_baseCommon.m_LpRecoverySec;
        }

        // LP回復
        public int getNowLp ( )
        {
            // LP grows by one per recovery interval since the last LP update. With 5 LP, a maximum
            // of 10, 300 seconds per point and 1000 seconds elapsed, 1000 / 300 = 3, so the result
            // is 8. The sum is clamped to the maximum and to 0, and finally raised back to the
            // stored LP if it fell below it.
            long timeDiff = BaseCommon.getNowUnixTime() - m_lp_lastDate;

            timeDiff /= getLpRecoverySec();

            int readyLp = m_lp + (int)timeDiff;

            if ( readyLp > m_max_lp )
            {
                readyLp = m_max_lp;
            }
            if ( readyLp < 0 )
            {
                readyLp = 0;
            }

            // サーバ時間に異常値が入っていた場合等を考慮
            if ( readyLp < m_lp )
            {
                readyLp = m_lp;
            }

            return readyLp;
        }

        // DEBUG TEST
        public int getOriginalLP_DebugTest()
        {
            return m_lp;
        }


        /// <summary>
        /// Overwrites the user id in place; the rest of the profile is unchanged.
        /// </summary>
        public void DebugUpdateUserID(long userid)
        {
            m_id = userid;
        }

    }

    public class UserCommonList : UserStatusBase<UserCommon, GameDataStruct.UserCommon>
    {
        public UserCommonList ( )
        {
            
        }

        /// <summary>
        /// After the base update, the first received record becomes the global current user, or
        /// null when none was received.
        /// </summary>
        public override void update(GameDataStruct.UserCommon[] list)
        {
            base.update(list);

            if ( m_list == null || m_list.Count <= 0 )
            {
                GameData.inst.m_userCommon = null;
            }
            else
            {
                GameData.inst.m_userCommon = m_list[0];
            }
        }

        /// <summary>
        /// Wraps a single record in a one-element array so it goes through the same update path.
        /// </summary>
        public void update ( GameDataStruct.UserCommon info )
        {
            GameDataStruct.UserCommon[] list = new GameDataStruct.UserCommon[1];
            list[0] = info;

            update(list);
        }
    }

}
