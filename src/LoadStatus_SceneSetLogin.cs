/*
 * Runs the in-app purchase check and then the login bonus request as one queued list, and reports
 * success.
 */
using UnityEngine;

public class LoadStatus_SceneSetLogin : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetLogin Inst = new LoadStatus_SceneSetLogin();
	public static LoadStatus_SceneSetLogin SetupInit()
	{
		return Inst;
	}

	public override SaveLoadStatusBase Start()
	{
        ListInit();

        AddList(new HttpAPI_Test_InAppPurchase(true));
        AddList(new HttpAPI_UserLoginBonus());              // ログインボーナス追加

        ListStart();
	
		return base.Start();
	}
	
	protected override bool doSuccess()
	{
		return true;
	}
	protected override void doError() {}
	protected override void doReboot() {}
	protected override void doDebugSuccess() {}
}
