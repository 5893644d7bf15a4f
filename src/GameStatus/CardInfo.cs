/*
 * A card used only for calculations. It is built from a card id or copied from a UserCard, and it
 * is flagged as not belonging to the user, read, and locked. ChangeLevel and AddExp move its level
 * and exp, and neither goes past getLimitLv().
 */
using UnityEngine;

namespace GameStatus
{
	/// <summary>
	/// UserCardにほとんど同じなので、継承してます。
	/// Userがないものと考えてくだされ。
	/// Userかどうかでしか区別がないので、計算用もUserかどうか確認してから計算してください。
	/// </summary>
	public class CardInfo : UserCard
	{
		public bool m_isGachaNew = false;

		/// <summary>
		/// 新しく計算用のカードを作る
		/// </summary>
		public CardInfo(uint card_id, int card_level = 1)
		{
			card				= GameData.inst.m_baseCardList.getBaseCard(card_id);
			m_id 				= 0;
			m_cardId 			= card_id;
			m_lv 				= card_level;
			m_exp 				= 0;
			m_friendly 			= 0;
			m_unixdate 			= 0;
			m_locked 			= true;
			
			m_isUserCard		= false;
			m_isRead			= true;
			
			m_isGachaNew		= false;
		}
		
		/// <summary>
		/// UserCardのコピーを作る
		/// </summary>
		static public CardInfo CopyCardInfo(UserCard card)
		{
			CardInfo ret 		= new CardInfo(card.m_cardId);
			ret.m_id 			= card.m_id;
			ret.m_lv 			= card.m_lv;
			ret.m_exp 			= card.m_exp;
			ret.m_friendly 		= card.m_friendly;
			ret.m_unixdate 		= card.m_unixdate;
			ret.m_locked		= card.m_locked;
			return ret;
		}
		
		public void ChangeLevel(int level, int exp = 0)
		{
			m_lv = level;
			m_exp = exp;

			if(m_lv < 1)
			{
				m_lv = 1;
				m_exp = 0;
			}

			// Exp is turned into levels one at a time. For example, level 1 with 250 exp and a
			// need of 100 per level ends at level 3 with 50 exp, unless the limit stops it sooner.
			while(m_lv < getLimitLv() && m_exp >= getNeedExp())
			{
				m_exp -= getNeedExp();
				m_lv++;
			}
			
			if(m_lv >= getLimitLv())
			{
				m_lv = getLimitLv();
				m_exp = 0;
			}
		}

		public void AddExp(int exp)
		{
			while (exp > 0)
			{
				if (m_lv >= getLimitLv())
				{
					m_lv = getLimitLv();
					m_exp = 0;
					return;
				}
				
				// On each level-up m_exp is reset to 0, so only the remainder after the last
				// level-up stays as exp.
				int need = getNextExp();
				if (exp >= need)
				{
					exp -= need;
					m_lv++;
					m_exp = 0;
				}
				else
				{
					m_exp += exp;
					return;
				}
			}
		}

		public void AddEvolve()
		{
			if (isEvolve())
			{
				// The card id is moved by 10000 only when isEvolve() allows it. The card reference
				// set in the constructor is left as it is.
				m_cardId += 10000;
			}
		}
	}
}
