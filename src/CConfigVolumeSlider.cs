/*
 * Builds one volume row: a title, a base, a gauge, a draggable box, two end icons and a number
 * readout. The box slides between a left and a right x position 800 units apart, and the integer
 * volume is always recomputed from where the box sits. CheckInput runs a two-state drag: press
 * starts it, and each held frame moves the box by the cursor delta. On release the box snaps to
 * the rounded volume, the level goes to SystemSoundManager as 0..1, and a preview sound plays for
 * the sound type.
 */
using UnityEngine;

public class CConfigVolumeSlider
{
	public CConfigVolumeSlider(string TitleText, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite)
	{
		m_MaxVolume = 10;
		m_MinVolume = 0;
		m_Volume = 10;
		Vector2 OriginSize = new Vector2(389.0f, 280.0f);
		m_Title = GameObjectFactory.CreateTextSprite("VolumeTitle", Vector2.zero, ZOrder + 0, 40, new Vector2(256, 50));
		if (ParentSprite != null)
			m_Title.SetParent(ParentSprite);
		m_Title.SetBase(BasePos, BaseZ);
		m_Title.SetColor(Color.black);
		m_Title.SetPos(new Vector2(Pos.x, Pos.y + 20));
		m_Title.SetText(TitleText, 0.0f, true);
		m_Base = GameObjectFactory.CreateUISprite("setting_sound_base", "VolumeBase", Vector2.zero, ZOrder + 0);
		if (ParentSprite != null)
			m_Base.SetParent(ParentSprite, false);
		m_Base.SetBase(BasePos, BaseZ);
		m_Base.SetPos(new Vector2(Pos.x + (589.0f - OriginSize.x) + 400.0f, Pos.y + (285.0f - OriginSize.y) + 18.0f));
		m_Gauge = GameObjectFactory.CreateUISprite("setting_sound_gauge", "VolumeGauge", Vector2.zero, ZOrder + 1);
		if (ParentSprite != null)
			m_Gauge.SetParent(ParentSprite, false);
		m_Gauge.SetBase(BasePos, BaseZ);
		// A left-center pivot lets the 9-slice width grow rightward from the left edge, so the
		// gauge fills up to the box.
		m_Gauge.SetPivot(new Vector2(0.0f, 0.5f));
		m_Gauge.Set9Slice(new Vector2(80.0f, 24.0f));
		m_Gauge.SetPos(new Vector2(Pos.x + (589.0f - OriginSize.x), Pos.y + (291.0f - OriginSize.y) + 12.0f));
		m_Box = GameObjectFactory.CreateUISprite("setting_control", "VolumeBox", Vector2.zero, ZOrder + 2);
		if (ParentSprite != null)
			m_Box.SetParent(ParentSprite, false);
		m_Box.SetBase(BasePos, BaseZ);
		// The hit area is twice the sprite width and 1.5 times its height, which makes the small
		// knob easier to grab.
		m_Box.SetColliderSize(new Vector2(m_Box.GetSize().x * 2f, m_Box.GetSize().y * 1.5f));
		m_BoxLeftPos = new Vector2(Pos.x + (589.0f - OriginSize.x), Pos.y + (291.0f - OriginSize.y) + 12.0f);
		// The track spans 800 units, the divisor used by SetBoxPos when turning position into
		// volume.
		m_BoxRightPos = m_BoxLeftPos + new Vector2(800.0f, 0.0f);
		m_BoxCurrentPos = m_BoxLeftPos;
		m_Box.SetPos(m_BoxCurrentPos);

		m_IconMin = GameObjectFactory.CreateUISprite("setting_icon_sound_off", "VolumeIconMin", Vector2.zero, ZOrder + 0);
		if (ParentSprite != null)
			m_IconMin.SetParent(ParentSprite, false);
		m_IconMin.SetBase(BasePos, BaseZ);
		m_IconMin.SetPos(new Vector2(Pos.x + (539.0f - OriginSize.x) + 12.0f, Pos.y + (285.0f - OriginSize.y) + 17.0f));

		m_IconMax = GameObjectFactory.CreateUISprite("setting_icon_sound_on", "VolumeIconMax", Vector2.zero, ZOrder + 0);
		if (ParentSprite != null)
			m_IconMax.SetParent(ParentSprite, false);
		m_IconMax.SetBase(BasePos, BaseZ);
		m_IconMax.SetPos(new Vector2(Pos.x + (1410.0f - OriginSize.x) + 25f, Pos.y + (281.0f - OriginSize.y) + 20.5f));

		m_VolumeText = GameObjectFactory.CreateTextSprite("VolumeText", Vector2.zero, ZOrder + 0, 40, new Vector2(256, 50));
		if (ParentSprite != null)
			m_VolumeText.SetParent(ParentSprite);
		m_VolumeText.SetBase(BasePos, BaseZ);
		m_VolumeText.SetColor(Color.black);
		m_VolumeText.SetPos(new Vector2(Pos.x + (1480.0f - OriginSize.x), Pos.y + (280.0f - OriginSize.y) + 20.0f));

		m_Sliding = false;
		m_DownPos = Vector2.zero;
		m_SoundType = GameStatus.SoundType.BGM;

		// Sets the range to 0..10 at full volume, placing the box at the right end until the
		// caller sets real values.
		SetVolume(10, 0, 10);
	}

	/// <summary>
	/// Frees sprites in reverse order of creation and nulls each field, so a second call does
	/// nothing.
	/// </summary>
	public void Dispose()
	{
		if (m_VolumeText != null)
		{
			m_VolumeText.Dispose();
			m_VolumeText = null;
		}
		if (m_IconMax != null)
		{
			m_IconMax.Dispose();
			m_IconMax = null;
		}
		if (m_IconMin != null)
		{
			m_IconMin.Dispose();
			m_IconMin = null;
		}
		if (m_Box != null)
		{
			m_Box.Dispose();
			m_Box = null;
		}
		if (m_Gauge != null)
		{
			m_Gauge.Dispose();
			m_Gauge = null;
		}
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		if (m_Title != null)
		{
			m_Title.Dispose();
			m_Title = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		m_Title.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_Gauge.ActiveControl(Active);
		m_Box.ActiveControl(Active);
		m_IconMin.ActiveControl(Active);
		m_IconMax.ActiveControl(Active);
		m_VolumeText.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		m_Box.ColliderControl(Collider);
	}

	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		m_Box.CheckInput(InputState, CheckInMask, null);

		// m_Sliding is set only by a press that lands on the box, so a drag that starts elsewhere
		// never moves it.
		if (m_Sliding)
		{
			if (m_Box.IsTapDown())
			{
				// The delta is taken from the previous frame's cursor, not the first press, so
				// each frame adds only its own movement.
				Vector2 diff = InputState.GetCursorPos() - m_DownPos;
				m_DownPos = InputState.GetCursorPos();
				SetBoxPos(m_BoxCurrentPos.x + diff.x);

				// Only BGM volume follows the drag live; the other types are applied once on
				// release.
				if( m_SoundType == GameStatus.SoundType.BGM )
				{
					float temp = (float)(m_Volume - m_MinVolume) / (float)(m_MaxVolume - m_MinVolume);
					SystemSoundManager.GetInstance().SetVolume(temp, GameStatus.SoundType.BGM);
				}
			}
			else
			{
				m_Sliding = false;
				// Snaps the box from its free drag position to the exact spot for the rounded
				// volume.
				SetVolume(m_Volume);
				float temp = (float)(m_Volume - m_MinVolume) / (float)(m_MaxVolume - m_MinVolume);
				SystemSoundManager.GetInstance().SetVolume(temp, m_SoundType);

				// Plays a preview at the new level: a button sound for SE, a home voice of the
				// main card's idol for VOICE, a tap sound for TAP_SE, and nothing for BGM.
				switch( m_SoundType )
				{
					case GameStatus.SoundType.BGM :
						break;
					case GameStatus.SoundType.SE :
						GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
						break;
					case GameStatus.SoundType.VOICE :
						GameData.inst.m_systemSoundList.getRandomHome(
							GameData.inst.m_userCommon.m_mainCard.getIdolID(), 0
							).play(false);
						break;
					case GameStatus.SoundType.TAP_SE :
						GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Good).play(false);
						break;
				}
			}
		}
		else
		{
			if (m_Box.IsTapDown())
			{
				m_Sliding = true;
				m_DownPos = InputState.GetCursorPos();
			}
		}
	}

	public void ClearInput()
	{
		m_Box.ClearInput();
	}

	public bool IsSliding()
	{
		return m_Sliding;
	}

	public void UpdatePos()
	{
		m_Title.UpdatePos();
		m_Base.UpdatePos();
		m_Gauge.UpdatePos();
		m_Box.UpdatePos();
		m_IconMin.UpdatePos();
		m_IconMax.UpdatePos();
		m_VolumeText.UpdatePos();
	}

	public void SetShow(bool Show)
	{
		m_Title.SetShow(Show);
		m_Base.SetShow(Show);
		m_Gauge.SetShow(Show);
		m_Box.SetShow(Show);
		m_IconMin.SetShow(Show);
		m_IconMax.SetShow(Show);
		m_VolumeText.SetShow(Show);
	}

	/// <summary>
	/// Moves the box by interpolating: with range 0..10, Volume 5 puts it 400 units right of the
	/// left end.
	/// </summary>
	public void SetVolume(int Volume)
	{
		float PosX = Mathf.Lerp(m_BoxLeftPos.x, m_BoxRightPos.x, (float)(Volume - m_MinVolume) / (float)(m_MaxVolume - m_MinVolume));
		SetBoxPos(PosX);
		// Stores Volume as passed, replacing the value SetBoxPos derived from the clamped
		// position.
		m_Volume = Volume;
	}

	/// <summary>
	/// The range must be set before positioning, because the interpolation in SetVolume reads it.
	/// </summary>
	public void	SetVolume(int Volume, int minVolume, int maxVolume)
	{
		m_MinVolume = minVolume;
		m_MaxVolume = maxVolume;
		SetVolume(Volume);
	}

	public void SetSoundType( GameStatus.SoundType mode )
	{
		m_SoundType = mode;
	}

	public int GetVolume()
	{
		return m_Volume;
	}

	/// <summary>
	/// Clamps x to the track, stretches the gauge to the box and derives the volume from position,
	/// rounding to the nearest step.
	/// </summary>
	private void SetBoxPos(float PosX)
	{
		m_BoxCurrentPos.x = Mathf.Clamp(PosX, m_BoxLeftPos.x, m_BoxRightPos.x);
		m_Box.SetPos(m_BoxCurrentPos);
		m_Gauge.Set9Slice(new Vector2(m_BoxCurrentPos.x - m_BoxLeftPos.x, 24));
		// With range 0..10, a box 412 units from the left gives 10 * 412 / 800 = 5.15, plus 0.5 is
		// 5.65, which truncates to 5.
		m_Volume = (int)((float)((m_MaxVolume - m_MinVolume) * (m_BoxCurrentPos.x - m_BoxLeftPos.x) / (m_BoxRightPos.x - m_BoxLeftPos.x)) + 0.5f) + m_MinVolume;
		m_VolumeText.SetText(m_Volume.ToString(), 0.0f, true);
	}

	private int m_MaxVolume;
	private int m_MinVolume;
	private int m_Volume;
	private CTextSprite m_Title;
	private CSprite m_Base;
	private CSprite m_Gauge;
	private CSprite m_Box;
	private Vector2 m_BoxLeftPos;
	private Vector2 m_BoxRightPos;
	private Vector2 m_BoxCurrentPos;
	private CSprite m_IconMin;
	private CSprite m_IconMax;
	private CTextSprite m_VolumeText;
	private bool m_Sliding;
	private Vector2 m_DownPos;
	private GameStatus.SoundType m_SoundType;
}
