/*
 * Fetches common data for several users at once, such as friends, and asks only for ids that the
 * friend list reports as due for refresh. When no id qualifies, no connection is made and success
 * returns at once.
 */
using UnityEngine;

public class HttpAPI_UserGetMultiData : SaveLoadStatusOneBase
{
	private GameDataStruct.SendMultiUser m_info = new GameDataStruct.SendMultiUser();

	public HttpAPI_UserGetMultiData (params long[] userid)
	{
		this.BaseInit();

		foreach(long id in userid)
		{
			// Only ids for which isUpdate(id, 3600) returns true are sent. Duplicates in userid
			// are not filtered here.
			if(GameData.inst.m_friendCommonList.isUpdate(id,3600))
			{
				this.m_info.user_id.Add(id);
			}
		}
	}
	
	public override void FirstStart()
	{
		// With an empty id list, m_http stays null, and doSuccess uses that null as its skip
		// signal.
		if(this.m_info.user_id.Count > 0)
		{
			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getmultidata", false);
			
			this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

			this.m_http.SetPostData(LitJson.JsonMapper.ToJson(this.m_info));
		}

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		if(this.m_http == null)
		{
			return true;
		}
		GameDataStruct.JsonResult result = this.getResult();
		
		GameDataStruct.UserCommon[] set = this.getResultDataToList<GameDataStruct.UserCommon>();
		
		// The returned records update the friend list, whose isUpdate results decide the next
		// request.
		GameData.inst.m_friendCommonList.update(set);
		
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
