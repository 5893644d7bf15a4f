/*
 * Runs the opening of a live: a dimmed screen with song information, then a start animation.
 * Update is called each frame with a flag that allows the start, and it returns true once the End
 * mode is reached.
 */
using System;
using UnityEngine;
using	Project;


namespace Live
{
	public class LiveStartControl :LiveUIBase
	{

		private enum LocalMode
		{
			SongInfo,
			StartAnime,
			
			End,
		}
		
		
		LocalMode				m_nowMode;
		
		LiveGraphic				m_grayLayer;		// 暗くする四角形

		SongInformation			m_songInfomation;	//ソング情報
		LiveStartAnime			m_liveStartAnime;


		public LiveStartControl(GameStatus.BaseMusicResInfoList.BaseMusicResInfo resInfo, Font font)
		{
			//　暗くする
			m_grayLayer = GraphicsControl.CreateGrayLayer(LiveSpriteShader.Type.UI);
			Add(m_grayLayer);
			
			m_nowMode = LocalMode.SongInfo;

			// ソング情報
			m_songInfomation= new SongInformation(resInfo, font);
			Add(m_songInfomation);

			//　スタートアニメ
			m_liveStartAnime = new LiveStartAnime();
			Add(m_liveStartAnime);
		}
	

		public bool Update(bool startFlag)
		{

			switch (m_nowMode)
			{
				case LocalMode.SongInfo:
				{
					// Moves on only when the song information reports it is done and the caller's
					// startFlag is true.
					if (m_songInfomation.Update() && startFlag)
					{
						// 観賞モードならアニメーション再生しない
						if (LiveCommon.livePlayMode == PlayMode.Appreciation)
						{
							m_nowMode = LocalMode.End;
						}
						else
						{
							m_liveStartAnime.Start();
							m_nowMode = LocalMode.StartAnime;
						}
					}
				}
				break;
				
				
				case LocalMode.StartAnime:
				{
					if (m_liveStartAnime.IsAnimationEnd())
					{
						m_nowMode = LocalMode.End;
					}
				}
				break;
			}
			
			// End has no case in the switch, so once reached the result stays true.
			return (m_nowMode == LocalMode.End);
		}
	}
}
