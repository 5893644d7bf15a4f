/*
 * Wraps each card attribute record as an id, cast to the Type enum, plus a display name. Names are
 * resolved by a linear scan of the loaded list, and an id with no record yields a fixed
 * placeholder string instead of null.
 */
using System;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseCardAttrList : StatusBase<BaseCardAttrList.BaseCardAttr, GameDataStruct.BaseCardAttr>
	{
		public class BaseCardAttr
		{
			public enum Type : int
			{
				Attr1 = 1,
				Attr2 = 2,
				Attr3 = 3,
				Life  = 4,
			}
			// 基礎データ
			public readonly Type		m_id;
			public readonly string		m_name;
			//--------------------
			public BaseCardAttr(GameDataStruct.BaseCardAttr info){
				m_id = (Type)info.id;
				m_name = info.attr_name;
			}
		}
		//--------------------
		public BaseCardAttrList() : base()
		{
		}
		//--------------------
		private BaseCardAttr getAttr(BaseCardAttr.Type id)
		{
			// The first record with a matching id wins if ids repeat.
			foreach (BaseCardAttr cs in m_list){
				if (cs.m_id == id){
					return cs;
				}
			}
			return null;
		}
		//--------------------
		public string getAttrName(BaseCardAttr.Type id)
		{
			BaseCardAttr attr = getAttr(id);
			if (attr == null){
				return "不明な属性参照";
			}
			return attr.m_name;
		}
	}
}
