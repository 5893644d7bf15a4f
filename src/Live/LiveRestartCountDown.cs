/*
 * Shows a 3-2-1 countdown before play resumes. It is created paused and showing 3; Start unpauses
 * it and plays the first beep. The caller polls IsCountEnd each frame, which adds Time.deltaTime,
 * swaps the digit with a beep whenever it changes, and returns true after 3 s. Pause stops the
 * time from being added without resetting it.
 */
using UnityEngine;
using System;

namespace Live
{
	// 再開時のカウントダウン
	public class LiveRestartCountDown : LiveUIBase
	{
		private const int START_COUNT = 3;

		private LiveNumber m_count;
		private float m_countTime;

		private bool m_isPause;
		private int m_nowNumber;

		public LiveRestartCountDown()
		{
			m_count = LiveNumber.Create( "main_num_combo_", 1, TextAlignment.Center, LiveSpriteShader.Type.UI );
			m_count.SetParent( LiveCommon.grpSystem );
			m_count.SetName( "CountDownNumber" );
			m_count.SetNumber(3);
			m_nowNumber = START_COUNT;
			m_count.SetScale( 3.0f );
			Add( m_count );

			m_countTime = 0f;
			m_isPause = true;
		}

		public override void ActiveControl(bool isActive)
		{
			// The base ActiveControl runs only when the requested state differs from the number's
			// current one.
			if( m_count.IsActive() == isActive )
			{
				return;
			}
			base.ActiveControl( isActive );
		}

		public void Pause()
		{
			m_isPause = true;
		}

		public bool IsPause()
		{
			return m_isPause;
		}

		public void Start()
		{
			m_isPause = false;
			// SEを再生する
			SoundControl.PlaySE( SoundControl.LiveSE.CountDown );
		}

		public bool IsCountEnd()
		{
			if( m_isPause )
			{
				return false;
			}

			m_countTime += Time.deltaTime;

			// Example: at 0.4 s ceil(2.6) is 3, so nothing changes; at 1.2 s ceil(1.8) is 2, so
			// the digit and sound update; at 3 s or later it reaches 0 or below.
			int num = Mathf.CeilToInt( (float)START_COUNT - m_countTime );
			if( num != m_nowNumber )
			{
				SoundControl.PlaySE(SoundControl.LiveSE.CountDown);

				// 変化した
				m_count.SetNumber( num );
				m_nowNumber = num;
			}

			// True from the first frame on which at least 3 s have passed.
			return START_COUNT <= m_countTime;
		}
	}
}
