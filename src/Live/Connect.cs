/*
 * Draws two link lines between neighbouring tap positions. Each frame, every line fades to match
 * the combined BondsPoint of the two taps it joins.
 */
using UnityEngine;

namespace Live
{
	public class Connect : LiveUIBase
	{
		LiveSprite[] m_lines;

		public Connect()
		{
			Create();
		}

		void Create()
		{
			if (m_lines != null)
			{
				return;
			}

			// With no taps yet, nothing is built and m_lines stays null.
			if (LiveCommon.taps == null)
			{
				return;
			}

			m_lines = new LiveSprite[2];
			int memberDiff = LiveCommon.GetMemberDiff();
			for (int i = 0; i < m_lines.Length; ++i)
			{
				// Lines start at the offset from GetMemberDiff and join index to index+1, so three
				// consecutive taps are covered.
				int index = i + memberDiff;
				Vector3 vec = LiveCommon.TapPos[index];
				Vector3 nextVec = LiveCommon.TapPos[index+1];//次indexの位置
				LiveSprite sprite = LiveSprite.Create("main_charalink_line", LiveSpriteShader.Type.TapBtn);
				sprite.SetName("Connect");
				sprite.SetParent(LiveCommon.grpLine);
				sprite.SetPos((vec+nextVec)/2f);
				sprite.SetAlpha(0f);
				m_lines[i] = sprite;
				Add(m_lines[i]);
			}
		}

		public void Update()
		{
			int memberDiff = LiveCommon.GetMemberDiff();
			// Alpha is the sum of two BondsPoint values divided by 200. For example, 60 and 80
			// give 0.7.
			float val1 = (LiveCommon.taps[memberDiff].BondsPoint + LiveCommon.taps[memberDiff+1].BondsPoint)/200f;
			float val2 = (LiveCommon.taps[memberDiff+1].BondsPoint + LiveCommon.taps[memberDiff+2].BondsPoint)/200f;
			m_lines[0].SetAlpha(val1);
			m_lines[1].SetAlpha(val2);
		}

		#region SetColor
		public void SetColor(Color color)
		{
			if (m_lines != null)
			{
				foreach (LiveSprite line in m_lines)
				{
					line.SetColor(color);
				}
			}
		}
		#endregion SetColor
	}
}
