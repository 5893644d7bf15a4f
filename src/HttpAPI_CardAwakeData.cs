/*
 * Asks the server to awaken a base card using one material card, posting both ids as an
 * UpdateCardGrow body to card/awakedata. On success the returned card is loaded into a throwaway
 * UserCardList, leaving the shared list untouched, and a copy of its first card is kept in
 * m_resultCard.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// 覚醒する
/// </summary>
public class HttpAPI_CardAwakeData : SaveLoadStatusOneBase
{
	public CardInfo m_resultCard;
	
	public HttpAPI_CardAwakeData(GameStatus.UserCard baseCard, GameStatus.UserCard sozaiCard)
	{
		BaseInit();
		info = new UpdateCardGrow();
		info.base_id = baseCard.m_id;
		// The material list holds exactly one id here, unlike the grow request.
		info.sozai_id.Add(sozaiCard.m_id);
	}
	private UpdateCardGrow info;

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/awakedata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		m_http.SetPostData(JsonMapper.ToJson(info));
		
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		var list = getResultDataToList<GameDataStruct.UserCard>();
		var temp = new UserCardList();
		temp.update(list);
		m_resultCard = CardInfo.CopyCardInfo(temp[0]);
		return true;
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
