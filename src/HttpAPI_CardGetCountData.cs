/*
 * Fetches per-card owned counts from card/getcountdata with no request body and loads them into
 * the shared card count list, leaving error codes to the base class.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;

/// <summary>
/// 所持カード数情報の取得
/// </summary>
public class HttpAPI_CardGetCountData : SaveLoadStatusOneBase
{
	public HttpAPI_CardGetCountData()
	{
		BaseInit();
	}

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/getcountdata");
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
	public static bool CardDataUpdate(SaveLoadStatusOneBase api)
	{
		// Reads the result as UserCardCount entries and replaces the count list through its
		// update.
		var list = api.getResultDataToList<UserCardCount>();
		GameData.inst.m_userCardCountList.update(list);
		return true;
	}
}
