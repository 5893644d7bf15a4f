/*
 * Holds event ranking rows and per-event score entries. The ranking list is filled only by
 * testinit, with generated rows. The score list holds server entries by event id and can add an
 * empty entry for an id it lacks.
 */
using System;

using UnityEngine;

using static GameDataStruct;

namespace GameStatus
{
    public class UserEventRankingList : StatusBase<UserEventRankingList.UserEventRanking, UserEventRankingList.set>
    {
        public UserEventRankingList ( )
            : base(null)
        {
        }


        //dummy
        public class set
        {
            public string name;
            public int no;
            public bool isUser;

            public set ( int n, string str, bool user = false )
            {
                no     = n;
                name   = str;
                isUser = user;
            }
        }

        /// <summary>
        /// Clears the list and adds 20 rows ranked 1 to 20. Scores start from 999999, and each is
        /// lower than the last by a random 1000 to 9999. All rows are tied to the friend returned
        /// by getUser(0).
        /// </summary>
        public void testinit(bool isUser)
        {
            clear();

            int num = 999999;
            int rankingNo = 1;

            for ( int i = 0; i < 20; i ++ )
            {
                num -= UnityEngine.Random.Range(1000, 10000);

                add(new UserEventRanking(rankingNo++, num, GameData.inst.m_friendCommonList.getUser(0)));
            }
        }


        public class UserEventRanking
        {
            public readonly long m_friendid;

            public readonly int m_score;

            public readonly int m_rankingNo;

            public FriendCommon m_friend;

            /// <summary>
            /// info must be non-null, since its m_id is copied into m_friendid.
            /// </summary>
            public UserEventRanking ( int rank, int score, FriendCommon info )
            {
                m_friend = info;
                m_score = score;
                m_rankingNo = rank;
                m_friendid = info.m_id;
            }
        }
    }



    public class UserEventScoreList : UserStatusBase<UserEventScoreList.UserEventScore, GameDataStruct.UserEventScore>
    {
        public UserEventScoreList ( )
        {

        }

        /// <summary>
        /// Returns the existing entry with this event id, or adds and returns a new one with only
        /// the id set and every other value 0.
        /// </summary>
        public UserEventScore addEvent_test ( uint event_id )
        {
            foreach ( UserEventScore info in m_list )
            {
                if ( info.m_id == event_id )
                {
                    return info;
                }
            }

            UserEventScoreList.UserEventScore info2 = new UserEventScore(new GameDataStruct.UserEventScore() { id = event_id });

            add(info2);

            return info2;
        }

        public class UserEventScore
        {
            public readonly uint m_id;
            public int m_group;
            public readonly int m_point;
            public readonly int m_groupPoint;

            public UserEventScore ( GameDataStruct.UserEventScore info )
            {
                m_id = info.id;
                m_group = info.group;
                m_point = info.point;
                m_groupPoint = info.group_point;
            }
        }
    }
}
