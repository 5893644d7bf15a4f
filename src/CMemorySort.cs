/*
 * Sorts a card list in place with List.Sort and a comparison chosen by sort type, then returns the
 * same list. Each stat comparison orders by that stat, highest first, and falls back to SortTotal
 * on a tie. SortTotal breaks ties by rarity, life, the three attributes, and finally idol ID in
 * ascending order.
 */
using System.Collections.Generic;
using GameStatus;

// カードの並び替え
public static class CMemorySort
{
	public static List<GameStatus.UserCard> Sort(List<GameStatus.UserCard> cardList, MemorySortType sortTyep)
	{
		switch (sortTyep)
		{
		case MemorySortType.TOTAL:
			// List.Sort is not stable, so cards that compare equal on every key can swap places.
			cardList.Sort(SortTotal);
			break;
		case MemorySortType.STAMINA:
			cardList.Sort(SortStamina);
			break;
		case MemorySortType.ATTRIBUTE1:
			cardList.Sort(SortAttribute1);
			break;
		case MemorySortType.ATTRIBUTE2:
			cardList.Sort(SortAttribute2);
			break;
		case MemorySortType.ATTRIBUTE3:
			cardList.Sort(SortAttribute3);
			break;
		// Any other sort type leaves the list in its current order.
		default:
			break;
		}

		return cardList;
	}

	//! 並び変え：総合力
	private static int SortTotal(GameStatus.UserCard right, GameStatus.UserCard left)
	{
		// The parameter names are reversed relative to List.Sort's (x, y): this returns total(y) -
		// total(x). If x has 100 and y has 150, the result is 50 and x is placed after y, which
		// gives a descending order.
		int rTotal = GetTotal(left);
		int lTotal = GetTotal(right);

		// 並び替えの値が同じだった場合、比較用条件を追加
		if (rTotal == lTotal)
		{
			// レア度
			if (left.getRarityID() != right.getRarityID()) {
				// Like the checks below, this subtracts first argument from second, so higher
				// values come first.
				return (int)(left.getRarityID()-right.getRarityID());
			}
			// HP
			if (left.getLife() != right.getLife() ) {
				return left.getLife() - right.getLife();
			}
			// 体力
			if (left.getAttr1() != right.getAttr1()) {
				return left.getAttr1() - right.getAttr1();
			}
			// 気力
			if (left.getAttr2() != right.getAttr2()) {
				return left.getAttr2() - right.getAttr2();
			}
			// 技術
			if (left.getAttr3() != right.getAttr3()) {
				return left.getAttr3() - right.getAttr3();
			}
			// キャラを指定する必要があるので最後に左右逆に指定すること
			if ( left.getIdolID() != right.getIdolID() ) {
				// The subtraction is reversed here, so a smaller idol ID comes first.
				return (int)(right.getIdolID() - left.getIdolID());
			}
		}

		// Reached with 0 only when every key above is equal.
		return rTotal - lTotal;
	}

	//! 並び変え：スタミナ
	private static int SortStamina(GameStatus.UserCard right, GameStatus.UserCard left)
	{
		if (left.getLife() == right.getLife())
		{
			return SortTotal(right, left);
		}

		// Second minus first, so a higher life comes first.
		return left.getLife() - right.getLife();
	}

	//! 並び変え：属性１
	private static int SortAttribute1(GameStatus.UserCard right, GameStatus.UserCard left)
	{
		if (left.getAttr1() == right.getAttr1())
		{
			return SortTotal(right, left);
		}

		return left.getAttr1() - right.getAttr1();
	}

	//! 並び変え：属性２
	private static int SortAttribute2(GameStatus.UserCard right, GameStatus.UserCard left)
	{
		if (left.getAttr2() == right.getAttr2())
		{
			return SortTotal(right, left);
		}

		return left.getAttr2() - right.getAttr2();
	}

	//! 並び変え：属性３
	private static int SortAttribute3(GameStatus.UserCard right, GameStatus.UserCard left)
	{
		if (left.getAttr3() == right.getAttr3())
		{
			return SortTotal(right, left);
		}

		return left.getAttr3() - right.getAttr3();
	}

	//! 値を取得する
	private static int GetTotal (GameStatus.UserCard data)
	{
		return data.getLife () + data.getAttr1 () + data.getAttr2 () + data.getAttr3 ();
	}
}
