/*
 * Buys one exchange-shop item by sending its id as a GET parameter. On success, the user data and
 * in-use items from the reply are copied into GameData. Errors are turned into a cancel message
 * built from the code and the item's price item.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_ShopBuyItem : SaveLoadStatusOneBase
{
	private GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem m_item;

	public HttpAPI_ShopBuyItem (GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem item)
	{
		this.BaseInit();

		this.m_item = item;
	}
	
	public override void FirstStart()
	{
		Dictionary<string,string> getData = new Dictionary<string, string>();
		
		// The id is cast to int and joined to an empty string to form the buy_id value.
		getData["buy_id"] = "" + (int)this.m_item.m_id;
		
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/shop/buyitem", false);
		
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
		
		// Only the first element of result.data is read. It is turned back into JSON and parsed as
		// JsonResult_ShopBuyItem.
		GameDataStruct.JsonResult_ShopBuyItem set = JsonUtil.ToObject<GameDataStruct.JsonResult_ShopBuyItem>(JsonUtil.toJson(result.data[0]));
		
		GameData.inst.m_userCommonList.update(set.user_data);
		
		GameData.inst.m_userUsingItemList.update(set.user_using_item);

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
		// The price item's info goes to Http_Util together with the code.
		this.SetCancel(Http_Util.BuyItemErrorCodeCheck(code,this.m_item.m_priceItem.getItemInfo()));

		return base.doErrorCode (code);
	}

}
