/*
 * Keeps per-idol server data for the player, the fan count and rank id, and turns them into rank
 * names through the base idol rank list.
 */
using UnityEngine;

using static GameDataStruct;

namespace GameStatus
{
    public class UserIdolList : StatusBase<UserIdolList.UserIdol, GameDataStruct.UserIdol>
    {
        public UserIdolList ( )
            : base(null)
        {
        }

        UserIdolList.UserIdol getID ( uint id )
        {
            foreach ( UserIdolList.UserIdol info in m_list )
            {
			    if( info.m_id == id ) { return info; }
            }

            return null;
        }

        /// <summary>
        /// The rank name here is looked up by the idol's fan count, which is 0 for an unknown idol.
        /// UserIdol.m_idolRankName looks it up by the stored rank id instead.
        /// </summary>
        public string getIdolRankName ( uint idolID )
        {       
            return GameData.inst.m_baseIdolRankList.getRankName(getFanNums(idolID));
        }

        /// <summary>
        /// Returns 0 when the idol has no entry.
        /// </summary>
        public long getFanNums ( uint idolID )
        {
            UserIdolList.UserIdol s = getID(idolID);

            if ( s == null )
            {
                return 0;
            }

            return s.m_fanNums;
        }


        public class UserIdol
        {
            public readonly uint m_id;
            public readonly uint m_idolRankID;
            public readonly long m_fanNums;

            public UserIdol ( GameDataStruct.UserIdol info )
            {
                m_id = info.idol_id;
                m_idolRankID = info.idol_rank_id;
                m_fanNums = info.fan_nums;
            }

            public string m_idolRankName
            {
                get
                {
                    return GameData.inst.m_baseIdolRankList.getRankName(m_idolRankID);
                }
            }
        }
    }
}
