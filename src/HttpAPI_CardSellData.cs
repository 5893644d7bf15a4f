/*
 * Sells owned cards on the server. The three constructors reduce an id array, one card or a card
 * array to a long[] of ids. FirstStart puts them in UpdateCardSell.sell_id for card/selldata, and
 * success reloads the shared card list from the response.
 */
using UnityEngine;
using LitJson;
using GameStatus;

/// <summary>
/// 所持カード情報。
/// 売却。
/// </summary>
public class HttpAPI_CardSellData : SaveLoadStatusOneBase
{
	long[] m_usercards;

	public HttpAPI_CardSellData(long[] usercards)
	{
		BaseInit();
		// The caller's array is kept by reference, so changes made to it before FirstStart end up
		// in the request.
		m_usercards = usercards;
	}
	public HttpAPI_CardSellData(UserCard usercard)
	{
		BaseInit();
		m_usercards = new long[1];
		m_usercards[0] = usercard.m_id;
	}
	public HttpAPI_CardSellData(UserCard[] usercards)
	{
		BaseInit();
		m_usercards = new long[usercards.Length];
		for(int i=0;i<m_usercards.Length;i++) {
			m_usercards[i] = usercards[i].m_id;
		}
	}

	public override void FirstStart()
	{
		var info = new GameDataStruct.UpdateCardSell();
		foreach(long id in m_usercards) info.sell_id.Add(id);
		
		m_http = new HttpConnection(gameServerURL + "card/selldata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		m_http.SetPostData(JsonMapper.ToJson(info));
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		return HttpAPI_CardGetData.CardDataUpdate(this);
	}
	protected override void doError(){}
	protected override void doReboot(){}
	protected override bool doErrorCode(HTTP_ERROR code)
	{
		SetCancel(Http_Util.CardErrorCodeCheck(code));
		return base.doErrorCode(code);
	}
	#endregion
}
