/*
 * Requests the draw results for one gacha type from the server and turns them into card objects.
 * The constructor builds the query parameters and keeps the item used to pay for the draw.
 * FirstStart sends those parameters with the user ID header, so the constructor must have built
 * them first. On success, each returned card ID becomes a CardInfo that callers read through
 * getResult. On an error code, the kept item is passed to the cancel check.
 */
using UnityEngine;
using System.Collections.Generic;

using GameStatus;
using static GameDataStruct;

// ガチャ内容の取得・引き直し
public class HttpAPI_GachaGetData : SaveLoadStatusOneBase
{
    private Dictionary<string,string>	param;
    private CardInfo[]					result;

#region コンストラクタ
	private GameStatus.BaseItemList.BaseItem	useItem;

	public HttpAPI_GachaGetData( GameStatus.BaseGachaTypeList.BaseGachaType type,int count ) {
		GachaPriceInfo price = type.getUsePriceInfo();
		uint gid = type.m_info.id;

		BaseInit();
		param = new Dictionary<string, string>();
		param["gacha_id"] = gid.ToString();
		param["play_count"] = count.ToString();
		param["item_use"] = ( price.m_lotItemType == GachaPriceInfo.LotItemType.Priority ) ? "1" : "0";
		// Kept for doErrorCode, which passes it to the gacha purchase error check.
		useItem = price.getItemInfo();
    }
#endregion //コンストラクタ

    public override void FirstStart()
    {
        m_http = new HttpConnection("http://game-api.example:10080/gacha/getdata", false);	// ガチャ
        m_http.SetHeader<long> (HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
        m_http.SetGetData(param);
		
        base.FirstStart();
    }
    protected override void doDebugSuccess() { }
	protected override bool doSuccess() {
		ResultGachaData[] gachaData = getResultDataToList<ResultGachaData>();
		
		result = new CardInfo[gachaData.Length];
		// ユーザカード情報にセットする
		for (int cnt = 0; cnt < result.Length; cnt++ ) {
			result[cnt] = new CardInfo(gachaData[cnt].card_id,1);
			// Flagged new when the total obtained count reads zero, for example the first copy of
			// a card the user has ever drawn.
			result[cnt].m_isGachaNew = result[cnt].getTotalGetCount() == 0;
		}
		
		return base.doSuccess();
	}

    /// <summary>
    /// Null until doSuccess has run.
    /// </summary>
    public CardInfo[] getResult() {
        return result;
    }
    protected override void doError() { }
    protected override void doReboot() { }
    protected override bool doErrorCode(HTTP_ERROR code) {
		SetCancel(Http_Util.BuyGachaErrorCodeCheck(code,useItem));
        return base.doErrorCode(code);
    }
}
