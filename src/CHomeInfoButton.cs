/*
 * Builds an info button from a UI sprite and adds a red badge with a count only when Number is
 * positive. Every part uses the caller's base position and Z. The methods forward to the base
 * sprite and to the badge parts when they exist. Input and taps come from the base sprite alone.
 */
using UnityEngine;

public class CHomeInfoButton
{
	private CSprite			m_Base;
	
	private CSprite			m_RedBase;
	private CNumberSprite	m_Number;

	public CHomeInfoButton(string CGName, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, int Number, CGameObjectFactory GameObjectFactory)
	{
		m_Base = GameObjectFactory.CreateUISprite(CGName, "InfoButton", Pos, ZOrder);
		m_Base.SetBase(BasePos, BaseZ);

		if (Number > 0)
		{
			// Pos is moved back by half of (188, 186) and forward by (154, 40), which is Pos +
			// (60, -53).
			Vector2 NumberBasePos = Pos - (new Vector2(188.0f, 186.0f) * 0.5f) + new Vector2(154.0f, 40.0f);

			m_RedBase = GameObjectFactory.CreateUISprite("common_img_badge", "RedBase", NumberBasePos, ZOrder + 1);
			m_RedBase.SetLocalScale(new Vector2(1.45f, 1.35f));
			m_RedBase.SetBase(BasePos, BaseZ);
			
			m_Number = GameObjectFactory.CreateNumberSprite(NumberBasePos, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM, Color.white, 2, 0.45f, null, null);
			m_Number.SetCenterJustified(true);
			m_Number.SetBase(BasePos, BaseZ);
			// The count is capped, so 150 shows as 99.
			m_Number.SetNumber(Mathf.Min(Number, 99));
		}
	}
		
	public void Dispose()
	{
		if (m_Number != null)
		{
			m_Number.Dispose();
			m_Number = null;
		}
		
		if (m_RedBase != null)
		{
			m_RedBase.Dispose();
			m_RedBase = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}
	
	
	// 表示の制御
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		
		if (m_RedBase != null)
		{
			m_RedBase.ActiveControl(Active);
		}

		if (m_Number != null)
		{
			m_Number.ActiveControl(Active);
		}
	}
	
	public void ColliderControl(bool Collider)
	{
		m_Base.ColliderControl(Collider);
	}
	
	// 座標
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		
		if (m_RedBase != null)
		{
			m_RedBase.UpdatePos();
		}

		if (m_Number != null)
		{
			m_Number.UpdatePos();
		}
	}

	public void CheckInput(CInputState InputState)
	{
		m_Base.CheckInput(InputState, false);
	}

	public bool IsTapped()
	{
		return m_Base.IsTapped();
	}
}
