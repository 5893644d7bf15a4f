using System.Reflection;
using Xunit;

// Watch mode. On live select (S1501) a song whose watch mode is unlocked has the watch button, a locked one
// has none; watching plays the song on S1511 with no lanes and no notes, at no LP, and a tap offers to end it,
// back to S1501.
[Collection("Game")]
public class WatchModeTests
{
	readonly GameWorld world;
	public WatchModeTests(GameWorld world) { this.world = world; }

	[Fact]
	public void AnUnlockedSongPlaysWithNoNotesAndALockedOneHasNoWatchButton()
	{
		world.Home();
		foreach (var m in world.Player.Music) m.show_mode = m.id == 2 ? 1 : 0;   // Second Song's unlocked (S2404)
		var music = new HttpAPI_UserGetMusicData();   // as home's first visit reads them
		music.FirstStart();
		Assert.True(GameWorld.Run(music).isSuccess);
		int lp = world.Player.Common.live_point;
		GameWorld.Do("tap LiveButton");
		GameWorld.WaitFor<Project.Scene.S1501>();
		GameWorld.Do("tap music0001_jacket", "wait 60");
		Assert.Contains(Host.Program.Shown(), s => s.Name == "SongTitleText" && s.Text == "Stand-In Song");
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Name == "LiveWatchButton");
		GameWorld.Do("tap music0002_jacket", "wait 60", "tap LiveWatchButton", "wait 60", "tap OKButton");   // the unit; no guest

		var live = GameWorld.WaitFor<Project.Scene.S1511>();
		Assert.Equal(2u, Field<uint>(live, "m_musicID"));
		var player = Field<LivePlayer>(live, "player");
		for (int i = 0; i < 1200 && player.getTime() < 5; i++) Host.Program.Frames(1);
		Assert.True(player.getTime() >= 5, "the song plays");   // past its first notes (from 3 s)
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Name == "Note" || s.Name == "TapBtn" || s.Name == "StopButton");
		GameWorld.Do("tap 960 540", "wait 30");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "ライブ鑑賞を終了しますか？");
		GameWorld.Do("tap PositiveButton");
		GameWorld.WaitFor<Project.Scene.S1501>();
		Assert.Equal(lp, world.Player.Common.live_point);
	}

	static T Field<T>(object scene, string name) =>
		(T)typeof(Project.Scene.S1511).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
}
