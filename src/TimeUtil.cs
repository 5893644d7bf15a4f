/*
 * Converts between Unix seconds, DateTime values and packed yyyymmdd / hhmmss integers, and
 * formats dates as Japanese text. Conversions to DateTime go through UnixTimeToDateTime, which
 * adds a fixed nine hours to UTC. DateTimeToUnixTime subtracts the epoch without regard to
 * DateTimeKind. GetAge falls back to the server clock from GameStatus, and GetStringTime turns
 * DateType flags into per-field visibility before building the string.
 */
using System;

using UnityEngine;

public class TimeUtil
{
	/// <summary>
	/// Unix時間をDateTimeへ変換する基準になるDateTime
	/// </summary>
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	/// <summary>
	/// サーバーのUnix時間を取得
	/// </summary>
	public static long GetServerUnixTime()
	{
		return GameStatus.BaseCommon.getNowUnixTime();
	}
	/// <summary>
	/// UTCをローカルへ変換する
	/// </summary>
	/// <param name="datetime">変換するDateTime</param>
	/// <returns>ローカルの時刻に変換されたDateTime</returns>
	private static DateTime UtcToLocal(DateTime datetime){
		// A fixed nine-hour shift regardless of the device time zone; AddHours keeps the Kind as
		// Utc.
		return datetime.AddHours(9); // 日本人用
	}
	/// <summary>
	/// Unix時間をDateTimeへ変換する(ローカル日時)
	/// </summary>
	/// <param name="unixTime">変換したいUnix時間</param>
	/// <returns>ローカルへ変換されたDateTime</returns>
	public static DateTime UnixTimeToDateTime(long unixTime){
		DateTime utc = UnixEpoch.AddSeconds(unixTime);
		return UtcToLocal(utc);
	}

	public static long DateTimeToUnixTime(DateTime datetime){
		// DateTime subtraction ignores Kind, so the fields are read as if UTC; the cast drops
		// fractional seconds toward zero.
		return (long)(datetime - UnixEpoch).TotalSeconds;
	}

	public static long GetUnixTime(int year,int month = 1,int day = 1,int hour = 0,int minute = 0,int second = 0){
		return DateTimeToUnixTime(new DateTime(year,month,day,hour,minute,second));
	}

	public static long getLocalUnixTimeUtc(){
		DateTime now = DateTime.UtcNow;
		return TimeUtil.DateTimeToUnixTime(now);
	}

	/// <summary>
	/// Unix時間からDebugString生成
	/// </summary>
	/// <returns>DebugString</returns>
	/// <param name="unixTime">Unix時間</param>
	public static string UnixTimeToDebugString(long unixTime){
		DateTime dt = UnixTimeToDateTime(unixTime);
		return dt.ToString();
	}
	/// <summary>
	/// Unix時間から日付取得
	/// </summary>
	/// <returns>Unix時間から日付のみ抽出</returns>
	/// <param name="unixTime">Unix時間</param>
	public static int UnixTimeToIntDate(long unixTime){
		DateTime dt = UnixTimeToDateTime(unixTime);
		// Packs the shifted date as year*10000 + month*100 + day, so month 3 and day 5 end in
		// 0305.
		return dt.Year*10000 + dt.Month*100 + dt.Day;
	}
	/// <summary>
	/// Unix時間から時間取得
	/// </summary>
	/// <returns>Unix時間から時間のみ(hhmmss形式)抽出</returns>
	/// <param name="unixTime">Unix時間</param>
	public static int UnixTimeToIntTime(long unixTime){
		DateTime dt = UnixTimeToDateTime(unixTime);
		return dt.Hour*10000 + dt.Minute*100 + dt.Second;
	}

	public static long UnixTimeAddTime(long unixTime,int hour,int min,int sec){
		// The product is computed in int before widening to long, so huge hour counts overflow;
		// both branches amount to unixTime + add.
		long add = hour*3600 + min*60 + sec;
		if( add >= 0){
			return unixTime + add;
		}else{
			return unixTime - (-add);
		}
	}

	/// <summary>
	/// 年齢取得
	/// </summary>
	/// <returns>年齢取得</returns>
	/// <param name="unixTime_Birthday">Unix 生年月日</param>
	/// <param name="unixTime_Now">Unix 今日（未指定の場合はサーバー時間）</param>
	public static int GetAge(long unixTime_Birthday,long unixTime_Now = 0){

		// 今日の指定がない場合だけサーバー時間を使用
		if(unixTime_Now == 0){
			// A zero argument means now, so an instant exactly at the epoch is also replaced by
			// server time.
			unixTime_Now = TimeUtil.GetServerUnixTime();
		}

		// yyyymmdd(Int) に取得
		int intNow = TimeUtil.UnixTimeToIntDate(unixTime_Now);
		int intBirthday = TimeUtil.UnixTimeToIntDate(unixTime_Birthday);

		// 生まれる前は除外
		if(intNow - intBirthday < 0){ return -1; }
		// Subtracting packed dates counts completed years: one day short of the first anniversary
		// gives 10000 - 1 = 9999, which divides to 0.
		int retu = (intNow - intBirthday) / 10000; // 末尾４桁切り捨て

		return retu;
	}

	public static int GetAgeYYYYMMDD(int yyyymmdd)
	{
		return GetAge(getUnixTimeFromYYYYMMDD(yyyymmdd));
	}

	private static long getUnixTimeFromYYYYMMDD(int yyyymmdd)
	{
		// The date becomes UTC midnight, and the later nine-hour shift keeps it on the same day,
		// so the packed date survives the round trip.
		return GetUnixTime(yyyymmdd/10000%10000,yyyymmdd/100%100,yyyymmdd%100);
	}
	public static DateTime getDateTimeFromYYYYMMDD(int yyyymmdd)
	{
		return UnixTimeToDateTime(getUnixTimeFromYYYYMMDD(yyyymmdd));
	}


	/// <summary>
	/// 日付文字列取得
	/// </summary>
	/// <returns>日本語での日付フォーマット（時分帯）</returns>
	/// <param name="date">Date.</param>
	/// <param name="type">表示する項目</param>
	public static string GetStringTime(DateTime date, DateType type = DateType.SetFull )
	{
		// Index 0 to 5 means year, month, day, hour, minute, second across these parallel arrays.
		bool[] bFlags = new bool[]{
			(type & DateType.Year) != 0,
			(type & DateType.Month) != 0,
			(type & DateType.Day) != 0,
			(type & DateType.Hour) != 0,
			(type & DateType.Minute) != 0,
			(type & DateType.Second) != 0,
		};
		int[] iTimes = new int[]{
			date.Year,
			date.Month,
			date.Day,
			date.Hour,
			date.Minute,
			date.Second,
		};
		string[] fmtList = new string[]{
			",4",  // 年
			",2",  // 月
			",2",  // 日
			",2",  // 時
			",2",  // 分
			",2",  // 秒
		};
		string[] addList = new string[]{
			"年",  // 年
			"月",  // 月
			"日",  // 日
			"時",  // 時
			"分",  // 分
			"秒",  // 秒
		};

		// ',2' is a right-aligned width of two padded with spaces, so a year ending in 05 prints
		// as ' 5'.
		if((type & DateType.Year2) != 0 ){
			type |= DateType.Year;
			bFlags[0] = true;
			iTimes[0] %= 100;
			fmtList[0] = ",2";
		}
		// Widens the shown range from the first requested field to the last requested field or the
		// last nonzero value after it, filling every field between. For example, Hour alone at
		// 14:30:00 shows hour and minute; with no field flagged, min stays 6 and nothing changes.
		if((type & DateType.Auto)!=0){
			int min = 6;
			int max = -1;
			// min取得
			for(int i = 0; i < 6; i++){
				if(bFlags[i]){
					min = Math.Min(i,min);
					max = i;
				}
			}
			// max取得
			for(int i = min; i < 6; i++){
				if( iTimes[i] != 0){
					max = Math.Max(i,max);
				}
			}
			// min-maxを描画する
			for(int i = min; i <= max; i++){
				bFlags[i] = true;
			}
		}
		// １０ごとは 2000 => "10/00","2311"=>"23:11"となるよう0をつける
		if(bFlags[0]){ fmtList[1] = ":D2"; }
		if(bFlags[0] || bFlags[1]){ fmtList[2] = ":D2"; }
		if(bFlags[3]){ fmtList[4] = ":D2"; }
		if(bFlags[3] || bFlags[4]){ fmtList[5] = ":D2"; }

		string[] strAdds = new string[]{
			string.Empty,  // 年
			string.Empty,  // 月
			string.Empty,  // 日
			string.Empty,  // 時
			string.Empty,  // 分
			string.Empty,  // 秒
		};
		// 文字列生成
		for(int i = 0; i < 6; i++){
			if(bFlags[i]){
				strAdds[i] = string.Format("{0" + fmtList[i] + "}{1}",iTimes[i],addList[i]);
			}
		}
		
		// 文字列合成
		bool ymd = bFlags[0] | bFlags[1] | bFlags[2];
		bool hms = bFlags[3] | bFlags[4] | bFlags[5];
		// The date and time groups are joined by one space.
		if(ymd && hms){
			return string.Format("{0}{1}{2} {3}{4}{5}",strAdds[0],strAdds[1],strAdds[2],strAdds[3],strAdds[4],strAdds[5]);
		}else if(ymd){
			return string.Format("{0}{1}{2}",strAdds[0],strAdds[1],strAdds[2]);
		}else if(hms){
			return string.Format("{0}{1}{2}",strAdds[3],strAdds[4],strAdds[5]);
		}else{
			return string.Empty;
		}
	}
	public static string GetStringTime(long unixtime, DateType type = DateType.SetFull )
	{
		return GetStringTime(TimeUtil.UnixTimeToDateTime( unixtime ),type);
	}
	public static string GetStringTimeYYYYMMDD(int yyyymmdd, DateType type = DateType.SetFull )
	{
		return GetStringTime(getDateTimeFromYYYYMMDD( yyyymmdd ),type);
	}

	public static int GetDayOfWeekInt(DateTime date,DayOfWeek StartDayOfWeek = DayOfWeek.Monday){
		DayOfWeek dow = date.DayOfWeek;
		int retu = 0;
		if(dow == DayOfWeek.Sunday)		{ retu = 0; }
		if(dow == DayOfWeek.Monday)		{ retu = 1; }
		if(dow == DayOfWeek.Tuesday)	{ retu = 2; }
		if(dow == DayOfWeek.Wednesday)	{ retu = 3; }
		if(dow == DayOfWeek.Thursday)	{ retu = 4; }
		if(dow == DayOfWeek.Friday)		{ retu = 5; }
		if(dow == DayOfWeek.Saturday)	{ retu = 6; }
		if(StartDayOfWeek == DayOfWeek.Sunday)	{ retu = retu + 0; }
		// Adding 7 minus the start day's number and taking the result modulo 7 makes the start day
		// 0: with a Monday start, Sunday gives (0 + 6) % 7 = 6.
		if(StartDayOfWeek == DayOfWeek.Monday)	{ retu = retu + 6; }
		if(StartDayOfWeek == DayOfWeek.Tuesday)	{ retu = retu + 5; }
		if(StartDayOfWeek == DayOfWeek.Wednesday){ retu = retu + 4; }
		if(StartDayOfWeek == DayOfWeek.Thursday){ retu = retu + 3; }
		if(StartDayOfWeek == DayOfWeek.Friday)	{ retu = retu + 2; }
		if(StartDayOfWeek == DayOfWeek.Saturday){ retu = retu + 1; }

		return retu % 7;
	}
	public static string GetDayOfWeekStr(DateTime date){
		DayOfWeek dow = date.DayOfWeek;
		switch(dow)
		{
		case DayOfWeek.Sunday:    return "日";
		case DayOfWeek.Monday:    return "月";
		case DayOfWeek.Tuesday:   return "火";
		case DayOfWeek.Wednesday: return "水";
		case DayOfWeek.Thursday:  return "木";
		case DayOfWeek.Friday:    return "金";
		case DayOfWeek.Saturday:  return "土";
		}
		return string.Empty;
	}	
	/// <summary>
	/// These are bit flags combined with |; Year2 and Auto are modifiers read by GetStringTime, and
	/// Year2 also turns Year on.
	/// </summary>
	public enum DateType{
		Year			= 1 << 0,
		Year2			= 1 << 7,
		Month			= 1 << 1,
		Day				= 1 << 2,
		Hour			= 1 << 3,
		Minute			= 1 << 4,
		Second			= 1 << 5,
		SetDate 		= Day|Month|Year,
		SetDateY2		= Day|Month|Year2,
		SetTime			= Hour|Minute|Second,
		SetYMDHM		= Day|Month|Year|Hour|Minute,
		MDHM			= Day|Month|Hour|Minute,
		SetFull			= Day|Month|Year|Hour|Minute|Second,
		Auto			= 1 << 6,
	};
}
