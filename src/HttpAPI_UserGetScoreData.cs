/*
 * Fetches the current user's music score records and passes the full array to GameData's score
 * list.
 */
using UnityEngine;

public class HttpAPI_UserGetScoreData : SaveLoadStatusOneBase
{
	public HttpAPI_UserGetScoreData ()
	{
		this.BaseInit();
	}
	
	public override void FirstStart()
	{
		this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getscoredata", false);
		
		this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);
		
		base.FirstStart ();
	}
	
	protected override void doDebugSuccess ()
	{
	}
	
	protected override bool doSuccess ()
	{
		GameDataStruct.JsonResult result = this.getResult();

		// Each data element is read as a UserMusicScore; the raw result above is not used further.
		GameDataStruct.UserMusicScore[] set = this.getResultDataToList<GameDataStruct.UserMusicScore>();
		
		GameData.inst.m_userMusicScoreList.update(set);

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
