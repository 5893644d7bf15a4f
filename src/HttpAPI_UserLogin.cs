/*
 * Logs in with the device UUID, or creates a new user when none is stored. The UUID is saved only
 * after a new user succeeds, and the returned user id is kept. Error codes can switch the request
 * in place: a registered-UUID error regenerates the UUID, and a missing record on login turns the
 * request into a new-user request.
 */
using UnityEngine;

public class HttpAPI_UserLogin : SaveLoadStatusOneBase
{
	/// <summary>
	/// Chooses the endpoint and whether the UUID is saved on success. doErrorCode can switch it to
	/// true.
	/// </summary>
	public bool m_isNewLogin;

	public HttpAPI_UserLogin ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		SaveData.LoadUUID();

		if(string.IsNullOrEmpty(SaveData.m_uuid))
		{
			this. m_isNewLogin = true;
		}else{
			this.m_isNewLogin = false;
		}

		if(this.m_isNewLogin)
		{
			// ハードウェアIDを更新して、新しく作る。
			SaveData.MakeUUID(true);

			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/new", false);

			this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);

		}else{
			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/login", false);

			this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);
		}

		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		if(this.m_isNewLogin)
		{
			SaveData.SaveUUID();
		}

		GameDataStruct.JsonResult result = this.getResult();

		LitJson.JsonData data = result.data[0];

		var str = data.ToJson();

		GameDataStruct.UserLoginInfo set = JsonUtil.ToObject<GameDataStruct.UserLoginInfo>(str);

		// Only the UserCommon part of the login info goes to the user list and to SaveData.
		GameDataStruct.UserCommon common = set;
		
		GameData.inst.m_userCommonList.update(common);
		
		SaveData.UpdateUserID(common.user_id);

		return true;
	}

	protected override void doError ()
	{
	}
	
	/// <summary>
	/// Returning true after the request is rebuilt is the retry path. All other codes call doError
	/// and return false, without the base doErrorCode that the other requests use.
	/// </summary>
	protected override bool doErrorCode (HTTP_ERROR code)
	{
		if(this.m_isNewLogin)
		{
			if(code == HTTP_ERROR.DATA_REGISTERED_ERROR)
			{
				SaveData.MakeUUID(true);
				
				// uuid再作成でやり直し
				this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);
				return true;
			}
		}else{

			// ログインしようとしたら、「サーバの状態が変わっていました。」と怒られてしまったので
			// 再度新規作成へ
			if(code == HTTP_ERROR.DB_RECORD_ERROR)
			{
				Debug.Log("ユーザー情報がDBに存在しない。 （考えられる理由：引継ぎをした、IDが抹消された。DBから消えたなど･･･。）");

				Debug.Log("引継ぎした可能性がある為、ユーザーを新規作成します。");


				this.m_isNewLogin = true;

				this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/new", false);
				
				// Reuses the stored UUID instead of making a new one. Because m_isNewLogin is now
				// true, success will save that UUID.
				this.m_http.SetHeader(HttpConnection.HeaderType.MyLoginID, SaveData.m_uuid);

				return true;
			}
		}

		doError();

		return false;
	}



	protected override void doReboot ()
	{
	}

	public override void Update ()
	{
		base.Update ();
	}
}
