/*
 * Sets a takeover password for the current user by posting it as JSON with the user-id header. The
 * returned takeover records replace those in GameData's takeover list. Error codes go through the
 * same takeover mapping as the check and move requests.
 */
using UnityEngine;

public class HttpAPI_UserSetTakeoverData : SaveLoadStatusOneBase
{
	/// <summary>
	/// Holds only the password; the server identifies the user from the header.
	/// </summary>
	private SendData m_sendData = new SendData();

#pragma warning disable
	[System.Serializable]
	public class SendData
	{
		public string password;
	}
#pragma warning restore

	public HttpAPI_UserSetTakeoverData (string password)
	{
		this.m_sendData.password = password;
		
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		var json = LitJson.JsonMapper.ToJson(this.m_sendData);

		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/settakeoverdata", false);
		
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
		
		// The reply has the same UserTakeOver shape as the get-takeover request, so both keep one
		// list in step.
		GameDataStruct.UserTakeOver[] set = this.getResultDataToList<GameDataStruct.UserTakeOver>();
		
		GameData.inst.m_userTakeOverList.update(set);
		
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
		this.SetCancel(Http_Util.TakeOverErrorCodeCheck(code));
		
		return base.doErrorCode (code);
	}
}
