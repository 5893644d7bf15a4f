/*
 * Holds song resource rows (title, credit names, resource file, team, singing characters, stage
 * and camera settings) and finds one by resource id, returning null when absent.
 */
using System.Collections.Generic;
using static GameDataStruct;
namespace GameStatus
{
	public class BaseMusicResInfoList : StatusBase<BaseMusicResInfoList.BaseMusicResInfo, GameDataStruct.BaseMusicResInfo>
	{
		public BaseMusicResInfoList() : base(null){}
		
		public BaseMusicResInfo getInfo(uint resid)
		{
			foreach(BaseMusicResInfo info in m_list){
				if(info.m_id == resid) return info;
			}
			return null;
		}

		public class BaseMusicResInfo
		{
			public readonly uint m_id;
			public readonly string m_name;
			public readonly string m_lyricist;
			public readonly string m_composer;
			public readonly string m_arranger;
			public readonly string m_singer;
			public readonly string m_file_res;
			public readonly uint m_teamID;
			public readonly int[] m_useMusicCharacterID;
			public readonly uint m_stageModelID;
			public readonly int m_cameraFar;
			public readonly int m_motionFrame;
			public readonly int m_showPrice;
			public BaseMusicResInfo(GameDataStruct.BaseMusicResInfo info)
			{
				m_id = info.id;
				m_name = info.title_name;
				m_lyricist = info.lyricist_name;
				m_arranger = info.arranger_name;
				// Only the singer name goes through Uitl.SetMessageString; the other credit names
				// are stored as given.
				m_singer = Uitl.SetMessageString(info.singer_name);
				m_composer = info.composer_name;
				m_file_res = info.file_name_resource;
				m_teamID = info.team_id;
				// Zero idol ids are skipped, so the array holds only the non-zero ones in column
				// order, from 0 to 3 entries: ids 5, 0, 8 give {5, 8}.
				List<int> musicID = new List<int>();
				if(info.idol_id1 != 0) musicID.Add(info.idol_id1);
				if(info.idol_id2 != 0) musicID.Add(info.idol_id2);
				if(info.idol_id3 != 0) musicID.Add(info.idol_id3);
				m_useMusicCharacterID = musicID.ToArray();
				m_stageModelID = info.stage_model_id;
				m_cameraFar = info.camera_far;
				m_motionFrame = info.motion_frame;
				m_showPrice = info.show_price;
			}
			/// <summary>
			/// Derived on each read, not stored: a resource file "m01" gives "m01_jacket".
			/// </summary>
			public string m_file_jacket{get{return m_file_res+"_jacket";}}
		}


	}
}
