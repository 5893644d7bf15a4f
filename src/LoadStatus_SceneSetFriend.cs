/*
 * Refreshes the friend list, then fetches user data for every friend on it. With m_isTimeLag
 * false, the friend fetch is queued on every Start. With it true, the fetch is skipped unless over
 * 60 seconds have passed since the last one, and then no user data is fetched either.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadStatus_SceneSetFriend : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetFriend Inst = new LoadStatus_SceneSetFriend();
	public static LoadStatus_SceneSetFriend SetupInit(bool isTimeLag = false)
	{
		Inst.m_isTimeLag = isTimeLag;
		return Inst;
	}

	private bool m_isTimeLag;
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		
		if (!m_isTimeLag || HttpAPI_FriendGetData.lastUpdateElapsedTime() > 60f)
		{
			AddList(new HttpAPI_FriendGetData());
		}

		ListStart();

		return base.Start();
	}

	public static void updateAddFriendInfo(SaveLoadStatusListBase list)
	{
		List<long> userIDs = new List<long>();

		// IDs are taken in list order without removing repeats; an empty friend list still queues
		// the request, with no IDs.
		for (int i = 0; i < GameData.inst.m_userFriendList.Length; i++)
		{
			userIDs.Add(GameData.inst.m_userFriendList[i].m_id);
		}

		list.AddList(new HttpAPI_UserGetMultiData(userIDs.ToArray()));
	}

	protected override void doOneEnd(object obj,int count) {
		if (obj.GetType() == typeof(HttpAPI_FriendGetData))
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
