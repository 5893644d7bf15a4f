/*
 * Runs a gacha draw, then refreshes items and the card count, and records a spend event for draws
 * paid in MoneyPiece. Init stores the gacha type and draw count, and Start checks them and queues
 * the requests. doOneEnd reports the spend when the draw finishes, and getCardList returns the
 * drawn cards.
 */
using UnityEngine;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// ガチャ実施
/// </summary>
public class SaveStatus_GachaLot : SaveLoadStatusListBase
{
    /// <summary>通信クラス。</summary>
    private HttpAPI_GachaGetData http;
    /// <summary>ガチャ</summary>
    private BaseGachaTypeList.BaseGachaType m_baseGachaType;

    /// <summary>
    /// Input set by Init; Start copies it into m_baseGachaType and m_count for use after the draw.
    /// </summary>
    private BaseGachaTypeList.BaseGachaType type;
    private int num;
    private int m_count;

    #region シングルトン
    private static readonly SaveStatus_GachaLot Inst = new SaveStatus_GachaLot();

    /// <summary>
    /// Returns the shared instance without touching type or num, so the values from the last Init
    /// stay in effect.
    /// </summary>
    public static SaveStatus_GachaLot SetupInit()
    {
        return Inst;
    }

	public static SaveStatus_GachaLot Init(BaseGachaTypeList.BaseGachaType type, int num)
    {
        Inst.type = type;
        Inst.num = num;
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

        // The copies are made before the checks, so a cancelled start still replaces them.
        m_baseGachaType = type;
        this.m_count = num;

        if (type == null)
        {
            ListCancel("ガチャタイプが不明です");
            return this;
        }
        // A draw needs price information; a type without it is rejected before anything is queued.
        GachaPriceInfo usePriceInfo = type.getUsePriceInfo();
        if (usePriceInfo == null)
        {
            ListCancel("ガチャ利用情報が不明です");
            return this;
        }

        this.AddList(http = new HttpAPI_GachaGetData(type, num));
        this.AddList(new HttpAPI_ItemGetData());
        this.AddList(new HttpAPI_CardGetCountData());
        ListStart();

        return base.Start();
    }

    protected override void doOneEnd(object obj, int count)
    {
        if (obj.GetType() == typeof(HttpAPI_GachaGetData))
        {
            GachaPriceInfo usePriceInfo = m_baseGachaType.getUsePriceInfo();
            // Only draws paid in MoneyPiece are tracked; other currencies are not reported.
            if (usePriceInfo.m_item_id == ItemIDType.MoneyPiece)
            {
                int price = usePriceInfo.m_price1;
                // A single draw uses m_price1, and any other count uses m_priceRepeat; for
                // example, a count of 10 reports m_priceRepeat.
                if (this.m_count != 1)
                {
                    price = usePriceInfo.m_priceRepeat;
                }
                MetapsAnalyticsScript.TrackSpend("Gacha", "" + m_baseGachaType.m_info.id, price);
            }
        }
        base.doOneEnd(obj, count);
    }

    protected override bool doSuccess()
    {
        return true;
    }

    public CardInfo[] getCardList()
    {
        // Reads the draw request's result, so it needs Start to have queued the request and the
        // draw to have finished.
        return this.http.getResult();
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
