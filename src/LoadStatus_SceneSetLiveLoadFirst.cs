/*
 * On a live's first load frame, fetches cards and card units only when no unit list is held yet,
 * and tops up the cards when the card fetch ends.
 */
using UnityEngine;

// ライブ直前（データ最初の１Fロード時）
public class LoadStatus_SceneSetLiveLoadFirst : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetLiveLoadFirst Inst = new LoadStatus_SceneSetLiveLoadFirst();
	public static LoadStatus_SceneSetLiveLoadFirst SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();

		// すでに取っていたらスキップします
		if(GameData.inst.m_userUnitList == null ||
		   GameData.inst.m_userUnitList.Length <= 0
		   ){
			// Reached when m_userUnitList is null or empty; with one or more units held, nothing
			// is queued and the list starts empty.
			AddList(new HttpAPI_CardGetData());		// ライブ終了時にリストの作りなおしが入り感じの悪さを解決するための対策
			AddList(new HttpAPI_CardUnitGetData());
		}

		ListStart();
		
		return base.Start();
	}
	
	//1order進行(endと共有なのでそちらで検査)
	protected override void doOneEnd(object obj,int count) {
		if (obj.GetType() == typeof(HttpAPI_CardGetData)) {
			LoadStatus_SceneSetCard.UserCardListTestEndCheck(this);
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
