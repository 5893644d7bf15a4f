/*
 * Holds release-condition entries and answers, per story id, whether that story is unlocked. It
 * also lists base stories that are unlocked but have no user story record yet.
 */
using static GameDataStruct;
using System.Collections.Generic;

namespace GameStatus
{
    public class BaseStoryReleaseList : StatusBase<BaseStoryAndMusicRelease, GameDataStruct.BaseStoryAndMusicRelease>
    {
        public BaseStoryReleaseList() : base(null)
        {
        }

        /// <summary>
        /// Uses the first entry whose m_id matches and evaluates it as a story, with isMusic false.
        /// An id with no entry counts as locked.
        /// </summary>
        public bool isRelease(uint id)
        {
            foreach (BaseStoryAndMusicRelease current in this.m_list)
            {
                if (current.m_id == id)
                {
                    return current.isRelease(false);
                }
            }
            return false;
        }

        public uint[] getReleaseStory()
        {
            List<uint> list = new List<uint>();
            for (int i = 0; i < GameData.inst.m_baseStoryList.Length; i++)
            {
                uint m_id = GameData.inst.m_baseStoryList[i].m_id;
                // The null check runs first, so release conditions are evaluated only for stories
                // the user has no record of.
                if (GameData.inst.m_userStoryList.getUserStory(m_id) == null && this.isRelease(m_id))
                {
                    list.Add(m_id);
                }
            }
            return list.ToArray();
        }

        public void DebugCheck()
        {
        }
    }
}
