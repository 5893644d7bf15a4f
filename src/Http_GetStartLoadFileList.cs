/*
 * Downloads the start-download file list from the asset download URL and, on success, stores its
 * text in the shared download file list. The error and reboot hooks do nothing.
 */
using UnityEngine;
using GameStatus;
using LitJson;


public class Http_GetStartLoadFileList : DownloadOneBinalyBase
{
    public Http_GetStartLoadFileList()
    {
        Init();
    }
    public override void FirstStart()
    {
        m_http = new HttpConnection(ConnectionInfo.AssetsDownloadUrl + ConnectionInfo.StartDownloadFileList_FileName(), true);
        base.FirstStart();
    }

    protected override bool doSuccess()
    {

        GameData.inst.m_downloadFileList.update(getText());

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
