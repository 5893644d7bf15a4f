using System.Linq;
using Xunit;

// A scenario read to its end is marked read on the server (user/setstorydata) and loses its New mark.
[Collection("Game")]
public class StoryTests
{
	readonly GameWorld world;
	public StoryTests(GameWorld world) { this.world = world; }

	[Fact]
	public void AScenarioReadToItsEndIsMarkedReadAndLosesItsNewMark()
	{
		const uint story = 100100102;   // team 1, chapter 1, the second scenario: unread in users.json
		world.Home();
		Assert.False(GameData.inst.m_userStoryList.getUserStoryIsRead(story));
		GameWorld.Do("tap StoryButton");
		GameWorld.WaitFor<Project.Scene.S1201>();
		GameWorld.Do("tap ui_character01", "wait 60", "tap ButtonBase", "wait 60");   // team 1, its first chapter
		Assert.Contains(Host.Program.Shown(), s => s.Name == "New" && s.Y > 450);   // beside "はじめてのライブ"

		GameWorld.Do("tap 909 538");
		GameWorld.WaitFor<Project.Scene.S1211>();
		GameWorld.Do("tap SkipButtonOff");   // skip reads every line to the script's end, which goes home
		GameWorld.WaitFor<Project.Scene.S1101>();

		Assert.Equal(1, world.Player.Stories.Single(s => s.story_id == story).kidoku_flag);
		Assert.True(GameData.inst.m_userStoryList.getUserStoryIsRead(story));
		GameWorld.Do("tap StoryButton");
		GameWorld.WaitFor<Project.Scene.S1201>();
		GameWorld.Do("tap ui_character01", "wait 60", "tap ButtonBase", "wait 60");
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Text == "はじめてのライブ");
		Assert.DoesNotContain(shown, s => s.Name == "New");
	}
}
