/*
 * Holds per-card-id ownership counts from the server and answers how many of a given card the
 * player has obtained, using a linear search over the received entries.
 */
using UnityEngine;

using static GameDataStruct;

namespace GameStatus
{
    public class UserCardCountList : UserStatusBase<UserCardCountList.UserCardCount, GameDataStruct.UserCardCount>
    {
        // 所持数検索
        public int GetCount(UserCard card )
        {
            // Returns the count of the first entry whose card_id equals the card's id, or 0 when
            // the list is null or nothing matches.
            if ( m_list == null )
            {
                return 0;
            }


            foreach ( UserCardCount info in m_list )
            {
            	if( info.m_info.card_id == card.m_cardId  )
                {
                    return info.m_info.card_count;
                }
            }
            return 0;
        }

        public class UserCardCount
        {
            public UserCardCount (GameDataStruct.UserCardCount info )
            {
                m_info = info;
            }


            public GameDataStruct.UserCardCount m_info;
        }
    }
}
