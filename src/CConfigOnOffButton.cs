/*
 * Draws a two-sided on/off toggle from four sprites: an on half and an off half, each with a
 * default look and a selected look. It keeps a show flag and an on flag, and UpdateShow uses them
 * to pick which two sprites are visible. Only the two default sprites get colliders and input;
 * tapping one plays the button sound and calls SetOn with the state that half stands for. SetShow
 * and SetOn each store their flag and rerun UpdateShow, so the two flags can be set in any order.
 */
using UnityEngine;

/// <summary>
/// OnOffڍ
/// </summary>
public class CConfigOnOffButton   
{
	// ZI
	private CSprite	m_OnDefault;
	private CSprite	m_OnSelected;
	private CSprite	m_OffDefault;
	private CSprite	m_OffSelected;
	// \zINtO
	private bool	m_Show;
	private bool	m_On;

	/// <summary>
	/// RXg^
	/// </summary>
	public CConfigOnOffButton(Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null)
	{
		// ZI
		m_OnDefault = GameObjectFactory.CreateUISprite("setting_toggle_on_default", "OnDefault", Vector2.zero, ZOrder);
		if (ParentSprite != null)
		{
			m_OnDefault.SetParent(ParentSprite, false);
		}
		m_OnDefault.SetBase(BasePos, BaseZ);
		// The on half sits at Pos + (141.5, 51) and the off half 283 further right; for Pos (388,
		// 263) that is x 529.5 and x 812.5, both at y 314.
		m_OnDefault.SetPos(new Vector2(Pos.x + 141.5f, Pos.y + 51.0f));
		m_OnSelected = GameObjectFactory.CreateUISprite("setting_toggle_on_selected", "OnSelected", Vector2.zero, ZOrder);
		if (ParentSprite != null)
		{
			m_OnSelected.SetParent(ParentSprite, false);
		}
		m_OnSelected.SetBase(BasePos, BaseZ);
		m_OnSelected.SetPos(new Vector2(Pos.x + 141.5f, Pos.y + 51.0f));
		m_OffDefault = GameObjectFactory.CreateUISprite("setting_toggle_off_default", "OffDefault", Vector2.zero, ZOrder);
		if (ParentSprite != null)
		{
			m_OffDefault.SetParent(ParentSprite, false);
		}
		m_OffDefault.SetBase(BasePos, BaseZ);
		m_OffDefault.SetPos(new Vector2(Pos.x + 283.0f + 141.5f, Pos.y + 51.0f));
		m_OffSelected = GameObjectFactory.CreateUISprite("setting_toggle_off_selected", "OffSelected", Vector2.zero, ZOrder);
		if (ParentSprite != null)
		{
			m_OffSelected.SetParent(ParentSprite, false);
		}
		m_OffSelected.SetBase(BasePos, BaseZ);
		m_OffSelected.SetPos(new Vector2(Pos.x + 283.0f + 141.5f, Pos.y + 51.0f));

		// O
		m_Show = true;
		// A new toggle starts shown and on; owners such as the notification view call SetOn
		// afterwards to load the stored state.
		m_On = true;

		// \
		UpdateShow();
	}

	// jB
	public void Dispose()
	{
		// ZI
		if (m_OffSelected != null)
		{
			m_OffSelected.Dispose();
			m_OffSelected = null;
		}
		if (m_OffDefault != null)
		{
			m_OffDefault.Dispose();
			m_OffDefault = null;
		}
		if (m_OnSelected != null)
		{
			m_OnSelected.Dispose();
			m_OnSelected = null;
		}
		if (m_OnDefault != null)
		{
			m_OnDefault.Dispose();
			m_OnDefault = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// ZI
		m_OnDefault.ActiveControl(Active);
		m_OnSelected.ActiveControl(Active);
		m_OffDefault.ActiveControl(Active);
		m_OffSelected.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// ZI
		m_OnDefault.ColliderControl(Collider);
		// The selected sprites get no collider, so only OnDefault and OffDefault can be hit.
		m_OffDefault.ColliderControl(Collider);
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		// Iׂ
		m_OnDefault.CheckInput(InputState, CheckInMask);
		m_OffDefault.CheckInput(InputState, CheckInMask);
		// Both checks run in turn; if both default sprites report a tap in the same call, the off
		// check runs last and its state wins.
		if (m_OnDefault.IsTapped())
		{
			// SE
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
			SetOn(true);
		}
		if (m_OffDefault.IsTapped())
		{
			// SE
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
			SetOn(false);
		}
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// ZI
		m_OnDefault.UpdatePos();
		m_OnSelected.UpdatePos();
		m_OffDefault.UpdatePos();
		m_OffSelected.UpdatePos();
	}

	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		// O
		m_Show = Show;

		// \
		UpdateShow();
	}

	/// <summary>
	/// \֘A̝
	/// </summary>
	private void UpdateShow()
	{
		// \s SpriteƃȎgݍׂď
		m_OnDefault.SetShow(m_Show && (m_On == false));
		// The two pairs are complementary: with m_On true, OnSelected and OffDefault show; with
		// m_On false, OnDefault and OffSelected show; with m_Show false, all four hide.
		m_OnSelected.SetShow(m_Show && (m_On));
		m_OffDefault.SetShow(m_Show && (m_On));
		m_OffSelected.SetShow(m_Show && (m_On == false));
	}

	/// <summary>
	/// OnOff
	/// </summary>
	public void SetOn(bool On)
	{
		// Ns
		m_On = On;

		// \
		UpdateShow();
	}

	/// <summary>
	/// Onǂԓł
	/// </summary>
	public bool IsOn()
	{
		// ON̏OOnԓł
		return m_On;
	}
};
