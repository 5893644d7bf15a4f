/*
 * Claims the given presents, then refreshes the present box, items and card count. The claim
 * request's message is exposed through resultText.
 */
using static GameDataStruct;
using GameStatus;

/// <summary>
/// プレゼントボックス受取処理。
/// </summary>
public class SaveStatus_PresentBoxGetItem : SaveLoadStatusListBase
{
    /// <summary>通信クラス。</summary>
    private HttpAPI_PresentReadData http;
    /// <summary>プレゼント</summary>
    private UserPresentBoxList.UserPresentBox[] list;

    #region シングルトン
    /// <summary>
    /// Shared static instance; SetupInit overwrites the list of presents to claim.
    /// </summary>
    private static readonly SaveStatus_PresentBoxGetItem Inst = new SaveStatus_PresentBoxGetItem();

    public static SaveStatus_PresentBoxGetItem SetupInit(params UserPresentBoxList.UserPresentBox[] list)
    {
        Inst.list = list;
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

        // The claim request is kept in http so resultText can read its message, and it is queued
        // before the refreshes.
        http = new HttpAPI_PresentReadData(this.list);
        AddList(http);
        AddList(new HttpAPI_PresentGetData());
        AddList(new HttpAPI_ItemGetData());
        AddList(new HttpAPI_CardGetCountData());
        ListStart();

        return base.Start();
    }

    public string resultText()
    {
        // Valid only after Start has created the claim request; the message comes from that
        // request.
        return http.resultMessage;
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
        //通信処理再開なし。
    }

    protected override void doDebugSuccess()
    {
    }
}
