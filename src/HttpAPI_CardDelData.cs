/*
 * Deletes owned cards on the server. The three constructors reduce an id array, one card or a card
 * array to a long[] of ids. FirstStart puts them in UpdateCardDel for card/deldata, and success
 * reloads the shared card list from the response.
 */
using UnityEngine;
using LitJson;
using GameStatus;

/// <summary>
/// 所持カード情報。
/// 抹消します。
/// </summary>
public class HttpAPI_CardDelData : SaveLoadStatusOneBase
{
	long[] m_usercards;

	public HttpAPI_CardDelData(long[] usercards)
	{
		BaseInit();
		// The caller's array is kept by reference and read only when FirstStart builds the body,
		// so later changes to it end up in the request.
		m_usercards = usercards;
	}
	public HttpAPI_CardDelData(UserCard usercard)
	{
		BaseInit();
		m_usercards = new long[1];
		m_usercards[0] = usercard.m_id;
	}
	public HttpAPI_CardDelData(UserCard[] usercards)
	{
		BaseInit();
		m_usercards = new long[usercards.Length];
		for(int i=0;i<m_usercards.Length;i++) {
			m_usercards[i] = usercards[i].m_id;
		}
	}

	public override void FirstStart()
	{
		var info = new GameDataStruct.UpdateCardDel();
		foreach(long id in m_usercards) info.delete_id.Add(id);
		
		m_http = new HttpConnection(gameServerURL + "card/deldata");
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
