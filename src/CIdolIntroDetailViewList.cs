/*
 * Pages idol detail views horizontally inside a masked area, where slot i holds the view for the
 * idol with zero-based index i. Only the current page and its neighbours are kept alive. Each view
 * is placed at m_Pos shifted right by i mask widths.
 */
using UnityEngine;

/// =============================================================================
/// <summary>
/// アイドル詳細リスト
/// </summary>
/// =============================================================================
public class CIdolIntroDetailViewList : CPageViewList<CIdolIntroDetailView>
{
	GameData m_GameData = null;
	public CIdolIntroDetailViewList(Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Rect MaskRect, GameData gameData, CGameObjectFactory GameObjectFactory)
		:base(Project.Unity.Scene.Canvas.Layer1, Pos, ZOrder, BasePos, BaseZ, MaskRect, 9,  GameObjectFactory)
	{
		// The game data must be stored before BuildList runs, because BuildList passes it into
		// every view it creates.
		m_GameData = gameData;
		BuildList();
		UpdateBase();
		Project.Common.ObjectSorting(m_Mask.GetSprite().GetGameObject());
	}
	public override void Dispose()
	{
		base.Dispose();
	}
	public override void BuildList()
	{
		// Slots within one of the current page are created if empty, and all others are disposed.
		// For example, with current page 4, slots 3, 4 and 5 exist; with page 0, only slots 0 and
		// 1 exist.
		for(int i=0;i<m_List.Count;i++)
		{
			bool IsInRange = i >= (m_CurrentPageIndex - 1) && i <= (m_CurrentPageIndex + 1);
			if(IsInRange && m_List[i] == null)
			{
				var Window = new CIdolIntroDetailView(
					m_Pos + new Vector2( (m_MaskRect.size.x * i), 0),
					m_ZOrder+1, i, m_Mask.GetSprite(), m_GameData, m_GameObjectFactory
					);
				// New views receive the shared bases at once, so they follow the list's position
				// and z settings from their first frame.
				Window.SetBase(m_BasePos, m_BaseZ);
				m_List[i] = Window;
			}
			else if(IsInRange == false && m_List[i] != null)
			{
				m_List[i].Dispose();
				m_List[i] = null;
			}
		}
	}
}
