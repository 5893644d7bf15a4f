/*
 * A profile of another player that records the server time when it was built, which
 * FriendCommonList uses to judge staleness.
 */
using static GameDataStruct;

namespace GameStatus
{
    public class FriendCommon : UserCommon
    {
        public readonly long lastUpdate;

        /// <summary>
        /// Reads the friend list on each access, so it reflects the current state rather than a
        /// stored copy.
        /// </summary>
        public FriendState m_state
        {
            get
            {
                return GameData.inst.m_userFriendList.GetState(this.m_id);
            }
        }

        public FriendCommon(GameDataStruct.UserCommon info) : base(info)
        {
            this.lastUpdate = TimeUtil.GetServerUnixTime();
        }

        public bool isFriend()
        {
            return GameData.inst.m_userFriendList.GetState(this.m_id) == FriendState.Friend;
        }
    }
}
