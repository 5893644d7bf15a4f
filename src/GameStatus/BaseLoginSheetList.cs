/*
 * Login sheet rows, gathered by sheet id on request.
 */
using System.Collections.Generic;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseLoginSheet情報
	/// </summary>
	///=============================================================
	public class BaseLoginSheetList : StatusBase<BaseLoginSheetList.BaseLoginSheet, GameDataStruct.BaseLoginSheet>
	{
		public BaseLoginSheetList() : base(null) {}

		public override void update(GameDataStruct.BaseLoginSheet[] list)
		{
			// Only forwards to the base update; no extra step is added.
			base.update(list);
		}

		/// <summary>
		/// Returns the raw rows for the sheet id; an unknown id gives an empty array.
		/// </summary>
		public GameDataStruct.BaseLoginSheet[] getList(uint sheet_id)
		{
			List<GameDataStruct.BaseLoginSheet> infolist = new List<GameDataStruct.BaseLoginSheet>();
			foreach(var sheet in this.m_list)
			{
				if(sheet.m_info.sheet_id == sheet_id)
				{
					infolist.Add(sheet.m_info);
				}
			}
			// Sort uses the element type's default comparison, which sets the order of the
			// returned rows.
			infolist.Sort();
			return infolist.ToArray();
		}
		///=============================================================
		/// <summary>
		/// ログインシート情報
		/// </summary>
		///=============================================================
		public class BaseLoginSheet
		{
			public readonly GameDataStruct.BaseLoginSheet m_info;
			public BaseLoginSheet(GameDataStruct.BaseLoginSheet info)
			{
				this.m_info= info;
			}
		}
	}
}
