/*
 * Wraps one story row and derives its category, owner id, chapter and story number from decimal
 * digit groups of the story id. The category decides which master list supplies the display name.
 */
using static GameDataStruct;
using System;

namespace GameStatus
{
    public class BaseStory
    {
        public enum Type
        {
            Team = 1,
            Idol,
            Event
        }

        public uint m_id
        {
            get;
            private set;
        }

        public string m_file
        {
            get;
            private set;
        }

        public string m_chapterName
        {
            get;
            private set;
        }

        public string m_storyName
        {
            get;
            private set;
        }

        public Type m_type
        {
            get
            {
                // The digit at the 10^8 place is the type: for id 102003015, 102003015 / 100000000
                // = 1, which is Team.
                return (Type)(this.m_id / 100000000u % 10u);
            }
        }

        public uint m_typeid
        {
            get
            {
                // The three digits above the chapter: 102003015 / 100000 = 1020, and 1020 % 1000 =
                // 20.
                return this.m_id / 100000u % 1000u;
            }
        }

        public uint m_chapter
        {
            get
            {
                // 102003015 / 100 = 1020030, and % 1000 gives chapter 30; the last two digits, 15,
                // are the story number.
                return this.m_id / 100u % 1000u;
            }
        }

        public uint m_story
        {
            get
            {
                return this.m_id % 100u;
            }
        }

        /// <summary>
        /// Resolves the name through the team, idol or event list for m_typeid. Any other type
        /// digit gives an empty string, and a team id missing from the team list gives null.
        /// </summary>
        public string m_typeName
        {
            get
            {
                if (this.m_type == Type.Team)
                {
                    return GameData.inst.m_baseTeamList.getTeamName(this.m_typeid);
                }
                if (this.m_type == Type.Idol)
                {
                    return GameData.inst.m_baseIdolList.getIdol(this.m_typeid).m_fullName;
                }
                if (this.m_type == Type.Event)
                {
                    return GameData.inst.m_baseEventList.getEventName(this.m_typeid);
                }
                return string.Empty;
            }
        }

        public BaseStory(GameDataStruct.BaseStory info)
        {
            this.m_id = info.story_id;
            this.m_file = info.file_name;
            this.m_chapterName = info.chapter_name;
            this.m_storyName = info.story_name;
        }

        public BaseStory(BaseStory s, bool isRead)
        {
            this.m_id = s.m_id;
            this.m_file = s.m_file;
            this.m_chapterName = s.m_chapterName;
            this.m_storyName = s.m_storyName;
        }
    }
}
