/*
 * Wraps each card of a user card list in a CMemoryCard and keeps them in one list that callers
 * index, filter for tapping and re-sort in place. The SetCanTap and SetDisable methods run a
 * per-card check on the card's data and pass the reason text that check returns to SetCanTap. Sort
 * reorders the shared list, so any view built from it must be rebuilt to show the new order.
 */
using System;
using System.Collections.Generic;
using GameStatus;

public class CMemoryCardList
{
	/// <summary>
	/// Holds one CMemoryCard per source entry; its order is the display order and changes only
	/// through Sort.
	/// </summary>
	private List<CMemoryCard> m_CardList;

	public CMemoryCardList(UserCardList cardInfo)
	{
		m_CardList = new List<CMemoryCard>();
		// Cards are added in cardInfo's own order, so before any Sort index i here matches
		// cardInfo[i]; a zero Length leaves an empty list.
		for( int i = 0; i < cardInfo.Length; ++i )
		{
			m_CardList.Add(new CMemoryCard(cardInfo[i]));
		}
	}
	
	public int GetNumof()
	{
		return m_CardList.Count;
	}
	
	/// <summary>
	/// Uses the List indexer, so an Index outside 0..GetNumof()-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public CMemoryCard Get(int Index)
	{
		return m_CardList[Index];
	}

	/// <summary>
	/// Cards whose isPowerup check returns true are skipped and keep their current tap state; every
	/// other card gets CanTap with the reason text that check returned.
	/// </summary>
	public void SetCanTapLimitPowerup(bool CanTap)
	{
		string ReasonText;
		foreach( CMemoryCard Card in m_CardList )
		{
			// ReasonText is an out argument, so each iteration gets a fresh value from this card's
			// own check before SetCanTap uses it.
			if( Card.GetUserCardData().isPowerup(out ReasonText) == true ){
				continue;
			}

			Card.SetCanTap(CanTap, ReasonText);
		}
	}

	/// <summary>
	/// Same pattern as SetCanTapLimitPowerup, but cards passing isEvolve are the ones left
	/// unchanged.
	/// </summary>
	public void SetCanTapLimitEvolve(bool CanTap)
	{
		string ReasonText;
		foreach( CMemoryCard Card in m_CardList )
		{
			if( Card.GetUserCardData().isEvolve(out ReasonText) == true ){
				continue;
			}
			
			Card.SetCanTap(CanTap, ReasonText);
		}
	}

	/// <summary>
	/// Only ever disables: cards that fail isPowerupMaterial against SourceCard are set untappable
	/// with the check's reason, and cards that pass keep whatever state earlier calls gave them, so
	/// a card disabled before stays disabled.
	/// </summary>
	public void SetDisableCanTapLimitPowerup(UserCard SourceCard)
	{
		string ReasonText;
		foreach( CMemoryCard Card in m_CardList )
		{
			if( Card.GetUserCardData().isPowerupMaterial(SourceCard, out ReasonText) == false ){
				Card.SetCanTap(false, ReasonText);
			}
		}
	}

	/// <summary>
	/// Same one-way disabling as SetDisableCanTapLimitPowerup, using isEvolveMaterial with true as
	/// its third argument.
	/// </summary>
	public void SetDisableCanTapLimitEvolve(UserCard SourceCard)
	{
		string ReasonText;
		foreach( CMemoryCard Card in m_CardList )
		{
			if( Card.GetUserCardData().isEvolveMaterial(SourceCard, out ReasonText, true) == false ){
				Card.SetCanTap(false, ReasonText);
			}
		}
	}

	/// <summary>
	/// Disables every card for which isUnitSet fails for this unit and position, leaving passing
	/// cards untouched.
	/// </summary>
	public void SetDisableCanTapUnitCard(UserUnitList.UserUnit unit, int position)
	{
		string ReasonText;
		foreach( CMemoryCard Card in m_CardList )
		{
			if( Card.GetUserCardData().isUnitSet(unit, position, out ReasonText) == false ){
				Card.SetCanTap(false, ReasonText);
			}
		}
	}

	/// <summary>
	/// Each comparer sorts by the chosen key and breaks ties by m_cardId, or by m_id for DATE, so
	/// List.Sort, which is not stable, still gives a repeatable order unless both keys are equal.
	/// An order type or target not listed leaves the list unchanged.
	/// </summary>
	public void Sort(CCardSortType CardSortType)
	{
		switch(CardSortType.GetOrderType())
		{
			case ECardSortOrderType.ASCENDING:
				switch(CardSortType.GetTargetType())
				{
					// Example: levels 3 and 5 give 3 before 5; two level-5 cards with card ids 10
					// and 20 give 10 before 20.
					case ECardSortTargetType.LEVEL   : m_CardList.Sort( (a, b) => { return a.GetUserCardData().m_lv == b.GetUserCardData().m_lv ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().m_lv.CompareTo(b.GetUserCardData().m_lv); } ); break;
					case ECardSortTargetType.RARITY  : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getRarityID() == b.GetUserCardData().getRarityID() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getRarityID().CompareTo(b.GetUserCardData().getRarityID()); } ); break;
					case ECardSortTargetType.FRIENDLY: m_CardList.Sort( (a, b) => { return a.GetUserCardData().getFriendly() == b.GetUserCardData().getFriendly() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getFriendly().CompareTo(b.GetUserCardData().getFriendly()); } ); break;
					case ECardSortTargetType.ATTR1   : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getAttr1() == b.GetUserCardData().getAttr1() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr1().CompareTo(b.GetUserCardData().getAttr1()); } ); break;
					case ECardSortTargetType.ATTR2   : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getAttr2() == b.GetUserCardData().getAttr2() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr2().CompareTo(b.GetUserCardData().getAttr2()); } ); break;
					case ECardSortTargetType.ATTR3   : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getAttr3() == b.GetUserCardData().getAttr3() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr3().CompareTo(b.GetUserCardData().getAttr3()); } ); break;
					case ECardSortTargetType.CHARA   : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getIdolID() == b.GetUserCardData().getIdolID() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getIdolID().CompareTo(b.GetUserCardData().getIdolID()); } ); break;
					case ECardSortTargetType.LIFE    : m_CardList.Sort( (a, b) => { return a.GetUserCardData().getLife() == b.GetUserCardData().getLife() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getLife().CompareTo(b.GetUserCardData().getLife()); } ); break;
					// DATE compares m_unixdate and falls back to m_id rather than m_cardId.
					case ECardSortTargetType.DATE    : m_CardList.Sort( (a, b) => { return a.GetUserCardData().m_unixdate == b.GetUserCardData().m_unixdate ? a.GetUserCardData().m_id.CompareTo(b.GetUserCardData().m_id) : a.GetUserCardData().m_unixdate.CompareTo(b.GetUserCardData().m_unixdate); } ); break;
				}
			break;
			
			case ECardSortOrderType.DESCENDING:
				switch(CardSortType.GetTargetType())
				{
					// Naming the parameters (b, a) swaps the arguments of the same body, which
					// reverses the key and the tiebreak together: levels 5 before 3, and for equal
					// levels card id 20 before 10.
					case ECardSortTargetType.LEVEL   : m_CardList.Sort( (b, a) => { return a.GetUserCardData().m_lv == b.GetUserCardData().m_lv ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().m_lv.CompareTo(b.GetUserCardData().m_lv); } ); break;
					case ECardSortTargetType.RARITY  : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getRarityID() == b.GetUserCardData().getRarityID() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getRarityID().CompareTo(b.GetUserCardData().getRarityID()); } ); break;
					case ECardSortTargetType.FRIENDLY: m_CardList.Sort( (b, a) => { return a.GetUserCardData().getFriendly() == b.GetUserCardData().getFriendly() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getFriendly().CompareTo(b.GetUserCardData().getFriendly()); } ); break;
					case ECardSortTargetType.ATTR1   : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getAttr1() == b.GetUserCardData().getAttr1() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr1().CompareTo(b.GetUserCardData().getAttr1()); } ); break;
					case ECardSortTargetType.ATTR2   : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getAttr2() == b.GetUserCardData().getAttr2() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr2().CompareTo(b.GetUserCardData().getAttr2()); } ); break;
					case ECardSortTargetType.ATTR3   : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getAttr3() == b.GetUserCardData().getAttr3() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getAttr3().CompareTo(b.GetUserCardData().getAttr3()); } ); break;
					case ECardSortTargetType.CHARA   : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getIdolID() == b.GetUserCardData().getIdolID() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getIdolID().CompareTo(b.GetUserCardData().getIdolID()); } ); break;
					case ECardSortTargetType.LIFE    : m_CardList.Sort( (b, a) => { return a.GetUserCardData().getLife() == b.GetUserCardData().getLife() ? a.GetUserCardData().m_cardId.CompareTo(b.GetUserCardData().m_cardId) : a.GetUserCardData().getLife().CompareTo(b.GetUserCardData().getLife()); } ); break;
					case ECardSortTargetType.DATE    : m_CardList.Sort( (b, a) => { return a.GetUserCardData().m_unixdate == b.GetUserCardData().m_unixdate ? a.GetUserCardData().m_id.CompareTo(b.GetUserCardData().m_id) : a.GetUserCardData().m_unixdate.CompareTo(b.GetUserCardData().m_unixdate); } ); break;
				}
			break;
		}
	}
}
