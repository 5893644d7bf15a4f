/*
 * Loads the player's units from cardunit/getdata into the shared unit list, always as exactly
 * eight units. Missing units are padded with placeholders, and the first unit's empty slots are
 * filled from the owned cards.
 */
using UnityEngine;
using LitJson;
using static GameDataStruct;

/// <summary>
/// ユニット情報
/// 今だけ固定8つの全体
/// </summary>
public class HttpAPI_CardUnitGetData : SaveLoadStatusOneBase
{
	public HttpAPI_CardUnitGetData()
	{
		BaseInit();
	}

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "cardunit/getdata");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		// m_http is set by FirstStart, so this branch runs after a normal request; otherwise the
		// base result is returned.
		if(m_http!=null){
			return UnitDataUpdate(this);
		}
		return base.doSuccess();
	}
	protected override void doError(){}
	protected override void doReboot(){}
	#endregion

	public static bool UnitDataUpdate(SaveLoadStatusOneBase api)
	{
		// Fixed at eight, so response entries past the eighth are dropped. A response with 3 units
		// gets placeholders with ids 4 to 8, named ユニット4 to ユニット8, with no cards and no selection.
		var list = new GameDataStruct.UserUnit[8];
		var listTemp = api.getResultDataToList<GameDataStruct.UserUnit>();
		for(int i = 0; i < list.Length; i++){
			if(i < listTemp.Length){
				list[i] = listTemp[i];
			}else{
				list[i] = new GameDataStruct.UserUnit();
				list[i].id = (uint)(i+1);
				list[i].unit_name = "ユニット"+(i+1);
				list[i].select_flag = 0;
				list[i].user_card_id1 = list[i].user_card_id2 = list[i].user_card_id3 = list[i].user_card_id4 = list[i].user_card_id5 = 0;

				// Only when the response had no units at all is placeholder 1 selected and given
				// the first five owned cards.
				if(i == 0) {
					Debug.LogError("ユニット情報がないので、仮初期化しておきます。");
					// HttpAPIが間に合わないから手動で設定
					list[0].select_flag = 1;

					// HttpAPI_CardGetData
					// ここはGetMasterを待つべきなのだがそんなフローは作ってないので。
					list[0].user_card_id1 = GameData.inst.m_userCardList[0].m_id;
					list[0].user_card_id2 = GameData.inst.m_userCardList[1].m_id;
					list[0].user_card_id3 = GameData.inst.m_userCardList[2].m_id;
					list[0].user_card_id4 = GameData.inst.m_userCardList[3].m_id;
					list[0].user_card_id5 = GameData.inst.m_userCardList[4].m_id;
				}
			}
		}

		// Whatever the source, each empty slot (id 0) of the first unit takes the owned card at
		// the same position, which needs the shared card list loaded first.
		if(list[0].user_card_id1 == 0) list[0].user_card_id1 = GameData.inst.m_userCardList[0].m_id;
		if(list[0].user_card_id2 == 0) list[0].user_card_id2 = GameData.inst.m_userCardList[1].m_id;
		if(list[0].user_card_id3 == 0) list[0].user_card_id3 = GameData.inst.m_userCardList[2].m_id;
		if(list[0].user_card_id4 == 0) list[0].user_card_id4 = GameData.inst.m_userCardList[3].m_id;
		if(list[0].user_card_id5 == 0) list[0].user_card_id5 = GameData.inst.m_userCardList[4].m_id;
		GameData.inst.m_userUnitList.update(list);
		return true;
	}
}
