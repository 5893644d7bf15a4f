/*
 * Sends the story-read update through one shared instance. SetupInit only returns that instance,
 * and the list is rebuilt inside Start, so every Start queues a fresh HttpAPI_UserSetStoryData
 * request and runs it.
 */
using UnityEngine;

using GameStatus;

public class SaveStatus_StoryRead : SaveLoadStatusListBase
{
	public SaveStatus_StoryRead()
	{
	}

	static readonly SaveStatus_StoryRead Inst = new SaveStatus_StoryRead();

	public static SaveStatus_StoryRead SetupInit()
	{
		return Inst;
	}
	
	// start
	public override SaveLoadStatusBase Start()
	{
		ListInit();
		
		AddList(new HttpAPI_UserSetStoryData());
		
		ListStart();
		
		return base.Start();
	}

	// 成功が確定したら呼び出される
	protected override bool doSuccess()
	{
		return true;
	}
	
	// エラーが確定したら呼び出される
	protected override void doError()
	{
	}

	// エラーが確定したら呼び出される
	protected override void doReboot()
	{
	}
	
	//==============================================
	// シーンを飛ばす為のDebugModeで成功時に呼び出される
	protected override void doDebugSuccess()
	{
	}
}
