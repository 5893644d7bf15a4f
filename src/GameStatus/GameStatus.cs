/*
 * Maps tutorial states to scenario numbers, wraps one reward entry in ItemTypeInfo, and provides
 * the Uitl text helpers. ItemTypeInfo reads its id as an item id or a card id depending on its
 * type, and looks up names and help through GameData.inst.m_baseItemList or CardInfo. Uitl turns
 * br tags into newlines and parses comma-separated text into number arrays.
 */
using UnityEngine;             
using System.Collections.Generic;

namespace GameStatus
{
    //! チュートリアルステートエクステンション
    public static class TutorialStateTypeExt
    {
        /// <summary>
        /// Scenario1 to Scenario4 map to 1 to 4; every other state maps to 0.
        /// </summary>
        public static int scenarioIndex(this TutorialStateType type)
        {
            switch (type)
            {
                case TutorialStateType.Scenario1: return 1;
                case TutorialStateType.Scenario2: return 2;
                case TutorialStateType.Scenario3: return 3;
                case TutorialStateType.Scenario4: return 4;
            }
            return 0;
        }
    }

    //! 報酬アイテム表示用
    public class ItemTypeInfo
    {
        public ItemType m_itemType { get; protected set; }
        public int m_itemNum { get; protected set; }
        public uint m_itemTypeID;

        /// <summary>
        /// Returns the stored id only for ItemType.Item; any other type gives 0. m_cardID does the
        /// same for ItemType.Card.
        /// </summary>
        public ItemIDType m_itemID
        {
            get
            {
                if (m_itemType == ItemType.Item)
                {
                    return (ItemIDType)m_itemTypeID;
                }
                return 0;
            }
        }


        public uint m_cardID
        {
            get
            {
                if (m_itemType == ItemType.Card)
                {
                    return m_itemTypeID;
                }
                return 0;
            }
        }

        public ItemTypeInfo(ItemType type, uint item, int num)
        {
            m_itemType = type;
            m_itemTypeID = item;
            m_itemNum = num;
        }

        /// <summary>
        /// Casts the raw number to ItemType unchecked; a value with no named member is kept, and
        /// getName then returns its fallback text.
        /// </summary>
        public ItemTypeInfo(uint type, uint item, int num)
        {
            m_itemType = (ItemType)type;
            m_itemTypeID = item;
            m_itemNum = num;
        }

        public ItemTypeInfo(ItemTypeInfo info)
        {
            m_itemType = info.m_itemType;
            m_itemTypeID = info.m_itemTypeID;
            m_itemNum = info.m_itemNum;
        }

        /// <summary>
        /// Returns null when the CardInfo built for m_cardID, with 1 as its second argument, has a
        /// null card; this includes non-card entries, whose m_cardID is 0.
        /// </summary>
        public CardInfo getCardIndo()
        {
            uint cardID = m_cardID;
            CardInfo cardInfo = new CardInfo(cardID, 1);
            if (cardInfo.card == null) return null;
            return cardInfo;

        }

        public BaseItemList.BaseItem getItemInfo()
        {
            return GameData.inst.m_baseItemList.getItem(m_itemID);
        }

        /// <summary>
        /// Builds the name, then appends the count only when it is above 1: for an item named A
        /// with count 3, NumSet_Type1 gives "Ax3" and NumSet_Type2 gives "A(3" plus the unit plus
        /// ")". Card entries use the unit 枚, and other types keep the fallback text.
        /// </summary>
        public string getName(ItemNameType type = ItemNameType.NumSet_Type2)
        {
            string rc = "不明なデータ";
            string unit = string.Empty;

            if (m_itemType == ItemType.Item)
            {
                rc = GameData.inst.m_baseItemList.getItemName(m_itemID);
                unit = GameData.inst.m_baseItemList.getItemUnitName(m_itemID);
            }
            if (m_itemType == ItemType.Card)
            {
                CardInfo cardInfo = this.getCardIndo();
                if (cardInfo != null)
                {
                    rc = cardInfo.getCardTitleText();
                }
                unit = "枚";
            }

            if (type == ItemNameType.NumSet_Type1 && m_itemNum > 1)
            {
                return string.Format("{0}x{1}", rc, m_itemNum);
            }
            if (type == ItemNameType.NumSet_Type2 && m_itemNum > 1)
            {
                return string.Format("{0}({1}{2})", rc, m_itemNum, unit);
            }

            return rc;
        }

        /// <summary>
        /// Returns an empty string for non-item entries and for item ids that the list cannot
        /// resolve.
        /// </summary>
        public string getShopHelp()
        {
            if (m_itemType == ItemType.Item)
            {
                BaseItemList.BaseItem item = GameData.inst.m_baseItemList.getItem(m_itemID);
                if (item != null)
                {
                    return item.m_comment;
                }
            }
            return string.Empty;
        }

        public override string ToString()
        {
            return getName(ItemNameType.NumSet_Type1);
        }

        /// <summary>
        /// Merges entries with equal type and id into the first occurrence, summing counts in
        /// place, so [A×2, B×1, A×3] becomes [A×5, B×1]; j stays put after RemoveAt because the
        /// next entry shifts into slot j.
        /// </summary>
        public static void SummarizeList<T>(ref List<T> list) where T : ItemTypeInfo
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                int j = i + 1;
                while (j < list.Count)
                {
                    if (list[i].m_itemType == list[j].m_itemType &&
                        list[i].m_itemTypeID == list[j].m_itemTypeID)
                    {
                        list[i].m_itemNum += list[j].m_itemNum;
                        list.RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

    }

    public class Uitl
    {
        //! メッセージャ処理
        public static string SetMessageString(string str)
        {
            if (str == null) return null;
            // Matches br tags in any letter case, with optional spaces and slash, such as <br>,
            // <BR /> and < br/ >.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("< *[bB][rR] */* *>");
            return reg.Replace(str, "\n");
        }

        public static string SetMessageString(ref string str)
        {
            str = SetMessageString(str);

            return str;

        }

        //! パーサー
        public static uint[] getStringArray_uint(string str)
        {
            List<uint> list = new List<uint>();
            str = str.TrimEnd(',');
            string[] sa = str.Split(',');
            foreach (string s in sa)
            {
                uint value;
                uint.TryParse(s, out value);
                list.Add(value);
            }
            return list.ToArray();
        }

        public static int[] getStringArray_int(string str)
        {
            List<int> list = new List<int>();
            str = str.TrimEnd(',');
            string[] sa = str.Split(',');
            foreach (string s in sa)
            {
                int value;
                int.TryParse(s, out value);
                list.Add(value);
            }
            return list.ToArray();
        }

        public static long[] getStringArray_long(string str)
        {
            List<long> list = new List<long>();
            str = str.TrimEnd(',');
            string[] sa = str.Split(',');
            foreach (string s in sa)
            {
                long value;
                long.TryParse(s, out value);
                list.Add(value);
            }
            return list.ToArray();
        }
    }
}
