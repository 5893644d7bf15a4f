/*
 * Holds text rows whose strings pass through Uitl.SetMessageString when loaded. It returns the
 * first string that matches a numeric or TextID key.
 */
using static GameDataStruct;

namespace GameStatus
{
    public class BaseTextList : StatusBase<BaseTextList.BaseText, GameDataStruct.BaseText>
    {
        public class BaseText
        {
            public readonly uint m_id;
            public readonly string m_str;

            public BaseText(GameDataStruct.BaseText info)
            {
                this.m_id = info.id;
                this.m_str = Uitl.SetMessageString(info.comment_text);
            }
        }

        public BaseTextList() : base(null)
        {
        }

        public string getText(int id)
        {
            foreach (BaseTextList.BaseText current in this.m_list)
            {
                // The uint id widened to long is compared with the int key, so a negative key
                // matches nothing and yields null.
                if ((long)((ulong)current.m_id) == id)
                {
                    return current.m_str;
                }
            }
            return null;
        }

        public string getText(TextID id)
        {
            return this.getText((int)id);
        }
    }
}
