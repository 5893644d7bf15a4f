/*
 * Starts an empty queued list for the present screen and reports success without fetching
 * anything.
 */
using UnityEngine;

public class LoadStatus_SceneSetPresent : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetPresent Inst = new LoadStatus_SceneSetPresent();
	public static LoadStatus_SceneSetPresent SetupInit()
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
