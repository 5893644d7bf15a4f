/*
 * Checks a takeover code and password against the server before any data is moved. The pair is
 * posted as JSON under the device's login UUID. On success, m_resultData holds the first user
 * record returned. An empty reply or an error code cancels the request with a message.
 */
using UnityEngine;

public class HttpAPI_UserCheckTakeoverData : SaveLoadStatusOneBase
{
	private SendData m_sendData = new SendData();

	public bool isMakeUUID;

	/// <summary>
	/// Set only when the reply contains at least one user record, and left null otherwise.
	/// </summary>
	public GameStatus.UserCommon m_resultData;

#pragma warning disable
	[System.Serializable]
	public class SendData
	{
		public string takeover_code;

		public string password;
	}
#pragma warning restore

	public HttpAPI_UserCheckTakeoverData (string takeover_code,string password)
	{
		this.m_sendData.takeover_code	= takeover_code;

		this.m_sendData.password		= password;

		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		// Loads the stored UUID but never creates one. This check does not register a device.
		SaveData.LoadUUID();
		
		string uuid = SaveData.m_uuid;
		
		if(string.IsNullOrEmpty(uuid))
		{
			// Without a stored UUID, a fixed all-zero value is sent so the login header is never
			// empty.
			uuid = "00000000-0000-0000-0000-000000000000";
		}




		var json = LitJson.JsonMapper.ToJson(this.m_sendData);
	
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/checktakeoverdata", false);
		
		// Sent under the login-id header, not the user-id header, because the check can happen
		// before this device has a user.
		this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, uuid);

		this.m_http.SetPostData(json);

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		// Any missing level (m_http, the parsed result, user_data or an empty array) falls through
		// to the cancel below.
		if(this.m_http != null)
		{
			// 移動させる先のユーザーデータ一個をちょいとレスポンスしていただこう
			GameDataStruct.JsonResult result = this.getResult();

			GameDataStruct.JsonResult_TakeOver set = JsonUtil.ToObject<GameDataStruct.JsonResult_TakeOver>(JsonUtil.toJson( result.data[0] ));

			if(set != null)
			{
				if(set.user_data != null)
				{
					if(set.user_data.Length > 0)
					{
						// Only the first record is used, even if more are returned.
						this.m_resultData = new GameStatus.UserCommon( set.user_data[0] );

						return base.doSuccess ();
					}
				}
			}
		}

		// リザルトデータがないので中断
		this.SetCancel("引継ぎ情報が見つかりません。<br>引継ぎコード＆パスワードを確認してください。");

		// The base success handler runs on both paths, so the cancel set here is what marks the
		// failure.
		return base.doSuccess ();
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
