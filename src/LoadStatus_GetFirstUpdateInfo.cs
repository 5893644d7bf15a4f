/*
 * Starts an empty queued list that makes no requests and reports success, giving callers a load
 * step that fetches nothing.
 */
using UnityEngine;

public class LoadStatus_GetFirstUpdateInfo : SaveLoadStatusListBase
{
	private static readonly LoadStatus_GetFirstUpdateInfo Inst = new LoadStatus_GetFirstUpdateInfo();
	public static LoadStatus_GetFirstUpdateInfo SetupInit()
	{
		return Inst;
	}
	
	public override SaveLoadStatusBase Start()
	{
		ListInit();
        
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
