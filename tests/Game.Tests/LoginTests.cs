extern alias standin;
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The login step of S1041 (HttpAPI_UserLogin, as LoadStatus_DownloadFileList runs it) against the server
// stand-in, run here on 127.0.0.2:10080 (127.0.0.1:10080 may be a running game's) with a fresh state.
[Collection("Login")]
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

	// Builds the scene, lets setup save (or not) a UUID, starts the login as the step list does (FirstStart),
	// runs frames, reading its state as CGameSceneManager.WaitLoadStatus does, until it ends; asserts that it
	// ends with a new account: the UUID it sent saved, the user's id and the tutorial's first state in
	// GameData. Returns whether it asked for the new account at once (user/new, not user/login).
	static bool LoginMakesANewAccount(Action setup)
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
		try
		{
			setup();
			var login = new HttpAPI_UserLogin();
			login.FirstStart();
			bool newAtStart = login.m_isNewLogin;
			string sent = SaveData.m_uuid;
			for (int i = 0; i < 600 && !(login.isSuccess || login.isError || login.isCancel || login.isReboot); i++)
			{
				for (int w = 0; w < 3000 && WWW.InFlight > 0; w++) Thread.Sleep(10);
				EngineLoop.Frame();
			}

			Assert.True(login.isSuccess, "login ended with: " + login.getDispErrorMessage());
			Assert.Empty(EngineLoop.Exceptions);
			Assert.True(login.m_isNewLogin);
			using (var saved = new BinaryReader(File.OpenRead(Path.Combine(save, "userinfo_master.dat"))))
				Assert.Equal(sent, saved.ReadString());
			var user = GameData.inst.m_userCommon;
			Assert.True(user.m_id > 1003, "a new id, not a registered player's: " + user.m_id);
			Assert.Equal(user.m_id, SaveData.m_userid);
			Assert.Equal(GameStatus.TutorialStateType.Init, user.getTutorialState());
			return newAtStart;
		}
		finally
		{
			Directory.Delete(data, true);
			if (made != null) Directory.Delete(made, true);
		}
	}
}

// One server for the tests of the collection, run alone (they share the engine's and the client's statics).
[CollectionDefinition("Login", DisableParallelization = true)]
public class LoginCollection : ICollectionFixture<StandInServer> { }

public sealed class StandInServer : IDisposable
{
	readonly CancellationTokenSource stop = new CancellationTokenSource();
	readonly Task running;
	readonly string host = WWW.ServerHost;

	public StandInServer()
	{
		var settings = standin::GameServer.Settings.Parse(new[] { "--host", "127.0.0.2", "--port", "10080", "--quiet" });
		settings.StateFile = null;   // users in memory only, from data/users.json, even with GAME_SERVER_STATE set
		var server = new standin::GameServer.Server(settings);
		running = Task.Run(() => standin::GameServer.HttpHost.Run(settings.Host, settings.Port, server.Handle, stop.Token));
		for (int tries = 0; ; )
		{
			if (running.IsCompleted) running.GetAwaiter().GetResult();   // it could not listen: why
			try { using (new TcpClient("127.0.0.2", 10080)) break; }
			catch (SocketException) when (++tries < 100) { Thread.Sleep(50); }
		}
		WWW.ServerHost = "127.0.0.2";
	}

	public void Dispose()
	{
		WWW.ServerHost = host;
		SaveData.m_uuid = null;   // as a new process has it
		stop.Cancel();
		running.Wait(5000);
	}
}
