/*
 * Sends a change to the current user's common data as JSON and stores the UserCommon returned in
 * GameData's user list. Errors become a cancel message through the item error mapping.
 */
using UnityEngine;

public class HttpAPI_UserSetData : SaveLoadStatusOneBase
{
	private GameDataStruct.UpdateUserCommon_UpdateBase setData;

	public HttpAPI_UserSetData (GameDataStruct.UpdateUserCommon_UpdateBase data)
	{
		this.BaseInit();

		// The id is written into data when the request is built, not at send time, so the object
		// carries the user id from construction on.
		data.user_id = GameData.inst.m_userCommon.m_id;



		this.setData = data;
	}
	
	public override void FirstStart()
	{
		var json = LitJson.JsonMapper.ToJson(this.setData);

		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/setdata", false);

		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		this.m_http.SetPostData(json);

		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// Like the other user requests, only the first data element is parsed.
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


	
	protected override bool doErrorCode (HTTP_ERROR code)
	{
		this.SetCancel(Http_Util.ItemErrorCodeCheck(code));
		
		return base.doErrorCode (code);
	}
}
