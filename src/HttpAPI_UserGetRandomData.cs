/*
 * Asks the server for random users who are not already in the friend list and adds them to that
 * list. The request size is set from how many entries count as friends. With more than 20 friends
 * it is cut to 5 or to 0 at random, and with 0 no request is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpAPI_UserGetRandomData : SaveLoadStatusOneBase
{
#pragma warning disable
	[System.Serializable]
	public class SendData
	{
		public long[] exclude_user_id;

		public int get_count;
	}
#pragma warning restore

	/// <summary>
	/// Created anew on each FirstStart, so running it again recomputes the exclusions and the
	/// count.
	/// </summary>
	private SendData m_sendData;

	private GameDataStruct.SendMultiUser m_info = new GameDataStruct.SendMultiUser();
	
	public HttpAPI_UserGetRandomData ()
	{
		this.BaseInit();


	}
	
	public override void FirstStart()
	{
		List<long> id = new List<long>();

		int partnerCount = 0;
		int friendCount = 0;

		this.m_sendData = new SendData();

		// Every known entry, friend or not, goes into the exclusion list, so the server returns
		// none of them.
		foreach(GameStatus.FriendCommon common in GameData.inst.m_friendCommonList)
		{
			id.Add(common.m_id);
			
			if(common.isFriend() == false)
			{
				partnerCount++;
			}else{

				friendCount++;
			}
		}

		this.m_sendData.exclude_user_id = id.ToArray();

		this.m_sendData.get_count = 10;

		// For more than 20 friends, work = (50 - friendCount) / 50. For example, 30 friends give
		// 0.4, so 5 users are requested with 40% chance and none otherwise. At 50 or more friends,
		// work is 0 or less, so the count is always 0.
		if(friendCount > 20)
		{
			float work = (50 - friendCount) / 50.0f;

			if(Random.value < work)
			{
				this.m_sendData.get_count = 5;

			}else{

				this.m_sendData.get_count = 0;
			}
		}

		// A count of 0 leaves m_http null, and doSuccess then returns true without reading a
		// reply.
		if(this.m_sendData.get_count > 0)
		{
			this.m_http = new HttpConnection("http://app01.api-host.example:10080/user/getrandomdata", false);
			
			this.m_http.SetHeader(HttpConnection.HeaderType.MyUserID,GameData.inst.m_userCommon.m_id);

			this.m_http.SetPostData(LitJson.JsonMapper.ToJson(this.m_sendData));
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
