/*
 * Downloads the platform's full file list from the asset download URL. On success it stores the
 * text in the shared base file list, then passes that list to the file list manager's DeleteFile.
 */
using UnityEngine;
using GameStatus;
using LitJson;
using static AssetBundleUtil;


public class Http_GetAllFileList : DownloadOneBinalyBase
{
    public Http_GetAllFileList()
    {
        Init();
    }
    public override void FirstStart()
    {
        m_http = new HttpConnection(ConnectionInfo.AssetsDownloadUrl + ConnectionInfo.PlatformAllFileList_FileName(), true);
        base.FirstStart();
    }

    protected override bool doSuccess()
    {
        GameData.inst.m_baseFileList.update(getText());

        // This runs after the update, so DeleteFile works on the newly downloaded list.
        AssetBundleUtil.FileListManager.DeleteFile(GameData.inst.m_baseFileList);
        return true;
    }
    protected override void doError()
    {
    }
    protected override void doReboot()
    {
    }
    public override void Update()
    {
        base.Update();
    }
}
