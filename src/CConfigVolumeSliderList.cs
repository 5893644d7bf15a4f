/*
 * Builds one volume slider per title, stacked downward, and fans every call out to all of them in
 * list order. The index order matches the title list, so callers address sliders by title
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CConfigVolumeSliderList
{
	public CConfigVolumeSliderList(List<string> TitleList, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null)
	{
		m_List = new List<CConfigVolumeSlider>();
		int Count = 0;

		foreach ( string Title in TitleList )
		{
			// Each row is 110 units below the previous one, so the third title sits at Pos.y +
			// 220.
			m_List.Add(new CConfigVolumeSlider(Title, Pos + new Vector2(0.0f, Count * 110.0f), ZOrder, BasePos, BaseZ, GameObjectFactory, ParentSprite));
			++Count;
		}
	}

	public void Dispose()
	{
		if (m_List != null)
		{
			// Disposes in reverse order and then drops the list; the other methods must not be
			// called afterwards, since they enumerate m_List.
			for (int Index = m_List.Count - 1; Index >= 0; --Index)
			{
				m_List[Index].Dispose();
			}
			m_List = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.ActiveControl(Active);
		}
	}

	public void ColliderControl(bool Collider)
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.ColliderControl(Collider);
		}
	}

	public CConfigVolumeSlider this[int Index]
	{
		get
		{
			return m_List[Index];
		}
	}

	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.CheckInput(InputState, CheckInMask);
		}
	}

	public void ClearInput()
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.ClearInput();
		}
	}

	/// <summary>
	/// Reports true as soon as any one slider is mid-drag.
	/// </summary>
	public bool IsSliding()
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			if (ConfigVolumeSlider.IsSliding())
			{
				return true;
			}
		}
		return false;
	}

	public void UpdatePos()
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.UpdatePos();
		}
	}

	public void SetShow(bool Show)
	{
		foreach (CConfigVolumeSlider ConfigVolumeSlider in m_List)
		{
			ConfigVolumeSlider.SetShow(Show);
		}
	}

	private List<CConfigVolumeSlider> m_List;
}
