using UnityEngine;
using System.Collections.Generic;

// TEhёi(objid=10987) 
public class CConfigSystemView   
{
	// ZI
	private CConfigCaption			m_VolumeCaption;
	private CConfigVolumeSliderList	m_VolumeSliderList;

	/// <summary>
	/// RXg^
	/// </summary>
	public CConfigSystemView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		// (objid=11585) 
		// ZIXg(objid=11586) 
		// (objid=11588) 
		m_VolumeCaption
			= new CConfigCaption("音量", new Vector2(369.0f, 172.0f), ZOrder, BasePos, BaseZ, GameObjectFactory);

		// X_[Xg(objid=11587) 
		// X_[Xg(objid=11800) ύX
		List<string> Titles = new List<string> {
			"ＢＧＭ",
			"ＳＥ",
			"Voice"
		};
		// (objid=11589) 
		// (objid=11269) ύX
		m_VolumeSliderList
			= new CConfigVolumeSliderList(Titles, new Vector2(389.0f, 280.0f), ZOrder, BasePos, BaseZ, GameObjectFactory);

		// lݒ
		// (objid=11591) (objid=11793) 
		// eXZ[uĚݒ
		// (objid=11380) ݒl + 5 / 10B
		m_VolumeSliderList[0].SetVolume((SaveData.m_SoundVolume_BGM + 5) / 10, 0, 10);
		m_VolumeSliderList[1].SetVolume((SaveData.m_SoundVolume_SE + 5) / 10, 0, 10);
		m_VolumeSliderList[2].SetVolume((SaveData.m_SoundVolume_Voice + 5) / 10, 0, 10);

		// ʕύX(objid=11486) 
		m_VolumeSliderList[0].SetSoundType(GameStatus.SoundType.BGM);
		m_VolumeSliderList[1].SetSoundType(GameStatus.SoundType.SE);
		m_VolumeSliderList[2].SetSoundType(GameStatus.SoundType.VOICE);
	}

	// jB
	public void Dispose()
	{
		// ZI
		if (m_VolumeSliderList != null)
		{
			m_VolumeSliderList.Dispose();
			m_VolumeSliderList = null;
		}

		if (m_VolumeCaption != null)
		{
			m_VolumeCaption.Dispose();
			m_VolumeCaption = null;
		}

		// ʂύX(objid=10989) (objid=11489) 
		SystemSoundManager.GetInstance().SetVolume(SaveData.m_SoundVolume_BGM / 100f, GameStatus.SoundType.BGM);
		SystemSoundManager.GetInstance().SetVolume(SaveData.m_SoundVolume_SE / 100f, GameStatus.SoundType.SE);
		SystemSoundManager.GetInstance().SetVolume(SaveData.m_SoundVolume_Voice / 100f, GameStatus.SoundType.VOICE);
	}

	/// <summary>
	/// AeBuĚ[hؑÖ
	/// </summary>
	public void ActiveControl(bool Active)
	{
		// ZI
		m_VolumeCaption.ActiveControl(Active);
		m_VolumeSliderList.ActiveControl(Active);
	}

	/// <summary>
	/// ÚGmZnՓ_[
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// ZI
		m_VolumeSliderList.ColliderControl(Collider);
	}

	/// <summary>
	/// ͊m
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		// ZI
		m_VolumeSliderList.CheckInput(InputState);
	}

	/// <summary>
	/// wĚXV
	/// </summary>
	public void UpdatePos()
	{
		// ZI
		// wȉ ύX(objid=11966) ύX(objid=11512) 
		// AZIȉ ύX(objid=11965) 
		m_VolumeCaption.UpdatePos();
		m_VolumeSliderList.UpdatePos();
	}

	/// <summary>
	/// \irOݒ
	/// </summary>
	public void SetShow(bool Show)
	{
		// AC[
		m_VolumeCaption.SetShow(Show);
		m_VolumeSliderList.SetShow(Show);
	}

	/// <summary>
	/// ݒf[^tĚۑ
	/// </summary>
	public void Save()
	{
		// ,(objid=11402) (objid=11403) zƍάB
		// ΐZbg(objid=11790) 
		// eXZ[ubgΐݒ(objid=11380)
		SaveData.m_SoundVolume_BGM = m_VolumeSliderList[0].GetVolume() * 10;
		SaveData.m_SoundVolume_SE = m_VolumeSliderList[1].GetVolume() * 10;
		SaveData.m_SoundVolume_Voice = m_VolumeSliderList[2].GetVolume() * 10;
	}
}
