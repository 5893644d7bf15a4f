/*
 * Fields of scene S1721: a memory card list view, its float scroll value, and a memory sort view.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
	public partial class S1721 : CGameScene
	{
		CMemoryCardListView m_MemoryCardListView;
		float m_CardListScrollX;

        CMemorySortView m_MemorySortView;
	}
}
