/*
 * Shows the song title, lyricist, composer and arranger over a background panel. All five fade in
 * together over 1.5 s, hold for 5 s, and fade out over 1.5 s. Update must be called each frame: it
 * runs each element's UpdateEvent, starts the fade-in on the first call, and returns true once the
 * mode reaches End. Only the background reports animation ends to AnimeEnd, so its timing drives
 * the whole sequence and the other elements follow because they get the same type and duration.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameStatus;

namespace Live
{
    /// <summary>
    /// 楽曲情報の内部グラフィック
    /// </summary>
    public class SongInformation : LiveUIBase
    {
		// 内部モード
		private enum SongMode
		{
			None,
			Fadein,
			Delay,
			Fadeout,
			End,
		}

		// 背景画像
		private LiveSprite m_baseGraphic;
		// 曲名
		private LiveText m_songTitle;
		// 作詞
		private LiveText m_lyrics;
		// 作曲
		private LiveText m_composition;
		// 編曲
		private LiveText m_arrangement;

		// 現在のモード
		private SongMode m_nowMode;

		/// <summary>
		/// The texts come from the name, lyricist, composer and arranger fields of resInfo.
		/// </summary>
		public SongInformation( BaseMusicResInfoList.BaseMusicResInfo resInfo, Font font )
		{
			Init( resInfo, font );
		}

		private void Init( BaseMusicResInfoList.BaseMusicResInfo resInfo, Font font )
		{
			// 背景
			m_baseGraphic = LiveSprite.Create( "main_win_song", LiveSpriteShader.Type.UI );
			m_baseGraphic.SetParent( LiveCommon.grpSystem );
			m_baseGraphic.SetAlpha( 0f );
			// Only the background registers the end callback, so one end event per step advances
			// the mode rather than five.
			m_baseGraphic.SetOnAnimEndDelegate( AnimeEnd );
			m_baseGraphic.SetPos( m_baseGraphic.ToLeftTop( 480, 144, -1.1f ) );
			m_baseGraphic.SetName( "BaseGraphic" );
			Add( m_baseGraphic );
			
			// 曲名
			m_songTitle = LiveText.Create( resInfo.m_name, font, 40, Color.white );
			m_songTitle.SetParent( LiveCommon.grpSystem );
			m_songTitle.SetAlignment( TextAlignment.Center );
			m_songTitle.SetAnchor( TextAnchor.MiddleCenter );
			m_songTitle.SetPos( m_songTitle.ToLeftTop( 958, 428, -1.2f ) );
			m_songTitle.SetAlpha( 0f );
			m_songTitle.SetName( "SongTitle" );
			Add( m_songTitle );

			// 作詞
			m_lyrics = LiveText.Create( string.Format( "作詞：{0}", resInfo.m_lyricist ), font, 30, Color.white );
			m_lyrics.SetParent( LiveCommon.grpSystem );
			m_lyrics.SetAnchor( TextAnchor.UpperLeft );
			m_lyrics.SetPos( m_lyrics.ToLeftTop( 707, 527, -1.2f ) );
			m_lyrics.SetAlpha( 0f );
			m_lyrics.SetName( "Lyrics" );
			Add( m_lyrics );

			// 作曲
			m_composition = LiveText.Create( string.Format( "作曲：{0}", resInfo.m_composer ), font, 30, Color.white );
			m_composition.SetParent( LiveCommon.grpSystem );
			m_composition.SetAnchor( TextAnchor.UpperLeft );
			m_composition.SetPos( m_composition.ToLeftTop( 707, 576, -1.2f ) );
			m_composition.SetAlpha( 0f );
			m_composition.SetName( "Composition" );
			Add( m_composition );

			// 編曲
			m_arrangement = LiveText.Create( string.Format( "編曲：{0}", resInfo.m_arranger ), font, 30, Color.white );
			m_arrangement.SetParent( LiveCommon.grpSystem );
			m_arrangement.SetAnchor( TextAnchor.UpperLeft );
			m_arrangement.SetPos( m_arrangement.ToLeftTop( 707, 625, -1.2f ) );
			m_arrangement.SetAlpha( 0f );
			m_arrangement.SetName( "Arrangement" );
			Add( m_arrangement );
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>終了ならtrue</returns>
		public bool Update()
		{
			// 各アニメーションの更新
			m_baseGraphic.UpdateEvent();
			m_songTitle.UpdateEvent();
			m_lyrics.UpdateEvent();
			m_composition.UpdateEvent();
			m_arrangement.UpdateEvent();

			// The first call moves None to Fadein and starts the fades; Fadein, Fadeout and End
			// need nothing here because AnimeEnd advances them, and Delay has no case.
			switch( m_nowMode )
			{
				case SongMode.None:
					m_nowMode = SongMode.Fadein;
					RunAnime( LiveMeshBase.AnimType.Fadein, 1.5f);
					break;
				case SongMode.Fadein:
					break;
				case SongMode.Fadeout:
					break;
				case SongMode.End:
					break;
			}

			return m_nowMode == SongMode.End;
		}

		/// <summary>
		/// Giving all five elements the same type and duration keeps them in step with the
		/// background, whose end event drives the mode.
		/// </summary>
		private void RunAnime( LiveMeshBase.AnimType type, float time)
		{
			m_baseGraphic.RunAnim( type, time );
			m_songTitle.RunAnim( type, time );
			m_composition.RunAnim( type, time );
			m_lyrics.RunAnim( type, time );
			m_arrangement.RunAnim( type, time );

		}

		/// <summary>
		/// The mesh argument is not consulted; each background animation end advances Fadein to
		/// Delay (5 s), then Delay to Fadeout (1.5 s), then Fadeout to End.
		/// </summary>
		private void AnimeEnd(LiveMeshBase mesh)
		{
			switch( m_nowMode )
			{
				case SongMode.None:
					break;
				case SongMode.Fadein:
					m_nowMode = SongMode.Delay;
					RunAnime( LiveMeshBase.AnimType.Delay, 5f );
					break;
				case SongMode.Delay:
					m_nowMode = SongMode.Fadeout;
					RunAnime( LiveMeshBase.AnimType.Fadeout, 1.5f );
					break;
				case SongMode.Fadeout:
					// End is final: later callbacks do nothing, and Update returns true from then
					// on.
					m_nowMode = SongMode.End;
					break;
				case SongMode.End:
					break;
			}
		}
    }
}
