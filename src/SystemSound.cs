/*
 * SystemSound is a component wrapping one CriAtomSource for a cue sheet and cue. Create finds the
 * .acb file, falling back to streaming assets, and registers the cue sheet with CriAtom if it is
 * not yet registered. It then sets loop, category and volume. Update raises the play-end callback
 * once per play, may dispose the player, and drives a linear fade-out. SystemSoundManager is a
 * lazily created singleton that keeps every player it creates under one "Sound" object. It reuses
 * players whose sheet, type and cue match, keeps one BGM player, and removes a cue sheet from
 * CriAtom when the last player using it is disposed.
 */
using UnityEngine;
using System;
using Project;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// システムサウンド管理
/// </summary>
public class SystemSound : MonoBehaviour
{
	/// <summary>
	/// Receives the cue sheet name read before the object goes away; the manager uses it to decide
	/// whether to remove the sheet.
	/// </summary>
	private System.Action<SystemSound,string> OnDispose;
	private System.Action<SystemSound> OnPlayEnd;
	/// <summary>
	/// Set once Update sees PlayEnd and reset by Play, so OnPlayEnd fires once per play rather than
	/// every frame.
	/// </summary>
	private bool m_isPlayEnd;
	/// <summary>
	/// データを削除する
	/// </summary>
	private bool m_isAutoClear;
	private bool m_isPlayEndAutoDispose;

	/** ソースを作成するのに必要な情報 */
	private CriAtomSource m_criAtomSource;
	/// <summary>
	/// Last cue played and the real time it started, used by CheckLastTime to drop repeated plays.
	/// A time of 0 means nothing has played yet.
	/// </summary>
	private string lastPlayName = string.Empty;
	private float lastPlayTime = 0f;
	private GameStatus.SoundType m_soundType;
	/// <summary>
	/// Fade-out state: m_stateTime is the fade's length, m_nowStateTime the time elapsed, and
	/// m_fromVolume the volume when the fade began.
	/// </summary>
	private float m_stateTime;
	private float m_nowStateTime;
	private float m_fromVolume;
	private SystemSound.State m_nowState = State.None;
	//ステーとマシン
	public enum State
	{
		None,//!< 何もしない
		Fadeout,//!< フェードアウト
	}
	/// <summary>
	/// Private constructor; instances come from AddComponent in Create.
	/// </summary>
	private SystemSound(){}

	public static SystemSound Create (GameStatus.SystemSoundID systemSoundID, bool isLive = false,AssetPath.Type pathType = AssetPath.Type.SystemSound)
	{
		GameStatus.BaseSystemSound systemSound = GameData.inst.m_systemSoundList.getID (systemSoundID);
		return Create (systemSound.m_acbFile,systemSound.m_wavFile,systemSound.m_soundType,isLive,false,pathType);
	}

	public static SystemSound Create (GameStatus.BaseSystemSound sound,bool isLive = false,AssetPath.Type pathType = AssetPath.Type.SystemSound)
	{
		return Create (sound.m_acbFile,sound.m_wavFile,sound.m_soundType,isLive,false,pathType);
	}
	/// <summary>
	/// 音源データを作成する
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="acbFile">Acb file.</param>
	/// <param name="wavFile">Wav file.</param>
	/// <param name="soundType">Sound type.</param>
	/// <param name="isLive">If set to <c>true</c> is live.</param>
	/// <param name="Loop">If set to <c>true</c> loop.</param>
	public static SystemSound Create (string acbFile, string wavFile,GameStatus.SoundType soundType,bool isLive = false,
		bool Loop = false,AssetPath.Type pathType = AssetPath.Type.SystemSound)
	{
		GameObject cueSheetObj = new GameObject (soundType.ToString());

		SystemSound sound = cueSheetObj.AddComponent<SystemSound>();
		// An empty path means neither the asset path nor streaming assets held the file. The new
		// object is released and null returned, and the manager methods check for that null.
		string filePath = sound.GetFilePath(acbFile,pathType);
		if(string.IsNullOrEmpty(filePath))
		{
			cueSheetObj.Dispose ();
			return null;
		}
		CriAtomExAcb acb = CriAtom.GetAcb(acbFile);
		// The cue sheet is registered once under its acb name and shared by every player using it.
		if(acb == null)
		{
			/* acbファイルの登録 */
			CriAtom.AddCueSheet(acbFile, filePath ,string.Empty);
			acb = CriAtom.GetAcb(acbFile);
		}
		sound.Init (acbFile, wavFile, soundType,Loop);
		sound.SetVolume(SaveData.GetSoundVolume(soundType,isLive));
		return sound;
	}
	public void SetParent(GameObject parentObj)
	{
		this.gameObject.transform.SetParent (parentObj.transform);
	}
	public void SetName(string name)
	{
		this.name = name;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	void Init (string acbFile, string wavFile,GameStatus.SoundType soundType, bool Loop)
	{
		m_soundType = soundType;

/** CriAtomSourceを作成 */
		m_criAtomSource = this.gameObject.AddComponent<CriAtomSource>();
		m_isAutoClear = true;
		m_isPlayEnd = false;
		m_isPlayEndAutoDispose = false;

		// BGM always loops and ignores Loop. Other types start paused so they stay silent until
		// Play unpauses them.
		if(soundType == GameStatus.SoundType.BGM)
		{
			m_criAtomSource.loop = true;
		}
		else
		{
			m_criAtomSource.androidUseLowLatencyVoicePool = true;
			m_criAtomSource.loop = Loop;
			m_criAtomSource.Pause(true);
		}
		m_criAtomSource.use3dPositioning = false;
		m_criAtomSource.cueSheet = acbFile;
		m_criAtomSource.cueName = wavFile;

		string category = string.Empty;
		// Sound types not listed here get an empty category string.
		switch(soundType)
		{
		case GameStatus.SoundType.BGM:
			category = "Category_BGM";
			break;
		case GameStatus.SoundType.VOICE:
			category = "Category_VOICE";
			break;
		case GameStatus.SoundType.SE:
		case GameStatus.SoundType.TAP_SE:
			category = "Category_SE";
			break;
		}
		this.SetCategory (category);
		// Resetting to 0 makes the first Play after Init skip the repeat check.
		lastPlayTime = 0;
	}
	public void SetCueSheet(string  acbFile)
	{
		m_criAtomSource.cueSheet = acbFile;
	}
	bool CheckLastTime(string wavFile)
	{
		//一桁違いやるので注意
		float interval = Mathf.Abs (Time.realtimeSinceStartup - lastPlayTime);
		//effectの１フレーム単位
		if (lastPlayTime != 0 && interval < 1.0f/30.0f && lastPlayName == wavFile) {
			return true;
		}
		lastPlayTime = Time.realtimeSinceStartup;
		lastPlayName = wavFile;
		return false;

	}
	public void SetCueName(string wavFile)
	{
		m_criAtomSource.cueName = wavFile;

	}
	public void Play(string cueName = null)
	{
		// A null or empty argument plays the cue set at creation or by SetCueName.
		if(string.IsNullOrEmpty(cueName))
		{
			//再生済みの時は再生しない
			if(CheckLastTime (m_criAtomSource.cueName))
				return;
			m_criAtomSource.Play();
			// Unpausing is needed because Init paused every non-BGM source.
			m_criAtomSource.Pause(false);
		}
		else
		{
			//再生済みの時は再生しない
			if(CheckLastTime (cueName))
				return;
			m_criAtomSource.Play(cueName);
			m_criAtomSource.Pause(false);
		}
		m_isPlayEnd = false;
	}

	public bool IsPaused()
	{
		return m_criAtomSource.IsPaused();
	}
	public void Pause()
	{
	    m_criAtomSource.Pause(true);
	}
	public void Resume()
	{
	    m_criAtomSource.Pause(false);
	}
	public bool IsPlayEnd()
	{
		// Each status query here treats a missing source as true.
		if(m_criAtomSource == null)
			return true;
		return m_isPlayEnd;
	}

	public bool IsStop()
	{
		if(m_criAtomSource == null)
			return true;
		return m_criAtomSource.status == CriAtomSource.Status.Stop;
	}
	
	public bool IsPrep()
	{
		if(m_criAtomSource == null)
			return true;
		return m_criAtomSource.status == CriAtomSource.Status.Prep;
	}
	
	public bool IsPlaying()
	{
		if(m_criAtomSource == null)
			return true;
		return m_criAtomSource.status == CriAtomSource.Status.Playing;
	}
	
	public bool IsError()
	{
		if(m_criAtomSource == null)
			return true;
		
		return m_criAtomSource.status == CriAtomSource.Status.Error;
	}
	public void SetVolume(float volume)
	{
		m_criAtomSource.volume = volume;
	}
	
	public float GetVolume()
	{
		return m_criAtomSource.volume;
	}

	public string GetCueSheet()
	{
		return m_criAtomSource.cueSheet;
	}
	
	public string GetCueName()
	{
		return m_criAtomSource.cueName;
	}

	public void SetAutoClear(bool isAutoClear)
	{
		m_isAutoClear = isAutoClear;
	}
	public bool IsAutoClear()
	{
		return m_isAutoClear;
	}
	public void SetPlayEndAutoDispose(bool isAutoDispose)
	{
		m_isPlayEndAutoDispose = isAutoDispose;
	}
	public bool IsPlayEndAutoDispose()
	{
		return m_isPlayEndAutoDispose;
	}

	public GameStatus.SoundType GetSoundType()
	{
		return m_soundType;
	}
	/// <summary>
	/// サウンドストップ
	/// </summary>
	public void Stop()
	{
		m_criAtomSource.Stop();
		
	}
	//とりあえずは止める
	public void Dispose()
	{
		Stop ();

		// Read before the object is disposed, since the source goes with it.
		string cuesheetName = GetCueSheet();

		m_criAtomSource.gameObject.Dispose();

		if(OnDispose != null)
		{
			OnDispose(this,cuesheetName);
		}
	}
	public void SetOnDispose(System.Action<SystemSound,string> action)
	{
		OnDispose = action;
	}
	public void SetOnPlayEnd(System.Action<SystemSound> action)
	{
		OnPlayEnd = action;
	}
	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		// PlayEnd stays reported across frames; m_isPlayEnd makes this block run once per play.
		if(m_criAtomSource.status == CriAtomSource.Status.PlayEnd && !m_isPlayEnd)
		{
			m_isPlayEnd = true;

			if(OnPlayEnd != null)
			{
				OnPlayEnd(this);
			}
			if(m_isPlayEndAutoDispose)
			{
				this.Dispose();
			}

		}
		switch (m_nowState)
		{
		case State.Fadeout:
			m_nowStateTime += Time.deltaTime;
			// For example, a 2 s fade from volume 0.8 gives 0.4 after 1 s. Once the elapsed time
			// passes 2 s the volume reaches 0, the source stops, and 0.8 is restored so the next
			// play is at the old level.
			float scale = m_nowStateTime / m_stateTime;
			if (1f < scale)
			{
				scale = 1f;
				m_nowState = State.None;

			}
			//徐々に音を下げる
			this.SetVolume(m_fromVolume * (1f - scale));
			//音の下げ終わったら
			if (m_nowState == State.None)
			{
				//音源停止
				this.Stop ();
				//音を戻しておく
				this.SetVolume(m_fromVolume);
			}
			break;
		}
	}

	public void SetTime (float time)
	{
		// Seconds become milliseconds, with the fraction cut off by the cast: 1.5 gives 1500.
		SetTime ((int) (time * 1000));
	}

	public void SetTime (int ms)
	{
	    // startTime only takes effect on a new Play, so the source is stopped and restarted. A
	    // paused or stopped source starts playing again here.
	    m_criAtomSource.Stop();
        m_criAtomSource.startTime = ms;
	    m_criAtomSource.Play();
	}

	public void SetCategory (string categoryName)
	{
	    m_criAtomSource.player.SetCategory(categoryName);
	}

	public long getMillisecond ()
	{
	    return m_criAtomSource.time;
	}

	public void SetLoop (bool isLoop)
	{
	    m_criAtomSource.loop = isLoop;
	}
	public void FadeOut(float time)
	{
		m_nowState = State.Fadeout;
		m_nowStateTime = 0f;
		m_stateTime = time;
		// The start volume is taken now, so a volume change during the fade is overwritten on the
		// next Update.
		m_fromVolume = this.GetVolume();
	}

	private string GetFilePath (string fileName,AssetPath.Type assetPathType)
	{
		string filePath = AssetPath.getAbsolutePath (fileName, assetPathType, AssetPath.FileType.Sound);

        // When the file is missing from the asset path, the file is looked for in streaming assets
        // instead. Any non-empty read counts as found, and the path is then built under CriWare's
        // streaming assets path.
        if(!AssetBundleUtil.FileIO.isFile (filePath))
		{
			filePath = string.Empty;
		    string name = string.Format("{0}.acb", fileName);
			using (WWW www = new WWW(Path.Combine(Application.streamingAssetsPath, name)))
			{
				while (!www.isDone)
				{
				}
				if(www.bytes.Length != 0)
				{
					filePath = Path.Combine(CriWare.streamingAssetsPath, name);
				}
			}

		}
		return filePath;
	}
}
///////////////////////////
//SystemSoundManager
public class SystemSoundManager
{
	/// <summary>
	/// Created on the first GetInstance call and kept for the rest of the run.
	/// </summary>
	static SystemSoundManager m_instance;
	
	List<SystemSound> m_playerList;

	GameObject m_soundObject;
	
	SystemSoundManager ()
	{
		m_playerList = new List<SystemSound> ();
		// Every player created by this manager is parented under this object.
		m_soundObject = new GameObject ("Sound");

	}
	//親オブジェクト
	public GameObject parent
	{
		get
		{
			return m_soundObject;
		}
	}

	public static SystemSoundManager GetInstance ()
	{
		if (m_instance == null) m_instance = new SystemSoundManager ();
		return m_instance;
	}

	public SystemSound CreatePlayer(GameStatus.SystemSoundID systemSoundID, AssetPath.Type pathType = AssetPath.Type.SystemSound, bool isLive = false)
	{
		GameStatus.BaseSystemSound systemSound = GameData.inst.m_systemSoundList.getID (systemSoundID);
		return CreatePlayer(systemSound.m_acbFile, systemSound.m_wavFile, systemSound.m_soundType,pathType,isLive);
	}

	/// <summary>
	/// プレイヤー作成
	/// </summary>
	/// <param name="acbFile">Acb file.</param>
	/// <param name="wavFile">Wav file.</param>
	/// <param name="soundType">Sound type default = SE.</param>
	/// <param name="isLive">If set to <c>true</c> loop.</param>
	public SystemSound CreatePlayer(string acbFile, string wavFile, GameStatus.SoundType soundType,AssetPath.Type pathType = AssetPath.Type.SystemSound, bool isLive = false,bool Loop = false)
	{
		// BGM goes through CreateBGM, which keeps at most one BGM player in the list.
		if(soundType == GameStatus.SoundType.BGM)
		{
			return CreateBGM(acbFile, wavFile,pathType,isLive);
		}
		SystemSound sound = GetSystemSound (acbFile,soundType);
		
		// Only the first player with this sheet and type is checked. A VOICE player is stopped and
		// switched to the new cue. Another type is reused only if its cue also matches; otherwise
		// a second player is created for the same sheet.
		if(sound != null && sound.GetCueSheet().Equals(acbFile))
		{
			if(GameStatus.SoundType.VOICE.Equals(soundType))
			{
				//ボイス再生の際はキューシートとサウンドが一緒なら変更して終了
				sound.Stop();
				sound.SetCueName(wavFile);
				return sound;
			}
			if(sound.GetCueName().Equals(wavFile))
			{
				return sound;
			}
		}
		return CreateSystemSound (acbFile, wavFile, soundType,pathType,isLive,Loop);
	}

	/// <summary>
	/// システムサウンド取得
	/// </summary>
	/// <returns>The system sound.</returns>
	/// <param name="acbFile">Acb file.</param>
	/// <param name="soundType">Sound type.</param>
	SystemSound GetSystemSound(string acbFile,GameStatus.SoundType soundType)
	{
		foreach(SystemSound sound in m_playerList)
		{
			// First match in list order wins.
			if(sound.GetCueSheet().Equals(acbFile) && sound.GetSoundType().Equals(soundType))
			{
				return sound;
			}
		}
		return null;
	}

	/// <summary>
	/// サウンド作成
	/// </summary>
	/// <returns>The system sound.</returns>
	/// <param name="acbFile">Acb file.</param>
	/// <param name="wavFile">Wav file.</param>
	/// <param name="soundType">Sound type.</param>
	SystemSound CreateSystemSound(string acbFile, 
		string wavFile,
		GameStatus.SoundType soundType,
		AssetPath.Type assetPathType,
		bool isLive = false,
		bool Loop = false)
	{
		SystemSound sound = SystemSound.Create (acbFile,wavFile,soundType,isLive,Loop,assetPathType);

		if(sound != null)
		{
			// Registering OnDispose keeps m_playerList and CriAtom's cue sheets in step when the
			// player is disposed.
			sound.SetOnDispose(OnDispose);
			m_playerList.Add (sound);
			//親にする
			sound.SetParent (m_soundObject);
			
		}
		return sound;
	}

	/// <summary>
	/// BGM生成
	/// </summary>
	/// <returns>The bgm.</returns>
	/// <param name="acbFile">Acb file.</param>
	/// <param name="wavFile">Wav file.</param>
	SystemSound CreateBGM(string acbFile,string wavFile,AssetPath.Type pathType,bool isLive)
	{
		//BGM取得
		SystemSound sound = GetBGM();
		if(sound == null)
		{
			//無ければ作る
			sound = CreateSystemSound(acbFile,wavFile,GameStatus.SoundType.BGM,pathType,isLive,true);
		}
		else
		{
			//既に設定されているキューシートと一緒 かつ BGMが一緒なら
			if(sound.GetCueSheet().Equals(acbFile) && sound.GetCueName().Equals(wavFile))
			{
				return sound;
			}
			//新しいBGMを作成する
			SystemSound newSound = CreateSystemSound(acbFile,wavFile,GameStatus.SoundType.BGM,pathType,isLive,true);
			//作成できたら
			if(newSound != null)
			{
				//昔のBGM消去
				sound.Dispose();
				sound = newSound;
			}
		}
		return sound;
	}
	/// <summary>
	/// BGM取得
	/// </summary>
	/// <returns>The bgm.</returns>
	SystemSound GetBGM()
	{
		foreach(SystemSound sound in m_playerList)
		{
			if(sound.GetSoundType() == GameStatus.SoundType.BGM)
			{
				return sound;
			}
		}
		return null;
	}

	/// <summary>
	/// 消去したときにプレイヤーから取り除く
	/// </summary>
	/// <param name="sound">Sound.</param>
	void OnDispose(SystemSound sound,string cueSheet)
	{
		// For example, if two players share sheet "x", disposing one leaves "x" registered;
		// disposing the second removes it from CriAtom.
		m_playerList.Remove(sound);
		foreach(SystemSound s in m_playerList)
		{
			if(s.GetCueSheet().Equals(cueSheet))
			{
				return;
			}
		}
	    CriAtom.RemoveCueSheet(cueSheet);
	}
	/// <summary>
	/// 消去した時のOnDispose登録
	/// </summary>
	public void SetOnDispose(SystemSound sound)
	{
		sound.SetOnDispose(OnDispose);
	}

	public	void Play(GameStatus.SystemSoundID systemSoundID ,bool isPlayEndAutoDispose = false )
	{
		SystemSound sound = CreatePlayer(systemSoundID);
		if(sound == null)
			return;
		sound.SetPlayEndAutoDispose(isPlayEndAutoDispose);
		//二重再生回避
		sound.Stop();
	    sound.Play();
	}

	public void Play(string acbFile, string wavFile, GameStatus.SoundType soundType,bool isPlayEndAutoDispose = false)
	{
	    SystemSound sound = CreatePlayer(acbFile, wavFile, soundType);
		if(sound == null)
			return;
		sound.SetPlayEndAutoDispose(isPlayEndAutoDispose);
		//二重再生回避
		sound.Stop();
	    sound.Play();
	}

	/// <summary>
	/// Autoclearが設定されているのをClearで解放する
	/// </summary>
	public void Clear ()
	{
		// Goes backwards because Dispose triggers OnDispose, which removes the entry from
		// m_playerList during the loop.
		for (int i = m_playerList.Count-1; -1 < i; i--)
		{
			if(m_playerList[i].IsAutoClear() && m_playerList[i].IsPlayEnd())
			{
				m_playerList[i].Dispose();
			}
		}
	}

	/// <summary>
	/// 音量設定
	/// </summary>
	/// <param name="volume">Volume.</param>
	/// <param name="soundType">Sound type.</param>
	public void SetVolume (float volume, GameStatus.SoundType soundType)
	{
		foreach (SystemSound sound in m_playerList)
		{
			// Only players of the given type change; the source's volume is set only when it
			// differs.
			if (soundType == sound.GetSoundType() && sound.GetVolume() != volume)
			{
				sound.SetVolume(volume);
			}
		}
	}
}
