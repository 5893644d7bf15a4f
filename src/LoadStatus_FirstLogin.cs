/*
 * Runs the login request, the config fetch and an in-app purchase check in that order as one
 * queued list, then reports success.
 */
using UnityEngine;

// 初ログイン時セットアップ(lsd後処理を行います）
public class LoadStatus_FirstLogin : SaveLoadStatusListBase
{
	private static readonly LoadStatus_FirstLogin Inst = new LoadStatus_FirstLogin();
	public static LoadStatus_FirstLogin SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		
		AddList(new HttpAPI_UserLogin());
        AddList(new HttpAPI_ConfigGetConfig());
        AddList(new HttpAPI_Test_InAppPurchase(true));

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
