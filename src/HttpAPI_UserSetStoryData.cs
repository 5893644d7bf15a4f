/*
 * Uploads story entries marked as changed and stores the server's returned records in GameData's
 * story list. The changed set is taken in the constructor. When it is empty, the request is
 * skipped and success returns true without reading a reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_UserSetStoryData : SaveLoadStatusOneBase
{
	private List<GameDataStruct.UserStory> list = new List<GameDataStruct.UserStory>();
	
	public HttpAPI_UserSetStoryData ()
	{
		this.BaseInit();

		foreach(GameStatus.UserStoryList.UserStory storyData in GameData.inst.m_userStoryList)
		{
			// データが変化していないなら省く
			if(storyData.isChanged == false)
			{
				continue;
			}

			GameDataStruct.UserStory setData = new GameDataStruct.UserStory();

			// The read flag is sent as 1 or 0 with the story id. No other field of the struct is
			// set.
			setData.kidoku_flag	= (storyData.m_isRead ? 1 : 0);	// 既読ならtrue
			setData.story_id		= storyData.m_id;	// ストーリーID

			this.list.Add(setData);
		}

		var json = LitJson.JsonMapper.ToJson(this.list);
	}
	
	public override void FirstStart()
	{
		// With no changed stories, m_http stays null and doSuccess exits early on that null.
		if(this.list.Count > 0)
		{
			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/setstorydata", false);
			
			this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

			var json = LitJson.JsonMapper.ToJson(this.list);

			this.m_http.SetPostData(json);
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

		GameDataStruct.UserStory[] set = this.getResultDataToList<GameDataStruct.UserStory>();
		
		// Returned records go to update as one array, even when it is empty.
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

	protected override bool doErrorCode (HTTP_ERROR code)
	{
		this.SetCancel(Http_Util.ItemErrorCodeCheck(code));

		return base.doErrorCode (code);
	}
}
