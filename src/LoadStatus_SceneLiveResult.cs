/*
 * Sends the live result, then reloads idol and item data, as one queued list. When the result
 * request ends, it checks for newly unlocked stories and music and inserts the matching save
 * requests.
 */
using UnityEngine;

using GameStatus;

public class LoadStatus_SceneLiveResult : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneLiveResult Inst = new LoadStatus_SceneLiveResult();
	public static LoadStatus_SceneLiveResult SetupInit()
	{
		return Inst;
	}

	private UserLiveResult		m_LiveResult;
	
	public override SaveLoadStatusBase Start()
	{
		ListInit ();

        m_LiveResult = GameData.inst.m_userLiveResult;

        // Sends the shared live result from GameData, the same object stored in m_LiveResult.
        AddList(new HttpAPI_LiveEndPlay(GameData.inst.m_userLiveResult));
        AddList(new HttpAPI_UserGetIdolData());
        AddList(new HttpAPI_ItemGetData());

		ListStart ();

        return base.Start();
    }

    //1order進行(endと共有なのでそちらで検査)
    protected override void doOneEnd(object obj,int count) {
        if (obj.GetType() == typeof(HttpAPI_LiveEndPlay)) {
            // LiveEnd後に解放したストーリー・楽曲がないかチェック
            if(GameData.inst.m_userStoryList.updateNewStory()) {
                InsertList(new HttpAPI_UserSetStoryData());
            }
            if (GameData.inst.m_userMusicList.updateNewMusic())
            {
                InsertList(new HttpAPI_UserSetMusicData());
            }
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
