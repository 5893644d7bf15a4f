/*
 * Maps music ids to music info, resource, reward and user score data held in GameData.inst, and
 * builds filtered song lists. Each BaseMusicID stores only its own id and an info id. Its info,
 * resource, score and flag properties look the other tables up on every read, so they reflect
 * whatever those tables hold at that moment.
 */
using static GameDataStruct;

namespace GameStatus
{
	public class BaseMusicIDList : StatusBase<BaseMusicIDList.BaseMusicID, GameDataStruct.BaseMusicID>
	{
		public BaseMusicIDList() : base(null){}
		public BaseMusicID getMusicID(uint id)
		{
			foreach(BaseMusicID info in m_list){
				if(info.m_id == id) return info;
			}
			return null;
		}
		/// <summary>
		/// Builds a new list from the select table's songs for the given delivery type. Only for
		/// Default are songs dropped, when m_userMusicList.isUse returns false for their resource.
		/// </summary>
		public static BaseMusicIDList getMusicList(MusicDeliveryType type)
		{
			BaseMusicIDList result = new BaseMusicIDList();
			BaseMusicIDList.BaseMusicID[] musics = GameData.inst.m_baseMusicSelectTableList.getMusicList(type);
			foreach(BaseMusicIDList.BaseMusicID music in musics){
				if(type == MusicDeliveryType.Default && !GameData.inst.m_userMusicList.isUse(music.m_res)) continue;
				result.add(music);
			}
			return result;
		}
		public class BaseMusicID
		{
			public readonly uint m_id;
			public readonly uint m_music_infoid;
			public BaseMusicID(GameDataStruct.BaseMusicID info){
				m_id = info.id;
				m_music_infoid = info.music_info_id;
			}
			private uint m_music_resid{get{if(m_res==null)return 0; return m_res.m_id;}}
			public BaseMusicInfoList.BaseMusicInfo m_info
			{
				get{return GameData.inst.m_baseMusicInfoList.getInfo(m_music_infoid);}
			}
			public BaseMusicResInfoList.BaseMusicResInfo m_res
			{
				get{
					// A missing info row gives a null resource, and that null is what isShowMode
					// and isUse then pass to the user music list.
					if(m_info==null) return null;
					return m_info.m_res;
				}
			}
			public UserMusicScoreList.UserMusicScore m_userScore{
				get{
					return GameData.inst.m_userMusicScoreList.getScore(m_id);
				}
			}
			public bool isShowMode{
				get{
					return GameData.inst.m_userMusicList.isShowMode(m_res);
				}
			}
			public bool isUse{
				get{
					return GameData.inst.m_userMusicList.isUse(m_res);
				}
			}
			public BasePresentItemType getScorePresent(Difficulty mode, MusicRank rank){
				// Both present getters return null when the song has no reward row; otherwise the
				// reward row's own range checks decide.
				BaseMusicRewardItemList.BaseMusicRewardItem rewarditem = GameData.inst.m_baseMusicRewardItemList.getRewardItem(m_id);
				if(rewarditem==null) return null;
				return rewarditem.getScorePresentType(mode,rank);
			}
			public BasePresentItemType getComboPresent(Difficulty mode, MusicRank rank){
				BaseMusicRewardItemList.BaseMusicRewardItem rewarditem = GameData.inst.m_baseMusicRewardItemList.getRewardItem(m_id);
				if(rewarditem==null) return null;				
				return rewarditem.getComboPresentType(mode,rank);
			}
		}
	}
}
