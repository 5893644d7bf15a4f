/*
 * Builds the request list for the tutorial scene from the stored tutorial state. On the first
 * visit it records new story and music, sets a provisional name and comment, and moves the state
 * on to Scenario1. The memory-unit step sends the name and comment again, and finished or unknown
 * states throw. Every state that does not throw ends by fetching story and music data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class LoadStatus_SceneSetTutorial : SaveLoadStatusListBase
{
    public LoadStatus_SceneSetTutorial()
    {
    }

    static readonly LoadStatus_SceneSetTutorial Inst = new LoadStatus_SceneSetTutorial();
    public static LoadStatus_SceneSetTutorial SetupInit()
    {
        return Inst;
    }

	public override SaveLoadStatusBase Start()
    {
        ListInit();
        switch (GameData.inst.m_userCommon.getTutorialState()) {
        case GameStatus.TutorialStateType.Init:
            MetapsAnalyticsScript.TrackEvent("Tutorial", "start");
            // チュートリアル始まり
            // 最初のストーリーを見て終了
            if (GameData.inst.m_userStoryList.updateNewStory()) {
                // The story set request is inserted only when updateNewStory reports a change; the
                // new-story log is cleared either way.
                InsertList(new HttpAPI_UserSetStoryData());
            }
            GameData.inst.m_userStoryList.getAndClearNewStoryLog();
            if (GameData.inst.m_userMusicList.updateNewMusic()) {
                InsertList(new HttpAPI_UserSetMusicData());
            }
            GameData.inst.m_userMusicList.getAndClearNewMusicLog();
            GameDataStruct.UpdateUserCommon_NameComment_Tutorial updateUserCommon = new GameDataStruct.UpdateUserCommon_NameComment_Tutorial();
            updateUserCommon.user_name = "？？？？？";
			updateUserCommon.comment_text = "よろしくお願いします！";
            // Saving Scenario1 here means the next visit lands in the empty Scenario1 branch
            // instead of repeating this one.
            updateUserCommon.tutorial_state = GameStatus.TutorialStateType.Scenario1;// 次のチュートリアル
            AddList(new HttpAPI_UserSetData(updateUserCommon));
            break;
        case GameStatus.TutorialStateType.Scenario1:// 再度ログイン
            break;
        case GameStatus.TutorialStateType.Scenario2:// ガチャ開始
            break;
        case GameStatus.TutorialStateType.Scenario3:// ガチャ終了
            break;
        case GameStatus.TutorialStateType.Scenario4:// メモリーユニット編成
            // Only the name and comment are assigned in this branch; no tutorial state is written
            // from here.
            GameDataStruct.UpdateUserCommon_NameComment updateUserCommon2 = new GameDataStruct.UpdateUserCommon_NameComment();
            updateUserCommon2.user_name = "？？？？？";
			updateUserCommon2.comment_text = "よろしくお願いします！";
            AddList(new HttpAPI_UserSetData(updateUserCommon2));
            break;
		case GameStatus.TutorialStateType.End:
			throw new Exception("チュートリアルは終わっているので来てはいけません");
		default:
			throw new Exception("不明なチュートリアルです");
        }
        // Init and Scenario1 to Scenario4 all reach this point, so each of them ends with fresh
        // story and music data.
        AddList(new HttpAPI_UserGetStoryData());
        AddList(new HttpAPI_UserGetMusicData());
        ListStart();
        return base.Start();
    }
    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }
    protected override void doReboot()
    {
    }
    protected override void doDebugSuccess()
    {
    }
    public override void Update()
    {
    }
}
