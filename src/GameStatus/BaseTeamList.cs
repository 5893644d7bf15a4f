/*
 * Keeps team master rows, each holding an id and a team name, and offers the list of ids and name
 * lookup by id.
 */
using static GameDataStruct;

namespace GameStatus
{
    public class BaseTeamList : StatusBase<BaseTeamList.BaseTeam, GameDataStruct.BaseTeam>
    {
        public class BaseTeam
        {
            public readonly uint m_id;
            public readonly string m_name;

            public BaseTeam(GameDataStruct.BaseTeam info)
            {
                this.m_id = info.id;
                this.m_name = info.team_name;
            }
        }

        public BaseTeamList() : base(null)
        {
        }

        /// <summary>
        /// A linear search returns the first team with the id, or null.
        /// </summary>
        private BaseTeamList.BaseTeam getTeam(uint id)
        {
            foreach (BaseTeamList.BaseTeam current in this.m_list)
            {
                if (current.m_id == id)
                {
                    return current;
                }
            }
            return null;
        }

        public uint[] getIdList()
        {
            // Ids come out in list order, one per entry, with duplicates included.
            uint[] array = new uint[this.m_list.Count];
            for (int i = 0; i < this.m_list.Count; i++)
            {
                array[i] = this.m_list[i].m_id;
            }
            return array;
        }

        /// <summary>
        /// Returns null, not an empty string, for an unknown id; BaseStory.m_typeName passes that
        /// null on.
        /// </summary>
        public string getTeamName(uint id)
        {
            BaseTeamList.BaseTeam team = this.getTeam(id);
            if (team == null)
            {
                return null;
            }
            return team.m_name;
        }
    }
}
