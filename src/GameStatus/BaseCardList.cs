/*
 * Turns each card master record into a BaseCard holding two stages, each with rarity, card id,
 * name, message and four stat values, plus card-wide skill and model ids. Per-user methods map the
 * UserCard's evolve rank to a stage index, then look up growth data in
 * GameData.inst.m_baseCardGrowList by that stage's rarity and the card's grow type. Level caps,
 * experience and coin costs come from that growth data. Stats interpolate linearly by level
 * between the stage 0 and stage 1 values. Skills come from the global skill list by id, with
 * optional override names.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseCardList : StatusBase<BaseCardList.BaseCard, GameDataStruct.BaseCard>
	{
		public class BaseCard
		{
			// 基礎データ
			public class Stage
			{
				public readonly uint		m_rairtyID;
				public readonly uint		m_cardID;
				public readonly int[]		m_attr;
				public readonly string		m_message;
				public readonly string		m_cardName;

				public Stage(uint rarityID, uint cardID, string cardName, string message, int life, int attr1, int attr2, int attr3)
				{
					// Index 0 holds life and indexes 1 to 3 hold attr1 to attr3; GetLife reads
					// index 0 and GetAttr(attr) reads attr + 1.
					m_attr = new int[4];
					m_rairtyID = rarityID;
					m_cardID = cardID;
					m_message = message;
					m_cardName = cardName;
					// Empty names become null, so GetCardName returns null rather than an empty
					// string.
					if (string.IsNullOrEmpty(m_cardName)){ m_cardName = null; }
					m_attr[0] = life;
					m_attr[1] = attr1;
					m_attr[2] = attr2;
					m_attr[3] = attr3;
					// Runs after m_message is assigned and may replace it through the ref
					// parameter.
					Uitl.SetMessageString(ref m_message);
				}
			}
			//--------------------
			public readonly Stage[]						m_stage;
			public readonly uint						m_charaID;
			public readonly uint						m_cardNo;
			public readonly int							m_growType;
			public readonly uint						m_centerSkillID;
			public readonly uint						m_normalSkillID;
			public readonly string						m_centerSkillUpName;
			public readonly string						m_normalSkillUpName;
			public readonly uint						m_bodyModelID;
			public readonly uint						m_costumeModelID;
			public readonly uint						m_hairModelID;
			//--------------------
			public BaseCard(GameDataStruct.BaseCard info){
				// Exactly two stages, so stage lookups need an evolve rank of 1 or 2.
				m_stage = new Stage[2];
				m_charaID = info.chara_id;
				m_cardNo = (uint)info.card_no;
				m_growType = info.grow_type;
				m_stage[0] = new Stage(info.rarity_id0, info.card_id0, info.card_name0, info.speech0_text, info.attr4_0, info.attr1_0, info.attr2_0, info.attr3_0);
				m_stage[1] = new Stage(info.rarity_id1, info.card_id1, info.card_name1, info.speech1_text, info.attr4_1, info.attr1_1, info.attr2_1, info.attr3_1);
				m_centerSkillID = info.center_skill_id;
				m_normalSkillID = info.normal_skill_id;
				m_centerSkillUpName = info.center_skill_name;
				// Empty override names are normalised to null, so the skill-name getters only need
				// a null test.
				if (string.IsNullOrEmpty(m_centerSkillUpName)){ m_centerSkillUpName = null; }
				m_normalSkillUpName = info.normal_skill_name;
				if (string.IsNullOrEmpty(m_normalSkillUpName)){ m_normalSkillUpName = null; }
				// 表示の下準備
				Uitl.SetMessageString(ref m_centerSkillUpName);
				Uitl.SetMessageString(ref m_normalSkillUpName);
				m_bodyModelID = info.body_model;
				m_costumeModelID = info.costume_model;
				m_hairModelID = info.hair_model;
			}
			/// <summary>
			/// Evolve rank counts from 1: rank 1 maps to stage 0 and rank 2 maps to stage 1.
			/// </summary>
			private static int getUserCardStage(UserCard user){
				return user.getEvolveRank() - 1;
			}
			//------------------------------
			public BaseCardGrowList.BaseCardGrow getGrow(UserCard user)
			{
				return getGrow(getUserCardStage(user));
			}
			public BaseCardGrowList.BaseCardGrow getGrow(int stage)
			{
				// Growth data is keyed by the stage's rarity together with the card-wide grow
				// type, so the two stages can differ in level cap and experience curve.
				return global::GameData.inst.m_baseCardGrowList.getGrow(m_stage[stage].m_rairtyID, m_growType);
			}
			private int GetAttrCalc(UserCard user, int type)
			{
				// Interpolation uses the final stage's level cap as the top of the range, whatever
				// stage the user is at; level 1 gives the stage 0 value and the cap gives the
				// stage 1 value.
				BaseCardGrowList.BaseCardGrow grow = getGrow(1);
				int maxLv = grow.m_maxlv - 1;
				int nowLv = user.getLv() - 1;
				int NormalAttr = m_stage[0].m_attr[type];
				int MaxAttr = m_stage[1].m_attr[type];
				// Integer math truncates. For example, stage 0 value 100, stage 1 value 500, cap
				// 50 and level 25 gives (400 * 24) / 49 + 100 = 195 + 100 = 295.
				return ((MaxAttr - NormalAttr) * nowLv) / maxLv + NormalAttr;
			}
			public int GetLife(UserCard user)
			{
				return GetAttrCalc(user, 0);
			}
			public int GetAttr(UserCard user, int attr)
			{
				return GetAttrCalc(user, attr + 1);
			}
			//------------------------------
			public int GetLimitLv(UserCard user)
			{
				// This uses the cap of the user's current stage, whereas GetMaxLv reads the stage
				// 1 cap.
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				return grow.m_maxlv;
			}
			public int GetMaxLv(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(1);
				return grow.m_maxlv;
			} 
			public int GetNeedExp(UserCard user, int level)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				return grow.GetNeedExp(level);
			}
			public int GetNeedExp(UserCard user)
			{
				return GetNeedExp(user, user.getLv());
			}
			public int GetTotalExp(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				// Cumulative experience needed to reach the current level, plus the experience
				// held within that level.
				return grow.GetTotalExp(user.getLv()) + user.getExp();
			}
			public int GetPowerupMaterialExp(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				long nowExp = GetTotalExp(user);
				int get = grow.m_info.up_exp_default;
				// up_exp_rate is in units of 1/10000 and rounded up, computed in long to hold the
				// product. For example, total 12345 at rate 500 gives (6172500 + 9999) / 10000 =
				// 618, which is added to up_exp_default.
				long ratio = (nowExp * grow.m_info.up_exp_rate + 9999) / 10000;
				get += (int)ratio;
				return get;
			}
			public int GetPowerupMaterialUseCoin(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				long get = GetPowerupMaterialExp(user);
				// Material exp times up_coin_rate percent, rounded up; for example, 618 exp at
				// rate 150 gives (92700 + 99) / 100 = 927 coins.
				get = (get * grow.m_info.up_coin_rate + 99) / 100;		// roundup
				return (int)get;
			}
			public int GetEvolveMaterialUseCoin(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				return grow.m_info.evolve_coin;
			}
			//------------------------------
			public int getLimitFriendly(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(getUserCardStage(user));
				// The current stage's friendliness cap, paired with getMaxFriendly, which reads
				// the stage 1 cap, in the same way as GetLimitLv and GetMaxLv.
				return grow.m_maxfriendly;
			}
			public int getMaxFriendly(UserCard user)
			{
				BaseCardGrowList.BaseCardGrow grow = getGrow(1);
				return grow.m_maxfriendly;
			} 
			//------------------------------
			public BaseCardSkillList.BaseCardSkill GetCenterSkill(UserCard user)
			{
				// The skill comes from the card's fixed id. A null result makes the name getters
				// return a fixed fallback string and the help getters return an empty string.
				return global::GameData.inst.m_baseCardSkillList.getSkill(m_centerSkillID);
			}
			public string GetCenterSkillName(UserCard user)
			{
				BaseCardSkillList.BaseCardSkill skill = GetCenterSkill(user);
				if (skill == null){
					return "なし";
				}
				// The override name replaces the skill's own name only when the skill exists; with
				// no skill the fallback string wins even if an override is set.
				if (m_centerSkillUpName != null){ return m_centerSkillUpName; }
				return skill.m_name;
			}
			public string GetCenterSkillHelp(UserCard user)
			{
				BaseCardSkillList.BaseCardSkill skill = GetCenterSkill(user);
				if (skill == null){
					return string.Empty;
				}
				return skill.m_help;
			}
			//------------------------------
			public BaseCardSkillList.BaseCardSkill GetNormalSkill(UserCard user)
			{
				return global::GameData.inst.m_baseCardSkillList.getSkill(m_normalSkillID);
			}
			public string GetNormalSkillName(UserCard user)
			{
				BaseCardSkillList.BaseCardSkill skill = GetNormalSkill(user);
				if (skill == null){
					return "なし";
				}
				if (m_normalSkillUpName != null){ return m_normalSkillUpName; }
				return skill.m_name;
			}
			public string GetNormalSkillHelp(UserCard user)
			{
				BaseCardSkillList.BaseCardSkill skill = GetNormalSkill(user);
				if (skill == null){
					return string.Empty;
				}
				return skill.m_help;
			}
			//------------------------------
			public string GetSerifText(UserCard user)
			{
				int stage = getUserCardStage(user);
				return m_stage[stage].m_message;
			}
			public string GetCardName(UserCard user)
			{
				int stage = getUserCardStage(user);
				return m_stage[stage].m_cardName;
			}
		}
		public BaseCardList() : base()
		{
		}
		/// <summary> cardIdから現在のBaseCardへアクセスする </summary>
		public BaseCard getBaseCard(uint id)
		{
			// Matches against either stage's card id, so both ids of one card resolve to the same
			// BaseCard; the first match in list order wins.
			foreach (BaseCard cs in m_list){
				foreach(BaseCard.Stage s in cs.m_stage){
					if (s.m_cardID == id){
						return cs;
					}
				}
			}
			return null;
		}
		public CardInfo getCardInfo(uint id)
		{
			// The CardInfo is discarded when its card is null, so callers get null for ids with no
			// card.
			CardInfo info = new CardInfo(id, 1);
			if (info.card == null){ return null; }
			return info;
		}
		public override void update (GameDataStruct.BaseCard[] list)
		{
			base.update(list);
		}
	}
}
