/*
 * Wraps login event rows as they are and finds one by id.
 */
namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseLoginEventInfo情報
	/// </summary>
	///=============================================================
	public class BaseLoginEventInfoList : StatusBase<BaseLoginEventInfoList.BaseLoginEventInfo, GameDataStruct.BaseLoginEventInfo>
	{
		public BaseLoginEventInfoList() : base(null) {}

		/// <summary>
		/// Linear scan that returns the first row with the id, or null.
		/// </summary>
		public BaseLoginEventInfo get(uint id)
		{
			foreach(var data in this.m_list)
			{
				if(data.m_info.id == id)
				{
					return data;
				}
			}
			return null;
		}
		///=============================================================
		/// <summary>
		/// ログイン演出情報
		/// </summary>
		///=============================================================
		public class BaseLoginEventInfo
		{
			public GameDataStruct.BaseLoginEventInfo m_info;
			public BaseLoginEventInfo(GameDataStruct.BaseLoginEventInfo info)
			{
				this.m_info = info;
			}
		}
	}
}
