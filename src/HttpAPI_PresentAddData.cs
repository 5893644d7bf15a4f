/*
 * Sends present-box requests for the current user and merges the server's reply into the local
 * present list. PresentAddData posts an array of presents as JSON. PresentGetData sends only the
 * user-id header. Both hand their success handling to the static PresentDataUpdate, which joins
 * the new and opened entries into one array for GameData's present box list. Each FirstStart sets
 * m_http before calling the base FirstStart.
 */
using UnityEngine;

public class HttpAPI_PresentAddData : SaveLoadStatusOneBase
{
	private GameDataStruct.UpdatePresentAdd[] list;

	public HttpAPI_PresentAddData (params GameDataStruct.UpdatePresentAdd[] Presents)
	{
		this.BaseInit();

		this.list = Presents;

		// Every entry's user_id is set to 0 before sending. When the caller passes an existing
		// array through params, that same array is changed.
		for(int i = 0 ; i < this.list.Length ; i++)
		{
			this.list[i].user_id						= 0;
		}
	}

	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/presentbox/createdata", false);

		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		this.m_http.SetPostData(LitJson.JsonMapper.ToJson(this.list));
		
		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}

	protected override bool doSuccess ()
	{
		// Reuses the get-data handler, so the reply to an add is read in the same
		// new_data/open_data shape.
		return HttpAPI_PresentGetData.PresentDataUpdate(this);
	}

	protected override void doError ()
	{
	}

	protected override void doReboot ()
	{
	}

	protected override bool doErrorCode (HTTP_ERROR code)
	{
		return base.doErrorCode (code);
	}
}

public class HttpAPI_PresentGetData : SaveLoadStatusOneBase
{
	public HttpAPI_PresentGetData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/presentbox/getdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		base.FirstStart ();
	}

	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		return PresentDataUpdate(this);
	}

	protected override void doError ()
	{
	}

	protected override void doReboot ()
	{
	}

	/// <summary>
	/// Appends new_data first, then open_data. For example, 2 new and 3 opened entries give a
	/// 5-element array with the new ones first. A null result or a null section adds nothing, so
	/// the box list is still updated, possibly with an empty array, and true is always returned.
	/// </summary>
	public static bool PresentDataUpdate(SaveLoadStatusOneBase api)
	{
		GameDataStruct.UserPresentBoxData set = api.getResultData<GameDataStruct.UserPresentBoxData>();

		System.Collections.Generic.List<GameDataStruct.UserPresentBox> list = new System.Collections.Generic.List<GameDataStruct.UserPresentBox>();

		if(set != null)
		{
			if(set.new_data != null)
			{
				list.AddRange(set.new_data);
			}

			if(set.open_data != null)
			{
				list.AddRange(set.open_data);
			}
		}

		GameData.inst.m_UserPresentBoxList.update(list.ToArray());

		return true;
	}
}
