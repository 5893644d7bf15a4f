/*
 * Runs card skills during a live, keeping one LiveSkillData per tap line whose card has a normal
 * skill, with trigger counters and an effect timer. Init builds that list from LiveCommon.taps.
 * Update is called each frame: it first expires timed effects, then advances every skill's trigger
 * counter, rolls its chance, and starts, extends or applies the effect at once. The lowest-line
 * skill that fired goes to the cut-in or the voice. Judgement and score code read active effects
 * through the IsSkill methods and GetScorePercentUpSkill. One shared instance is used, and Dispose
 * drops it so the next GetInstance builds a fresh one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using GameStatus;

namespace Live{
	public class LiveSkillData{
		public BaseCardSkillList.BaseCardSkill skill;
		public TapBtn                          tapBtn;
		public int 							line;
		public int                             cutinPriority;
        public bool                            isSkill;
		public float                           time;
		/// <summary>
		/// For timed modes count holds elapsed milliseconds. For note modes it holds notes counted
		/// toward m_noteCount, and lastCheckCount holds the running total seen at the last check.
		/// </summary>
		public int                             count;
		public int 							   lastCheckCount;
        /// <summary>
        /// Effect length and elapsed time, both in milliseconds; effectTime grows when the skill
        /// fires again while active.
        /// </summary>
        public int                             effectTime;
        public int                             effectNowTime;
		/// <summary>
		/// Both properties read through tapBtn, so it must be set.
		/// </summary>
		public Sprite      iconSprite{
			get{ return tapBtn.iconSprite; }
		}

		public UserCard  userCard{
			get{ return tapBtn.UserCardData; }
		}
	}

	public class SkillManager{
		private static SkillManager instance;
		private LiveSkillData[]    skillDatas;
		private Action<LiveSkillData> m_onSkillCutin;

		private SkillNameCutin     m_skillNameCutin;
        private SkillCutin2D       m_skillCutin2d;


		private SkillManager(){}
		/// <summary>
		/// Reads m_skillNameCutin without a null check, so InitSkillNameCutin must have run.
		/// </summary>
		public bool isCutin{
			get{ return m_skillNameCutin.isActive; }
		}

		public static SkillManager GetInstance()
		{
			if( instance == null ){ instance = new SkillManager(); }
			return instance;
		}

		public void Init()
		{
			List<LiveSkillData> listSkillData = new List<LiveSkillData>();
            int member_diff = LiveCommon.GetMemberDiff() + 1;
            for( int i = 0 ; i < LiveCommon.taps.Length;++i )
			{
				UserCard card = LiveCommon.taps[i].UserCardData;
				BaseCardSkillList.BaseCardSkill skill = card.card.GetNormalSkill( card );
                // Lines with no normal skill, or a skill with id 0, get no entry, so positions in
                // skillDatas need not match line numbers; the line is stored separately.
                if (skill != null && skill.m_id != 0)
                {
                    LiveSkillData skillData = new LiveSkillData();
                    skillData.skill = skill;
                    int priority = member_diff <= i ? i - member_diff : member_diff - i;
                    skillData.cutinPriority = priority;
                    skillData.tapBtn = LiveCommon.taps[i];
                    skillData.line = i;
                    skillData.isSkill = false;
                    listSkillData.Add(skillData);
                }
			}
			skillDatas = listSkillData.ToArray();
		}

		public void InitSkillCutin2d(GameStatus.UserCard[] userCardData)
        {
            m_skillCutin2d = SkillCutin2D.Create(userCardData);
        }

        public void InitSkillNameCutin(Font font)
        {
            m_skillNameCutin = SkillNameCutin.Create(font);
        }

		public void StartCutin(LiveSkillData data)
		{
			m_skillNameCutin.Start(data);
            if (m_skillCutin2d != null)
                m_skillCutin2d.Start(data.tapBtn.UserCardData);
		}

		public void Update()
		{
            if (m_skillCutin2d != null)
                m_skillCutin2d.Update();
			if (m_skillNameCutin != null) {
				m_skillNameCutin.Update ();
			}
			if (skillDatas != null)
            {
                int length = skillDatas.Length;
                for (int i = 0; i < length; ++i)
                {
                    LiveSkillData skillData = skillDatas[i];

                    if (skillData.isSkill == true)
                    {
                        // Elapsed milliseconds are rounded each frame, so a 16.6 ms frame adds 17.
                        skillData.effectNowTime += Convert.ToInt32(Time.deltaTime * 1000);
                        if (skillData.effectTime <= skillData.effectNowTime)
                        {
                            // effectTime goes back to the base duration once the effect,
                            // including any extension, has run out.
                            skillData.effectTime = skillData.skill.m_continuousTime;
                            skillData.effectNowTime = 0;
                            skillData.isSkill = false;
                            skillData.tapBtn.SetStatusUp(skillData.isSkill);
                        }
                    }
                }

				LiveSkillData selectedIndex = null;
				// CheckSkill runs for every skill each frame because it advances the counters; the
				// chance roll runs only when it reports a trigger.
				for(int i = 0 ; i < length ; ++i)
				{
					LiveSkillData skillData = skillDatas[i];
					if(CheckSkill(skillData) && IsSkillRate(skillData.skill))
					{
						switch(skillData.skill.m_specialMode)
						{
						// Recovery modes apply at once and never set isSkill, so they have no
						// timed effect.
						case GameStatus.BaseCardSkillList.SkillMode.SecondsStaminaRecovery:
						case GameStatus.BaseCardSkillList.SkillMode.PerfectStaminaRecovery:
							LiveCommon.Recovery(skillData.skill.m_lifeRecovery);
							break;
						default:
                            // Example: with m_continuousTime 5000, a second firing at
                            // effectNowTime 3000 sets effectTime to 10000, so the effect ends 7000
                            // ms later.
                            if (skillData.isSkill)
                            {
                                // Firing again while active raises effectTime, which the end check
                                // uses, so the effect runs longer.
                                skillData.effectTime += skillData.skill.m_continuousTime;
                            }
                            else
                            {
                                skillData.isSkill = true;
                                skillData.effectNowTime = 0;
                                skillData.tapBtn.SetStatusUp(skillData.isSkill);
                                skillData.effectTime = skillData.skill.m_continuousTime;
                            }
							break;
						}

						// Among the skills firing this frame, recovery ones included, the lowest
						// line is chosen for presentation. The effects of all of them have already
						// been applied.
						if(selectedIndex == null)
						{
							selectedIndex = skillData;
						}
						else if(skillData.line < selectedIndex.line)
						{
							selectedIndex = skillData;
						}
					}
				}
				
				//どれか１つのスキルが該当した

				if(selectedIndex != null)
				{
					// In the tutorial, or while a name cut-in is showing, the chosen skill gets no
					// presentation.
					if( LiveCommon.livePlayMode == PlayMode.Tutorial || isCutin ){return;}
					// With cut-ins turned off in save data, only the card's skill voice plays.
					if( ! SaveData.m_isCutin )
					{
						SoundControl.PlaySkillVoice(selectedIndex.userCard.m_cardId);
						return;
					}
				   
					// The callback runs before StartCutin, which also needs InitSkillNameCutin to
					// have run.
					if( m_onSkillCutin != null )
					{
						m_onSkillCutin (selectedIndex);
					}
					StartCutin(selectedIndex);
				}
			}
		}

		// カットインの長さ表示用
		public void UpdateName()
		{
			// Hides the name cut-in once it reports its end; this is called separately from
			// Update.
			if (m_skillNameCutin != null && m_skillNameCutin.IsEnd())
			{
				m_skillNameCutin.ActiveControl(false);
			}
		}

		public bool IsSkillDisableDamage(Evaluation eva)
		{
			bool result = false;
			// Init must have run. True only while a BadBelowStamina effect is active and the
			// judgement is BAD or MISS.
			for(int i = 0 ; i < skillDatas.Length; ++i)
			{
				LiveSkillData skillData = skillDatas[i];
				if(skillData.isSkill && skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.BadBelowStamina))
				{
					if( eva.Equals(Evaluation.BAD) 
					 || eva.Equals(Evaluation.MISS))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		public bool IsSkillGoodToPerfect()
		{
			bool result = false;
			// True while any GoodMoreGoodIsPerfect effect is active.
			for(int i = 0 ; i < skillDatas.Length ; ++ i)
			{
				LiveSkillData skillData = skillDatas[i];
				if(skillData.isSkill && skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.GoodMoreGoodIsPerfect))
				{
					result = true;
					break;
				}
			}
			return result;
		}

        public bool IsSkillCombo()
        {
            bool result = false;

            for (int i = 0; i < skillDatas.Length; ++i)
            {
                LiveSkillData skillData = skillDatas[i];
                if (skillData.isSkill && skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.GoodMoreCombo))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

		public bool IsSkillConnectBonus()
		{
			bool result = false;
			
			for(int i = 0 ; i < skillDatas.Length ; ++ i)
			{
				LiveSkillData skillData = skillDatas[i];
				if(skillData.isSkill && skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.PerfectConnectScoreUp))
				{
					result = true;
					break;
				}
			}
			
			return result;
		}
		
		public float GetScorePercentUpSkill()
		{
			float percent = 1;

			for(int i = 0 ; i < skillDatas.Length ; ++ i)
			{
				LiveSkillData skillData = skillDatas[i];
				if(skillData.isSkill)
				{
					if( skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.SecondsScoreUp) || 
						skillData.skill.m_specialMode.Equals(GameStatus.BaseCardSkillList.SkillMode.PerfectScoreUp))
					{
						// Active SecondsScoreUp and PerfectScoreUp effects stack by multiplying.
						// Example: two 20 percent skills give 1.2 * 1.2 = 1.44.
						percent *= (1 + skillData.skill.m_scoreUp/100f);
					}
				}
			}

			return percent;
		}

		private bool CheckSkill(LiveSkillData skillData)
		{
			bool result = false;

			// Modes not listed here never trigger.
			switch(skillData.skill.m_specialMode)
			{
			case GameStatus.BaseCardSkillList.SkillMode.SecondsScoreUp:
			case GameStatus.BaseCardSkillList.SkillMode.SecondsStaminaRecovery:
				// Timed modes fire once the accumulated milliseconds reach m_rateIntervalTime. The
				// counter then resets to 0, dropping any surplus.
				skillData.count += Convert.ToInt32(Time.deltaTime * 1000);
				if(skillData.skill.m_rateIntervalTime <= skillData.count )
				{
					skillData.count = 0;
					result = true;
				}
				break;
			case GameStatus.BaseCardSkillList.SkillMode.PerfectScoreUp:
			case GameStatus.BaseCardSkillList.SkillMode.PerfectStaminaRecovery:
			case GameStatus.BaseCardSkillList.SkillMode.PerfectConnectScoreUp:
				// Note modes pass running totals from LiveCommon.score: perfects; bad plus miss;
				// or perfect plus good.
				result = SkillNoteCountCheck(skillData, LiveCommon.score.perfectCount);
				break;
			case GameStatus.BaseCardSkillList.SkillMode.BadBelowStamina:
				result = SkillNoteCountCheck(skillData, LiveCommon.score.badCount + LiveCommon.score.missCount);
				break;
			case GameStatus.BaseCardSkillList.SkillMode.GoodMoreGoodIsPerfect:
            case GameStatus.BaseCardSkillList.SkillMode.GoodMoreCombo:
				result = SkillNoteCountCheck(skillData, LiveCommon.score.perfectCount + LiveCommon.score.goodCount); 
				break;
			}
			return result;
		}

		private bool SkillNoteCountCheck(LiveSkillData skillData, int count)
		{
			bool result = false;
			// Only the change since the last call counts, so a frame with no new notes leaves the
			// counter untouched. Example: with m_noteCount 10, a count of 8 plus 5 new notes
			// reaches 13, the skill fires and 3 carry over. It fires at most once per call, even
			// if the jump covers several thresholds.
			int num = count - skillData.lastCheckCount;
			if(num != 0 )
			{
				skillData.count += num;

                if (skillData.skill.m_noteCount <= skillData.count)
				{
					skillData.count -= skillData.skill.m_noteCount;
					result = true;
				}
				skillData.lastCheckCount = count;
			}

			return result;
		}

		private static bool IsSkillRate(BaseCardSkillList.BaseCardSkill skill)
		{
			// A null skill never passes; FullTime skills pass whenever they are checked.
			if(skill == null){return false;}
			// Random.Range with ints excludes 100, so values 0 to 99 and the < test give rate
			// chances in 100; rate 0 never fires.
			int rate = skill.m_skillType.Equals(GameStatus.BaseCardSkillList.SkillType.FullTime) ? 100 : skill.m_rate;
			int rndSeed = UnityEngine.Random.Range(0, 100);
			return rndSeed < rate;
		}
		
		public static void GetCenterSkill(UserCard centerCard, int[] attrs)
		{
			if(centerCard == null){return;}

			BaseCardSkillList.BaseCardSkill centerSkill = centerCard.card.GetCenterSkill( centerCard );
			if(IsSkillRate(centerSkill))
			{
				// Changes attrs in place. Example: 5000 with an m_upRate of 10 becomes 5500.
				// Nothing changes if there is no center skill or the roll fails. m_upRate needs at
				// least as many entries as attrs.
				for(int i = 0; i < attrs.Length; ++i)
				{
					attrs[i] += Mathf.RoundToInt(attrs[i] * (centerSkill.m_upRate[i]/100.0f));
				}
			}
		}

		public void SetOnSkillCutin( Action<LiveSkillData> action) 
		{
			m_onSkillCutin = action;
		}

		public void Dispose()
		{
			skillDatas = null;
			m_onSkillCutin = null;
			// The shared instance is dropped first while this method goes on with this object. The
			// next GetInstance builds a new instance with no skills or cut-ins until they are
			// initialised again.
			instance = null;
			if(m_skillNameCutin != null )
			{
				m_skillNameCutin.Dispose();
				m_skillNameCutin = null;
			}
            if (m_skillCutin2d != null)
            {
                m_skillCutin2d.Dispose();
                m_skillCutin2d = null;
            }
		}

		
		public void SetColor(Color color){
			if( m_skillNameCutin != null ){
				m_skillNameCutin.SetColor(color);
			}
            if (m_skillCutin2d != null)
                m_skillCutin2d.SetColor(color);
		}
	}
}
