/*
 * Decides which song resources count as released, matching BaseStoryAndMusicRelease entries by id
 * against a resource id. getReleaseMusicIDs walks the Default songs from the select table. It
 * keeps each distinct resource that the user music list does not report in use and that this list
 * marks released, and getReleaseMusic returns those as a new array.
 */
using System;
using System.Collections.Generic;
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicReleaseList : StatusBase<BaseStoryAndMusicRelease, GameDataStruct.BaseStoryAndMusicRelease>
	{
		public BaseMusicReleaseList() : base(null){}

		public bool isRelease(BaseMusicResInfoList.BaseMusicResInfo res)
		{
			foreach( BaseStoryAndMusicRelease info in m_list )
			{
				// Only the first entry with this id decides, and a resource with no entry counts
				// as not released. res must not be null, since its id is read.
				if( info.m_id == res.m_id ) return info.isRelease(true);
			}
			return false;
		}
		
		public BaseMusicResInfoList.BaseMusicResInfo[] getReleaseMusic()
		{
			List<BaseMusicResInfoList.BaseMusicResInfo> result = new List<BaseMusicResInfoList.BaseMusicResInfo>();
			BaseMusicResInfoList.BaseMusicResInfo[] musics = getReleaseMusicIDs();
			foreach( BaseMusicResInfoList.BaseMusicResInfo info in musics )
			{
				result.Add( info );
			}
			return result.ToArray();
		}

		//! 解放済み楽曲リソースID取得
		protected BaseMusicResInfoList.BaseMusicResInfo[] getReleaseMusicIDs()
		{
			List<BaseMusicResInfoList.BaseMusicResInfo> result = new List<BaseMusicResInfoList.BaseMusicResInfo>();
			
			BaseMusicIDList.BaseMusicID[] musics = GameData.inst.m_baseMusicSelectTableList.getMusicList( MusicDeliveryType.Default );
			foreach(BaseMusicIDList.BaseMusicID music in musics)
			{
				BaseMusicResInfoList.BaseMusicResInfo res = music.m_res;
				// Several music ids can share one resource, so duplicates are dropped by reference
				// before the other checks.
				if(result.IndexOf(res)>=0) continue;
				if(GameData.inst.m_userMusicList.isUse(res)) continue;
				if(!isRelease(res)) continue;
				
				result.Add(res);
			}
			return result.ToArray();
		}
		
		public void DebugCheck()
		{
		}

	}
}
