using System;
using System.IO;
using UnityEngine;
using Xunit;

// The login step of S1041 (HttpAPI_UserLogin, as LoadStatus_DownloadFileList runs it) against the server
// stand-in, run here on StandInServer.Host:10080 (127.0.0.1:10080 may be a running game's) with a fresh state.
[Collection("Game")]
public class LoginTests
{
	[Fact]
	public void WithNoSavedUuidTheClientMakesANewAccount()
	{
		Assert.True(LoginMakesANewAccount(() => SaveData.m_uuid = null));
	}

	[Fact]
	public void ASavedUuidTheServerDoesNotKnowFallsBackToANewAccount()
	{
		// user/login answers DB_RECORD_ERROR; doErrorCode switches to user/new with the same UUID.
		Assert.False(LoginMakesANewAccount(() => { SaveData.MakeUUID(true); SaveData.SaveUUID(); }));
	}

	[Fact]
	public void TakeoverOfPlayer1001MovesTheAccountOnlyWithItsPassword()
	{
		InFreshScene(save =>
		{
			SaveData.m_uuid = null;   // a device with no account yet
			var check = GameWorld.Run(SaveStatus_TakeOver.SetupInit_CheckUser("STANDIN001", "wrong1001").Start());
			Assert.True(check.isCancel, "check ended with: " + check.getDispErrorMessage());
			Assert.Equal("引継ぎ情報が見つかりません。<br>引継ぎコード＆パスワードを確認してください。", check.getDispErrorMessage());
			// As the title's data dialog: the check answers the player, then the move binds a new UUID.
			var found = (SaveStatus_TakeOver)GameWorld.Run(SaveStatus_TakeOver.SetupInit_CheckUser("STANDIN001", "pass1001").Start());
			Assert.Equal(1001, found.GetResultUserData()?.m_id);   // set only when the check succeeds
			var move = GameWorld.Run(SaveStatus_TakeOver.SetupInit_MoveUser("STANDIN001", "pass1001").Start());
			Assert.True(move.isSuccess, move.isSuccess ? "" : move.getDispErrorMessage());   // it throws once all steps are done
			string bound = SaveData.m_uuid;
			Assert.Equal(bound, SavedUuid(save));
			SaveData.m_uuid = null;   // as after a restart: the login reads the saved UUID
			var login = new HttpAPI_UserLogin();
			login.FirstStart();
			Assert.True(GameWorld.Run(login).isSuccess, "login ended with: " + login.getDispErrorMessage());
			Assert.Empty(EngineLoop.Exceptions);
			Assert.False(login.m_isNewLogin);
			Assert.Equal(1001, GameData.inst.m_userCommon.m_id);
		});
	}

	// Lets setup save (or not) a UUID, starts the login as the step list does (FirstStart), runs it to
	// its end; asserts that it ends with a new account: the UUID it sent saved, the user's id and the
	// tutorial's first state in GameData. Returns whether it asked for the new account at once (user/new,
	// not user/login).
	static bool LoginMakesANewAccount(Action setup)
	{
		bool newAtStart = false;
		InFreshScene(save =>
		{
			setup();
			var login = new HttpAPI_UserLogin();
			login.FirstStart();
			newAtStart = login.m_isNewLogin;
			string sent = SaveData.m_uuid;
			GameWorld.Run(login);

			Assert.True(login.isSuccess, "login ended with: " + login.getDispErrorMessage());
			Assert.Empty(EngineLoop.Exceptions);
			Assert.True(login.m_isNewLogin);
			Assert.Equal(sent, SavedUuid(save));
			var user = GameData.inst.m_userCommon;
			Assert.True(user.m_id > 1003, "a new id, not a registered player's: " + user.m_id);
			Assert.Equal(user.m_id, SaveData.m_userid);
			Assert.Equal(GameStatus.TutorialStateType.Init, user.getTutorialState());
		});
		return newAtStart;
	}

	// Builds the scene with an empty save folder (no userinfo_master.dat), runs body with that folder.
	static void InFreshScene(Action<string> body)
	{
		string data = Path.Combine(Path.GetTempPath(), "login-test-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		Host.HostScene.Build(data);
		// The client fixes its save folder at first use (static readonly: a player's never changes), so in
		// this process it may be an earlier test's, since deleted: make it again (made: its top) for the test.
		string save = AssetPath.SaveUserDataPath, made = save;
		while (!Directory.Exists(Path.GetDirectoryName(made))) made = Path.GetDirectoryName(made);
		if (Directory.Exists(made)) made = null;
		Directory.CreateDirectory(save);
		File.Delete(Path.Combine(save, "userinfo_master.dat"));
		try { body(save); }
		finally
		{
			Directory.Delete(data, true);
			if (made != null) Directory.Delete(made, true);
		}
	}

	static string SavedUuid(string save)
	{
		using (var saved = new BinaryReader(File.OpenRead(Path.Combine(save, "userinfo_master.dat"))))
			return saved.ReadString();
	}
}
