/*
 * Caches other players' profiles, replaces them by user id on update, and uses each entry's
 * construction time to decide whether it should be fetched again.
 */
using static GameDataStruct;
using System.Collections.Generic;

namespace GameStatus
{
    public class FriendCommonList : UserStatusBase<FriendCommon, GameDataStruct.UserCommon>
    {
        /// <summary>
        /// Enumeration skips entries whose m_id is 0.
        /// </summary>
        protected override FriendCommon[] getEnumeratorList
        {
            get
            {
                List<FriendCommon> list = new List<FriendCommon>();
                foreach (FriendCommon current in this.m_list)
                {
                    if (current.m_id != 0L)
                    {
                        list.Add(current);
                    }
                }
                return list.ToArray();
            }
        }

        public FriendCommonList()
        {
        }

        /// <summary>
        /// A userid of 0 or the player's own id returns a newly built FriendCommon from the
        /// player's own original data, not a cached entry. An unknown id returns null.
        /// </summary>
        public FriendCommon getUser(long userid)
        {
            if (userid == 0L || GameData.inst.m_userCommon.m_id == userid)
            {
                return new FriendCommon(GameData.inst.m_userCommon.m_orginfo);
            }
            foreach (FriendCommon current in this.m_list)
            {
                if (current.m_id == userid)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when the entry is missing or older than elapsedTime seconds. The player's
        /// own id never needs an update.
        /// </summary>
        public bool isUpdate(long userid, long elapsedTime = 3600L)
        {
            if (userid == GameData.inst.m_userCommon.m_id)
            {
                return false;
            }
            FriendCommon friendCommon = null;
            foreach (FriendCommon current in this.m_list)
            {
                if (current.m_id == userid)
                {
                    friendCommon = current;
                    break;
                }
                // Entries matched by m_notUserID use at most 180 seconds, so they are rechecked
                // sooner.
                if (current.m_notUserID == userid)
                {
                    if (elapsedTime > 180L)
                    {
                        elapsedTime = 180L;
                    }
                    friendCommon = current;
                    break;
                }
            }
            if (friendCommon == null)
            {
                return true;
            }
            long serverUnixTime = TimeUtil.GetServerUnixTime();
            // A timestamp later than the server clock is treated as stale.
            if (friendCommon.lastUpdate > serverUnixTime)
            {
                return true;
            }
            // Example: lastUpdate 1000 at server time 4700 with 3600 seconds gives 1000 < 1100, so
            // the entry updates.
            return friendCommon.lastUpdate < serverUnixTime - elapsedTime;
        }

        public void add(FriendCommon info)
        {
            if (info == null)
            {
                return;
            }
            this.m_list.Add(info);
        }

        public override void update(GameDataStruct.UserCommon[] list)
        {
            if (list == null)
            {
                return;
            }
            GameDataStruct.UserCommon[] array = list;
            for (int i = 0; i < array.Length; i++)
            {
                GameDataStruct.UserCommon userCommon = array[i];
                if (userCommon != null)
                {
                    // A failure while building one entry is caught and ignored, so the rest of the
                    // array is still processed.
                    try
                    {
                        // Iterating backwards lets RemoveAt drop every entry with this user id
                        // without skipping the next one. The new FriendCommon then records a fresh
                        // lastUpdate.
                        for (int j = this.m_list.Count - 1; j >= 0; j--)
                        {
                            if (this.m_list[j].m_id == userCommon.user_id)
                            {
                                this.m_list.RemoveAt(j);
                            }
                        }
                        FriendCommon friendCommon = new FriendCommon(userCommon);
                        this.add(friendCommon);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
