/*
 * Updates the user's name, comment or tutorial state through one shared instance. Each SetupInit
 * resets the request list, queues at most one HttpAPI_UserSetData with an update object chosen by
 * which values are given, and returns the instance for Start.
 */
using UnityEngine;

using GameStatus;

public class SaveStatus_UserInfo : SaveLoadStatusListBase
{
	public SaveStatus_UserInfo()
	{
	}

	static readonly SaveStatus_UserInfo Inst = new SaveStatus_UserInfo();

	public static SaveStatus_UserInfo SetupInitUserName(string name)
	{
		if (name == null) {
			// Null becomes empty so the name is still sent, because SetupInit skips a null value.
			name = string.Empty; // nullはNG
		}

		return SetupInit(name, null);
	}
	
	public static SaveStatus_UserInfo SetupInitUserComment(string comment)
	{
		if (comment == null) {
			comment = string.Empty; // nullはNG
		}

		return SetupInit(null, comment);
	}
    
    public static SaveStatus_UserInfo SetupInitUserTutorial(GameStatus.TutorialStateType type)
    {
        Inst.ListInit();

        var update = new GameDataStruct.UpdateUserTutorial();
        // The tutorial state is sent as its integer value.
        update.tutorial_state = (int)type;
        Inst.AddList(new HttpAPI_UserSetData(update));
        return Inst;
    }

    public static SaveStatus_UserInfo SetupInit(string name, string comment)
    {
		Inst.ListInit();

		GameDataStruct.UpdateUserCommon_UpdateBase update = null;

		// With both values a combined update is sent, with one value only that field, and with
		// both null nothing is queued and the list stays empty.
		if (name != null && comment != null) {
			update = new GameDataStruct.UpdateUserCommon_NameComment{ user_name=name, comment_text=comment };
		} else if (name != null) {
			update = new GameDataStruct.UpdateUserCommon_Name{ user_name=name };
		} else if (comment != null)  {
			update = new GameDataStruct.UpdateUserCommon_Comment{ comment_text=comment };
		}
		if (update != null)  {
			Inst.AddList(new HttpAPI_UserSetData(update));
		}

        return Inst;
    }

	// start
	public override SaveLoadStatusBase Start()
	{
		ListStart();

		return base.Start();
	}
	
	protected override void doOneEnd(object obj, int count)
	{
		base.doOneEnd(obj, count);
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
