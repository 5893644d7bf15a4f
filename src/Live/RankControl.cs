/*
 * Draws the rank gauge, a bar between a background sprite and a frame sprite, whose width follows
 * the score within the current rank band. AddScore keeps a score relative to the band and moves to
 * the next band when the score overflows it. It then passes the fraction to SetGauge, which turns
 * it into a width between the band's entries in m_maxWidths and crops the texture to match. In
 * tutorial play a blinking frame is also built, driven by UpdateBlink and ShowBlink.
 */
using UnityEngine;
using GameStatus;

namespace Live{
	public class RankControl : LiveUIBase {
		private           LiveGraphic m_rankGauge;
		private          LiveSprite   m_rankBack;
		private          LiveSprite   m_rankFrame;

		private const float MAX_WIDTH = 1012;
		private const int SRANK_INDEX = 5;
		/// <summary>
		/// Bar width reached at the end of each rank index. Indices 0 and 1 are zero, so the first
		/// band, index 2, grows from nothing to 412.6.
		/// </summary>
		private readonly float[] m_maxWidths = new float[6]{0,0,412.6f,642.6f,842.6f,1012f};
		private Vector3 m_defaultPos = new Vector3(311, 472.9f, 2);

		private int[] m_rankScores;
		private int   m_targetScore;
		private int   m_nowScore;
		private int   m_nextRankIndex;

		private Vector2[] uv;
		private Vector2   m_nowSize;
		private Vector3   m_nowPos;

		//ゲージ満タンを示すフレーム
		private LiveSprite m_blinkFrame;

		public RankControl(int[] rankScores)
		{
			m_rankScores   = rankScores;
			// Starts at index 2. The first target is the absolute score rankScores[2], while later
			// targets are differences between neighbouring entries, so rankScores needs at least
			// six entries.
			m_nextRankIndex = SRANK_INDEX - 3;
			m_targetScore  = rankScores[m_nextRankIndex];
			m_nowScore     = 0;



			//ランクバー
			m_rankGauge = LiveGraphic.Create("main_score_gauge_bar",LiveSpriteShader.Type.UI);
			m_rankGauge.SetParent(LiveCommon.grpSystem);
			m_rankGauge.SetName("RankGauge");
			this.Add(m_rankGauge);

			// Vertices 0 and 2 keep u at 0 while SetGauge moves u of vertices 1 and 3, so the
			// texture is cropped to the bar width instead of stretched.
			uv = new Vector2[4];
			uv[0] = Vector2.zero;
			uv[1] = Vector2.zero;
			uv[2] = Vector2.up;
			uv[3] = Vector2.up;

			m_nowSize = (Vector2)m_rankGauge.GetSize();
			m_nowSize.x = 0;

            m_nowPos = m_defaultPos = m_rankGauge.ToLeftTop(766,25,2);

			m_rankGauge.SetPos(m_defaultPos);
			m_rankGauge.SetSize(Vector2.zero);
			m_rankGauge.SetUV(uv);

			//ランクバーの背景
			m_rankBack = LiveSprite.Create("main_score_gauge_base",LiveSpriteShader.Type.UI);
			m_rankBack.SetParent(LiveCommon.grpSystem);
			m_rankBack.SetName("RankGaugeBack");
            m_rankBack.SetPos(m_rankBack.ToLeftTop(757,16,m_defaultPos.z+0.1f));
			this.Add(m_rankBack);

			//ランクバーのフレーム
			m_rankFrame = LiveSprite.Create("main_score_gauge_frame",LiveSpriteShader.Type.UI);
			m_rankFrame.SetParent(LiveCommon.grpSystem);
            m_rankFrame.SetName("RankGaugeFrame");
            m_rankFrame.SetPos(m_rankFrame.ToLeftTop(761,8,m_defaultPos.z-0.1f));
			this.Add(m_rankFrame);

			if (LiveCommon.livePlayMode == PlayMode.Tutorial) {
				m_blinkFrame = LiveSprite.Create ("tutorial_frame_gauge2", LiveSpriteShader.Type.UI);
				m_blinkFrame.SetParent (LiveCommon.grpSystem);
				m_blinkFrame.SetName ("RankGaugeBlinkFrame");
				m_blinkFrame.SetPos (new Vector3 (309, 476, -0.2f));
				m_blinkFrame.isBlink = true;
				m_blinkFrame.ActiveControl (false);
				Add (m_blinkFrame);
			}
		}

		//満タン点滅フレーム
		public void UpdateBlink() {
			if (m_blinkFrame != null) {
				m_blinkFrame.UpdateEvent ();
			}
		}

		/**
		 * スコアを加算する
		 */
		public void AddScore(int value)
		{
			if(value == 0 || m_nextRankIndex > SRANK_INDEX){
				return;
			}

			m_nowScore += value;
			// The test is strict, so a score equal to the target stays at a full band. Example:
			// with rankScores[2..5] of 1000, 2000, 3000, 4000, adding 1200 from zero leaves 200,
			// moves to index 3 with target 1000, and sets the gauge to 0.2.
			while(m_targetScore < m_nowScore){
				m_nowScore -= m_targetScore;
				m_nextRankIndex++;
				// Past the last band the index is held at 5 and the score at the target, so the
				// gauge stays full on later calls.
				if(m_nextRankIndex > SRANK_INDEX){
					m_nextRankIndex = SRANK_INDEX;
					m_nowScore = m_targetScore;	//ゲージを満タンで止める
					break;
				}
				m_targetScore = m_rankScores[m_nextRankIndex] - m_rankScores[m_nextRankIndex - 1];
			}

			SetGauge((float)m_nowScore / m_targetScore);
		}

		public void SetGauge(float percent){

			// Continuing the example, 0.2 at index 3 gives width 412.6 + (642.6 - 412.6) * 0.2 =
			// 458.6 and u = 458.6 / 1012, about 0.453.
			float minWidth = m_maxWidths [m_nextRankIndex - 1];
			m_nowSize.x = minWidth + (m_maxWidths [m_nextRankIndex] - minWidth) * percent;
			m_rankGauge.SetSize(m_nowSize);

			float scale = m_nowSize.x / MAX_WIDTH;

			uv [1].x = scale;
			uv [3].x = scale;
			m_rankGauge.SetUV(uv);

			// Moves the position by half of what the bar lacks of MAX_WIDTH, 276.7 for width
			// 458.6. When the position places the bar's centre, this keeps its left end where a
			// full bar's would be.
			m_nowPos.x = m_defaultPos.x - (MAX_WIDTH - m_nowSize.x)/2;
			m_rankGauge.SetPos (m_nowPos);
		}

		//満タン点滅フレーム
		public void ShowBlink(bool isShow) {
			if (m_blinkFrame != null) {
				m_blinkFrame.ActiveControl (isShow);
			}
		}

		public void SetColor(Color color){
			if (m_rankBack != null) {
				m_rankBack.SetColor (color);
			}
			if (m_rankGauge != null) {
				m_rankGauge.SetColor (color);
			}
			if (m_rankFrame != null) {
				m_rankFrame.SetColor (color);
			}
		}
	}
}
