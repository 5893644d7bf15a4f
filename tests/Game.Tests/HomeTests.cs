using Xunit;

// After the login, home shows the player (name, level, LP) and the banners; the menu bar opens scenes.
[Collection("Game")]
public class HomeTests
{
	readonly GameWorld world;
	public HomeTests(GameWorld world) { this.world = world; }

	[Fact]
	public void HomeShowsThePlayerAndItsMenuBarOpensAScene()
	{
		world.Home();
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Name == "ProducerName" && s.Text == "Tester One");
		Assert.Contains(shown, s => s.Name == "TitleBarText" && s.Text == "ホーム");
		Assert.Contains(shown, s => s.Name == "Banner");
		Assert.Equal(world.Player.Common.level, GameData.inst.m_userCommon.m_lv);
		Assert.Equal(world.Player.Common.max_live_point, GameData.inst.m_userCommon.m_max_lp);

		GameWorld.Do("tap StoryButton");
		GameWorld.WaitFor<Project.Scene.S1201>();
	}
}
