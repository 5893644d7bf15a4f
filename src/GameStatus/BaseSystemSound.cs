/*
 * Holds sound rows loaded from game data and picks which one to play. BaseSystemSound copies one
 * GameDataStruct.BaseSystemSound row and hands its acb and wav names to SystemSoundManager, either
 * to play at once or to build a player. BaseSystemSoundList searches the rows in m_list, which
 * StatusBase fills: by id, by wav name, at random by scene with optional idol and card filters, or
 * by result rank. Every lookup returns null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameStatus
{
	public class BaseSystemSound
	{
		public uint								m_id				= 0;
		public uint		                        m_idolID			= 0;
		public uint		                        m_cardID			= 0;
	    public string	                        m_acbFile			= "";
		public string	                        m_wavFile			= "";
		public string	                        m_message			= "";
		public SystemSoundType					m_sceneType			= SystemSoundType.Home;
 		public SoundType						m_soundType			= SoundType.VOICE;
		
		/// <summary>
		/// scene_type and sound_type arrive as raw numbers and are cast straight to the enums, so
		/// the data must use the enum values.
		/// </summary>
		public BaseSystemSound(GameDataStruct.BaseSystemSound info){
			m_id 				= info.id;
			m_idolID 			= info.idol_id;
			m_cardID 			= info.card_id;
			m_acbFile			= info.acb_file;
			m_wavFile 			= info.wav_name;
			m_message 			= info.message_text;
			m_sceneType	 		= (SystemSoundType)info.scene_type;
			m_soundType 		= (SoundType)info.sound_type;
		}
		
		/// <summary>
		/// 直で再生したいときは以下をつかってくだされ。
		/// </summary>
		public void play(bool isPlayEndAutoDispose = false){
			 // The manager plays from this row's acb and wav names; when isPlayEndAutoDispose is
			 // true the manager is asked to dispose the sound once playback ends.
			 SystemSoundManager.GetInstance().Play(m_acbFile, m_wavFile, m_soundType, isPlayEndAutoDispose);
		}
		/// <summary>
		/// プレイヤーを作る
		/// </summary>
		public SystemSound createPlayer(bool isLive = false, bool Loop = false)
		{//liveかどうか ループするかどうか
			// Unlike play, this only builds a SystemSound for the caller to control, loaded from
			// the SystemSound asset path with the live and loop flags.
			return SystemSoundManager.GetInstance().CreatePlayer(m_acbFile, m_wavFile, m_soundType, AssetPath.Type.SystemSound, isLive, Loop);
		}
	}
	
    public class BaseSystemSoundList : StatusBase<BaseSystemSound, GameDataStruct.BaseSystemSound>
    {
        public BaseSystemSoundList():base()
        {
        }
		
		public BaseSystemSound getID(SystemSoundID id)
		{
			return getID((uint)id);
		}
		
		/// <summary>
		/// Linear scan that returns the first row whose m_id matches, so when ids repeat the
		/// earlier row wins.
		/// </summary>
		public BaseSystemSound getID(uint id)
		{
			foreach (BaseSystemSound i in m_list)
			{
				if (i.m_id == id)
				{
					return i;
				}
			}
			return null;
		}
		
		/// <summary>
		/// string.Equals compares ordinally and case-sensitively, so the wav name must match
		/// exactly.
		/// </summary>
		public BaseSystemSound getWavFile(string wavFile)
		{
			foreach (BaseSystemSound i in m_list)
			{
				if (i.m_wavFile.Equals(wavFile))
				{
					return i;
				}
			}
			return null;
		}
		
		/// <summary>
		/// ホーム再生音取得
		/// </summary>
		public BaseSystemSound getRandomHome(uint idolID, uint cardID = 0)
		{
			// An idolID or cardID of 0 acts as a wildcard. For example, getRandomHome(5) keeps
			// every Home row for idol 5 whatever its card.
			List<BaseSystemSound> list = new List<BaseSystemSound>();
			foreach (BaseSystemSound i in m_list)
			{
				if (idolID != 0 && i.m_idolID != idolID)
					continue;
				
				if (cardID != 0 && i.m_cardID != cardID)
					continue;
				
				if (i.m_sceneType != SystemSoundType.Home)
					continue;
				
				list.Add(i);
			}
			if (list.Count <= 0)
				return null;
			
			// Random.Range with int arguments excludes the upper bound, so each index from 0 to
			// Count-1 is equally likely.
			int num = UnityEngine.Random.Range(0, list.Count);
			return list[num];
		}
		
		/// <summary>
		/// シーン音声取得　ランダム
		/// </summary>
		public BaseSystemSound getScene(SystemSoundType type)
		{
			List<BaseSystemSound> list = new List<BaseSystemSound>();
			foreach (BaseSystemSound i in m_list)
			{
				if (i.m_sceneType != type)
					continue;
				
				list.Add(i);
			}
			if (list.Count <= 0)
				return null;
			
			int num = UnityEngine.Random.Range(0, list.Count);
			return list[num];
		}
		
		/// <summary>
		/// シーン音声取得　ランダム　　idもアイドルタイプもどちらも指定
		/// </summary>
		public BaseSystemSound getScene(uint idolID, SystemSoundType type)
		{
			BaseSystemSound[] list = getScenes(idolID, type);
			if (list.Length <= 0)
				return null;
			
			int num = UnityEngine.Random.Range(0, list.Length);
			return list[num];
		}
		
		/// <summary>
		/// シーン音声取得　ちゃんとしたのがいるかわからぬのでどっちかしてちょ
		/// </summary>
		public BaseSystemSound[] getScenes(uint idolID, SystemSoundType type)
		{
			// An idolID of 0 skips the idol filter and keeps every row of the scene type.
			List<BaseSystemSound> list = new List<BaseSystemSound>();
			foreach (BaseSystemSound i in m_list)
			{
				if (idolID != 0 && i.m_idolID != idolID)
					continue;
				
				if (i.m_sceneType != type)
					continue;
				
				list.Add(i);
			}
			return list.ToArray();
		}
		
		/// <summary>
		/// シーン音声取得　ランク評価　　ID指定
		/// </summary>
		public BaseSystemSound getResultRankVoice(uint idolID, MusicRank rank)
		{	
			List<BaseSystemSound> t = new List<BaseSystemSound>();
			foreach (BaseSystemSound i in m_list)
			{
				if (idolID != 0 && i.m_idolID != idolID)
					continue;
				
				if (i.m_sceneType != SystemSoundType.Result)
					continue;						
				
				t.Add(i);
			}
			// Result rows are ordered by m_id from highest to lowest, so the rank picks a position
			// in that order.
			t.Sort(delegate(BaseSystemSound a, BaseSystemSound b)
			{
				return b.m_id.CompareTo(a.m_id);
			});
			// A rank whose numeric value is 1 gives index 0, the highest m_id. A value below 1 or
			// past the row count returns null.
			int index = System.Convert.ToInt32(rank)-1;
			if (index < 0 || index >= t.Count)
				return null;
			return t[index];		//	Rankに対して、別クリップが呼ばれる仕様
		}
    }
}
