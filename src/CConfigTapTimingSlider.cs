/*
 * Draws a horizontal drag slider for a tap timing offset, made of a base bar, a draggable box and
 * a number label, with a float value ranging from -50 to +50 by default. The box moves between a
 * left end and a right end 1014 apart. SetBoxPos clamps the box to that track and turns its offset
 * into both the value and the rounded label. CheckInput must run each frame to follow a drag,
 * moving the box by the cursor's change since the previous call.
 */
using UnityEngine;

public class CConfigTapTimingSlider   
{
	// ⎿
	private float m_MaxValue;
	private float m_MinValue;
	private float m_Value;

	// [^[
	private CSprite		m_Base;
	private CSprite		m_Box;
	private Vector2		m_BoxLeftPos;
	private Vector2		m_BoxRightPos;
	private Vector2		m_BoxCurrentPos;
	private CTextSprite	m_VolumeText;
	private bool		m_Sliding;
	private Vector2		m_DownPos;
	/// <summary>
	/// RXg^
	/// </summary>
	public CConfigTapTimingSlider(Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite)
	{
		// ,
		m_MinValue = -50.0f;
		m_MaxValue = +50.0f;
		m_Value = 0.0f;

		// Ȑݒ
		Vector2 VolumeSettingPos	= new Vector2(389.0f, 956.0f);

		// x(objid=11799) 
		m_Base = GameObjectFactory.CreateUISprite("setting_live_tap_base", "TapTimingBase", Vector2.zero, ZOrder);
		if(ParentSprite != null)
		{
			m_Base.SetParent(ParentSprite, false);
		}
		m_Base.SetBase(BasePos, BaseZ);
		m_Base.SetPos(new Vector2(Pos.x + 567.0f, Pos.y + 20.0f));

		// {bNX(objid=11800) 
		m_Box = GameObjectFactory.CreateUISprite("setting_control", "TapTimingBox", Vector2.zero, (ZOrder + 2));
		if(ParentSprite != null)
		{
			m_Box.SetParent(ParentSprite, false);
		}
		m_Box.SetBase(BasePos, BaseZ);
		m_BoxLeftPos = new Vector2(Pos.x + 60.0f, Pos.y + 20.0f);
		// The track runs from Pos.x + 60 to Pos.x + 1074. The box starts at the left end until the
		// constructor's closing SetValue(0) centres it.
		m_BoxRightPos = m_BoxLeftPos + new Vector2(1014f, 0.0f);
		m_BoxCurrentPos = m_BoxLeftPos;
		m_Box.SetPos(m_BoxCurrentPos);
		// The collider is twice as wide and one and a half times as tall as the box sprite, giving
		// a larger area to grab.
		m_Box.SetColliderSize(new Vector2((m_Box.GetSize().x * 2.0f), (m_Box.GetSize().y * 1.5f)));

		// lύX(objid=11578) 
		m_VolumeText = GameObjectFactory.CreateTextSprite("TapTimingText",Vector2.zero, ZOrder, 40, new Vector2(256.0f, 50.0f));
		if(ParentSprite != null)
		{
			m_VolumeText.SetParent(ParentSprite);
		}
		m_VolumeText.SetBase(BasePos, BaseZ);
		m_VolumeText.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_VolumeText.SetColor(Color.black);
		m_VolumeText.SetPos(new Vector2(Pos.x + (956.0f - VolumeSettingPos.x), Pos.y + (896.0f - VolumeSettingPos.y)));

		// X^[gl
		m_Sliding = false;
		m_DownPos = Vector2.zero;

		// lݒ
		SetValue(0.0f);
	}

	// jB
	public void Dispose()
	{
		// lύX(objid=11583) 
		if (m_VolumeText != null)
		{
			m_VolumeText.Dispose();
			m_VolumeText = null;
		}

		// {bNX
		if (m_Box != null)
		{
			m_Box.Dispose();
			m_Box = null;
		}

		// x
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// ZI
		m_Base.ActiveControl(Active);
		m_Box.ActiveControl(Active);
		m_VolumeText.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// ZI
		m_Box.ColliderControl(Collider);
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		// ZI
		m_Box.CheckInput(InputState, CheckInMask);
		if (m_Sliding)
		{
			// While the box stays held, only the x change since the previous call is applied, so
			// m_DownPos is moved to the current cursor each time. The first call without a hold
			// ends the drag, and the frame that starts a drag records the cursor without moving
			// the box.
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
			}
		}
		else
		{
			// WJn
			if (m_Box.IsTapDown())
			{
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
		// ZI
		m_Box.ClearInput();
	}
	
	/// <summary>
	/// X^[gԂ
	/// </summary>
	/// <returns>true:΍s , false:</returns>
	public bool IsSliding()
	{
		return m_Sliding;
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// ZI
		m_Base.UpdatePos();
		m_Box.UpdatePos();
		m_VolumeText.UpdatePos();
	}

	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		// ZI
		m_Base.SetShow(Show);
		m_Box.SetShow(Show);
		m_VolumeText.SetShow(Show);
	}

	/// <summary>
	/// lݒ
	/// </summary>
	public void SetValue(float Value)
	{
		// ݒlɂăbNXW
		// Ax‚ƂɃ~óʒuݒ
		float BoxPos = Mathf.Lerp(m_BoxLeftPos.x, m_BoxRightPos.x, (Value - m_MinValue) / (m_MaxValue - m_MinValue));
		// Value is first mapped linearly onto the track; for example, 0 in -50..50 gives a
		// fraction of 0.5, which is 507 pixels from the left end. SetBoxPos then derives m_Value
		// and the label, and m_Value is afterwards overwritten with the exact Value given.
		SetBoxPos(BoxPos);

		// ݒl
		m_Value = Value;
	}

	/// <summary>
	/// lݒ
	/// </summary>
	public void SetValue(float Value, float MinValue, float MaxValue)
	{
		// ,
		m_MinValue = MinValue;
		m_MaxValue = MaxValue;
		// l݁AϓlBb
		SetValue(Value);
	}

	/// <summary>
	/// lݒ
	/// </summary>
	public float GetValue()
	{
		return m_Value;
	}

	/// <summary>
	/// {bNXWݒ
	/// </summary>
	private void SetBoxPos(float PosX)
	{
		// Ww
		m_BoxCurrentPos.x = Mathf.Clamp(PosX, m_BoxLeftPos.x, m_BoxRightPos.x);
		m_Box.SetPos(m_BoxCurrentPos);

		// lXV
		float Param = (m_MaxValue - m_MinValue) * (m_BoxCurrentPos.x - m_BoxLeftPos.x) / (m_BoxRightPos.x - m_BoxLeftPos.x);
		// Param is the box offset scaled to the range width, so a box 10 pixels from the left end
		// gives 100 * 10 / 1014 ≈ 0.99, which makes the value about -49.01.
		m_Value = Param + m_MinValue;
		// The label rounds Param half up before adding the minimum; the clamp keeps Param at zero
		// or above, so 0.99 becomes 1 and the label shows -49.
		int valueTxt = (int)(Param + 0.5f) + (int)m_MinValue;

		// lύX
		m_VolumeText.SetText(valueTxt.ToString(), 0.0f, true);
	}
}
