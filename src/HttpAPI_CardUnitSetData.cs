/*
 * Saves the unit list to cardunit/setdata only when it has been flagged changed, then applies the
 * user data and units the server returns.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// ユニット情報の変更
/// </summary>
public class HttpAPI_CardUnitSetData : SaveLoadStatusOneBase
{
	public HttpAPI_CardUnitSetData()
	{
		BaseInit();
	}

	public override void FirstStart()
	{
		// With no pending change, no connection is created and doSuccess skips parsing, going
		// straight to the base result.
		if(GameData.inst.m_userUnitList.isChanged) {
			var list = new GameDataStruct.UserUnit[GameData.inst.m_userUnitList.Length];
			for(int i=0;i<list.Length;i++){
				var temp = GameData.inst.m_userUnitList[i];
				list[i] = new GameDataStruct.UserUnit();
				list[i].id = temp.m_id;
				list[i].unit_name = temp.m_name;
				// Units go back in the response shape: the selection as 1 or 0 and the five raw
				// slot ids, with 0 for an empty slot.
				list[i].select_flag = temp.m_isSelected ? 1 : 0;
				list[i].user_card_id1 = temp.m_UserCardList.getID(0);
				list[i].user_card_id2 = temp.m_UserCardList.getID(1);
				list[i].user_card_id3 = temp.m_UserCardList.getID(2);
				list[i].user_card_id4 = temp.m_UserCardList.getID(3);
				list[i].user_card_id5 = temp.m_UserCardList.getID(4);
			}
			m_http = new HttpConnection(gameServerURL + "cardunit/setdata");
			m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
			m_http.SetPostData(JsonMapper.ToJson(list));
		}
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		if(m_http != null) {
			var resultPool = getResult();
			var result = JsonUtil.ToObject<GameDataStruct.JsonResult_cardUnitSet>(JsonUtil.toJson(resultPool.data[0]));
			GameData.inst.m_userCommonList.update(result.user_data);
			// Reloading through update also clears the change flag, so the same edits are not sent
			// again.
			GameData.inst.m_userUnitList.update(result.card_unit);
		}
		return base.doSuccess();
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
