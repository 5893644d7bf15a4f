/*
 * Holds master cartoon rows, each copying its id, title and idol id from a data-struct row, and
 * lets callers draw one entry at random.
 */
using static GameDataStruct;
using System;
using UnityEngine;

namespace GameStatus
{
    public class BaseCartoonList : StatusBase<BaseCartoonList.BaseCartoon, GameDataStruct.BaseCartoon>
    {
        public class BaseCartoon
        {
            public readonly uint m_id;
            public readonly string m_title;
            public readonly uint m_idolID;

            public BaseCartoon(GameDataStruct.BaseCartoon info)
            {
                this.m_id = info.id;
                this.m_title = info.title;
                this.m_idolID = info.idol_id;
            }
        }

        public BaseCartoonList() : base(null)
        {
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so every index from 0 to Count-1
        /// can be drawn; the list must be non-empty.
        /// </summary>
        public BaseCartoonList.BaseCartoon GetRandom()
        {
            return this.m_list[UnityEngine.Random.Range(0, this.m_list.Count)];
        }
    }
}
