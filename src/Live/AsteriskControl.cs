/*
 * Tracks a three-step asterisk counter, drawn as pairs of stacked icons. Adding the third asterisk
 * starts a timed performance mode that hides this UI for fifteen seconds. AddAsterisk advances the
 * counter, lights the matching icon and notifies an optional listener. Update is called each
 * frame; it sums frame time and ends the mode. While the mode lasts, GetPerformanceBonus returns a
 * multiplier above one. In tutorial play an extra blinking frame is built, which ShowBlink and
 * UpdateBlink drive.
 */
using System;
using UnityEngine;

namespace Live
{
	public class AsteriskControl : LiveUIBase
	{
		public interface AsteriskImpl
		{
			void OnAsteriskMode(bool isStart);
			void OnAsteriskCount(int count);
		}

		const int ASTERISK_NOTE_NUM = 3;
		const float PERFORMANCE_TIME = 15f; // パフォーマンス時間15秒


		AsteriskImpl					m_asteriskImpl;
		LiveSprite[]					m_asteriskObj;
		LiveSprite[]					m_asteriskBackObj;
		int								m_nowIndex;
		bool							m_isPerformanceMode;
		float							m_nowPerformanceTime;
		LiveSprite						m_blinkFrame;
		
		
		public AsteriskControl()
		{
			m_asteriskObj = new LiveSprite[ASTERISK_NOTE_NUM];
			m_asteriskBackObj = new LiveSprite[ASTERISK_NOTE_NUM];
			for (int i = 0; i < ASTERISK_NOTE_NUM; i++)
			{
				m_asteriskBackObj[i] = LiveSprite.Create("main_icon_astanote_dis", LiveSpriteShader.Type.TapBtn);
				m_asteriskBackObj[i].SetParent(LiveCommon.grpSystem);
				m_asteriskBackObj[i].SetName("AsteriskBack_" + i);
				Add(m_asteriskBackObj[i]);
				// Slots are 75 units apart, so icons 0, 1 and 2 sit at x 1682, 1757 and 1832
				// before conversion. The active icon reuses the same position, so it overlays its
				// back icon.
				Vector3 pos = m_asteriskBackObj[i].ToLeftTop(new Vector3(1682 + 75*i, 131f, 100f));
				m_asteriskBackObj[i].SetPos(pos);
				
				m_asteriskObj[i] = LiveSprite.Create("main_icon_astanote_active", LiveSpriteShader.Type.TapBtn);
				// Active icons start transparent; AddAsterisk reveals them one at a time.
				m_asteriskObj[i].SetAlpha(0f);
				m_asteriskObj[i].SetName("Asterisk_" + i);
				m_asteriskObj[i].SetParent(LiveCommon.grpSystem);
				m_asteriskObj[i].SetPos(pos);
				Add(m_asteriskObj[i]);
			}
			
			m_isPerformanceMode = false;
			m_nowIndex = 0;

			if (LiveCommon.livePlayMode == PlayMode.Tutorial)
			{
				// frame
				m_blinkFrame = LiveSprite.Create("tutorial_frame_gauge3", LiveSpriteShader.Type.UI);
				m_blinkFrame.SetParent(LiveCommon.grpSystem);
				m_blinkFrame.SetName("AsteriskGaugeBlinkFrame");
				m_blinkFrame.SetPos(new Vector3(835, 371, -0.2f));
				m_blinkFrame.isBlink = true;
				m_blinkFrame.ActiveControl(false);
				Add(m_blinkFrame);
			}
		}

		public void UpdateBlink()
		{
			// m_blinkFrame is only created in tutorial play mode, in the constructor.
			m_blinkFrame.UpdateEvent();
		}
		
		public void Update()
		{
			if (m_isPerformanceMode)
			{
				m_nowPerformanceTime += Time.deltaTime;
				// Once 15 seconds of frame time have added up, the mode ends, the listener
				// receives false, and ActiveControl(true) shows the icons again.
				if (PERFORMANCE_TIME <= m_nowPerformanceTime)
				{
					m_isPerformanceMode = false;
					if (m_asteriskImpl != null)
					{
						m_asteriskImpl.OnAsteriskMode(m_isPerformanceMode);
					}
					ActiveControl(!m_isPerformanceMode);
				}
			}
		}
		
		public void Reset()
		{
			// Only the back icons get their alpha restored here; active icons keep whatever alpha
			// they had.
			m_nowIndex = 0;
			for (int i = 0; i < m_asteriskBackObj.Length; i++)
			{
				m_asteriskBackObj[i].SetAlpha(1f);
			}
		}
		
		public void AddAsterisk()
		{
			// After the third asterisk m_nowIndex stays at 3 until Reset, so further calls do
			// nothing, even after performance mode has ended.
			if (m_nowIndex == m_asteriskObj.Length)
			{
				return;
			}

			// 連続エフェクト増やしまーす( ゜Д゜)ゴルァ!!
			if (m_asteriskImpl != null)
			{
				// The listener receives the new count, from 1 to 3.
				m_asteriskImpl.OnAsteriskCount(m_nowIndex + 1);
			}
			
			// The third asterisk does not light an icon. It makes every icon transparent and
			// starts performance mode instead.
			if (m_nowIndex == m_asteriskObj.Length - 1)
			{
				for(int i = 0; i < m_asteriskBackObj.Length; i++)
				{
					m_asteriskBackObj[i].SetAlpha(0f);
					m_asteriskObj[i].SetAlpha(0f);
				}
				
				InvokePerformance();
			}
			else
			{
				m_asteriskBackObj[m_nowIndex].SetAlpha(0f);
				m_asteriskObj[m_nowIndex].SetAlpha(1f);
			}

			m_nowIndex++;
		}
		
		
		void InvokePerformance()
		{
			m_isPerformanceMode = true;
			m_nowPerformanceTime = 0f;
			if (m_asteriskImpl != null)
			{
				m_asteriskImpl.OnAsteriskMode(m_isPerformanceMode);
			}
			// Hides this whole control with ActiveControl(false) for as long as the mode runs.
			ActiveControl(!m_isPerformanceMode);
		}

		
		public void SetAsteriskListener(AsteriskImpl impl)
		{
			m_asteriskImpl = impl;
		}

		public bool IsPerformanceMode()
		{
			return m_isPerformanceMode;
		}

		public float GetPerformanceBonus()
		{
			// パフォーマンスモード時は暫定で5%ボーナス回収値増加
			return m_isPerformanceMode ? 1.05f : 1f;
		}

		/// <summary>
		/// アステリスクの光を表示する
		/// </summary>
		/// <param name="isShow">真の時、表示する。</param>
		public void ShowBlink(bool isShow)
		{
			if (m_blinkFrame != null)
			{
				m_blinkFrame.ActiveControl(isShow);
			}
		}

		#region SetColor
		/// <summary>
		/// Applies one color to every back and active icon; the tutorial blink frame is not
		/// recolored.
		/// </summary>
		public void SetColor(Color color)
		{
			if (m_asteriskBackObj != null)
			{
				foreach (LiveSprite backObj in m_asteriskBackObj)
				{
					backObj.SetColor(color);
				}
			}
			if (m_asteriskObj != null)
			{
				foreach (LiveSprite backObj in m_asteriskObj)
				{
					backObj.SetColor(color);
				}
			}
		}
		#endregion SetColor
	}
}
