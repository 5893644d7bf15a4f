/*
 * Loads user, item, card, unit, story, music and present data in one queued list when the game is
 * entered by the debug route. If the user is left with too few cards, it adds starter cards. On
 * success it logs the debug entry and sets up test live-result data.
 */
using UnityEngine;

public class LoadStatus_DebugStart : SaveLoadStatusListBase
{
	private static readonly LoadStatus_DebugStart Inst = new LoadStatus_DebugStart();
	public static LoadStatus_DebugStart SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
        
		AddList(new HttpAPI_UserGetData());
        AddList(new HttpAPI_ItemGetData());
        AddList(new HttpAPI_CardGetData());
        AddList(new HttpAPI_CardUnitGetData());
        AddList(new HttpAPI_UserGetStoryData());
        AddList(new HttpAPI_UserGetMusicData());
        AddList(new HttpAPI_PresentGetData());
		
		ListStart();
		
		return base.Start();
	}

	//1order進行(endと共有なのでそちらで検査)
	protected override void doOneEnd(object obj,int count) {
		// Checked once the card fetch ends, so the top-up sees the card list that was just loaded.
		if (obj.GetType() == typeof(HttpAPI_CardGetData)) {
			LoadStatus_SceneSetCard.UserCardListTestEndCheck(this);
		}
		
		base.doOneEnd(obj,count);
	}

	protected override bool doSuccess()
	{
		Debug.Log("デバッグ遷移から起動しました。（必要データはここでセットしてますので足りないものは追加）");
		GameStatus.UserLiveResult.InitTest();

		return true;
	}
	protected override void doError() {}
	protected override void doReboot() {}
	protected override void doDebugSuccess() {}
	
}
