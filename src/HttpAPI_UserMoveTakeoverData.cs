/*
 * Moves takeover data onto this device by posting the code and password under the device's login
 * UUID. If no UUID is stored, one is made, new_uuid is set to 1, and the UUID is saved only on
 * success. A registered-UUID error then regenerates the UUID and retries. Other errors become a
 * takeover cancel message.
 */
using UnityEngine;

public class HttpAPI_UserMoveTakeoverData : SaveLoadStatusOneBase
{
	private SendData m_sendData = new SendData();

	public bool isMakeUUID;

#pragma warning disable
	[System.Serializable]
	public class SendData
	{
		public string takeover_code;
		public string password;

		/// <summary>
		/// 0 when an existing UUID is used, and 1 when FirstStart had to make one.
		/// </summary>
		public int new_uuid;
	}
#pragma warning restore

	public HttpAPI_UserMoveTakeoverData (string takeover_code,string password)
	{
		this.m_sendData.takeover_code	= takeover_code;
		this.m_sendData.password		= password;
		this.m_sendData.new_uuid		= 0;
		
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		// もし、UUIDが読み込めなかったら新しく作り直す
		SaveData.LoadUUID();

		if(string.IsNullOrEmpty(SaveData.m_uuid))
		{
			SaveData.MakeUUID(true);

			// Set before serializing, so the server is told the UUID is new.
			this.m_sendData.new_uuid = 1;

			// このタイミングじゃないんだけど、処理の関係上こうしないと一番最初からここを通らない。
			this.isMakeUUID = true;
		}

		var json = LitJson.JsonMapper.ToJson(this.m_sendData);

		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/movetakeoverdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);

		this.m_http.SetPostData(json);

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		// The reply itself is not read. Only a UUID made here is saved.
		if(isMakeUUID)
		{
			SaveData.SaveUUID();
		}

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
		// Regenerating applies only to a UUID made by this request. An existing stored UUID is
		// never replaced here.
		if(isMakeUUID)
		{
			if(code == HTTP_ERROR.DATA_REGISTERED_ERROR)
			{
				SaveData.MakeUUID(true);

				// uuid再作成でやり直し
				this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);
				return true;
			}
		}

		this.SetCancel(Http_Util.TakeOverErrorCodeCheck(code));
		
		return base.doErrorCode (code);
	}
}
