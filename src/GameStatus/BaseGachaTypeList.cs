/*
 * Gacha types with their rarity weights, price selection, a two-stage weighted draw and a
 * generated help page. A draw first picks a rarity rank from the type's four ratio weights. It
 * then picks a card among the sheet rows that share this type's id and hold a card of that rank,
 * weighted by each row's rate. The help HTML lists the percentages and a card table for each
 * rarity; it is built on first read and then cached.
 */
using UnityEngine;

namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseGachaType情報
	/// </summary>
	///=============================================================
	public class BaseGachaTypeList : StatusBase<BaseGachaTypeList.BaseGachaType, GameDataStruct.BaseGachaType>
	{
		public BaseGachaTypeList() : base(null) {}

		/// <summary>
		/// Returns the first row whose gacha_type equals the enum value, or null.
		/// </summary>
		public BaseGachaType getGachaType(Type type)
		{
			foreach(BaseGachaType gachaType in this.m_list)
			{
				if(gachaType.m_info.gacha_type == (int)type)
				{
					return gachaType;
				}
			}

			return null;
		}

		public enum Type
		{
			Normal = 1,
			Rare   = 2,
			Event  = 3,
		}
		///=============================================================
		/// <summary>
		/// ガチャタイプ情報
		/// </summary>
		///=============================================================
		public class BaseGachaType
		{
			public readonly GameDataStruct.BaseGachaType m_info;
			public readonly int[] m_rarityRate;
			public readonly float[] m_rarityRate100;
			public readonly string m_helpMessage;

			public BaseGachaType(GameDataStruct.BaseGachaType info)
			{
				this.m_info = info;
				// Both arrays are indexed 1 to 4 by rarity rank; index 0 stays 0.
				this.m_rarityRate = new int[5];
				this.m_rarityRate100 = new float[5];
				m_rarityRate[1] = m_info.ratio_1;
				m_rarityRate[2] = m_info.ratio_2;
				m_rarityRate[3] = m_info.ratio_3;
				m_rarityRate[4] = m_info.ratio_4;
				// 率を全数にかける倍率を求める
				int dt = 0;
				for(int i=1;i<=4;i++)
				{
					dt += m_rarityRate[i];
				}
				for(int i=1;i<=4;i++)
				{
					// Ratios of 70, 25, 4 and 1 give a total of 100 and percentages of 70, 25, 4
					// and 1. Ratios of 2, 1, 1 and 0 give 50, 25, 25 and 0. The division is done
					// in float, so ratios that are all zero give NaN rather than an exception.
					m_rarityRate100[i] = 100.0f*m_rarityRate[i]/dt;
				}

				this.m_helpMessage = Uitl.SetMessageString(this.m_info.help_message);
			}

			/// <summary>
			/// ヘルプHTMLテキスト.
			/// </summary>
			private string webtemp;
			public string m_helpHtmlText
			{
				get
				{
					// A null cache means the page has not been built yet.
					if(this.webtemp != null) return this.webtemp;
					return (this.webtemp = this.initWebText());
				}
			}

			/// <summary>
			/// ヘルプHTMLテキストサイズ.
			/// </summary>
			public Vector2 m_helpHtmlSize
			{
				get
				{
					return new Vector2(1280f,818f);
				}
			}

			private static int getRand(int min, int max)
			{
				// Random.Range with int arguments excludes max, so the +1 makes max inclusive:
				// getRand(1,4) yields 1 to 4.
				return UnityEngine.Random.Range(min, max+1);
			}
			public GachaPriceInfo getUsePriceInfo()
			{
				// The first item pays only if it and its single price are set and the player holds
				// at least one single pull's worth of it. Otherwise the second item pair is used,
				// whatever the player holds.
				if(m_info.item_id1 > 0 && m_info.price1_1 > 0)
				{
					// 優先チケットを持っているか
					int itemNum = GameData.inst.m_itemList.getItemNum((ItemIDType)(int)m_info.item_id1);
					if(itemNum >= m_info.price1_1)
					{
						return new GachaPriceInfo(GachaPriceInfo.LotItemType.Priority,(ItemIDType)(int)m_info.item_id1,m_info.price1_1,m_info.price1_10);
					}
				}
				return new GachaPriceInfo(GachaPriceInfo.LotItemType.Normal,(ItemIDType)(int)m_info.item_id2,m_info.price2_1,m_info.price2_10);
			}
			public uint getRandomCard()
			{
				int rare = 1; // HRなしはSRにする

				int allrate = 0;
				// トータル
				for(int i=1; i<m_rarityRate.Length; i++)
				{
					allrate += m_rarityRate[i];
				}
				// Example with weights 70, 25, 4 and 1: a roll of 72 becomes 2 after rank 1 and
				// -23 after rank 2, so the rank is 2. A roll of 70 reaches 0 at rank 1, so the
				// rank is 1.
				int randA = getRand(1,allrate);
				for(int i=1; i<m_rarityRate.Length; i++)
				{
					randA -= m_rarityRate[i];
					if(randA <= 0) {rare = i;break;}
				}
				int randB = 0;
				uint resultCard = 0;
				// 対象レアリティのトータル値を求める
				for(int i=0; i<GameData.inst.m_baseGachaSheetList.Length;i++)
				{
					if(GameData.inst.m_baseGachaSheetList[i].m_info.id != this.m_info.id)continue;
					if(GameData.inst.m_baseGachaSheetList[i].m_card == null)continue;
					if(GameData.inst.m_baseGachaSheetList[i].m_card.getRarityRank() != rare)continue;
					randB += GameData.inst.m_baseGachaSheetList[i].m_info.rate;
				}
				// あたりをだす
				randB = getRand(1,randB);
				for(int i=0; i<GameData.inst.m_baseGachaSheetList.Length; i++)
				{
					if(GameData.inst.m_baseGachaSheetList[i].m_info.id != this.m_info.id)continue;
					if(GameData.inst.m_baseGachaSheetList[i].m_card == null)continue;
					if(GameData.inst.m_baseGachaSheetList[i].m_card.getRarityRank() != rare)continue;
					resultCard = GameData.inst.m_baseGachaSheetList[i].m_card.m_cardId;
					randB -= GameData.inst.m_baseGachaSheetList[i].m_info.rate;
					if(randB <= 0)
					{
						return GameData.inst.m_baseGachaSheetList[i].m_card.m_cardId;
					}
				}
				// If the walk never reaches zero, the last matching card is returned. With no
				// matching rows, resultCard stays 0 and 0 is returned.
				if(resultCard != 0)
				{
					return resultCard;
				}
				return 0;
			}
			/// <summary>
			/// Groups cards that share a display name, team and costume flag into one help-table
			/// row, counting how many times each appears.
			/// </summary>
			private class TableSet
			{
				public string cardname;
				public string teamname;
				public bool isCostume;
				public int count;
				public TableSet(string card,string team,bool costume)
				{
					cardname = card;
					teamname = team;
					isCostume = costume;
					count = 1;
				}
				public bool isEquals(TableSet set)
				{
					if(cardname != set.cardname) return false;
					if(teamname != set.teamname) return false;
					if(isCostume != set.isCostume) return false;
					return true;
				}
			}

			private string initWebText()
			{
				string tableTxt;
				string cardPercentText = string.Empty;
				string pickUpCardInfoText = "提供割合<br/>";
				// Goes from rank 4 down to 1, so the highest rank is listed first. rarityID is
				// rank*10+1 (rank 3 gives 31) and is used only to look up the rarity name.
				for(uint rare = 4; rare >= 1; rare--)
				{
					uint rarityID = rare*10 + 1;
					int count = 0;
					System.Collections.Generic.List<TableSet> list = new System.Collections.Generic.List<TableSet>();
					for(int i=0; i<GameData.inst.m_baseGachaSheetList.Length; i++)
					{
						if(GameData.inst.m_baseGachaSheetList[i].m_info.id != m_info.id)continue;
						CardInfo card = GameData.inst.m_baseGachaSheetList[i].m_card;
						if(card == null)continue;
						if(card.getRarityRank() != rare)continue;
						// Counts every matching sheet row, including those merged into one table
						// row, so the kind count can exceed the number of table rows.
						count++;
						string cardname = card.getIdolName();
						string label = card.getCardName();
						if(!string.IsNullOrEmpty(label)) cardname += string.Format(" [{0}]", label);
						TableSet set = new TableSet(cardname,card.getTeamName(),card.isSpecialCostume());
						TableSet findset=null;
						foreach(TableSet obj in list)
						{
							if(obj.isEquals(set))
							{
								findset = obj;
								break;
							}
						}
						if(findset == null)
						{
							list.Add(set);
						}
						else
						{
							findset.count ++;
						}
					}
					tableTxt = string.Empty;
					tableTxt = "<center><table bordercolor=\"#ff44cc\"  border=\"1\" cellspacing =\"0\" >" +
								"<tr bgcolor=\"#ffd5ea\"><td width=\"450px\">メモリー名称</td><td width=\"160px\">所属</td><td width=\"50px\">衣装</td></tr>";
					for(int i=0;i<list.Count;i++)
					{
						TableSet set = list[i];
						string str = set.cardname;
						// A merged row with three entries gets "x3種" after its name.
						if(set.count > 1) str += string.Format("x{0}種",set.count);
						// Row backgrounds alternate between white and light blue by the parity of
						// the index.
						tableTxt += string.Format("<tr  bgcolor=\"#{0}\"><td>{1}</td><td>{2}</td><td align=\"center\">{3}</td></tr>"
													,((i&1)==0)?"ffffff":"ddddff"
													,str
													,set.teamname
													,(set.isCostume==true)?"☆":string.Empty);
					}
					tableTxt += "</table></center>";
					// Ranks with no cards are left out of both the summary and the tables.
					if(count > 0)
					{
						// "##0.#" shows at most one decimal: 4.0 prints as "4" and 2.5 as "2.5".
						cardPercentText    += string.Format(" <br/>{0,2} : {1} 種類  ({2:##0.#} %)<br/>"
								,GameData.inst.m_baseCardRarityList.getRarityName(rarityID)
								,count
								,this.m_rarityRate100[rare])+tableTxt;
						pickUpCardInfoText += string.Format("{0,2} : {1,5:##0.#} %<br/>"
								,GameData.inst.m_baseCardRarityList.getRarityName(rarityID)
								,this.m_rarityRate100[rare]);
					}
				}

				// The percentage summary comes first, followed by the detailed tables.
				return pickUpCardInfoText + cardPercentText;
			}
		}
	}
}
