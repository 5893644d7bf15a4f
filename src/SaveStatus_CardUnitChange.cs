/*
 * Sends the current card unit setup to the server with a single request.
 */
using static GameDataStruct;

/// <summary>
/// カードデッキ入替
/// </summary>
public class SaveStatus_CardUnitChange : SaveLoadStatusListBase
{
    #region シングルトン
    /// <summary>
    /// Shared static instance; it has no fields, so every Start queues the same request.
    /// </summary>
    private static readonly SaveStatus_CardUnitChange Inst = new SaveStatus_CardUnitChange();

    public static SaveStatus_CardUnitChange SetupInit()
    {
        //現状では外部から値の変更を行えない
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

        // The request is built with no arguments, so whatever data it sends comes from its own
        // class.
        this.AddList(new HttpAPI_CardUnitSetData());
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
