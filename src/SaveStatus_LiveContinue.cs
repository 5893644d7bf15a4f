/*
 * Buys a continue for a live with MoneyPiece, then refreshes items and records the spend once the
 * purchase finishes.
 */
using UnityEngine;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// コンティニュー処理
/// </summary>
public class SaveStatus_LiveContinue : SaveLoadStatusListBase
{
    #region シングルトン
    private static readonly SaveStatus_LiveContinue Inst = new SaveStatus_LiveContinue();

    /// <summary>
    /// Shared static instance with no inputs; the price comes from system data each time.
    /// </summary>
    public static SaveStatus_LiveContinue SetupInit()
    {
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

        ItemIDType type = ItemIDType.MoneyPiece;
        GameStatus.BaseSystemPriceList.BaseSystemPrice price = GameData.inst.m_baseSystemPriceList.GetSystemPrice(GameStatus.BaseSystemPriceList.SystemPriceID.Continue);
        int num = price.m_price;
        int work = GameData.inst.m_itemList.getItemNum(type);
        // Cancels when fewer are held than the continue costs; for example, holding 3 against a
        // price of 5 fails.
        if (work < num)
        {
            ListCancel(GameData.inst.m_baseItemList.getItemName(type) + "が足りません");
            return this;
        }

        this.AddList(new HttpAPI_ShopBuyKakeraItem(price));
        this.AddList(new HttpAPI_ItemGetData());
        ListStart();

        return base.Start();
    }

    protected override void doOneEnd(object obj, int count)
    {
        if (obj.GetType() == typeof(HttpAPI_ShopBuyKakeraItem))
        {
            // The price is looked up again at completion, and the same continue price entry is
            // used as in Start.
            MetapsAnalyticsScript.TrackSpend("Live", "Continue", GameData.inst.m_baseSystemPriceList.GetSystemPrice(GameStatus.BaseSystemPriceList.SystemPriceID.Continue).m_price);
        }
        base.doOneEnd(obj, count);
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
