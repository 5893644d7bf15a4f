/*
 * Maps a date to the name of its zodiac sign, using a table of twelve sign start days kept in
 * calendar order.
 */
using UnityEngine;

namespace GameStatus
{
	public struct Constellations
	{
		// 星座の開始日
		private static Constellation[] data = {
			new Constellation(120, "みずがめ座"),
			new Constellation(219, "うお座"),
			new Constellation(321, "おひつじ座"),
			new Constellation(420, "おうし座"),
			new Constellation(521, "ふたご座"),
			new Constellation(622, "かに座"),
			new Constellation(723, "しし座"),
			new Constellation(823, "おとめ座"),
			new Constellation(923, "てんびん座"),
			new Constellation(1024, "さそり座"),
			new Constellation(1123, "いて座"),
			new Constellation(1222, "やぎ座"),
		};

		private struct Constellation
		{
			public int m_start;
			public string m_name;

			public Constellation(int date,string name)
			{
				m_start = date;
				m_name = name;
			}
		}

		/// <summary>
		/// Drops the year so YYYYMMDD becomes MMDD, then returns the entry before the first start
		/// day still ahead. For example, 0401 stops at 420 and gives おひつじ座, 0115 stops at index 0
		/// and wraps to やぎ座, and 1225 passes every entry and falls through to やぎ座.
		/// </summary>
		public static string getConstellation(int date)
		{
			date %= 10000;
			for(int i = 0;i < data.Length;i++) {
				if(date < data[i].m_start) {
					return data[(i + data.Length - 1) % data.Length].m_name;
				}
			}
			return data[data.Length - 1].m_name;
		}
	}
}
