/*
 * Keeps the selected cards in the order they were added; each card appears at most once.
 */
using System.Collections.Generic;
using GameStatus;

// 選択済みカードのリスト
public class CMemorySelectedCardList
{
	private List<GameStatus.UserCard> m_CardList; //!< 管理データ

	// コンストラクタ
	public CMemorySelectedCardList()
	{
		m_CardList = new List<GameStatus.UserCard>();
	}

	//! カードを追加する
	public void Add(GameStatus.UserCard cardData)
	{
		// Removing first moves a card that is added again to the end instead of storing it twice.
		this.Remove(cardData);
		m_CardList.Add(cardData);
	}

	//! カードを消す
	public void Remove(GameStatus.UserCard cardData)
	{
		// Uses the list's default equality on UserCard, whereas GetIndex compares m_id.
		m_CardList.Remove(cardData);
	}

	//! カードデータを取得する
	public GameStatus.UserCard GetUserCardData(int Index)
	{
		return m_CardList[Index];
	}

	//! 数を取得する
	public int GetNumof()
	{
		return   m_CardList.Count;
	}

	//! カードの順番を取得する
	public int GetIndex(GameStatus.UserCard cardData)
	{
		for (int i = 0; i < m_CardList.Count; ++i)
		{
			// Matches on m_id, so a different UserCard object with the same id is also found.
			if (m_CardList[i].m_id == cardData.m_id)
			{
				return i;
			}
		}

		return -1;
	}
}
