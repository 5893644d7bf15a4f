extern alias standin;
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The tests' world: one server stand-in and one scene built as the host builds it, whose player
// (STANDIN001) was taken over on this device with the title's data dialog, logged in from the title and
// reached home, as a player does. The tests of the collection "Game" run one at a time and share both; a test
// that builds a scene of its own (LoginTests, or Boot on another device) leaves the next Home() to build and log
// in again.
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<GameWorld> { }

public sealed class GameWorld : IDisposable
{
	public const long PlayerId = 1001;
	readonly StandInServer server = new StandInServer();
	readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	GameObject manager;   // the built scene's GameManager; == null once another test's scene replaced it
	string uuid;          // the device UUID the takeover bound to the player

	public standin::GameServer.Store Store => server.Store;
	public standin::GameServer.User Player => Store.Get(PlayerId);

	// Brings the game to home: builds the scene and logs in where there is none, else goes home as the menu
	// bar's Home button does.
	public void Home()
	{
		if (manager == null) Restart();
		else if (!(Scene is Project.Scene.S1101))
		{
			Manager.BeginTransition(new Project.Scene.S1101(Manager));
			WaitFor<Project.Scene.S1101>();
		}
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The game's next start on this device: builds the scene again, logs in from the title, goes home.
	public void Restart()
	{
		Title();
		Do("tap StartButton");
		PastLoginBonus();
	}

	// The game's next start on this device, up to its title, with the player's UUID saved (taken over with the
	// title's data dialog where the device has none yet, or LoginTests moved the player to other devices).
	public void Title()
	{
		Boot(uuid);
		if (uuid == null || Player.LoginId != uuid)
		{
			Do("tap DataButton", "wait 30", "tap 1072 547", "type STANDIN001", "tap 1072 657", "type pass1001",
				"tap common_btn_inheriting", "wait 60", "tap common_btn_ok", "wait 60", "tap はい", "wait 30");
			uuid = SaveData.m_uuid;
			Assert.Equal(uuid, Player.LoginId);
		}
		manager = GameObject.Find("GameManager");
	}

	// Builds the scene as the game starts on a device holding the UUID device (null: a new device, no saved
	// files, so the title's tap makes a new account), up to the title. Unless Title() makes it the player's,
	// the next Home() starts again.
	public void Boot(string device)
	{
		// What a new process has (the client keeps these in statics): no GameData yet (a second one quits the
		// game), and the first home loads everything.
		typeof(GameData).GetField("singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(LoadStatus_SceneSetHome).GetField("isFirstHome", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		EngineLoop.Reset();
		Host.HostScene.Build(data);
		manager = null;
		// The save folder is fixed at the client's first use in the process, maybe in an earlier test's
		// deleted folder: make it again, with the UUID this device holds.
		Directory.CreateDirectory(AssetPath.SaveUserDataPath);
		SaveData.m_uuid = device;
		if (device != null) SaveData.SaveUUID();
		else foreach (var file in new[] { "userinfo_master.dat", "local.dat" }) File.Delete(Path.Combine(AssetPath.SaveUserDataPath, file));
		WaitFor<Project.Scene.S1011>();
	}

	// From the title's tap to home: the login bonus (S9031) steps on taps anywhere until it goes home; home's
	// one-time help is closed.
	public static void PastLoginBonus()
	{
		for (int i = 0; i < 60 && !(Scene is Project.Scene.S1101 && Idle); i++)
			Do(Scene is Project.Scene.S9031 ? "tap 960 540" : "wait 30");
		WaitFor<Project.Scene.S1101>();
		if (Host.Program.Shown().Exists(s => s.Sprite == "imagehelp_01")) Do("tap CloseButton", "wait 30");
	}

	public void Dispose()
	{
		server.Dispose();
		try { Directory.Delete(data, true); } catch (IOException) { }
	}

	public static void Do(params string[] commands)
	{
		foreach (var command in commands) Host.Program.Run(command);
	}

	public static CGameSceneManager Manager =>
		(CGameSceneManager)typeof(Project.Scene).GetField("m_GameSceneManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	static object Field(string name) =>
		typeof(CGameSceneManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager);

	public static CGameScene Scene => Manager == null ? null : (CGameScene)Field("m_MainScene");

	// No transition and no load or save status running.
	static bool Idle => Field("m_NextScene") == null && Field("m_SceneTransitionStatus").ToString() == "NONE";

	// Runs frames until T is the scene and its transition has ended (at most 60 s of game time).
	public static T WaitFor<T>() where T : CGameScene
	{
		for (int i = 0; i < 3600 && !(Scene is T && Idle); i++) Host.Program.Frames(1);
		Assert.Empty(EngineLoop.Exceptions);
		Assert.IsType<T>(Scene);
		Assert.True(Idle, "still in a transition to " + typeof(T).Name);
		Host.Program.Frames(10);
		return (T)Scene;
	}

	// Goes to the scene as the game's own buttons do (a transition to it), and waits until it is shown.
	public static T Open<T>(T scene) where T : CGameScene
	{
		Manager.BeginTransition(scene);
		return WaitFor<T>();
	}

	// Runs frames, reading the started job's state as CGameSceneManager.WaitLoadStatus does, until it ends.
	public static SaveLoadStatusBase Run(SaveLoadStatusBase job)
	{
		for (int i = 0; i < 600 && !(job.isSuccess || job.isError || job.isCancel || job.isReboot); i++)
		{
			for (int w = 0; w < 3000 && WWW.InFlight > 0; w++) Thread.Sleep(10);
			EngineLoop.Frame();
		}
		return job;
	}
}

// The server stand-in, in this process, on a fresh state.
public sealed class StandInServer : IDisposable
{
	// 127.0.0.2, or GAME_TEST_HOST's address, so that two test runs on one machine don't meet.
	public static readonly string Host = Environment.GetEnvironmentVariable("GAME_TEST_HOST") ?? "127.0.0.2";
	readonly CancellationTokenSource stop = new CancellationTokenSource();
	readonly Task running;
	readonly string host = WWW.ServerHost;
	public readonly standin::GameServer.Store Store;

	public StandInServer()
	{
		var settings = standin::GameServer.Settings.Parse(new[] { "--host", Host, "--port", "10080", "--quiet" });
		settings.StateFile = null;   // users in memory only, from data/users.json, even with GAME_SERVER_STATE set
		var server = new standin::GameServer.Server(settings);
		Store = server.Store;
		running = Task.Run(() => standin::GameServer.HttpHost.Run(settings.Host, settings.Port, server.Handle, stop.Token));
		for (int tries = 0; ; )
		{
			if (running.IsCompleted) running.GetAwaiter().GetResult();   // it could not listen: why
			try { using (new TcpClient(Host, 10080)) break; }
			catch (SocketException) when (++tries < 100) { Thread.Sleep(50); }
		}
		WWW.ServerHost = Host;
	}

	public void Dispose()
	{
		WWW.ServerHost = host;
		SaveData.m_uuid = null;   // as a new process has it
		stop.Cancel();
		running.Wait(5000);
	}
}
