/*
 * Boots the game with a fresh data folder and runs 90 engine frames, then checks that the title
 * scene came up without exceptions and shows its title sprite and buttons.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start as the host does it: the scene Unity would load, then frames until the title (S1011) is up.
public class TitleTests
{
	[Fact]
	public void TheStartReachesTheTitleScreen()
	{
		// The GUID in the folder's name gives each run a path no earlier run has used.
		string data = Path.Combine(Path.GetTempPath(), "title-test-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		Host.HostScene.Build(data);
		for (int i = 0; i < 90; i++) EngineLoop.Frame();
		// The folder is deleted before the asserts, so a failing assert still leaves nothing
		// behind.
		Directory.Delete(data, true);

		Assert.Empty(EngineLoop.Exceptions);
		// Reflection reads the private static scene manager, then its private current scene.
		var manager = typeof(Project.Scene).GetField("m_GameSceneManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		var scene = typeof(CGameSceneManager).GetField("m_MainScene", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
		Assert.IsType<Project.Scene.S1011>(scene);
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Name == "Title" && s.Sprite == "title");
		foreach (var button in new[] { "CacheClearButton", "SupportButton", "DataButton", "StartButton" })
			Assert.Contains(shown, s => s.Name == button);
		Assert.Contains(shown, s => s.Name == "IDText" && s.Text == "");
	}
}
