/*
 * Tracks the player's friend relations by user id and state, and resolves them to profiles in the
 * global friend profile list. It also counts entries that are new since the last check. The new
 * count compares the current ids of a state with a snapshot saved by UpdateLocalFlag, so calling
 * UpdateLocalFlag for a state resets that state's count to 0.
 */
using System.Collections.Generic;

using System;

using UnityEngine;

using static GameDataStruct;

namespace GameStatus
{
    public class UserFriendList : StatusBase<UserFriendList.UserFriend, GameDataStruct.UserFriend>
    {
        public UserFriendList ( )
            : base(null)
        {
        }

        /// <summary>
        /// Linear search; a user who is not in the list is reported as Unrelated.
        /// </summary>
        public FriendState GetState ( long UserID )
        {
            foreach ( UserFriendList.UserFriend uf in m_list )
            {
			    if( uf.m_id == UserID ) { return uf.m_state; }
            }
            return FriendState.Unrelated;
        }

        /// <summary>
        /// Builds a new list of profiles for relations in the given state. Relations whose user has
        /// no profile are left out.
        /// </summary>
        public FriendCommonList getListOfState ( FriendState friendState )
        {
            FriendCommonList list = new FriendCommonList();

            for ( int i = 0; i < Length; i++ )
            {
                if ( m_list[i].m_state != friendState )
                {
                    continue;
                }

                FriendCommon fc = GameData.inst.m_friendCommonList.getUser(m_list[i].m_id);

                if ( fc == null )
                {
                    continue;
                }

                list.add(fc);
            }

            return list;
        }

        public FriendCommon GetUserFriendByUserID ( long UserID )
        {
            return GameData.inst.m_friendCommonList.getUser(UserID);
        }

        /// <summary>
        /// Saves the ids of the current profiles in this state under that state's key and then
        /// persists the save. The key is deleted when there are no ids. States other than Applying,
        /// Pending and Friend are ignored.
        /// </summary>
        public void UpdateLocalFlag ( FriendState friendState )
        {
            LocalSaveDataType dt;

            if ( friendState == FriendState.Applying )
            {
                dt = LocalSaveDataType.Flag_Friend_Applying;
            }
            else if ( friendState == FriendState.Pending )
            {
                dt = LocalSaveDataType.Flag_Friend_Pending;
            }
            else if ( friendState == FriendState.Friend )
            {
                dt = LocalSaveDataType.Flag_Friend_Friend;
            }
            else
            {
                return;
            }


            FriendCommonList fcList = getListOfState(friendState);

            if ( fcList == null )
            {
                LocalSave.Delete(dt);
                LocalSave.Save();
                return;
            }


            // Null profiles and id 0 are left out of the snapshot, matching the filter used when
            // counting new entries.
            List<long> list = new List<long>();

            foreach ( FriendCommon fc in fcList )
            {
                if ( fc == null || fc.m_id == 0 )
                {
                    continue;
                }

                list.Add(fc.m_id);
            }

            long[] array = list.ToArray();

            if ( list.Count <= 0 )
            {
                LocalSave.Delete(dt);
            }
            else
            {
                LocalSave.SetObject(dt, array);
            }

            LocalSave.Save();
        }

        /// <summary>
        /// Counts the profiles in this state whose id is not in the saved snapshot; with no
        /// snapshot, every profile counts as new. Unsupported states give 0. Each id is checked
        /// against the whole saved array.
        /// </summary>
        public int GetFriendNewCount ( FriendState friendState )
        {
            LocalSaveDataType dt;

            if ( friendState == FriendState.Applying )
            {
                dt = LocalSaveDataType.Flag_Friend_Applying;
            }
            else if ( friendState == FriendState.Pending )
            {
                dt = LocalSaveDataType.Flag_Friend_Pending;
            }
            else if ( friendState == FriendState.Friend )
            {
                dt = LocalSaveDataType.Flag_Friend_Friend;
            }
            else
            {
                return 0;
            }

            long[] preArray = LocalSave.GetObject<long[]>(dt);

            FriendCommonList fcList = getListOfState(friendState);

            if ( fcList == null )
            {
                return 0;
            }

            int num = 0;

            foreach ( FriendCommon fc in fcList )
            {
                if ( fc == null || fc.m_id == 0 )
                {
                    continue;
                }

                bool isNew = true;

                if ( preArray != null )
                {
                    foreach ( long preid in preArray )
                    {
                        if ( preid == fc.m_id )
                        {
                            isNew = false;
                            break;
                        }
                    }
                }

                if ( isNew )
                {
                    num ++;
                }
            }

            return num;
        }

        public class UserFriend
        {
            public readonly long m_id;
            public FriendState m_state;

            /// <summary>
            /// The server's status value is cast directly to FriendState.
            /// </summary>
            public UserFriend ( GameDataStruct.UserFriend info )
            {
                m_id = info.user_id_you;
                m_state = (FriendState)info.status;
            }
        }
    }
}
