/*
 * Posts a list of card ids as JSON to card/adddata and, on success, reloads the shared owned-card
 * list from the response through HttpAPI_CardGetData.CardDataUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// 所持カード情報の追加。
/// 使用しないかもしれない。
/// </summary>
public class HttpAPI_CardAddData : SaveLoadStatusOneBase
{
	List<UserUpdateCardAdd> list;
	public HttpAPI_CardAddData(uint[] cards)
	{
		BaseInit();
		list = new List<UserUpdateCardAdd>();
		// Each id is wrapped in its own UserUpdateCardAdd, so the body is a JSON array with one
		// object per id.
		foreach(var c in cards) {
			var d = new UserUpdateCardAdd();
			d.card_id = c;
			list.Add(d);
		}
	}

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/adddata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		m_http.SetPostData(JsonMapper.ToJson(list));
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
	/// <summary>
	/// Card-specific error codes set the cancel state before the base class handles the code.
	/// </summary>
	protected override bool doErrorCode(HTTP_ERROR code)
	{
		SetCancel(Http_Util.CardErrorCodeCheck(code));
		return base.doErrorCode(code);
	}
	#endregion
}
