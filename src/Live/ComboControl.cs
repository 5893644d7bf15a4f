/*
 * Counts consecutive hits and remembers the best count. Once the count reaches two, the combo
 * label and number slide in from off-screen. Inc raises the count and notifies an optional
 * listener. Reset reports a broken combo, clears the count and puts the UI back off-screen.
 * Update, called each frame, plays the slide over 0.3 seconds. GetCoefficient turns the current
 * count into a small score multiplier.
 */
using UnityEngine;

namespace Live
{
	public class ComboControl : LiveUIBase
	{
		public interface ComboImpl
		{
			void OnCombo(int count);
			void OnComboReset(int prevCount);
		}
		const float NUMBER_DIFF = 88;
		const float MOVE_TIME = 0.3f;
		LiveSprite m_comboSprite;
		LiveNumber m_ComboNumber;

		int m_comboCount;
		int m_maxComboNumber;
		float m_time;

		bool m_isDisp;
		bool m_isShow;

		Vector2 m_basePos;
		float m_numberY;

		public float m_defaultX;

		ComboImpl m_comboImpl;

		public ComboControl()
		{
			m_ComboNumber = LiveNumber.Create("main_num_combo_", 3, TextAlignment.Left, LiveSpriteShader.Type.TapBtn);
			m_ComboNumber.SetParent(LiveCommon.grpSystem);
			m_ComboNumber.SetName("ComboNumber");
			Add(m_ComboNumber);
			// Vertical position for the number, derived from a 540 half-height, half a digit's
			// height and a 130 offset.
			m_numberY = 540 - m_ComboNumber.GetOneceSize().y/2 - 130;

			m_comboSprite = LiveSprite.Create("main_combo_base", LiveSpriteShader.Type.TapBtn);
			m_comboSprite.SetName("ComboLabel");
			m_comboSprite.SetParent(LiveCommon.grpSystem);
			m_basePos = m_comboSprite.ToLeftTop(22, 130, 0);
			Add(m_comboSprite);

			m_isDisp = false;
			m_time = 0f;
			m_comboCount = 0;
			m_maxComboNumber = 0;
			// A start x to the left of the screen's left edge, by the label width plus three digit
			// widths, so both pieces begin out of sight.
			m_defaultX = LiveCommon.GetScreenSize().x/(-2f) - m_comboSprite.GetWidth() - m_ComboNumber.GetSize().x*3;
			Reset();
		}

		public int MaxComboNumber
		{
			get{ return m_maxComboNumber; }
			private set{ m_maxComboNumber = value; }
		}

		public void Reset()
		{
			// The listener only hears about nonzero combos breaking; resetting an empty combo is
			// silent.
			if (m_comboImpl != null && m_comboCount != 0)
			{
				m_comboImpl.OnComboReset(m_comboCount);
			}
			m_time = 0f;
			m_comboCount = 0;
			m_isDisp = false;
			m_isShow = false;
			m_ComboNumber.SetPos(new Vector2(m_defaultX + NUMBER_DIFF,m_numberY));
			m_comboSprite.SetPos(new Vector2(m_defaultX, m_basePos.y));
		}

		public void Inc()
		{
			m_comboCount++;
			if( m_comboImpl != null)
			{
				m_comboImpl.OnCombo(m_comboCount);
			}

			m_ComboNumber.SetNumber(m_comboCount);

			if( m_maxComboNumber < m_comboCount)
			{
				m_maxComboNumber = m_comboCount;
			}
			
			// A single hit keeps the UI hidden; the slide starts from the second hit.
			if ( 2 <= m_comboCount)
			{
				m_isDisp = true;
			}
		}

		public void Update()
		{
			// The slide runs once; m_isShow stays true until Reset clears it.
			if ( m_isShow || !m_isDisp)
			{
				return;
			}

			m_time += Time.deltaTime;
			float t = m_time/MOVE_TIME;
			
			if (1f < t) {
				t = 1.0f;
			}

			if ( Mathf.Approximately(1f, t))
			{
				m_isDisp = false;
				m_isShow = true;
			}
			// Position is base.x * (2 - t), so it moves from twice the base x to exactly the base
			// x. A base x of -700, for example, goes from -1400 to -700.
			float ratio = m_basePos.x + m_basePos.x*(1f-t);
			m_ComboNumber.SetPos(new Vector2(ratio + NUMBER_DIFF, m_numberY));
			m_comboSprite.SetPos(new Vector2(ratio, m_basePos.y));
		}

		public float GetCoefficient()
		{
			int count = 0;
			if ( m_comboCount != 0)
			{
				count = m_comboCount - 1;
			}

			// Returns 1 + count^0.9 * 0.0005, where count is the combo minus one. A combo of 101
			// gives 100^0.9 ≈ 63.1, so the multiplier is about 1.0316.
			return 1 + Mathf.Sqrt(Mathf.Pow(count, 1.8f))*0.0005f;
		}

		public void SetComboListener(ComboImpl impl)
		{
			m_comboImpl = impl;
		}

		#region SetColor
		public void SetColor(Color color)
		{
			if (m_comboSprite != null)
			{
				m_comboSprite.SetColor(color);
			}
			if (m_ComboNumber != null)
			{
				m_ComboNumber.SetColor(color);
			}
		}
		#endregion SetColor
	}
}
