/*
 * Wraps one user card together with whether it can be tapped and the reason text shown when it
 * cannot; a new card starts tappable with an empty reason.
 */
using UnityEngine;

// １枚の記憶カードデータ
public class CMemoryCard
{
	private GameStatus.UserCard m_UserCardData;
	private string m_ReasonText;	// 灰色になって選択できないときの理由
	private bool m_CanTap;			// タップ可能かどうか

	// コンストラクタ
	public CMemoryCard( GameStatus.UserCard cardData )
	{
		m_UserCardData = cardData;
		m_ReasonText = string.Empty;
		m_CanTap = true;
	}


	// 記憶カードデータの取得
	public GameStatus.UserCard GetUserCardData()
	{
		return m_UserCardData;
	}


	// 設定
	public void SetCanTap( bool CanTap, string ReasonText )
	{
		m_CanTap = CanTap;
		m_ReasonText = ReasonText;
	}

	public bool IsCanTap()
	{
		return m_CanTap;
	}

	public string GetReasonText()
	{
		return m_ReasonText;
	}
}
