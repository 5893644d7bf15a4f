namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseIdolRank情報
	/// </summary>
	///=============================================================
	public class BaseIdolRankList : StatusBase<BaseIdolRankList.BaseIdolRank, GameDataStruct.BaseIdolRankTable>
	{
		public BaseIdolRankList() : base(null) {}

		private BaseIdolRank getRank(uint idolRank)
		{
			foreach(var rank in m_list)
			{
				if(rank.m_idolRank == idolRank) return rank;
			}
			return null;
		}
		public long getLimitFans(uint idolRank)
		{
			long limitFan = 0;
			// The last row is never examined, and the largest fan count among ranks below idolRank
			// is returned, or 0 if none.
			for(int i=0;i<m_list.Count-1;i++)
			{
				// idolRank is uint, so idolRank 0 wraps round and every row except the last
				// qualifies.
				if(m_list[i].m_idolRank <= (idolRank-1) && limitFan < m_list[i].m_fanNums)
				{
					limitFan = m_list[i].m_fanNums;
				}
			}
			return limitFan;
		}
		public string getRankName(uint idolRank)
		{
			if(idolRank < 1) idolRank = 1;
			var rankInfo = getRank(idolRank);
			if(rankInfo == null) return string.Empty;
			return rankInfo.m_rankName;
		}
		/// <summary>
		/// Finds the first row whose fan count exceeds funNums, assuming rows are in ascending
		/// order; above all rows it falls back to the last row. An empty list throws.
		/// </summary>
		public string getRankName(long funNums)
		{
			BaseIdolRank rank = m_list[m_list.Count-1];
			long minFansNum=long.MinValue;
			foreach(var work in m_list)
			{
				if(minFansNum <= funNums && funNums < work.m_fanNums)
				{
					rank = work;
					break;
				}
				minFansNum = work.m_fanNums;
			}
			return getRankName(rank.m_idolRank);
		}
		///=============================================================
		/// <summary>
		/// アイドルランク情報
		/// </summary>
		///=============================================================
		public class BaseIdolRank
		{
			public readonly uint	m_idolRank;				// アイドルランクID
			public readonly long	m_fanNums;				// アイドルファンランク獲得人数
			public readonly string	m_rankName;				// アイドルランク名

			public BaseIdolRank(GameDataStruct.BaseIdolRankTable info)
			{
				m_idolRank		= info.id;
				m_fanNums		= info.fan_nums;
				m_rankName		= info.idol_rank_name;
			}
		}
	}
}
