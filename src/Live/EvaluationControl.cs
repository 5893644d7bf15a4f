/*
 * Shows one judgment image per hit. Show hides all four images and starts a 0.1-second fade-in of
 * the chosen one. Update then holds it for 0.5 seconds before fading it out again.
 */
using UnityEngine;

namespace Live
{
	public class EvaluationControl : LiveUIBase
	{
		const float FADE_TIME = 0.1f;

		// unity5.6.4以下でstringの配列を定数化した時に起きるバグ対応
		// ISSUE: case 250046. Unity crashes on string array static constant initialisation
		// http://issuetracker.unity3d.com/issues/unity-crashes-on-string-array-static-constant-initialisation
		static readonly string[] evaluationNames = new string[] {
			"main_img_perfect",
			"main_img_good",
			"main_img_bad",
			"main_img_miss"
		};

		LiveSprite[] m_sprite;
		LiveSprite m_nowSprite;
		EvaluationState m_nowState;
		float m_nowAlpha;
		float m_fadeTime;

		float m_pauseTime;
		/// <summary>
		/// Starts true, so Update does not run the hold timer before the first Show.
		/// </summary>
		bool m_isPause = true;

		public EvaluationControl()
		{
			m_sprite = new LiveSprite[evaluationNames.Length];

			Vector2 pos = new Vector2( 686, 633);
			for (int i = 0; i < evaluationNames.Length; i++)
			{
				m_sprite[i] = LiveSprite.Create(evaluationNames[i], LiveSpriteShader.Type.TapBtn);
				m_sprite[i].SetName(evaluationNames[i]);
				m_sprite[i].SetParent(LiveCommon.grpSystem);
				m_sprite[i].SetPos(m_sprite[i].ToLeftTop(pos));
				Hide(m_sprite[i]);
				Add(m_sprite[i]);
			}
		}

		public void Show(Evaluation eva)
		{
			m_nowState = EvaluationState.NONE;

			for (int i = 0; i < m_sprite.Length; i++)
			{
				Hide(m_sprite[i]);
			}
			// The Evaluation value is cast to an index into m_sprite, so its order must match
			// evaluationNames.
			Fade(m_sprite[(int)eva], EvaluationState.SHOW);

			m_isPause = false;
		}

		void Hide(LiveSprite obj)
		{
			obj.SetAlpha(0);
		}

		void Fade(LiveSprite obj, EvaluationState state)
		{
			m_nowState = state;
			m_fadeTime = 0f;
			m_nowAlpha = obj.GetAlpha();
			m_nowSprite = obj;
		}

		public void Update()
		{
			if (m_nowSprite == null)
			{
				return;
			}

			if ( !m_isPause)
			{
				// Hold time builds up only while not paused. At 0.5 seconds the image switches to
				// a fade-out and the timer goes back to zero.
				m_pauseTime += Time.deltaTime;
				if ( 0.5f <= m_pauseTime)
				{
					m_pauseTime = 0;
					m_isPause = true;
					Fade(m_nowSprite, EvaluationState.HIDE);
				}
			}

			// Each fade lasts FADE_TIME. Alpha is m_fadeTime/FADE_TIME when showing, or one minus
			// that when hiding; 0.05 seconds into a fade-in gives 0.5.
			if (m_fadeTime < FADE_TIME)
			{
				m_fadeTime += Time.deltaTime;
				switch (m_nowState)
				{
					case EvaluationState.HIDE:
						m_nowAlpha = 1f - (m_fadeTime/FADE_TIME);
						break;
					
					case EvaluationState.SHOW:
						m_nowAlpha = (m_fadeTime/FADE_TIME);
						break;
				}
				m_nowSprite.SetAlpha(m_nowAlpha);
			}
		}

		#region SetColor
		public void SetColor(Color color)
		{
			if (m_sprite != null)
			{
				for (int i = 0; i < m_sprite.Length; i++)
				{
					m_sprite[i].SetColor(color);
				}
			}
		}
		#endregion SetColor
	}
}
