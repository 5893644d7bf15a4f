/*
 * Draws the row of settings tabs as two parallel sprite lists, holding a selected look and an
 * unselected look for each tab, created at the same three positions in ETabButtonType order.
 * SetActiveTabButton shows the selected sprite for one tab and the unselected sprite for each of
 * the others. Only the unselected list takes colliders and input, so IsTapped reports taps on the
 * unselected sprites. Callers mark the current tab with SetActiveTabButton and check IsTapped
 * after CheckInput.
 */
using UnityEngine;

public class CConfigTabView   
{
	// [h
	public enum ETabButtonType
	{
		/// <summary>
		/// The values double as indices into both sprite lists, and MAX, which is 3, is the tab
		/// count used as the loop bound in SetActiveTabButton.
		/// </summary>
		SYSTEM = 0,	// VXei
		LIVE,		// Cui
		NOTIFY,		// Ẁm
		MAX,		// ő吔
	}

	// ZI
	private CSpriteList m_ActiveTabButtonList;
	private CSpriteList m_InactiveTabButtonList;

	/// <summary>
	/// RXg^
	/// </summary>
	public CConfigTabView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		m_ActiveTabButtonList = new CSpriteList();
		m_InactiveTabButtonList = new CSpriteList();

		// ^bNedtHg(objid=11621) 
		CSprite ActiveTabButtonSystem
			= GameObjectFactory.CreateUISprite("setting_tab_system_on", "ActiveTabButtonSystem", Vector2.zero, ZOrder);
		ActiveTabButtonSystem.SetBase(BasePos, BaseZ);
		ActiveTabButtonSystem.SetPos(new Vector2(537.0f, 96.0f));
		// The Add order must follow ETabButtonType, because both lists are indexed by the enum
		// value.
		m_ActiveTabButtonList.Add(ActiveTabButtonSystem);

		// ^bNedtHg(blvC)
		CSprite ActiveTabButtonLive
			= GameObjectFactory.CreateUISprite("setting_tab_live_on", "ActiveTabButtonLive", Vector2.zero, ZOrder);
		ActiveTabButtonLive.SetBase(BasePos, BaseZ);
		// Tabs sit 443 apart on x (537, 980, 1423) at y 96. Each unselected sprite shares its
		// selected twin's position, so swapping visibility changes the tab's look in place.
		ActiveTabButtonLive.SetPos(new Vector2(980.0f, 96.0f));
		m_ActiveTabButtonList.Add(ActiveTabButtonLive);

		// ^bNedtHg(blm)
		CSprite ActiveTabButtonNotify
			= GameObjectFactory.CreateUISprite("setting_tab_notification_on", "ActiveTabButtonNotify", Vector2.zero, ZOrder);
		ActiveTabButtonNotify.SetBase(BasePos, BaseZ);
		ActiveTabButtonNotify.SetPos(new Vector2(1423.0f, 96.0f));
		m_ActiveTabButtonList.Add(ActiveTabButtonNotify);

		// ^bN{^ytHg(objid=11622) 
		CSprite InactiveTabButtonSystem
			= GameObjectFactory.CreateUISprite("setting_tab_system_off", "InactiveTabButtonSystem", Vector2.zero, ZOrder);
		InactiveTabButtonSystem.SetBase(BasePos, BaseZ);
		InactiveTabButtonSystem.SetPos(new Vector2(537.0f, 96.0f));
		m_InactiveTabButtonList.Add(InactiveTabButtonSystem);

		// ^bN{^yӡ
		CSprite InactiveTabButtonLive
			= GameObjectFactory.CreateUISprite("setting_tab_live_off", "InactiveTabButtonLive", Vector2.zero, ZOrder);
		InactiveTabButtonLive.SetBase(BasePos, BaseZ);
		InactiveTabButtonLive.SetPos(new Vector2(980.0f, 96.0f));
		m_InactiveTabButtonList.Add(InactiveTabButtonLive);

		// ^bN{^yӡ
		CSprite InactiveTabButtonNotify
			= GameObjectFactory.CreateUISprite("setting_tab_notification_off", "InactiveTabButtonNotify", Vector2.zero, ZOrder);
		InactiveTabButtonNotify.SetBase(BasePos, BaseZ);
		InactiveTabButtonNotify.SetPos(new Vector2(1423.0f, 96.0f));
		m_InactiveTabButtonList.Add(InactiveTabButtonNotify);
	}

	/// <summary>
	/// jB
	/// </summary>
	public void Dispose()
	{
		// ZI
		if (m_InactiveTabButtonList != null)
		{
			m_InactiveTabButtonList.Dispose();
			m_InactiveTabButtonList = null;
		}

		if (m_ActiveTabButtonList != null)
		{
			m_ActiveTabButtonList.Dispose();
			m_ActiveTabButtonList = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// ZI
		m_ActiveTabButtonList.ActiveControl(Active);
		m_InactiveTabButtonList.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// ZI
		m_InactiveTabButtonList.ColliderControl(Collider);
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// ZI
		m_ActiveTabButtonList.UpdatePos();
		m_InactiveTabButtonList.UpdatePos();
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		// Input goes only to the unselected list, which is the one IsTapped reads.
		m_InactiveTabButtonList.CheckInput(InputState);
	}

	/// <summary>
	/// ^Ă鎞Ă
	/// </summary>
	public bool IsTapped(ETabButtonType TabButtonType)
	{
		// The enum value indexes the unselected list, the only list that receives CheckInput.
		return m_InactiveTabButtonList[(int)TabButtonType].IsTapped();
	}

	/// <summary>
	/// ^ԗĚt
	/// </summary>
	public int GetNumofTab()
	{
		// Counts the selected list, which has one entry per tab.
		return m_ActiveTabButtonList.GetNumof();
	}

	/// <summary>
	/// _ł{^Zbg
	/// </summary>
	public void SetActiveTabButton(ETabButtonType TabButtonType)
	{
		for (int i = 0; i < ((int)(ETabButtonType.MAX)); ++i) {
			// For NOTIFY (2), index 2 shows its selected sprite and hides its unselected one,
			// while indices 0 and 1 do the reverse.
			m_ActiveTabButtonList[i].SetShow(i == (int)TabButtonType);
			m_InactiveTabButtonList[i].SetShow(i != (int)TabButtonType);
		}
	}

};
