/*
 * Tracks items the player has in use, each with a start and end time. GetEffectTypeInfo gathers
 * those currently active for one use type into a BoostInfo, which reports whether any boost is
 * running, the combined multiplier and the latest end time.
 */
using GameStatus;
using System.Collections.Generic;
using static GameDataStruct;

namespace GameStatus
{
	/// <summary> ユーザの使用中アイテムリスト </summary>
	public class UserUsingItemList : StatusBase<UserUsingItemList.UserUsingItem,GameDataStruct.UserUsingItem>
	{ public class UserUsingItem
	{
		private readonly ItemIDType m_itemId;
		public readonly long m_startTime;
		public readonly long m_endTime;
		
		public UserUsingItem(GameDataStruct.UserUsingItem info)
		{
			m_itemId = (ItemIDType)info.item_id;
			m_startTime = info.start_time;
			m_endTime = info.end_time;
		}
		
		/// <summary>
		/// Looked up in the base item list on every access.
		/// </summary>
		public BaseItemList.BaseItem m_item { get { return GameData.inst.m_baseItemList.getItem(m_itemId); }}
		
		/// <summary>
		/// アイテム使用範囲内であるか判定します
		/// </summary>
		public bool IsRangeEffect()
		{
			var unixtime = TimeUtil.GetServerUnixTime();
			// Both ends are inclusive, compared against server Unix time.
			return (m_startTime <= unixtime && unixtime <= m_endTime);
		}
	}
	
	public class BoostInfo
	{
		public UserUsingItem[] list;
		public BoostInfo()
		{
		}
		/// <summary> ブースト中か判定 </summary>
		public bool isBoost {
			get {
				foreach(var item in this.list){
					if(!item.IsRangeEffect())
						continue;
					return true;
				}
				return false;
			}
		}
		/// <summary> 倍率の取得 </summary>
		public float potential {
			get {
				// Starts at 1 and adds each active item's first option value as a percentage, so
				// values 20 and 30 give 1.5.
				float ret = 1f;
				foreach(var item in this.list){
					if(!item.IsRangeEffect())
						continue;
					ret += item.m_item.useOptValue[0] / 100f;
				}
				return ret;
			}
		}
		/// <summary> 終了時刻の取得 </summary>
		public long end_time { 
			get {
				// Takes the latest end time over all items, active or not, and returns 0 when the
				// list is empty.
				long ret = 0;
				foreach (var item in this.list) {
					if (ret < item.m_endTime) ret = item.m_endTime;
				}
				return ret;
			}
		}
	}
	
		public UserUsingItemList() : base() 
		{
		}
		/// <summary> ユーザアイテムのブースト情報取得 </summary>
		public BoostInfo GetEffectTypeInfo(ItemUseType useType)
		{
			BoostInfo ret = new BoostInfo();
			List<UserUsingItem> list = new List<UserUsingItem>();
			foreach(var item in m_list){
				if(!item.IsRangeEffect())
					continue;
				
				if(item.m_item.m_useType != useType)
					continue;
				
				list.Add(item);
			}
			ret.list = list.ToArray();
			
			return ret;
		}
	}
}
