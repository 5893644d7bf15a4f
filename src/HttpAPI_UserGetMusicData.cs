/*
 * Fetches the current user's music records with the user-id header and passes every returned
 * UserMusic to GameData's music list.
 */
using UnityEngine;

public class HttpAPI_UserGetMusicData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetMusicData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getmusicdata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// Reads the whole data array; an update with an array of 0 elements is still made.
		GameDataStruct.UserMusic[] set = this.getResultDataToList<GameDataStruct.UserMusic>();
		
		GameData.inst.m_userMusicList.update(set);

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
