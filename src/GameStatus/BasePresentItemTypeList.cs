/*
 * Stores present item types and hands out wrapped copies carrying a got flag. getItemType builds a
 * new BasePresentItemTypeEx from the matching entry on each call, with the flag cleared. Setting
 * the flag on one result therefore affects no stored entry and no other result.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BasePresentItemTypeList : StatusBase<BasePresentItemType, GameDataStruct.BasePresentItemType>
	{
		public BasePresentItemTypeList() : base(null){}
		public BasePresentItemTypeEx getItemType(uint id)
		{
			foreach(BasePresentItemType info in m_list){
				if(info.m_id == id) return new BasePresentItemTypeEx(info);
			}
			return null;
		}
	}
	public class BasePresentItemTypeEx : BasePresentItemType
	{
		public bool m_isGetFlag;  // 取得済みのフラグ
		public BasePresentItemTypeEx(BasePresentItemType item) : base(item){
			m_isGetFlag = false;
		}
	}
	public class BasePresentItemType : ItemTypeInfo
	{
		public readonly uint m_id;
		public BasePresentItemType(GameDataStruct.BasePresentItemType info) : base((ItemType)info.item_type, info.item_id, info.item_num){
			m_id = info.id;
		}
		public BasePresentItemType(BasePresentItemType item) : base((ItemTypeInfo)item){
			m_id = item.m_id;
		}
	}
}
