/*
 * Computes play rewards of one Type from tier rows keyed by combo percentage. Calc and GetRate
 * choose the same row: among rows of the requested type whose threshold the player's combo
 * reaches, the one with the highest threshold. Calc then applies that row's linear formula, while
 * GetRate returns the row itself.
 */
using System;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicResultRateList : StatusBase<BaseMusicResultRateList.BaseMusicResultRate, GameDataStruct.BaseMusicResultRate>
	{
		public BaseMusicResultRateList() : base(null){}

		public enum Type : int
		{
			Exp 			= 1,
			Fan 			= 2,
			Friendly		= 3,
			GetCoun			= 4
		};

		public int Calc( Type type, int lp, int musicLv, int score, float combo_percent )
		{
			float percent = 0;
			
			BaseMusicResultRate rate = null;
			// combo_percent is a 0-to-1 fraction turned into a truncated whole percent: 0.857
			// becomes 85, which reaches an 80 threshold but not a 90 one.
			int combo = (int)( 100.0f * combo_percent ); 
			foreach(BaseMusicResultRate l_rate in m_list) {
				
				if( l_rate.m_type != type  ) continue;

				
				// 1段階目用閾値チェック
				if( combo < l_rate.m_combo_percent ) continue;
				// 比率で大きから変更
				if( percent > l_rate.m_combo_percent ) continue;

				// Only a strictly higher best-so-far skips a row, so among rows sharing the top
				// threshold the last one in list order wins. With no qualifying row, Calc gives 0.
				percent = l_rate.m_combo_percent;
				rate = l_rate;
			}
			if( rate == null ) return 0;
			
			// 計算
			return rate.Calc(lp,musicLv,score);
			
		}
		public BaseMusicResultRate GetRate( Type type, int lp, int musicLv, int score, float combo_percent )
		{
			float percent = 0;
			
			BaseMusicResultRate rate = null;
			int combo = (int)( 100.0f * combo_percent ); 
			foreach(BaseMusicResultRate l_rate in m_list) {
				
				if( l_rate.m_type != type  ) continue;

				
				// 1段階目用閾値チェック
				if( combo < l_rate.m_combo_percent ) continue;
				
				// 比率で大きから変更
				if( percent > l_rate.m_combo_percent ) continue;

				percent = l_rate.m_combo_percent;
				rate = l_rate;
			}
			if( rate == null ) return null;
			
			return rate;
			
		}

		public class BaseMusicResultRate
		{
			public uint m_id;
			public Type m_type;
			public int m_combo_percent;
			public int m_rate;
			public int m_rate_lp;
			public int m_rate_lv;
			public int m_rate_score;
			public int m_add_value;
			public BaseMusicResultRate( GameDataStruct.BaseMusicResultRate info )
			{
				m_id			= info.id;
				m_type			= (Type)info.type;
				m_combo_percent	= info.combo_percent;
				m_rate_lp		= info.rate_lp;
				m_rate_lv		= info.rate_lv;
				m_rate_score	= info.rate_score;
				m_add_value		= info.add_value;
			}
			
			public int Calc( int lp, int musicLv, int score )
			{
				// lp and level rates are percentages and the score rate is per 100000: lp 50 at 20
				// gives 10, level 10 at 100 gives 10, score 300000 at 10 gives 30. With add_value
				// 5 that totals 55, truncated, and any negative total becomes 0.
				float temp1 = (float)lp * (float)this.m_rate_lp / 100.0f;
				float temp2 = (float)musicLv * (float)this.m_rate_lv / 100.0f;
				float temp3 = (float)score * (float)this.m_rate_score / 100000.0f;

				int result = (int)(temp1 + temp2 + temp3 + this.m_add_value );
				if( result < 0 ) result = 0;
				
				return result;
			}
		}
	}
}
