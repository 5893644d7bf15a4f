/*
 * Maps music rank ids to display names by linear search, returning a fixed placeholder message for
 * any rank not loaded.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicRankList : StatusBase<BaseMusicRankList.BaseMusicRank, GameDataStruct.BaseMusicRank>
	{
		public BaseMusicRankList() : base(null){}
		private BaseMusicRank getRank(MusicRank id)
		{
			foreach(BaseMusicRank info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}
		
		//! ランク名取得
		public string getRankName(MusicRank id)
		{
			BaseMusicRank rank = getRank(id);
			if( rank == null ) return "不明なランクID参照";
			return rank.m_name;
		}
		/// <summary>
		/// Casts straight to MusicRank, so any number is accepted and an unlisted one falls through
		/// to the placeholder.
		/// </summary>
		public string getRankName( uint id ){ return getRankName( (MusicRank)id );}


		public class BaseMusicRank
		{
			public readonly MusicRank m_id;
			public readonly string m_name;
			public BaseMusicRank(GameDataStruct.BaseMusicRank info)
			{
				m_id = (MusicRank)info.id;
				m_name =info.rank_name;
			}
		}

	}
}
