/*
 * Fetches the current user's idol records and passes the whole array to GameData's idol list.
 */
using UnityEngine;

public class HttpAPI_UserGetIdolData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetIdolData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getidoldata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);
		
		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		// The raw result is fetched, but only the typed array below is used.
		GameDataStruct.JsonResult result = this.getResult();

		// Every element of the reply's data is read as a UserIdol.
		GameDataStruct.UserIdol[] set = this.getResultDataToList<GameDataStruct.UserIdol>();
		
		GameData.inst.m_userIdolList.update(set);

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
