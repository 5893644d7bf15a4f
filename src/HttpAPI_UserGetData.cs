/*
 * Fetches the current user's common data with the user-id header. It parses the first element of
 * the reply as a UserCommon and stores it in GameData's user common list.
 */
using UnityEngine;

public class HttpAPI_UserGetData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// Only result.data[0] is read. It is turned back into JSON and then parsed into the typed
		// struct.
		LitJson.JsonData data = result.data[0];

		var str = data.ToJson();

		GameDataStruct.UserCommon set = JsonUtil.ToObject<GameDataStruct.UserCommon>(str);
		
		GameData.inst.m_userCommonList.update(set);

		return true;
	}

	protected override void doError ()
	{
	}

	protected override void doReboot ()
	{
	}

	public override void Update ()
	{
		base.Update ();
	}
}
