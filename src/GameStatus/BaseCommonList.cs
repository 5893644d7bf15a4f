/*
 * Holds global settings from the common master record, plus a client-side estimate of server time.
 * BaseCommon.update and updateTestCsv load a fresh BaseCommonList and store its first entry in
 * GameData.inst.m_baseCommon. lastSetServerTime records a server Unix time together with Unity's
 * realtimeSinceStartup. getNowUnixTime then adds the whole seconds elapsed since that moment.
 */
using static GameDataStruct;
using UnityEngine;

namespace GameStatus
{
	public class BaseCommon
	{
		public readonly int m_LpRecoverySec;
		public readonly int m_LimitLevel;
		public readonly int m_defaultLivePointMax;
		public readonly int m_limitLivePointMax;
		public readonly int	m_defaultCardMax;
		public readonly int	m_LimitCardMax;
		public static long	ServerUnixTime = 0;
		public static float ServerTime_ResetLocalTime = -1.0f;
		public const int EvolveMax = 2;
		
		public BaseCommon(GameDataStruct.BaseCommon info)
		{
			m_LpRecoverySec = info.live_point_recovery_sec;
			m_LimitLevel = info.limit_level;
			m_defaultCardMax = info.default_card_max;
			m_LimitCardMax = info.limit_card_max;
			m_defaultLivePointMax = info.default_live_point_max;
			m_limitLivePointMax = info.limit_live_point_max;
 		}
		public static void updateTestCsv(string csv){
			BaseCommonList list = new BaseCommonList();
			list.updateTestCsv(csv);
			// getCommon reads index 0, so the loaded data needs at least one non-null record.
			global::GameData.inst.m_baseCommon = list.getCommon();
		}
		public static void update(GameDataStruct.BaseCommon[] info){
			BaseCommonList list = new BaseCommonList();
			list.update(info);
			global::GameData.inst.m_baseCommon = list.getCommon();
		}

		public static void lastSetServerTime(long unixtime)
		{
			ServerUnixTime = unixtime;
			ServerTime_ResetLocalTime = UnityEngine.Time.realtimeSinceStartup;
      	}

		private static long lastlogtime = 0;
		private static long getLastServerTime()
		{
			return ServerUnixTime;
		}
		
		public static long getElapsedTime()
		{
			if(ServerTime_ResetLocalTime < 0){
				return 0;
			}
			float local_time = UnityEngine.Time.realtimeSinceStartup - ServerTime_ResetLocalTime;
			// Elapsed seconds are truncated toward zero; before any server time has been recorded
			// this returns 0.
			return (long)local_time;
		}
		public static long getNowUnixTime()
		{
			// Returns 0 until lastSetServerTime has stored a nonzero time.
			if (getLastServerTime() == 0){ return 0; }
			long	ret = getLastServerTime() + getElapsedTime();
			if (lastlogtime != ret) {
				lastlogtime = ret;
			}
			return ret;
		}
		
	}

	// スタミナの回復時間管理クラス
	public class BaseCommonList : StatusBase<BaseCommon, GameDataStruct.BaseCommon>
	{
		public BaseCommonList() : base()
		{
		}

		public BaseCommon getCommon()
		{
			return m_list[0];
		}
	}
}
