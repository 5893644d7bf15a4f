/*
 * Fetches the current user's story records and replaces them in GameData's story list with the
 * returned array.
 */
using UnityEngine;

public class HttpAPI_UserGetStoryData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetStoryData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getstorydata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);
		
		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// Every data element is read as a UserStory; the raw result above is left unused.
		GameDataStruct.UserStory[] set = this.getResultDataToList<GameDataStruct.UserStory>();
		
		GameData.inst.m_userStoryList.update(set);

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
