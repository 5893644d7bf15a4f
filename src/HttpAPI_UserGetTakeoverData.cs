/*
 * Fetches the current user's takeover records with the user-id header and stores the returned
 * array in GameData's takeover list.
 */
using UnityEngine;

public class HttpAPI_UserGetTakeoverData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetTakeoverData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/gettakeoverdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// The same UserTakeOver shape is what the set-takeover request stores after it succeeds.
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
}
