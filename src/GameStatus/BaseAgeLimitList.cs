using System;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseAgeLimitList : StatusBase<BaseAgeLimitList.BaseAgeLimit, GameDataStruct.BaseAgeLimit>
	{
		public class BaseAgeLimit
		{
			// 基礎データ
			public readonly GameDataStruct.BaseAgeLimit	m_info;
			//--------------------
			public BaseAgeLimit(GameDataStruct.BaseAgeLimit info)
			{
				m_info = info;
			}
		}
		//--------------------
		public BaseAgeLimitList() : base()
		{
		}
		//--------------------
		/// <summary>
		/// 年齢から課金上限を得る
		/// </summary>
		/// <param name="age"> 年齢 </param>
		/// <returns> 上限金額(円)  年齢が負の場合0、不正な場合-1 </returns>
		public int getLimit(int age)
		{
			// A negative age returns 0, while an age matched by no row returns -1, so callers can
			// tell the two apart.
			if (age < 0){ return 0; }
			// Rows are checked in order and the first range containing the age wins, so
			// overlapping ranges resolve to the earlier row.
			foreach(BaseAgeLimit l in m_list){
				if (age >= l.m_info.age_min && age <= l.m_info.age_max){
					return l.m_info.purchase_limit;
				}
			}
			return -1;
		}
		/// <summary>
		/// 生年月日から課金上限を得る
		/// </summary>
		/// <param name="birthday"> 生年月日 </param>
		/// <returns> 上限金額(円) 生年月日が不正なら 0 </returns>
		public int getLimitFormBirthdayYYYYMMDD(int birthday)
		{
			// 0 is treated as "no birthday set" and gives a limit of 0.
			if (birthday == 0){ return 0; }
			int age = TimeUtil.GetAgeYYYYMMDD(birthday);
			return getLimit(age);
		}
		/// <summary>
		/// 生年月日から次の課金上限が更新されるunicode秒を得る
		/// </summary>
		/// <param name="birthday"> 生年月日 </param>
		/// <returns> 対象外の場合0 </returns>
		public long getLimitUpdateDateYYYYMMDD(int birthday)
		{
			int	age = TimeUtil.GetAgeYYYYMMDD(birthday);
			int	nowlimit = getLimit(age);
			DateTime birth = TimeUtil.getDateTimeFromYYYYMMDD(birthday);
			// 次回更新年齢を算出
			for(int i=age+1;i<150;i++){
				if (nowlimit != getLimit(i)) {
					return TimeUtil.GetUnixTime(birth.Year+i, birth.Month, birth.Day, 0, 0, 0);
				}
			}
			return 0;
		}
	}
}
