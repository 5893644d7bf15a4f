/*
 * Builds the notification settings block: a caption and an on/off button, both drawn one step
 * above the given ZOrder. Active, show, position, collider and input calls are passed on to them,
 * and only the button takes colliders and input. The button starts from the stored
 * SaveData.m_notificationLP flag. Save writes the button's current state back to that flag, then
 * sends or cancels the recovery notification through Project.NativeLoader to match it.
 */
using UnityEngine;

// LPUё
public class CConfigNotifyView   
{
	// ZI
	private CConfigCaption		m_LPCaption;
	private CConfigOnOffButton	m_LPOnOffButton;

	/// <summary>
	/// エ
	/// </summary>
	public CConfigNotifyView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		m_LPCaption= new CConfigCaption("ＬＰ通知", new Vector2(369.0f, 172.0f), (ZOrder + 1), BasePos, BaseZ, GameObjectFactory);
		m_LPOnOffButton = new CConfigOnOffButton(new Vector2(388.0f, 263.0f), (ZOrder + 1), BasePos, BaseZ, GameObjectFactory);

		// The toggle shows the last saved choice, and any change stays inside the button until
		// Save copies it back.
		m_LPOnOffButton.SetOn( SaveData.m_notificationLP);
	}

	// jB
	public void Dispose()
	{
		// AC[
		if (m_LPOnOffButton != null)
		{
			m_LPOnOffButton.Dispose();
			m_LPOnOffButton = null;
		}

		if (m_LPCaption != null)
		{
			m_LPCaption.Dispose();
			m_LPCaption = null;
		}
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// AC[
		m_LPCaption.ActiveControl(Active);
		m_LPOnOffButton.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// AC[
		m_LPOnOffButton.ColliderControl(Collider);
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		// AC[
		m_LPOnOffButton.CheckInput(InputState);
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// AC[
		// LPʒznɈˑݒSđXVB
		m_LPCaption.UpdatePos();
		m_LPOnOffButton.UpdatePos();
	}

	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		// AC[
		m_LPCaption.SetShow(Show);
		m_LPOnOffButton.SetShow(Show);
	}

	/// <summary>
	/// ݒf[^tĚۑ
	/// </summary>
	public void Save()
	{
		// f[^tɔf
		SaveData.m_notificationLP = m_LPOnOffButton.IsOn();

		// ݒOff̏ꍇfC
		if (SaveData.m_notificationLP)
		{
			// The notification is sent or cancelled every time Save runs, even when the flag has
			// not changed.
			Project.NativeLoader.SendLPRecoveryNotification(0);
		}
		else
		{
			Project.NativeLoader.CancelLPRecoveryNotification();
		}
	}

}
