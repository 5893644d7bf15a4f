/*
 * Before a live, fetches user, score, card, unit, item-use and random data as one queued list. On
 * success it resets the guest list in GameData.inst.m_userMusicGuestList.
 */
using UnityEngine;

using GameStatus;

/** ライブシーン読み込み */
public class LoadStatus_SceneSetLive : SaveLoadStatusListBase
{
    private static readonly LoadStatus_SceneSetLive Inst = new LoadStatus_SceneSetLive();
    public static LoadStatus_SceneSetLive SetupInit() {
        return Inst;
    }

    /** プレイ開始時の通信取得 */
    public override SaveLoadStatusBase Start() {
        ListInit();

		AddList(new HttpAPI_UserGetData());            // ユーザ情報
        AddList(new HttpAPI_UserGetScoreData());
        AddList(new HttpAPI_CardGetData());            // カード
        AddList(new HttpAPI_CardUnitGetData());        // ユニット情報
        AddList(new HttpAPI_ItemGetUsingData());       // アイテム使用フラグ
        AddList(new HttpAPI_UserGetRandomData());

        ListStart();

        return base.Start();
    }

    protected override bool doSuccess()
    {
		GameData.inst.m_userMusicGuestList.initGuest();

        return true;
    }
    protected override void doError() { }
    protected override void doReboot() { }
    protected override void doDebugSuccess() { }
}
