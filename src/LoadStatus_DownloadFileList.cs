/*
 * Builds and runs a queued list of steps that download game files not yet stored locally. A static
 * SetupInit variant chooses the job: the start-up requests, a live's files or a story's files. It
 * fills the single shared instance's list, and Start then only launches it, so a setup call must
 * come first. At start-up the downloads are appended when the start-load file list request ends.
 * An unload step follows every ten downloads.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStatus;
using static GameDataStruct;
using BaseFile = GameStatus.BaseFile;

public class LoadStatus_DownloadFileList : SaveLoadStatusListBase {
    public enum LoadType {
        StartDownload,/** 起動時 */
        LiveDownload, /** ライブ */
        MusicDownload,/** ソング */
        StortDownload,/** ストーリー */
    }

    /// <summary>
    /// One shared instance, so each SetupInit call resets its list and replaces any load prepared
    /// before it.
    /// </summary>
    private static readonly LoadStatus_DownloadFileList Inst = new LoadStatus_DownloadFileList();


    public static LoadStatus_DownloadFileList SetupInit(LoadType type)
    {
        Inst.progressFirstCount = 0;
        // Only the start-up type has its own setup here; live and story downloads go through
        // SetupInitLive and SetupInitStory, and any other type goes to Setup_Etc.
        if (type == LoadType.StartDownload) {
            Inst.SetupStartDownload();
        } else {
            Inst.Setup_Etc();
        }

        return Inst;
    }

    public static LoadStatus_DownloadFileList SetupInitLive(uint musicID, Difficulty difficulty,int unitIndex)
    {
        Inst.progressFirstCount = 0;
        Inst.SetupLive(musicID, difficulty, unitIndex);

        return Inst;
    }

    public static LoadStatus_DownloadFileList SetupInitStory(CStoryScenarioInfo scenarioInfo)
    {
        Inst.progressFirstCount = 0;
        Inst.SetupStory(scenarioInfo);

        return Inst;
    }

    /// <summary>
    /// ライブデータダウンロードセットアップ
    /// </summary>
    /// <param name='musicID'>Music ID.</param>
    /// <param name='difficulty'>Difficulty.</param>
    /// <param name='unitIndex'>Unit index.</param>
    private void SetupLive(uint musicID,Difficulty difficulty,int unitIndex)
    {
        ListInit();

        // Used only for m_fileLists, the files this music and unit need; Remove is called before
        // that list is copied.
        LivePlayer liveEvent = new LivePlayer(
            musicID,
            unitIndex,
            true
            );

        List<string> fileList = new List<string>();

        liveEvent.Remove();

        string getFileList = string.Empty;
        int count = 0;
        bool isNetwork = false;

		List<string> localPathList = new List<string>();

        foreach (string path in liveEvent.m_fileLists)
        {
            fileList.Add(path);
        }
        
        fileList.Add(MusicInfo.getMusicNoteFile(musicID, difficulty));

        foreach (string path in fileList)
        {
			// baseFileList全てを探索してファイル名を拾いにいくので、曲の数が増えてくると重くなっていく
            BaseFile baseFile = GameData.inst.m_baseFileList.getInfo(path);
            // Local files need no download; their paths are gathered for the access-date update
            // and the check below.
            if (baseFile.isLocal) {
				localPathList.Add(baseFile.m_LocalPath);
                continue;
            }
            isNetwork = true;

            getFileList += baseFile.m_DownloadPath + "\n";
            AddList(new DownloadAndSaveInfo(baseFile));

            count++;
            // An unload step follows every tenth queued download; for example, 23 missing files
            // give unloads after the 10th and the 20th, and none after the last three.
            if (count >= 10) {
                AddList(new ResourceUnloadBase());
                count = 0;
            }
        }

		// 必要ファイル確認に使っただけなので最終のアセス時刻を更新しておく
		AssetBundleUtil.FileListManager.UpdateAccessDate(localPathList);
		// ネットにいくファイルがあるなら、不要なファイルをここで消しておく
		if(isNetwork) {
			AssetBundleUtil.FileListManager.CheckAndDelete(localPathList);
		}
    }

    /// <summary>
    /// ストーリーデータダウンロードセットアップ
    /// </summary>
    /// <param name='scenarioInfo'>Scenario info.</param>
    public void SetupStory(CStoryScenarioInfo scenarioInfo)
    {
        ListInit();

        List<string> fileList = new List<string>();

        string getFileList = string.Empty;
        int count = 0;
        bool isNetwork = false;

        string scenarioFileName = scenarioInfo.GetScriptFileName();

		List<string> localPathList = new List<string>();
        // Each scenario needs two files with the same base name; a script named X gives X.bin and
        // X.acb.
        string[] ext = {
            ".bin",
            ".acb",
        };
        foreach (string e in ext)
        {
            fileList.Add(scenarioFileName + e);
        }

        foreach (string path in fileList)
        {
            BaseFile baseFile = GameData.inst.m_baseFileList.getInfo(path);
            if (baseFile.isLocal) {
				localPathList.Add(baseFile.m_LocalPath);
                continue;
            }
            isNetwork = true;

            getFileList += baseFile.m_DownloadPath + "\n";
            AddList(new DownloadAndSaveInfo(baseFile));

            count++;
            if (count >= 10) {
                AddList(new ResourceUnloadBase());
                count = 0;
            }
        }

		AssetBundleUtil.FileListManager.UpdateAccessDate(localPathList);
		if(isNetwork) {
			AssetBundleUtil.FileListManager.CheckAndDelete(localPathList);
		}
    }

    /// <summary>
    /// ダウンロード起動セットアップ
    /// </summary>
    private void SetupStartDownload()
    {
        ListInit();

        // These requests come before Http_GetStartLoadFileList, whose end adds the actual
        // downloads in doOneEnd.
        AddList(new HttpAPI_UserLogin());
        AddList(new HttpAPI_Test_InAppPurchase(true));
        AddList(new HttpAPI_ConfigGetConfig());
        AddList(new Http_GetAllFileList());

        AddList(new Http_GetStartLoadFileList());
        AddList(new ResourceUnloadBase());

        progressFirstCount = 0;
        isUpdateProgress = true;
    }

    /// <summary>
    /// 起動時ダウンロード
    /// </summary>
    protected override void doOneEnd(object obj,int count) {
        // 起動時にダウンロードする必要のあるファイルリストをサーバに問合せた際の
        // 帰り値でダウンロードファイルリストを作ります
        if (obj.GetType() == typeof(Http_GetStartLoadFileList)) {
            isUpdateProgress = true;
            // Builds the downloads from GameData.inst.m_downloadFileList while the list is still
            // running.
            AddDownloadList();
        }
        
        base.doOneEnd(obj,count);
    }

    /// <summary>
    /// Queues a download for each listed file that is not local, with an unload after every ten and
    /// one more after any remainder. For example, 13 files give unloads after the 10th and the
    /// 13th. Exactly 20 files give just two unloads, because count is back to 0 at the end.
    /// </summary>
    private void AddDownloadList() {
        string getFileList = string.Empty;
        int count = 0;


        for(int i=0;i<GameData.inst.m_downloadFileList.Length;i++){
            BaseFile baseFile = GameData.inst.m_baseFileList.getInfo(GameData.inst.m_downloadFileList[i]);
            if (baseFile.isLocal) {
                continue;
            }
            
            getFileList += baseFile.m_DownloadPath + "\n";
            AddList(new DownloadAndSaveInfo(baseFile));
            
            count++;
            if (count >= 10) {
                AddList(new ResourceUnloadBase());
                count = 0;
            }
        }

        if (count == 0) return;

        AddList(new ResourceUnloadBase());
    }

    private void Setup_Etc() { }

    /// <summary>
    /// Only starts the list; ListInit and the queued steps come from the SetupInit call made
    /// beforehand.
    /// </summary>
    public override SaveLoadStatusBase Start()
    {
        ListStart();
        return base.Start();
    }

    private bool isUpdateProgress = true;

    /// <summary>
    /// Subtracted from the base step counts; every SetupInit variant sets it to 0.
    /// </summary>
    public int progressFirstCount;

    public override float progress
    {
        get {
            // While isUpdateProgress is false, all three progress values read as zero.
            if(!isUpdateProgress) return 0f;
            return base.progress;
        }
    }
    public override int progressMaxNum
    {
        get {
            if(!isUpdateProgress) return 0;
            // For example, a base maximum of 12 with progressFirstCount 5 reports 7; any result
            // below zero is clamped to 0.
            int ret = base.progressMaxNum - progressFirstCount;
            if(ret < 0) return 0;

            return ret;
        }
    }
    public override int progressNum
    {
        get {
            if(!isUpdateProgress) return 0;
            int ret = base.progressNum - progressFirstCount;
            if(ret < 0) return 0;

            return ret;
        }
    }
    protected override bool doSuccess() {
        return base.doSuccess();
    }
}
