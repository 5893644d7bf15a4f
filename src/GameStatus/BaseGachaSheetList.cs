/*
 * Holds gacha sheet rows, each a weighted card entry for the gacha whose id it carries. Each row
 * builds its CardInfo once, so gacha code can filter by rarity and show card names.
 */
namespace GameStatus
{
	///=============================================================
	/// <summary>
	/// BaseGachaSheet情報
	/// </summary>
	///=============================================================
	public class BaseGachaSheetList : StatusBase<BaseGachaSheetList.BaseGachaSheet, GameDataStruct.BaseGachaSheet>
	{
		public BaseGachaSheetList() : base(null) {}

		///=============================================================
		/// <summary>
		/// ガチャシート情報
		/// </summary>
		///=============================================================
		public class BaseGachaSheet
		{
			public readonly GameDataStruct.BaseGachaSheet m_info;
			public readonly CardInfo  m_card;

			public BaseGachaSheet(GameDataStruct.BaseGachaSheet info)
			{
				this.m_info = info;
				// BaseGachaTypeList reads this card for its rarity rank, names, team and id.
				this.m_card = new CardInfo(m_info.card_id,1);
			}
		}
	}
}
