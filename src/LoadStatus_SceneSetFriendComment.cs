/*
 * Refreshes friend messages, then fetches user data for each distinct sender. The message fetch is
 * queued when its last update is over 60 seconds old or when isSendComment reports true; otherwise
 * nothing is queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadStatus_SceneSetFriendComment : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetFriendComment Inst = new LoadStatus_SceneSetFriendComment();
	public static LoadStatus_SceneSetFriendComment SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		
		
		if(HttpAPI_FriendGetMessage.lastUpdateElapsedTime() > 60f || HttpAPI_FriendGetMessage.isSendComment()) 
		{
			AddList(new HttpAPI_FriendGetMessage());
		}
		
		
		ListStart();
		
		return base.Start();
	}
	
	public static void updateAddFriendInfo(SaveLoadStatusListBase list)
	{
		List<long> userIDs = new List<long>();
		
		foreach(GameStatus.UserTalklogList.UserTalklog talkLog in GameData.inst.m_userTalkLogList)
		{
			// A friend with several messages is listed once; for example, logs from 3, 8, 3 give
			// IDs 3 and 8.
			if (userIDs.IndexOf(talkLog.m_friendid) >= 0) continue;
			
			userIDs.Add (talkLog.m_friendid);
		}
		
		list.AddList(new HttpAPI_UserGetMultiData(userIDs.ToArray()));
	}
	
	protected override void doOneEnd(object obj,int count) {
		if (obj.GetType() == typeof(HttpAPI_FriendGetMessage))
		{
			updateAddFriendInfo(this);
		}
		
		base.doOneEnd(obj,count);
	}
	protected override bool doSuccess()
	{
		return true;
	}
	protected override void doError() {}
	protected override void doReboot() {}
	protected override void doDebugSuccess() {}
	
}
