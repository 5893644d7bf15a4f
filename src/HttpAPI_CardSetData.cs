/*
 * Posts one or more UserUpdateCardSet entries to card/setdata and reloads the shared card list
 * from the response on success.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;

/// <summary>
/// 所持カード情報。
/// カードレベルアップ（アイテム使用）
/// </summary>
public class HttpAPI_CardSetData : SaveLoadStatusOneBase
{
	GameDataStruct.UserUpdateCardSet[] m_card;
	/// <summary>
	/// params lets callers pass single entries or an array, and the whole array is serialized as
	/// one JSON array, so passing no entries sends [].
	/// </summary>
	public HttpAPI_CardSetData(params GameDataStruct.UserUpdateCardSet[] cards)
	{
		BaseInit();
		m_card = cards;
	}
	
	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/setdata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		m_http.SetPostData(JsonMapper.ToJson(m_card));
		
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
