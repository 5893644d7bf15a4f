/*
 * Buys a system-priced item by sending its id as a GET parameter and replaces the cached user
 * common data with the UserCommon returned. Errors become a cancel message chosen from the code
 * and the item id.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_ShopBuyKakeraItem : SaveLoadStatusOneBase
{
	private GameStatus.BaseSystemPriceList.BaseSystemPrice m_item;
	
	public HttpAPI_ShopBuyKakeraItem (GameStatus.BaseSystemPriceList.BaseSystemPrice item)
	{
		this.BaseInit();
		
		this.m_item = item;
	}
	
	public override void FirstStart()
	{
		Dictionary<string,string> getData = new Dictionary<string, string>();
		
		// The id is cast to int and joined to an empty string, as in the other shop requests.
		getData["buy_id"] = "" + (int)this.m_item.m_id;
		
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/shop/buykakeraitem", false);
		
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

		// Only the first data element is read. It is turned back into JSON text and parsed as a
		// single UserCommon.
		LitJson.JsonData data = result.data[0];

		var str = data.ToJson();

		GameDataStruct.UserCommon set = JsonUtil.ToObject<GameDataStruct.UserCommon>(str);
		
		GameData.inst.m_userCommonList.update(set);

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
		// Unlike the item shop, this passes the raw item id rather than price-item info.
		this.SetCancel(Http_Util.BuyKakeraItemErrorCodeCheck(code, this.m_item.m_id));
		
		return base.doErrorCode (code);
	}
}
