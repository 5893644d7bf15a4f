/*
 * Runs account takeover requests through one shared instance: setting a takeover password,
 * checking a code and password, or moving the user. Each SetupInit clears the previous result and
 * list, queues one request and returns the instance for the caller to Start.
 */
using UnityEngine;

using GameStatus;

// 引き継ぎ
public class SaveStatus_TakeOver : SaveLoadStatusListBase
{
	public SaveStatus_TakeOver()
	{
	}

	private string password;
	private GameStatus.UserCommon result_userdata;

	static readonly SaveStatus_TakeOver Inst = new SaveStatus_TakeOver();

	void clear() {
		// Resets the result together with the list, so a check result from an earlier run does not
		// carry over.
		result_userdata = null;
		Inst.ListInit();
	}

	public static SaveStatus_TakeOver SetupInit_SetPassword(string password)
	{
		Inst.clear();
		
		Inst.password = password;
		Inst.AddList(new HttpAPI_UserSetTakeoverData(password));
		return Inst;
	}

	public static SaveStatus_TakeOver SetupInit_CheckUser(string takeoverCode, string password)
	{
		Inst.clear();
		
		Inst.AddList(new HttpAPI_UserCheckTakeoverData(takeoverCode, password));
		return Inst;
	}

	/// <summary>
	/// Null until a check request has finished.
	/// </summary>
	public GameStatus.UserCommon GetResultUserData() {
		return result_userdata;
	}
	
	public static SaveStatus_TakeOver SetupInit_MoveUser(string takeoverCode, string password)
	{
		Inst.clear();
		
		Inst.AddList(new HttpAPI_UserMoveTakeoverData(takeoverCode, password));
		return Inst;
	}
	
	protected override void doOneEnd(object obj, int count)
	{
		// The type must match exactly. The user data from the check request is kept for
		// GetResultUserData, and other requests leave it unchanged.
		if (obj.GetType() == typeof(HttpAPI_UserCheckTakeoverData)) {
			HttpAPI_UserCheckTakeoverData http = obj as HttpAPI_UserCheckTakeoverData;
			result_userdata = http.m_resultData;
		}

		base.doOneEnd(obj, count);
	}

	// start
	public override SaveLoadStatusBase Start()
	{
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
