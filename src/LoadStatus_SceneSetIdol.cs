/*
 * Starts an empty queued list for the idol screen and reports success without fetching anything.
 */
using UnityEngine;

/** アイドル画面ロード */
public class LoadStatus_SceneSetIdol : SaveLoadStatusListBase
{
	private static readonly LoadStatus_SceneSetIdol Inst = new LoadStatus_SceneSetIdol();
	public static LoadStatus_SceneSetIdol SetupInit()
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
