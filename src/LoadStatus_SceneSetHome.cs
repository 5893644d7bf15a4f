/*
 * Loads the home screen's data as one queued list. The first Start in the process fetches a broad
 * set of user, card, friend, item, story and music data. Later starts fetch friend data and
 * messages only when they are over 300 seconds old. Finished steps trigger follow-ups: a card
 * top-up after cards, unlock checks after the resource unload, and user data after friends or
 * messages.
 */
using UnityEngine;

public class LoadStatus_SceneSetHome : SaveLoadStatusListBase
{
	/// <summary>
	/// Static, so all starts share it; it turns false on the first Start, and nothing here sets it
	/// back.
	/// </summary>
	private	static bool isFirstHome = true;

	private static readonly LoadStatus_SceneSetHome Inst = new LoadStatus_SceneSetHome();
	public static LoadStatus_SceneSetHome SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		float startTime = Time.realtimeSinceStartup;

		AddList(new HttpAPI_Test_InAppPurchase(true));
		AddList(new HttpAPI_UserGetData());
		AddList(new HttpAPI_PresentGetData());

		if(isFirstHome)
		{
			isFirstHome = !isFirstHome;

			// 引き継ぎ確認
			AddList(new HttpAPI_UserGetTakeoverData());
			AddList(new HttpAPI_UserGetIdolData());
			AddList(new HttpAPI_UserGetScoreData());
			AddList(new HttpAPI_CardGetCountData());
			AddList(new HttpAPI_FriendGetData());
			AddList(new HttpAPI_FriendGetMessage());
			AddList(new HttpAPI_ItemGetData());
			AddList(new HttpAPI_CardGetData());
			AddList(new HttpAPI_CardUnitGetData());
			AddList(new HttpAPI_ItemGetUsingData());
			AddList(new HttpAPI_UserGetStoryData());
			AddList(new HttpAPI_UserGetMusicData());
		}
		else
		{
			// フレンドキャッシュ取得制御
			if (HttpAPI_FriendGetData.lastUpdateElapsedTime() > 300f)
			{
				AddList(new HttpAPI_FriendGetData());
			}
			if (HttpAPI_FriendGetMessage.lastUpdateElapsedTime() > 300f)
			{
				AddList(new HttpAPI_FriendGetMessage());
			}
		}
		
		// Queued after all the fetches; doOneEnd checks for story and music unlocks when this step
		// ends.
		AddList(new ResourceUnloadBase());

        ListStart();

		return base.Start();
	}

	//1order進行(endと共有なのでそちらで検査)
	protected override void doOneEnd(object obj,int count) {
		if (obj.GetType() == typeof(HttpAPI_CardGetData)) {
			LoadStatus_SceneSetCard.UserCardListTestEndCheck(this);
		}



		if (obj.GetType() == typeof(ResourceUnloadBase)) {
			// 解放したストーリー・楽曲がないかチェック
            if(GameData.inst.m_userStoryList.updateNewStory()) {
				InsertList(new HttpAPI_UserSetStoryData());
			}
            if (GameData.inst.m_userMusicList.updateNewMusic())
            {
                InsertList(new HttpAPI_UserSetMusicData());
            }
		}

		// These follow-ups run only when the friend fetches were queued, which after the first
		// home start depends on the 300-second checks.
		if (obj.GetType() == typeof(HttpAPI_FriendGetData))
		{
			LoadStatus_SceneSetFriend.updateAddFriendInfo(this);
		}

		if (obj.GetType() == typeof(HttpAPI_FriendGetMessage))
		{
			LoadStatus_SceneSetFriendComment.updateAddFriendInfo(this);
		}

		base.doOneEnd(obj,count);
	}
	
	protected override bool doSuccess()
	{
		GameStatus.ShopInfo.DebugLog();
		GameStatus.EventInfo.DebugLog();

		GameStatus.UserUsingItemList.BoostInfo boost1 = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(GameStatus.ItemUseType.BoostEXPUp);
		GameStatus.UserUsingItemList.BoostInfo boost2 = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(GameStatus.ItemUseType.BoostFanUp);
		GameStatus.UserUsingItemList.BoostInfo boost3 = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(GameStatus.ItemUseType.BoostEventPtUp);

		return true;
	}
	protected override void doError() {}
	protected override void doReboot() {}
	protected override void doDebugSuccess() {}
}
