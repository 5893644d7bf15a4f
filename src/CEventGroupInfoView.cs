/*
 * Builds an info page with a return button, a framed base, a title and three team views, all
 * attached to one private position node chained to the caller's node. The constructor also
 * reserves one extra game object that lives as long as the page. CheckInput advances each team's
 * loading before passing input to the return button. Dispose tears everything down in reverse
 * creation order, with the reserver released last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CEventGroupInfoView
{
	private CSpriteBasePos m_BasePos;

	private CSpriteBaseZ m_BaseZ;

	/// <summary>
	/// Holds the object created under the name story_img_chara_base_team until Dispose; no other
	/// method here reads it.
	/// </summary>
	private CGameObjectReserver m_GameObjectReserver;

	private CSprite m_ReturnButton;

	private CSprite m_Base;
	private CSprite m_Title;

	private List<CEventGroupTeamView> m_TeamList;

	public CEventGroupInfoView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
	{
		m_BasePos = new CSpriteBasePos();
		m_BasePos.SetParent(BasePos);

		m_BaseZ = BaseZ;

		m_GameObjectReserver = new CGameObjectReserver();
		m_GameObjectReserver.Add("story_img_chara_base_team", GameObjectFactory.Create(EAssetGroup.S1200, "story_img_chara_base_team"));
		m_ReturnButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_return_s"), "ReturnButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(747.0f, 757.0f), ZOrder, 1.0f);
		m_ReturnButton.SetBase(m_BasePos, m_BaseZ);

		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_base"), "GroupInfoBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1380.0f, 500.0f), ZOrder, 1.0f);
		m_Base.SetBase(m_BasePos, m_BaseZ);
		m_Base.Set9Slice(new Vector2(1042.0f, 596.0f));
		m_Title = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_tit_groupinfo"), "Title", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1380.0f, 232.0f), ZOrder + 1, 1.0f);
		m_Title.SetBase(m_BasePos, BaseZ);
		m_TeamList = new List<CEventGroupTeamView>();
		// The three teams share the same three positions and trailing scales. They differ only in
		// image, the boolean (true for the first only), the 0.75 / 0.5 / 0.25 value and an offset
		// stepping by 330 (0, 330, 660).
		m_TeamList.Add(new CEventGroupTeamView(
			"event_img_group_memoria", true, 0.75f,
			new Vector2(1012.0f, 471.0f), new Vector2(1194.0f, 740.0f), new Vector2(1141.0f, 590.0f),
			0.0f, ZOrder + 1, m_BasePos, m_BaseZ, GameObjectFactory, 0.72f, 0.58f, 1.0f));
		m_TeamList.Add(new CEventGroupTeamView(
			"event_img_group_garnet", false, 0.5f,
			new Vector2(1012.0f, 471.0f), new Vector2(1194.0f, 740.0f), new Vector2(1141.0f, 590.0f),
			330.0f, ZOrder + 1, m_BasePos, m_BaseZ, GameObjectFactory, 0.72f, 0.58f, 1.0f));
		m_TeamList.Add(new CEventGroupTeamView(
			"event_img_group_natulike", false, 0.25f,
			new Vector2(1012.0f, 471.0f), new Vector2(1194.0f, 740.0f), new Vector2(1141.0f, 590.0f),
			660.0f, ZOrder + 1, m_BasePos, m_BaseZ, GameObjectFactory, 0.72f, 0.58f, 1.0f));
	}

	/// <summary>
	/// Fields are nulled after disposal, so a repeated call does nothing. The team list is dropped
	/// as a whole rather than emptied entry by entry.
	/// </summary>
	public void Dispose()
	{
		if (m_TeamList != null)
		{
			foreach (var team in m_TeamList) { team.Dispose(); }
			m_TeamList = null;
		}

		if (m_Title != null)
		{
			m_Title.Dispose();
			m_Title = null;
		}

		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if (m_ReturnButton != null)
		{
			m_ReturnButton.Dispose();
			m_ReturnButton = null;
		}

		if(m_GameObjectReserver != null)
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
	}
	
	public void ActiveControl(bool Active)
	{
		m_ReturnButton.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_Title.ActiveControl(Active);
		// m_TeamList is null after Dispose, so this foreach would throw on a disposed view.
		foreach (var team in m_TeamList) { team.ActiveControl(Active); }
	}

	public void ColliderControl(bool Collider)
	{
		m_ReturnButton.ColliderControl(Collider);
	}

	public void CheckInput(CInputState InputState)
	{
		// Team loading is only advanced from here, so it progresses only while the owner keeps
		// calling CheckInput.
		foreach (var team in m_TeamList) { team.UpdateLoading(); }
		m_ReturnButton.CheckInput(InputState);
	}
	
	public bool IsTappedReturnButton()
	{
		return (m_ReturnButton.IsTapped());
	}

	public void SetOriginPos(Vector2 Pos)
	{
		m_BasePos.Set(Pos);
		UpdatePos();
	}

	public void UpdatePos()
	{
		m_ReturnButton.UpdatePos();
		m_Base.UpdatePos();
		m_Title.UpdatePos();
		foreach (var team in m_TeamList) { team.UpdatePos(); }
	}
}
