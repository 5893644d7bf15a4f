/*
 * Builds the figures shown on the live result screen as count-up animations. The constructor works
 * them out locally from score and combo. It takes fan, friendly, exp and coin amounts from the
 * result rate table and applies the active boosts. It splits fans and friendly across the unit's
 * five cards with divideStates, and works out the player level, LP and card-capacity rise. It also
 * writes the play into the stored music score and sets up entries for running point events.
 * update_server_result later swaps exp, coins, LP, card capacity and event points for values taken
 * from the server reply and the updated user data.
 */
using System.Collections.Generic;
using System;

namespace GameStatus
{
	/// <summary>
	/// ライブリザルト結果、表示に使うための情報
	/// </summary>
	public class UserLiveResult
	{
		public readonly uint 				        m_musicID;
		public readonly Difficulty 			        m_difficulty;
		/// <summary>
		/// Looked up again on every read, so it is null whenever musicID has no entry in
		/// m_baseMusicIDList.
		/// </summary>
		public BaseMusicIDList.BaseMusicID          m_MusicInfo { get { return GameData.inst.m_baseMusicIDList.getMusicID(m_musicID); } }
		public readonly CountUpControl              m_HiScore;
		public readonly UserUnitList.UserUnit       m_useUnit;
		public readonly CountUpControl[] 	        m_UpFans;
		public readonly CountUpControl 		        m_UpTotalFan;
		public readonly CountUpControl[] 	        m_UpFriendly;
		public readonly CountUpControl 		        m_TotalFriendly;
		public CountUpControl 		                m_GetCoin { get; private set; }
		public CountUpExpControl	 		        m_UpExp { get; private set; }
		public readonly CountUpControl 		        m_score;
		public readonly CountUpControl 		        m_combo;
		public readonly CountUpControl[] 	        m_EvaluationCounts = new CountUpControl[4];
		public CountUpControl        		        m_UpLP { get; private set; }
		public CountUpControl        		        m_UpMaxCard { get; private set; }
		public MusicRank					        m_ScoreRank	{
            get {
                if (m_MusicInfo == null)
                {
                    return MusicRank.D;
                }
                var rank = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_rankScore;
				// Checks thresholds from the highest index down to 1, and index 0 is never tested.
				// With thresholds {0,100,200,300} and a score of 250, i=3 fails, i=2 passes, and
				// (MusicRank)2 is returned. Anything below rank[1] gives D.
				for(int i= rank.Length -1; i >= 1; --i){
					if (m_score.getLast() >= rank[i])
					{
						return (MusicRank)i;
					}
				}
				return MusicRank.D;
			}
		}
		public MusicRank					        m_ComboRank{
            get {
                if (m_MusicInfo == null)
                {
                    return MusicRank.D;
                }
                var rank = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_rankCombo;
				for(int i= rank.Length -1; i >= 1; --i){
					if (m_combo.getLast() >= rank[i])
					{
						return (MusicRank)i;
					}
				}
				return MusicRank.D;
			}
		}
		public readonly long 				        add_exp;
		public readonly bool 				        isTeamClear;
		public bool 						        m_isFullCombo;
	    public int 	        				        m_fullcomboCount;		// 全コンボ値
		public EventResult[]		                events = new EventResult[0];
		
		/// <summary>
		/// Builds a random result for music 1 on easy with the main unit and stores it in
		/// GameData.inst.m_userLiveResult. Because the constructor writes to the stored score
		/// record, this also changes that record.
		/// </summary>
		public static void InitTest()
		{
			int[] counts = new int[4];
			for(int i=0; i<counts.Length; ++i)
			{
				counts[i] = UnityEngine.Random.Range(0,150);
			}
			GameData.inst.m_userLiveResult = new UserLiveResult(1, Difficulty.easy, GameData.inst.m_userUnitList.GetMainUnit(),  UnityEngine.Random.Range(0,9999999), counts[0],UnityEngine.Random.Range(100,999),counts);
		}
		
		public UserLiveResult(uint musicID, Difficulty difficulty, UserUnitList.UserUnit useUnit, int score, int combo, int fullcombo, int[] evaluationCounts)
		{
			m_musicID = musicID;
			m_difficulty = difficulty;
			m_useUnit = useUnit;
			m_score = new CountUpControl(0, score, 1, 0.8f);
			m_combo = new CountUpControl(0, combo, 1, 0.8f);
			m_fullcomboCount = fullcombo;
			// A full combo means the combo reached or passed the given full-combo count.
			m_isFullCombo = combo >= fullcombo;


            // 応援ポイント取得量の計算(仮)
            int itemNum = 0;
            // The music entry must exist here, because m_MusicInfo is dereferenced with no check.
            // Any use-item id other than 0 throws, so only plays that cost item id 0 get this far.
            int itemID = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_useItemID;
            {
                itemNum = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_useItemNum;
                switch (itemID)
                {
                    case 0:	        // 応援ポイントなら…？
                        break;          // 以下の処理継続
                    default:
                        throw new Exception("LP以外のプレイ時に加算するイベント獲得数は不明");
                }
            }
            int rankValue = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_lv;   // ランク値
            
            // 各リザルト値増加の計算
            for (int i = 0; i < evaluationCounts.Length; i++)
			{
				m_EvaluationCounts[i] = new CountUpControl(0, evaluationCounts[i],1,0.8f);
			}
			
			// Weights for the five unit slots, 100 in total. Slot 0 gets 30%, slots 1 and 2 get
			// 25% each, and slots 3 and 4 get 10% each, before per-card caps apply.
			long[]	drvs = new long[]{30, 25, 25, 10, 10};
			int fans 		= GameData.inst.m_BaseMusicResultRateList.Calc(BaseMusicResultRateList.Type.Fan,		itemNum, rankValue, score, (float)combo/(float)fullcombo);
			int fiendlys 	= GameData.inst.m_BaseMusicResultRateList.Calc(BaseMusicResultRateList.Type.Friendly,	itemNum, rankValue, score, (float)combo/(float)fullcombo);
			int exp 		= GameData.inst.m_BaseMusicResultRateList.Calc(BaseMusicResultRateList.Type.Exp, 		itemNum, rankValue, score, (float)combo/(float)fullcombo);
			int coin 		= GameData.inst.m_BaseMusicResultRateList.Calc(BaseMusicResultRateList.Type.GetCoun, 	itemNum, rankValue, score, (float)combo/(float)fullcombo);
			
			// The boost potential from active items multiplies exp and fans only. Friendly and
			// coin stay as the rate table gave them.
			exp    	= (int)(GameData.inst.m_userUsingItemList.GetEffectTypeInfo(ItemUseType.BoostEXPUp).potential  * exp);
			fans	= (int)(GameData.inst.m_userUsingItemList.GetEffectTypeInfo(ItemUseType.BoostFanUp).potential  * fans);
			
			long[] limitPoints = new long[5];
			
			for(int i=0;i<5;i++){
				// The room each card has left before its friendly limit. It assumes the unit holds
				// at least five cards.
				limitPoints[i] = useUnit.m_UserCardList[i].getLimitFriendly() - useUnit.m_UserCardList[i].getFriendly();
			}
			
			long[] tFriendlys 	= divideStates(fiendlys,limitPoints, drvs);
			
    		///////////////////
			// 親密度
    		m_UpFriendly = new CountUpControl[5];
    		int allFriendly = 0;
			for (int i = 0; i < 5; i++)
    		{
    			int entry = useUnit.m_UserCardList[i].getFriendly();
    			// Each card animates from its current friendly value toward current plus its
    			// share, with the card's limit passed in. The total adds up each card's gain as
    			// getLast minus getStart.
    			m_UpFriendly[i] = new CountUpControl(entry, entry + tFriendlys[i],useUnit.m_UserCardList[i].getLimitFriendly(),1,0.8f);
    			allFriendly += (int)(m_UpFriendly[i].getLast() - m_UpFriendly[i].getStart());
    		}
			m_TotalFriendly = new CountUpControl(0, allFriendly, 1,0.8f);
			///////////////////
			// PLv
			int prev_player_lv 		= GameData.inst.m_userCommon.m_lv;
			int prev_player_exp 	= GameData.inst.m_userCommon.m_exp;
			add_exp = exp;
			int player_level,player_exp;
			GameData.inst.m_basePLvList.CalcLevel(exp,out player_level, out player_exp);
			List<CountUpExpControl.Exp> levelups = new List<CountUpExpControl.Exp>();
			// One entry for each level from the old level up to the computed level, inclusive,
			// each paired with that level's getNextExp, so the exp bar can fill level by level.
			for (int i = prev_player_lv; i <= player_level; i++)
			{					
				levelups.Add(new CountUpExpControl.Exp(i, GameData.inst.m_basePLvList.getNextExp(i)));
			}
			m_UpExp = new CountUpExpControl(new CountUpExpControl.Exp(prev_player_lv, prev_player_exp),
		                                   new CountUpExpControl.Exp(player_level, player_exp), levelups.ToArray(), 0.5f);
			///////////////////
			// ファン数
			long[] limitFan = new long[5];
			long levelfan = GameData.inst.m_basePLvList.getFanLimit(m_UpExp.getLast().m_level);
			
			for(int i=0;i<5;i++){
				uint id = useUnit.m_UserCardList[i].getIdolID();
				long nowFan = GameData.inst.m_userIdolList.getFanNums(id);	

				
				// Fan room is the fan cap of the new player level minus the idol's current fans. A
				// negative room is treated as 0 by divideStates.
				limitFan[i] = levelfan - nowFan;
			}
			
			long[] tFans = divideStates(fans,limitFan,drvs);
			
    		m_UpFans = new CountUpControl[5];
    		int allFan = 0;
			for (int i = 0; i < 5; i++)
    		{
    			uint id = useUnit.m_UserCardList[i].getIdolID();
    			long entry = GameData.inst.m_userIdolList.getFanNums(id);
				m_UpFans[i] = new CountUpControl(entry, entry + tFans[i], levelfan, 1, 0.8f);
				allFan += (int)(m_UpFans[i].getLast() - m_UpFans[i].getStart());
    		}
			m_UpTotalFan = new CountUpControl(0, allFan, 1,0.8f);
			///////////////////
			// コイン
			m_GetCoin = new CountUpControl(0, coin, 1, 0.8f);
			///////////////////
			// LP/手持ち上限
			int prev_LP = GameData.inst.m_userCommon.m_max_lp;
			int prev_LimitCard = GameData.inst.m_userCommon.m_card_max;
			int up_LP = 0;
			int up_LimitCard = 0;
			// Adds the LP and card-capacity increases for each level gained, not counting the
			// starting level. Going from level 4 to 6 adds the values for 5 and 6.
			for (long i = m_UpExp.getStart().m_level + 1; i <= m_UpExp.getLast().m_level; ++i)
			{
				up_LP 			+= GameData.inst.m_basePLvList.getAddLP((int)i);
				up_LimitCard 	+= GameData.inst.m_basePLvList.getAddMaxCard((int)i);
			}
			m_UpLP 		= new CountUpControl(prev_LP, 		prev_LP 		+ up_LP, 		1, 0.5f);
			m_UpMaxCard = new CountUpControl(prev_LimitCard,prev_LimitCard 	+ up_LimitCard, 1, 0.5f);
			///////////////////
			// スコア
			UserMusicScoreList.UserMusicScore musicScore = GameData.inst.m_userMusicScoreList.getScore(musicID);
			int prev_maxscore = musicScore.getScore(difficulty);
			int now_maxscore = prev_maxscore;
			if (prev_maxscore < score)
			{
				now_maxscore = score;
			}
			// The animation starts from the stored best and is built before updateScore runs, so
			// it starts from the old best. The updates below change the stored record, so each
			// construction also counts one more clear.
			m_HiScore = new CountUpControl(musicScore.getScore(difficulty), now_maxscore,1, 0.2f);
			musicScore.updateScore(difficulty, score);
			musicScore.updateCombo(difficulty, combo);
			musicScore.incClearCount(difficulty);
			// A team clear needs a team id other than 0 that equals the music's team id.
			if( useUnit.getTeamID() != 0 && useUnit.getTeamID() == m_MusicInfo.m_res.m_teamID )
			{
				isTeamClear = true;
				musicScore.incTeamClearCount(difficulty);
			}

		    // リザルト結果に反映
			// イベント
			var events = new List<EventResult>();
			foreach(var e in GameData.inst.m_baseEventList)
			{
				var	newObj  		= new EventResult();
				newObj.m_event 		= e;
				
				// コレをやるべきではないか。
				if (e.IsHolding() == false)
					continue;
				// Only events that are running and of Point type get an entry. Each one starts
				// with zero gain, an unchanged total and no rewards until update is called with
				// server values.
				switch(e.m_eventType)
				{
				case BaseEventList.BaseEvent.EventType.Point:
					{
                        itemID = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_useItemID;
                        itemNum = m_MusicInfo.m_info.m_mode[(int)m_difficulty].m_useItemNum;
						long prev_point = 0;
						long now_point = 0;
						switch(itemID)
						{
						case 0:		// 応援
                            // Computed but unused; the local result shows zero gain and leaves the
                            // event's stored total alone until the server result arrives.
                            now_point = itemNum * 10 + score/10000;
							break;
						default:	// 加算しない
							break;
						}
						newObj.m_Point = new CountUpControl(0, 0, 1, 0.8f);
						newObj.m_TotalPoint = new CountUpControl(prev_point, prev_point, 1, 0.8f);
						newObj.Rewards = new BasePresentItemTypeEx[0];
						events.Add(newObj);
					}
					break;
				default:
					break;
				}
			}
			this.events = events.ToArray();
		}
		
		public class EventResult
		{
			public 							BaseEventList.BaseEvent 	m_event;
			public 							CountUpControl 				m_Point;
			public 							CountUpControl 				m_TotalPoint;
		    
			public	BasePresentItemTypeEx[]	Rewards;
			
			public EventResult()
			{
				
			}
			
			public void update(long prev_point,long now_point)
			{
				// The gain is the point difference, floored at 0.
				long rate = now_point - prev_point;
				if(rate < 0)
					rate = 0;
				m_Point = new CountUpControl(0, rate, 1,0.8f);
				m_TotalPoint = new CountUpControl(prev_point, now_point,1,0.8f);
				var listUp = new List<BasePresentItemTypeEx>();
				switch(m_event.m_eventType)
				{	
				case BaseEventList.BaseEvent.EventType.Point:
					// A reward tier is granted when the points cross its threshold, that is prev <
					// threshold <= now. Going from 90 to 210 with tiers at 100, 200 and 300 grants
					// the 100 and 200 tiers.
					foreach (var p in m_event.GetRewardList(BaseEventRewardList.BaseEventReward.Type.Individual, false))
					{
						if (prev_point < p.m_point && now_point >= p.m_point)
						{
							foreach (var i in p.m_rewards)
							{
								listUp.Add(new BasePresentItemTypeEx(i));
							}
						}
					}
					break;		
				}
				// Stores the new total on the event itself, then merges the collected rewards
				// through SummarizeList before they are exposed.
				m_event.UpdateUserPoint(now_point);

                ItemTypeInfo.SummarizeList(ref listUp);
                Rewards     = listUp.ToArray();
			}
		}		
		
		/// <summary>
		/// Splits total across slots in proportion to rates, without letting any slot go past its
		/// limit, and returns the shares. If all rates add up to 0 or less, it returns all zeros.
		/// </summary>
		public long[] divideStates(long total, long[] limits, long[] rates){
			long[] ss = new long[rates.Length];
			long[] ls = new long[rates.Length];
			long[] rs = new long[rates.Length];
			for(int i=0;i<rs.Length;i++){
				ss[i] = 0;
				rs[i] = rates[i];
				ls[i] = limits[i];
			}
			long am = 0;
			for(int i=0;i<rs.Length;i++){
				ss[i] = 0;
				am += rs[i];
			}
			if(am <= 0)
				return ss;
			
			long mod = total;
			for(int i=0;i<rs.Length;i++){
				// Integer division rounds each share down, and the leftover goes to slot 0. With
				// total 7 and rates 30,25,25,10,10, the shares are 2,1,1,0,0 with 3 left over,
				// giving 5,1,1,0,0.
				ss[i] = total * rs[i] / am;
				mod -= ss[i];
			}
			ss[0] += mod;
			
			// A negative limit counts as 0. A share at or above its limit is cut down to the
			// limit, and that slot's rate is set to 0 so it gets nothing more. The limit left over
			// is kept for the next pass.
			for(int i=0;i<rs.Length;i++){
				if(ls[i] < 0)
					ls[i] = 0;
				if(ss[i] >= ls[i]){
					ss[i] = ls[i];
					rs[i] = 0;
				}
				ls[i] -= ss[i];
			}
			mod = total;
			for(int i=0;i<ss.Length;i++){
				mod -= ss[i];
			}
			// Whatever the caps removed is shared again among the uncapped slots through
			// recursion. The recursion stops once nothing is left, or when this pass placed none
			// of the total, in which case the rest is not assigned.
			if(mod != total && mod > 0){
				long[] mods = divideStates(mod,ls,rs);
				for(int i=0;i<rs.Length;i++){
					ss[i] += mods[i];
				}
			}
			return ss;
		}
		
		public void update_server_result(GameDataStruct.JsonResult_LiveResult result)
		{
			// Keeps the locally recorded starting level and exp, and takes the end level and exp
			// from m_userCommon as it stands when this is called.
			int prev_level = m_UpExp.getStart().m_level;
			int prev_exp   = m_UpExp.getStart().m_exp;
			int player_level = GameData.inst.m_userCommon.m_lv;
			int player_exp = GameData.inst.m_userCommon.m_exp;
			
			
			List<CountUpExpControl.Exp> levelups = new List<CountUpExpControl.Exp>();
			for (int i = prev_level; i <= player_level; i++)
			{
				levelups.Add(new CountUpExpControl.Exp(i, GameData.inst.m_basePLvList.getNextExp(i)));
			}
			m_UpExp = new CountUpExpControl(new CountUpExpControl.Exp(prev_level, prev_exp),
                                   new CountUpExpControl.Exp(player_level, player_exp), levelups.ToArray(), 0.5f);
	
			// 獲得イベントポイント
			if(result.event_result != null)
			{
				foreach(GameDataStruct.EventResult ev in result.event_result)
				{
					foreach(EventResult se in events)
					{
						if(se.m_event.m_id == ev.event_id)
						{	
							// Events are matched by id. The previous total is the server total
							// minus the points gained, so update can find which reward tiers were
							// crossed.
							se.update(ev.total_point - ev.get_point,ev.total_point);
						}
					}
				}
			}
			
			// 獲得コイン
			m_GetCoin = new CountUpControl(0, (int)result.live_bonus.coin, 1, 0.8f);
			
			// 最大陣営数・最大所持数の情報
			m_UpLP = new CountUpControl(m_UpLP.getStart(), GameData.inst.m_userCommon.m_max_lp,1, 0.5f);
			// LP and card capacity keep their original start values, but now end at the current
			// user values instead of the locally computed rise.
			m_UpMaxCard = new CountUpControl(m_UpMaxCard.getStart(), GameData.inst.m_userCommon.m_card_max,1, 0.5f);
		}
	}
}
