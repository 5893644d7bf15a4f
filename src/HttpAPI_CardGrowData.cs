/*
 * Grows a base card by consuming any number of material cards, sending their ids as an
 * UpdateCardGrow body to card/growdata. On success the returned card is parsed into a throwaway
 * UserCardList so the shared list is not touched, and a copy of its first card is kept in
 * m_resultCard.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// 所持カードの成長
/// </summary>
public class HttpAPI_CardGrowData : SaveLoadStatusOneBase
{
	public CardInfo m_resultCard;
	
	public HttpAPI_CardGrowData(GameStatus.UserCard baseCard, GameStatus.UserCard[] sozaiCard)
	{
		BaseInit();
		info = new UpdateCardGrow();
		info.base_id = baseCard.m_id;
		// Material ids are sent in the order given.
		foreach(var sozai in sozaiCard) {
			info.sozai_id.Add(sozai.m_id);
		}
	}

	private UpdateCardGrow info;
	
	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "card/growdata");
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
