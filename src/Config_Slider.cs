/*
 * Draws a stepped integer slider with a title, base bar, fill gauge, draggable box and value
 * label, and groups several of them in CConfigSliderList. Dragging moves the box freely along an
 * 800-pixel track, while SetBoxPos rounds the position to the nearest step, stretches the gauge to
 * the box and updates the label. On release, the value setter snaps the box onto that step.
 * CConfigSliderList stacks one slider per title, passes each control call through to every slider,
 * and its indexer returns a single slider.
 */
using UnityEngine;
using System.Collections.Generic;

public class CConfigSlider   
{
	// ⎿
	private int	m_MaxValue;
	private int	m_MinValue;
	private int	m_NowValue;

	// [^[
	private CTextSprite	m_Title;
	private CSprite		m_Base;
	private CSprite		m_Gauge;
	private CSprite		m_Box;
	private Vector2		m_BoxLeftPos;
	private Vector2		m_BoxRightPos;
	private Vector2		m_BoxCurrentPos;
	private CTextSprite	m_ValueText;
	private bool		m_Sliding;
	private Vector2		m_DownPos;

	/// <summary>
	/// RXg^
	/// </summary>
	public CConfigSlider(
		string TitleText,
		Vector2 Pos,
		int ZOrder,
		CSpriteBasePos BasePos,
		CSpriteBaseZ BaseZ,
		CGameObjectFactory GameObjectFactory,
		CSprite ParentSprite)
	{
		// ,(objid=11672)
		m_MaxValue = 10;
		m_MinValue = 0;
		// The defaults give a range of 0..10 at value 10, and the constructor's SetValue(10, 0,
		// 10) places the box at the right end.
		m_NowValue = 10;

		// Ȑݒ(objid=11673) 
		Vector2 VolumeSettingPos	= new Vector2(389.0f, 280.0f);

		// ^Cg(objid=11600)
		m_Title = GameObjectFactory.CreateTextSprite( "VolumeTitle",Vector2.zero, ZOrder, 40, new Vector2(256.0f, 50.0f));
		if(ParentSprite != null)
		{
			m_Title.SetParent(ParentSprite);
		}
		m_Title.SetBase(BasePos, BaseZ);
		m_Title.SetColor(Color.black);
		m_Title.SetPos(new Vector2(Pos.x, Pos.y + 20.0f));
		m_Title.SetText(TitleText, 0.0f, true);

		// x(objid=11582)
		m_Base = GameObjectFactory.CreateUISprite("setting_sound_base", "ValueBase", Vector2.zero, ZOrder);
		if(ParentSprite != null)
		{
			m_Base.SetParent(ParentSprite, false);
		}
		m_Base.SetBase(BasePos, BaseZ);
		// Offsets are measured from a layout whose slider sat at (389, 280): the base lands at Pos
		// + (600, 23), the gauge and box start at Pos + (200, 23), and the label at Pos + (1091,
		// 20).
		m_Base.SetPos(new Vector2(Pos.x + (589.0f - VolumeSettingPos.x) + 400.0f, Pos.y + (285.0f - VolumeSettingPos.y) + 18.0f));

		// Q[W(objid=11583)
		m_Gauge = GameObjectFactory.CreateUISprite("setting_sound_gauge", "ValueGauge", Vector2.zero, (ZOrder + 1));
		if(ParentSprite != null)
		{
			m_Gauge.SetParent(ParentSprite, false);
		}
		m_Gauge.SetBase(BasePos, BaseZ);
		// A left-centre pivot makes the 9-slice width grow rightward from the track start, so the
		// gauge width equals the box's distance from the left end.
		m_Gauge.SetPivot(new Vector2(0.0f, 0.5f));
		m_Gauge.Set9Slice(new Vector2(80.0f, 24.0f));
		m_Gauge.SetPos(new Vector2(Pos.x + (589.0f - VolumeSettingPos.x), Pos.y + (291.0f - VolumeSettingPos.y) + 12.0f));

		// {bNX(objid=11584)
		m_Box = GameObjectFactory.CreateUISprite("setting_control", "ValueBox", Vector2.zero, (ZOrder + 2));
		if(ParentSprite != null)
		{
			m_Box.SetParent(ParentSprite, false);
		}
		m_Box.SetBase(BasePos, BaseZ);
		m_Box.SetColliderSize(new Vector2((m_Box.GetSize().x * 2.0f), (m_Box.GetSize().y * 1.5f)));
		m_BoxLeftPos = new Vector2(Pos.x + (589.0f - VolumeSettingPos.x), Pos.y + (291.0f - VolumeSettingPos.y) + 12.0f);
		// The track's left end matches the gauge origin, so the fill always ends under the box.
		m_BoxRightPos = m_BoxLeftPos + new Vector2(800.0f, 0.0f);
		m_BoxCurrentPos = m_BoxLeftPos;
		m_Box.SetPos(m_BoxCurrentPos);

		// lύX(objid=11684)
		m_ValueText = GameObjectFactory.CreateTextSprite("VolumeText",Vector2.zero, ZOrder, 40, new Vector2(256.0f, 50.0f));
		// (objid=11693) ʒuC
		if(ParentSprite != null)
		{
			m_ValueText.SetParent(ParentSprite);
		}
		m_ValueText.SetBase(BasePos, BaseZ);
		m_ValueText.SetColor(Color.black);
		m_ValueText.SetPos(new Vector2(Pos.x + (1480.0f - VolumeSettingPos.x), Pos.y + (280.0f - VolumeSettingPos.y) + 20.0f));

		// X^[gl
		m_Sliding = false;
		m_DownPos = Vector2.zero;

		// lݒ
		// (objid=11679) \ 0=0.7.SettingDataManager.cs 16
		SetValue(10, 0, 10);
	}

	/// <summary>
	/// ݒlՓ_[
	/// </summary>
	public int value
	{
		get { return m_NowValue; }
		set
		{
			// ݒlɂăbNXW
			float BoxPos = Mathf.Lerp(m_BoxLeftPos.x, m_BoxRightPos.x, (float)(value - m_MinValue) / (float)(m_MaxValue - m_MinValue));
			SetBoxPos(BoxPos);

			// lݒ
			m_NowValue = value;
		}
	}

	// jB
	public void Dispose()
	{
		// lύX
		if (m_ValueText != null)
		{
			m_ValueText.Dispose();
			m_ValueText = null;
		}

		// {bNX
		if (m_Box != null)
		{
			m_Box.Dispose();
			m_Box = null;
		}

		// Q[W
		if (m_Gauge != null)
		{
			m_Gauge.Dispose();
			m_Gauge = null;
		}

		// x
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}

		// ^Cg
		if (m_Title != null)
		{
			m_Title.Dispose();
			m_Title = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// lύX
		m_Title.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_Gauge.ActiveControl(Active);
		m_Box.ActiveControl(Active);
		m_ValueText.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// lύX
		m_Box.ColliderControl(Collider);
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		// lύX
		m_Box.CheckInput(InputState, CheckInMask);
		// While the box stays held, only the x movement since the previous call is applied. On the
		// first call where it is no longer held, the drag ends and the value setter snaps the box
		// and gauge to the rounded step.
		if (m_Sliding)
		{
			// (objid=11434) ύX
			if (m_Box.IsTapDown())
			{
				// z
				Vector2 MoveVector = InputState.GetCursorPos() - m_DownPos;
				m_DownPos = InputState.GetCursorPos();
				SetBoxPos(m_BoxCurrentPos.x + MoveVector.x);
			}
			else
			{
				m_Sliding = false;

				// lύX(objid=11870) 
				value = m_NowValue;
			}
		}
		else
		{
			// (objid=11428) ύX
			// WJn(objid=11429) 
			if (m_Box.IsTapDown())
			{
				// A drag begins on a call where the box reports tap down; that call records the
				// cursor without moving the box.
				m_Sliding = true;
				m_DownPos = InputState.GetCursorPos();
			}
		}
	}

	/// <summary>
	/// ͂Zbg
	/// </summary>
	public void ClearInput()
	{
		// lύX
		m_Box.ClearInput();
	}
	
	/// <summary>
	/// X^[gԂ
	/// </summary>
	/// <returns>ture:΍sAfalse:</returns>
	public bool IsSliding()
	{
		return m_Sliding;
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// lύX
		m_Title.UpdatePos();
		m_Base.UpdatePos();
		m_Gauge.UpdatePos();
		m_Box.UpdatePos();
		m_ValueText.UpdatePos();
	}

	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		// lύX
		m_Title.SetShow(Show);
		m_Base.SetShow(Show);
		m_Gauge.SetShow(Show);
		m_Box.SetShow(Show);
		m_ValueText.SetShow(Show);
	}

	/// <summary>
	/// lݒ
	/// </summary>
	public void SetValue(int value, int minValue, int maxValue)
	{
		// ,(objid=11394)  
		// (objid=11404)  
		m_MinValue = minValue;
		m_MaxValue = maxValue;
		// l݁AϓlBb
		this.value = value;
	}

	/// <summary>
	/// {bNXWݒ
	/// </summary>
	private void SetBoxPos(float PosX)
	{
		// Ww
		m_BoxCurrentPos.x = Mathf.Clamp(PosX, m_BoxLeftPos.x, m_BoxRightPos.x);
		// The box x is clamped to the track before anything is derived. For example, 250 pixels
		// from the left end in 0..10 gives 10 * 250 / 800 = 3.125; adding 0.5 and truncating gives
		// 3, and the gauge stays 250 wide until release snaps it to 240.
		m_Box.SetPos(m_BoxCurrentPos);

		// ܂Qύ(objid=11656) 
		m_Gauge.Set9Slice(new Vector2(m_BoxCurrentPos.x - m_BoxLeftPos.x, 24.0f));

		// lXV
		m_NowValue = (int)((((float)(m_MaxValue - m_MinValue)) * (m_BoxCurrentPos.x - m_BoxLeftPos.x) / (m_BoxRightPos.x - m_BoxLeftPos.x)) + 0.5f) + m_MinValue;

		// lύX(objid=11666) 
		m_ValueText.SetText(m_NowValue.ToString(), 0.0f, true);

	}
}

public class CConfigSliderList   
{
	private List<CConfigSlider>	m_List;

	public CConfigSliderList(List<string> TitleList, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null)
	{
		// XgBCxgς₷
		m_List = new List<CConfigSlider>();
		int Index = 0;
		foreach (string title in TitleList)
		{
			// Each slider is placed 110 further along y than the one before, so the third title
			// gets Pos + (0, 220).
			m_List.Add(new CConfigSlider(title, Pos + new Vector2(0.0f, (Index * 110.0f)), ZOrder, BasePos, BaseZ, GameObjectFactory, ParentSprite));
			Index++;
		}
	}

	// jB
	public void Dispose()
	{
		if (m_List != null)
		{
			// Sliders are disposed last to first, the reverse of their creation order.
			for (int i = m_List.Count-1; i >= 0; i--)
			{
				m_List[i].Dispose();
			}
			m_List = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		foreach (CConfigSlider slider in m_List)
		{
			slider.ActiveControl(Active);
		}
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		foreach (CConfigSlider slider in m_List)
		{
			slider.ColliderControl(Collider);
		}
	}
	
	/// <summary>
	/// ݒdbg
	/// </summary>
	public CConfigSlider this[int Index]
	{
		// The index follows the order of the titles given to the constructor.
		get {return m_List[Index];}
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		foreach (CConfigSlider slider in m_List) {
			slider.CheckInput(InputState, CheckInMask);
		}
	}

	/// <summary>
	/// ͂Zbg
	/// </summary>
	public void ClearInput()
	{
		foreach (CConfigSlider slider in m_List)
		{
			slider.ClearInput();
		}
	}
	
	/// <summary>
	/// X^[gԂ
	/// </summary>
	/// <returns>true:΍s, false:</returns>
	public bool IsSliding()
	{
		// Returns true as soon as any slider is mid-drag, and false for an empty list.
		foreach (CConfigSlider slider in m_List)
		{
			if (slider.IsSliding() == true)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		foreach (CConfigSlider slider in m_List)
		{
			slider.UpdatePos();
		}
	}
	
	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		foreach (CConfigSlider slider in m_List)
		{
			slider.SetShow(Show);
		}
	}
};
