/*
 * Holds the player's settings, UUID and user ID as static fields and moves them between memory and
 * storage. Settings and the user ID go through LocalSave keys, while the UUID has its own
 * userinfo_master.dat file. It also turns stored values into runtime ones, mapping a 0 to 100
 * volume to a 0 to 1 factor and a speed setting to a time from SPEED_TIME. Load must run before
 * the fields hold saved values; until then they keep the defaults below.
 */
using UnityEngine;
using System;
using System.IO;

public class SaveData
{
    public static int m_3dQualitySetting = 2; //live3D高画質High、デフォルトHigh、他の全部で使用、再起動後反映

	public static bool m_isEffect = true; // エフェクトのON/OFF
    public static bool m_isCutin = true; // フィルライブ開始画面
    public static bool m_notificationLP = true;
    public static bool m_PushNotification = true;
    public static int m_SoundVolume_BGM = 100;
	public static int m_SoundVolume_SE = 100;
	public static int m_SoundVolume_Voice = 100;
	public static int m_SoundVolume_LiveMusic = 100;
	public static int m_SoundVolume_LiveSE = 100;
	public static int m_SoundVolume_LiveTapSE = 100;
	public static int m_SoundVolume_LiveVoice = 100;
	public static float m_LiveAdjustment = 0;
	public static int m_LiveSpeedEasy = 2;
	public static int m_LiveSpeedNormal = 4; // ノーツ移動速度デフォルト値
	public static int m_LiveSpeedHard = 6;
	private const float LiveAdjustmentScale = 0.004f;
    /// <summary>
    /// Rounds the clamped step value to the nearest integer, with halves going up. Adding 50.5
    /// keeps the value non-negative, so the int cast works as a floor; for example,
    /// m_LiveAdjustment -0.01 gives -2.5 steps, then 48.0, then 48, then -2.
    /// </summary>
    public static int m_LiveAdjustment100 {
		get {
			int ret = (int)(m_LiveAdjustment100f + 50f + 0.5f) - 50;
            return ret;
        }
        set {
            m_LiveAdjustment100f = value;
        }
    }
    /// <summary>
    /// One step is LiveAdjustmentScale, and reads clamp the result to plus or minus 50 steps.
    /// Writes are not clamped, so setting 60 stores 0.24 but reads back as 50.
    /// </summary>
    public static float m_LiveAdjustment100f {
        get {
			return Mathf.Clamp(m_LiveAdjustment / LiveAdjustmentScale, -50f, 50f);
        }
        set {
			m_LiveAdjustment = value * LiveAdjustmentScale;
        }
    }

	public static string m_uuid;
	public static long m_userid = 0;

	/// <summary>
	/// Sets m_uuid only when isLocalSet is true and never writes the file; SaveUUID does that.
	/// </summary>
	public static string MakeUUID(bool isLocalSet = true)
	{
		Guid guid = Guid.NewGuid();
		string ret = guid.ToString();
		if (isLocalSet) {
			m_uuid = ret;
		}
		return ret;
	}

	public static bool LoadUUID()
	{
		// Tries the read up to ten times, retrying when the file is missing or a read throws. It
		// returns true on the first read that completes and false after ten failures.
		for (int i = 0; i < 10; i++) {
			string fileName1 = AssetPath.SaveUserDataPath + "/userinfo_master.dat";
			try {
				if (!File.Exists(fileName1)) {
					continue;
				}
				FileStream fs = new FileStream(fileName1, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs);
				// Reads a length-prefixed string, which is the format BinaryWriter.Write(string)
				// uses in SaveUUID.
				m_uuid = br.ReadString();
				br.Close();
				fs.Close();
			}
			catch (System.Exception) {
				continue;
			}
			return true;
		}
		return false;
	}

    public static bool SaveUUID()
    {
        string fileName1 = AssetPath.SaveUserDataPath + "/userinfo_master.dat";
        try {
            // FileMode.Create truncates any earlier file, and the method returns false if any step
            // throws.
            FileStream fs = new FileStream (fileName1, FileMode.Create, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter (fs);
			bw.Write(m_uuid);
            bw.Close ();
            fs.Close ();
        } catch (System.Exception) {
            return false;
        }
        return true;
    }
	
	public static bool Save()
	{
		LocalSave.SetInt(LocalSaveDataType.ConfigVersion, 100);
		// A zero user ID leaves any ID that is already stored; UpdateUserID is the path that
		// deletes it.
		if (m_userid != 0) {
			LocalSave.SetInt(LocalSaveDataType.UserIDMaster, m_userid);
		}
		LocalSave.SetInt(LocalSaveDataType.Live3DQualitySetting, m_3dQualitySetting);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_BGM, m_SoundVolume_BGM);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_SE, m_SoundVolume_SE);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_Voice, m_SoundVolume_Voice);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_LiveMusic, m_SoundVolume_LiveMusic);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_LiveSE, m_SoundVolume_LiveSE);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_LiveVoice, m_SoundVolume_LiveVoice);
		LocalSave.SetFloat(LocalSaveDataType.LiveAdjustment, m_LiveAdjustment);
		LocalSave.SetInt(LocalSaveDataType.SoundVolume_LiveTapSE, m_SoundVolume_LiveTapSE);
		LocalSave.SetBool(LocalSaveDataType.LiveEffectFlag, m_isEffect);
        LocalSave.SetBool(LocalSaveDataType.LiveCutinFlag, m_isCutin);
        LocalSave.SetBool(LocalSaveDataType.NotificationLP, m_notificationLP);
        LocalSave.SetBool(LocalSaveDataType.PushNotification, m_PushNotification);
		LocalSave.SetInt(LocalSaveDataType.LiveSpeed_Easy, m_LiveSpeedEasy);
		LocalSave.SetInt(LocalSaveDataType.LiveSpeed_Normal, m_LiveSpeedNormal);
		LocalSave.SetInt(LocalSaveDataType.LiveSpeed_Hard, m_LiveSpeedHard);
		LocalSave.Save();
        return true;
    }

	public static void UpdateUserID(long userID)
	{
		m_userid = userID;
		if (m_userid != 0) {
			LocalSave.SetInt(LocalSaveDataType.UserIDMaster, m_userid);
		} else {
			LocalSave.Delete(LocalSaveDataType.UserIDMaster);
		}
		// Save follows so that the change, including a deletion, also reaches the file.
		Save();
	}

	public static bool Load()
	{
		int temp = 0;
		LocalSave.Load();
		// Each getter leaves its field as it is when the key is missing or cannot be parsed, so
		// defaults and earlier values survive. Because LocalSave.Load reports no failure, a bad
		// file simply leaves every field unchanged.
		LocalSave.GetInt(LocalSaveDataType.ConfigVersion, ref temp);
		LocalSave.GetInt(LocalSaveDataType.UserIDMaster, ref m_userid);
		LocalSave.GetInt(LocalSaveDataType.Live3DQualitySetting, ref m_3dQualitySetting);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_BGM, ref m_SoundVolume_BGM);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_SE, ref m_SoundVolume_SE);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_Voice, ref m_SoundVolume_Voice);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_LiveMusic, ref m_SoundVolume_LiveMusic);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_LiveSE, ref m_SoundVolume_LiveSE);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_LiveVoice, ref m_SoundVolume_LiveVoice);
		LocalSave.GetFloat(LocalSaveDataType.LiveAdjustment, ref m_LiveAdjustment);
		LocalSave.GetInt(LocalSaveDataType.SoundVolume_LiveTapSE, ref m_SoundVolume_LiveTapSE);
		LocalSave.GetBool(LocalSaveDataType.LiveEffectFlag, ref m_isEffect);
        LocalSave.GetBool(LocalSaveDataType.LiveCutinFlag, ref m_isCutin);
        LocalSave.GetBool(LocalSaveDataType.NotificationLP, ref m_notificationLP);
        LocalSave.GetBool(LocalSaveDataType.PushNotification, ref m_PushNotification);
		LocalSave.GetInt(LocalSaveDataType.LiveSpeed_Easy, ref m_LiveSpeedEasy);
		LocalSave.GetInt(LocalSaveDataType.LiveSpeed_Normal, ref m_LiveSpeedNormal);
		LocalSave.GetInt(LocalSaveDataType.LiveSpeed_Hard, ref m_LiveSpeedHard);
        return true;
    }

    public static float GetSoundVolume(GameStatus.SoundType soundType, bool isLive = false)
	{
		int volume = 100;
		switch(soundType) {
		case GameStatus.SoundType.BGM:
			if (isLive) {
				volume = m_SoundVolume_LiveMusic;
			} else {
				volume = m_SoundVolume_BGM;
			}
			break;
		case GameStatus.SoundType.SE:
			if (isLive) {
				volume = m_SoundVolume_LiveSE;
			} else {
				volume = m_SoundVolume_SE;
			}
			break;
		case GameStatus.SoundType.TAP_SE:
			if (isLive) {
				volume = m_SoundVolume_LiveTapSE;
			} else {
				volume = m_SoundVolume_SE;
			}
			break;
		case GameStatus.SoundType.VOICE:
			if (isLive) {
				volume = m_SoundVolume_LiveVoice;
			} else {
				volume = m_SoundVolume_Voice;
			}
			break;
		}
		// For example, m_SoundVolume_SE 80 gives 0.8, and a sound type outside the switch keeps
		// 100 and gives 1.0. Outside a live, TAP_SE shares the SE volume.
		return volume / 100.0f;
	}

	static readonly float[] SPEED_TIME = new float[]{ 2.5f, 2.25f, 2.0f, 1.75f, 1.5f, 1.2f, 1.0f, 0.9f, 0.8f, 0.7f, 0.5f };
	/// <summary>
	/// ライブ速度
	/// </summary>
	public static float GetLiveSpeed(GameStatus.Difficulty difficulty)
	{

		// Expert and any difficulty outside the switch use 6.
		int speed = 6;
		switch(difficulty)
		{
		case GameStatus.Difficulty.easy:
			speed = m_LiveSpeedEasy;
			break;
		case GameStatus.Difficulty.normal:
			speed = m_LiveSpeedNormal;
			break;
		case GameStatus.Difficulty.hard:
			speed = m_LiveSpeedHard;
			break;
		case GameStatus.Difficulty.expert:
			speed = 6;
			break;
		}
		// speed indexes the eleven entries directly, so stored speeds must stay within 0 to 10.
		// The defaults give 2.0 for easy, 1.5 for normal and 1.0 for hard and expert.
		return SPEED_TIME[speed];
	}
}
