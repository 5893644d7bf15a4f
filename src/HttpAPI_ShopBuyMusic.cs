/*
 * Buys a music entry by sending its id as buy_res_id in a GET request. Errors are turned into a
 * cancel message built against the MoneyPiece item.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_ShopBuyMusic : SaveLoadStatusOneBase
{
	private GameStatus.BaseMusicIDList.BaseMusicID m_item;
	
	public HttpAPI_ShopBuyMusic (GameStatus.BaseMusicIDList.BaseMusicID item)
	{
		this.BaseInit();
		
		this.m_item = item;
	}
	
	public override void FirstStart()
	{
		Dictionary<string,string> getData = new Dictionary<string, string>();

		// Uses ToString on the id directly, with no int cast as in the other shop requests.
		getData["buy_res_id"] = this.m_item.m_id.ToString();
		
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/shop/buymusic", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);
		
		this.m_http.SetGetData(getData);
		
		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();
		
		// The first data element is parsed as JsonResult_ShopBuyMusic. No GameData list is updated
		// here, and true is returned.
		GameDataStruct.JsonResult_ShopBuyMusic set = LitJson.JsonMapper.ToObject<GameDataStruct.JsonResult_ShopBuyMusic>(JsonUtil.toJson(result.data[0]));
		
		return true;
	}
	
	protected override void doError ()
	{
	}
	
	protected override void doReboot ()
	{
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	
	
	
	protected override bool doErrorCode (HTTP_ERROR code)
	{
		// The price item is always looked up as MoneyPiece, whatever the music entry is.
		this.SetCancel(Http_Util.BuyItemErrorCodeCheck(code,GameData.inst.m_baseItemList.getItem(GameStatus.ItemIDType.MoneyPiece)));
		
		return base.doErrorCode (code);
	}
	
}
