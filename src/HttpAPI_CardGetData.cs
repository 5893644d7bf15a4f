/*
 * Fetches the owned cards from card/getdata with no request body and loads the response into the
 * shared card list.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;

/// <summary>
/// 所持カード情報の取得
/// </summary>
public class HttpAPI_CardGetData : SaveLoadStatusOneBase
{
	public HttpAPI_CardGetData()
	{
		BaseInit();
	}

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/getdata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		return CardDataUpdate(this);
	}
	protected override void doError(){}
	protected override void doReboot(){}
	#endregion
	/// <summary>
	/// Also used by the add, delete, sell and set card requests, which parse their responses as
	/// UserCard entries the same way.
	/// </summary>
	public static bool CardDataUpdate(SaveLoadStatusOneBase api)
	{
		var list = api.getResultDataToList<UserCard>();
		GameData.inst.m_userCardList.update(list);
		return true;
	}
}
