using UnityEngine;

namespace GameStatus
{
	public struct Era {
		/// <summary> 計算に基づく現在の日時 </summary>
		public const int date = (int)20300401;

		/// <summary> 現在の年齢を求める </summary>
		public static int getAge(int birthday)
		{
			// Dates are YYYYMMDD ints, so dividing the difference by 10000 gives whole years.
			// Example: 20300401 - 20100402 = 199999, giving 19.
			return (int)((date - birthday) / 10000);
		}
	}
}
