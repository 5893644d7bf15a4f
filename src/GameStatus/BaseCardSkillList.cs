/*
 * Loads card skill rows into read-only skill objects and finds one by id. Each skill copies its
 * row's timing, rate, note count, recovery and score values. Its help text goes through
 * Uitl.SetMessageString, and the raw type and mode numbers are cast into the SkillType and
 * SkillMode enums declared here.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseCardSkillList : StatusBase<BaseCardSkillList.BaseCardSkill, GameDataStruct.BaseCardSkill>
	{
		public BaseCardSkillList() : base(null){}
		
		public BaseCardSkill getSkill(uint id)
		{
			// Id 0 is rejected before searching, so it never matches a loaded skill, even if a row
			// carries that id.
			if(id==0)return null;
			foreach(BaseCardSkill info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}

		public class BaseCardSkill
		{
			public BaseCardSkill(GameDataStruct.BaseCardSkill info)
			{
				this.m_id = info.id;
				this.m_name = info.skill_name;
				this.m_help = Uitl.SetMessageString(info.help_text);
				// The cast does not range-check, so a skill_type other than 0 or 1 is kept as an
				// unnamed SkillType number.
				this.m_skillType = (SkillType)info.skill_type;
				this.m_rateIntervalTime = info.rate_interval_time;
				this.m_rate = info.rate;
				this.m_noteCount = info.note_count;
				this.m_continuousTime = info.continuous_time;
				// Slot 0 is filled with 0 so the four up_rate columns sit at indexes 1 to 4;
				// m_upRate[2] holds up_rate2.
				this.m_upRate = new int[]{0,info.up_rate1,info.up_rate2,info.up_rate3,info.up_rate4};
				this.m_lifeRecovery = info.life_recovery;
				this.m_scoreUp = info.score_up;
				this.m_specialMode = (SkillMode)info.special_mode;
			}
			public uint m_id{get;private set;}
			
			public string m_name{get;private set;}
			public string m_help{get;private set;}
			public SkillType m_skillType{get;private set;}
			public int m_rate{get;private set;}
			public int m_noteCount{get;private set;}
			public int m_continuousTime{get;private set;} 
			public int[] m_upRate{get;private set;} 
			public int m_lifeRecovery{get;private set;} 
			public int m_scoreUp{get;private set;} 
			public SkillMode m_specialMode{get;private set;} 
			public int m_rateIntervalTime{get;private set;} // スキル発動間隔
		}
		
		//! スキルタイプ
		public enum SkillType
		{
			FullTime			= 0,
			Probability			= 1,
		};
		
		
		//! スキル効果タイプ
		public enum SkillMode
		{
			None					= 0,
			SecondsScoreUp			= 1,		// n秒間スコアアップ
			SecondsStaminaRecovery	= 2,		// n秒間スタミナ回復
			PerfectScoreUp			= 3,		// パーフェクトタイムングでスコア上昇
			PerfectStaminaRecovery	= 4,		// パーフェクトタイムングでスタミナ回復
			BadBelowStamina			= 5,		// BAD以下でスタミナ減少
			GoodMoreGoodIsPerfect	= 6,		// GOOD以上でGOODはパーフェクト扱い
			GoodMoreCombo			= 7,		// GOOD以上でコンボ１つカウント
			PerfectConnectScoreUp	= 8,		// パーフェクトタイミング継続時間に比例してスコアアップ
		};
	}
}
