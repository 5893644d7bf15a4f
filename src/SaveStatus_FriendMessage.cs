/*
 * Sends a message to another user with one request, using the friend id and text set by SetupInit.
 */
using UnityEngine;

/// <summary>
/// コミュ申請
/// </summary>
public class SaveStatus_FriendMessage : SaveLoadStatusListBase
{
    private long m_friendID;
    private string m_message;

    #region シングルトン
    /// <summary>
    /// Shared static instance; SetupInit overwrites the target and message for the next Start.
    /// </summary>
    private static readonly SaveStatus_FriendMessage Inst = new SaveStatus_FriendMessage();

    public static SaveStatus_FriendMessage SetupInit(long friendID, string message)
    {
        Inst.m_friendID = friendID;
        Inst.m_message = message;
        return Inst;
    }
    #endregion

    /// <summary>
    /// 通信処理開始。
    /// </summary>
    /// <returns>通信クラス</returns>
    public override SaveLoadStatusBase Start()
    {
        ListInit();

        // The values are read when Start runs, so the latest SetupInit call decides what is sent.
        this.AddList(new HttpAPI_FriendSendMessage(m_friendID, m_message));

        ListStart();

        return base.Start();
    }

    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }

    protected override void doReboot()
    {
    }

    protected override void doDebugSuccess()
    {
    }
}
