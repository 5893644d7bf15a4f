/*
 * Plays the failure sound and fades a failure image in, holds it for 1.5 s, then fades it out,
 * with each step started from the sprite's animation-end callback. The caller polls IsAnimationEnd
 * each frame, which also runs the sprite's UpdateEvent. The constructor also calls
 * GraphicsControl.DisposeLiveAsset.
 */
using UnityEngine;
using System;

namespace Live
{
	// GameOverのアニメーションを担当するクラス
	public class GameOverAnime : LiveUIBase
	{
		// アニメーションモード
		private enum GameOverGraphicMode
		{
			Fadein,		// フェードイン
			Delay,		// 遅延
			Fadeout,	// フェードアウト
			End,		// 終了
		}

		// メインの画像
		private LiveSprite m_mainGraphic;
		// 現在のモード
		private GameOverGraphicMode m_nowMode;

		public GameOverAnime()
		{
			// サウンドを再生する
			SoundControl.PlaySE( SoundControl.LiveSE.LiveFailure );

			// 画像を自前で作る
			m_mainGraphic = LiveSprite.Create("main_img_failure", LiveSpriteShader.Type.UI);
			// 親g化
			m_mainGraphic.SetParent( LiveCommon.grpSystem );
			m_mainGraphic.SetPos( m_mainGraphic.ToLeftTop( new Vector3( 686, 471, -2 ) ) );
			m_mainGraphic.SetAlpha( 0f );
			m_mainGraphic.SetOnAnimEndDelegate( OnAnimEnd );
			// アニメーションをつける
			m_mainGraphic.Fadein( 1f );
			Add( m_mainGraphic );
			// The sequence starts in Fadein because the fade was started above; OnAnimEnd moves it
			// on from here.
			m_nowMode = GameOverGraphicMode.Fadein;

			GraphicsControl.DisposeLiveAsset();
		}

		/// <summary>
		/// Each callback advances Fadein to Delay (1.5 s), then Delay to Fadeout (1 s), then
		/// Fadeout to End; a callback in End changes nothing.
		/// </summary>
		public void OnAnimEnd( LiveMeshBase mesh )
		{
			switch( m_nowMode )
			{
				case GameOverGraphicMode.Fadein:
					m_mainGraphic.Delay( 1.5f );
					m_nowMode = GameOverGraphicMode.Delay;
					break;
				case GameOverGraphicMode.Delay:
					m_mainGraphic.Fadeout( 1f );
					m_nowMode = GameOverGraphicMode.Fadeout;
					break;
				case GameOverGraphicMode.Fadeout:
					m_nowMode = GameOverGraphicMode.End;
					break;
			}
		}

		public bool IsAnimationEnd()
		{
			// UpdateEvent runs before the mode check, so each poll both advances the sprite and
			// tests for End.
			m_mainGraphic.UpdateEvent();
			return m_nowMode == GameOverGraphicMode.End;
		}
	}
}
