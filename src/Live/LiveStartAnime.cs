/*
 * Plays the start banner: it grows from scale 10 while fading in, holds for 0.5 s, then fades out
 * with a second scale change. The sequence stays idle in None until Start is called, and OnAnimEnd
 * advances it from then on. The caller polls IsAnimationEnd, which also runs the sprite's
 * UpdateEvent.
 */
using UnityEngine;
using System;

namespace Live
{
	// シーンの開始アニメーションを担う
	public class LiveStartAnime : LiveUIBase
	{
		// 内部モード
		private enum LocalMode
		{
			None,

			Fadein,
			Delay,
			Fadeout,
			End,
		}

		private LiveSprite m_mainGraphic;
		private LocalMode m_nowMode;

		// アニメーション終了時に実行される処理
		// ただのActionだと、実行メソッドが終了するまで実行されないので
		// コルーチンを使わずにこれで終了を判断する
		public LiveStartAnime()
		{
			m_mainGraphic = LiveSprite.Create( "main_img_start", LiveSpriteShader.Type.UI );
			m_mainGraphic.SetParent( LiveCommon.grpSystem );
			m_mainGraphic.SetPos( m_mainGraphic.ToLeftTop( new Vector3( 686, 471, -2 ) ) );
			m_mainGraphic.SetAlpha( 0f );
			m_mainGraphic.SetScale( 10.0f );
			m_mainGraphic.SetOnAnimEndDelegate( OnAnimEnd );
			Add( m_mainGraphic );
			m_nowMode = LocalMode.None;
		}

		/// <summary>
		/// This must be called to begin; until then OnAnimEnd ignores callbacks and IsAnimationEnd
		/// stays false.
		/// </summary>
		public void Start()
		{
			// Fadeinから始める
			m_nowMode = LocalMode.Fadein;

			// フェード+スケールで登場
			m_mainGraphic.ToScaleAndFade( 0.3f, 1f, 1f );
		}

		/// <summary>
		/// Each callback advances Fadein to Delay (0.5 s), then Delay to Fadeout, then Fadeout to
		/// End; callbacks in None or End change nothing.
		/// </summary>
		public void OnAnimEnd( LiveMeshBase mesh )
		{
			switch( m_nowMode)
			{
				case LocalMode.Fadein:
					m_mainGraphic.Delay( 0.5f );
					m_nowMode = LocalMode.Delay;
					break;
				case LocalMode.Delay:
					m_mainGraphic.ToScaleAndFade( 0.3f, 10f, 0f );
					m_nowMode = LocalMode.Fadeout;
					break;
				case LocalMode.Fadeout:
					m_nowMode = LocalMode.End;
					break;
			}
		}

		public bool IsAnimationEnd()
		{
			m_mainGraphic.UpdateEvent();
			return m_nowMode == LocalMode.End;
		}
	}
}
