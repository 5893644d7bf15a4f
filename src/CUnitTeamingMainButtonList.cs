/*
 * Owns four buttons, creates them at fixed screen positions and forwards show, active, collider,
 * position and input calls to all four together. The buttons hang off a private base position
 * chained to the caller's, so SetScrollX slides them sideways as one group. After CheckInput has
 * run, the IsTapped methods report a tap per button. Each SetEnabled method dims one button to
 * half alpha and switches off its collider in the same call, so a disabled button is both faded
 * and ignores taps.
 */
using UnityEngine;
using Project;

public class CUnitTeamingMainButtonList
{
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;

	private CSprite m_MainUnitButton;
	private CSprite m_ChangeButton;
	private CSprite m_AutoButton;
	private CSprite m_DissolutionButton;

	public CUnitTeamingMainButtonList(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		// A private base position is parented to the caller's, so SetScrollX can offset these
		// buttons without moving anything else that shares the caller's base.
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = BaseZ;
		m_BasePos.SetParent(BasePos);

		// メインユニット(300, 770)
		m_MainUnitButton = GameObjectFactory.CreateUISprite("unit_btn_main", "MainButton", new Vector2(300, 770), 0);

		// 変更ボタン(1200, 770)
		m_ChangeButton = GameObjectFactory.CreateUISprite("unit_btn_change", "ChangeButton", new Vector2(1200, 770), 0);
		
		// 自動編成ボタン(1472, 770)
		m_AutoButton = GameObjectFactory.CreateUISprite("unit_btn_auto", "AutoButton", new Vector2(1472, 770), 0);
		
		// 分解ボタン(1741, 770)
		m_DissolutionButton = GameObjectFactory.CreateUISprite("unit_btn_dissolution", "DissolutionButton", new Vector2(1741, 770), 0);
		
		// Each button must be bound to this shared base for SetScrollX to move it along with the
		// others.
		m_MainUnitButton.SetBase(m_BasePos, m_BaseZ);
		m_ChangeButton.SetBase(m_BasePos, m_BaseZ);
		m_AutoButton.SetBase(m_BasePos, m_BaseZ);
		m_DissolutionButton.SetBase(m_BasePos, m_BaseZ);
	}

	/// <summary>
	/// Each field is checked and then set to null, so a second Dispose does nothing. The other
	/// methods dereference the buttons without checks, so after Dispose only Dispose itself may be
	/// called.
	/// </summary>
	public void Dispose()
	{
		if (m_MainUnitButton != null) {
			m_MainUnitButton.Dispose();
			m_MainUnitButton = null;
		}

		if (m_ChangeButton != null) {
			m_ChangeButton.Dispose();
			m_ChangeButton = null;
		}

		if (m_AutoButton != null) {
			m_AutoButton.Dispose();
			m_AutoButton = null;
		}

		if (m_DissolutionButton != null) {
			m_DissolutionButton.Dispose();
			m_DissolutionButton = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		m_MainUnitButton.ActiveControl(Active);
		m_ChangeButton.ActiveControl(Active);
		m_AutoButton.ActiveControl(Active);
		m_DissolutionButton.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		m_MainUnitButton.ColliderControl(Collider);
		m_ChangeButton.ColliderControl(Collider);
		m_AutoButton.ColliderControl(Collider);
		m_DissolutionButton.ColliderControl(Collider);
	}

	public void SetShow(bool Show)
	{
		m_MainUnitButton.SetShow(Show);
		m_ChangeButton.SetShow(Show);
		m_AutoButton.SetShow(Show);
		m_DissolutionButton.SetShow(Show);
	}

	public void UpdatePos()
	{
		m_MainUnitButton.UpdatePos();
		m_ChangeButton.UpdatePos();
		m_AutoButton.UpdatePos();
		m_DissolutionButton.UpdatePos();
	}

	public void SetScrollX(float ScrollX)
	{
		// The offset is set, not added to: calling with 300 and then -100 leaves -100, not 200.
		// The vertical offset is always forced to 0.
		m_BasePos.Set(new Vector2(ScrollX, 0));
	}

	public void CheckInput(CInputState InputState)
	{
		m_MainUnitButton.CheckInput(InputState);
		m_ChangeButton.CheckInput(InputState);
		m_AutoButton.CheckInput(InputState);
		m_DissolutionButton.CheckInput(InputState);
	}

	public bool IsTappedMainUnitButton()
	{
		return m_MainUnitButton.IsTapped();
	}

	public bool IsTappedChangeButton()
	{
		return m_ChangeButton.IsTapped();
	}

	public bool IsTappedAutoButton()
	{
		return m_AutoButton.IsTapped();
	}

	public bool IsTappedDissolutionButton()
	{
		return m_DissolutionButton.IsTapped();
	}

	/// <summary>
	/// メインユニットボタン使用可能状態切り替え
	/// </summary>
	/// <param name="enabled"></param>
	public void SetEnabledUnitButton(bool enabled)
	{
		// Disabled means alpha 0.5 plus no collider, so the button shows half-faded and ignores
		// taps; enabled restores alpha 1.0 and the collider. The two methods below follow the same
		// rule.
		float alpha = enabled ? 1.0f : 0.5f;
		
		// 当たり判定
		m_MainUnitButton.ColliderControl(enabled);
		
		// 透明度
		m_MainUnitButton.SetAlpha(alpha);
	}

	/// <summary>
	/// 全ユニット分解ボタン使用可能状態切り替え
	/// </summary>
	/// <param name="enabled"></param>
	public void SetEnabledDissolutionButton(bool enabled)
	{
		float alpha = enabled ? 1.0f : 0.5f;

		// 当たり判定
		m_DissolutionButton.ColliderControl(enabled);
		
		// 透明度
		m_DissolutionButton.SetAlpha(alpha);
	}
	
	/// <summary>
	/// ユニット変更ボタン使用可能状態切り替え
	/// </summary>
	/// <param name="enabled"></param>
	public void SetEnabledChangeButton(bool enabled)
	{
		float alpha = enabled ? 1.0f : 0.5f;
		
		// 当たり判定
		m_ChangeButton.ColliderControl(enabled);
		
		// 透明度
		m_ChangeButton.SetAlpha(alpha);
	}
}
