/*
 * Saves and loads a small set of user data arrays as JSON in tempdata.json.txt under the save
 * path, logging the file name on save. Both methods return false on any exception, and Load also
 * returns false when there is no file, leaving savedata as it was.
 */
using System.IO;
using System;

using LitJson;

public class dummyUserData {

    /// <summary>
    /// Inside dummyUserData, this nested SaveData hides the top-level SaveData class; its arrays
    /// start empty rather than null.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public GameDataStruct.UserMusicScore[] m_UserMusicScore = new GameDataStruct.UserMusicScore[0];
        public GameDataStruct.UserIdol[] m_UserIdol = new GameDataStruct.UserIdol[0];
        public GameDataStruct.UserMusic[] m_UserMusic = new GameDataStruct.UserMusic[0];
        public GameDataStruct.UserUsingItem[] m_userUsingItem = new GameDataStruct.UserUsingItem[0];
    }
    public static SaveData savedata = new SaveData();

    public static bool Save()
    {
        string fileName1 = AssetPath.SaveUserDataPath + "/tempdata.json.txt";
        UnityEngine.Debug.Log("ローカルテストデータ保存："+ fileName1);
        try {
            string data = JsonMapper.ToJson(savedata);
            File.WriteAllText(fileName1, data);
        } catch (System.Exception) {
            return false;
        }
        return true;
    }

    public static bool Load()
    {
        string fileName1 = AssetPath.SaveUserDataPath + "/tempdata.json.txt";
        try {
            if (!File.Exists(fileName1)) {
                return false;
            }

            string data = File.ReadAllText(fileName1);
            SaveData temp = JsonUtil.ToObject<SaveData> (data, true);
            savedata = temp;
        } catch (Exception) {
            // 最悪セーブデータは破壊してOK
            return false;
        }
        return true;
    }
}
