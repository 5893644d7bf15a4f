/*
 * Fetches data for the given user IDs and also refreshes the friend list when its last update is
 * over 60 seconds old; SetupInit must be given the IDs before Start.
 */
using UnityEngine;

public class LoadStatus_FriendSearch : SaveLoadStatusListBase
{
	private static readonly LoadStatus_FriendSearch Inst = new LoadStatus_FriendSearch();
	public static LoadStatus_FriendSearch SetupInit(params long[] uid)
	{
		Inst.uid = uid;
		return Inst;
	}

	private long[]				uid;
	
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		
		AddList(new HttpAPI_UserGetMultiData(uid));

		if(HttpAPI_FriendGetData.lastUpdateElapsedTime() > 60f) {
			AddList(new HttpAPI_FriendGetData());
		}
		
		ListStart();
		
		return base.Start();
	}
	
}
