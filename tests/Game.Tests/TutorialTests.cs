using System.Linq;
using Xunit;

// A new account's tutorial. Its state is on the server (tutorial_state: Init 0, Scenario1..4 11..14, End 1),
// each step saved by the scene that starts it: story 1, the practice live, story 2, the tutorial live, story 3,
// the tutorial gacha, story 4 and the producer's name, story 5, then End and home. A start in between resumes at
// the saved step.
[Collection("Game")]
public class TutorialTests
{
	readonly GameWorld world;
	public TutorialTests(GameWorld world) { this.world = world; }

	[Fact]
	public void ANewAccountGoesThroughTheTutorialToHomeAndItsNextStartGoesHome()
	{
		world.Boot(null);
		GameWorld.Do("tap StartButton");
		Story(GameWorld.Scene);
		var user = world.Store.Get(GameData.inst.m_userCommon.m_id);
		Assert.Equal(11, user.Common.tutorial_state);
		GameWorld.WaitFor<Project.Scene.S1511>();
		GameWorld.Do("tap StopButton", "wait 30", "tap PositiveButton");   // 練習を飛ばしますか？

		Story(GameWorld.Scene);
		Assert.Equal(12, user.Common.tutorial_state);
		GameWorld.WaitFor<Project.Scene.S1511>();
		for (int i = 0; i < 30 && !Host.Program.Shown().Exists(s => s.Name == "GiveUpButton"); i++)
			GameWorld.Do("wait 30", "tap StopButton");   // the pause menu, once the live has started
		GameWorld.Do("wait 30", "tap GiveUpButton", "wait 30", "tap PositiveButton");   // チュートリアルライブを終了しますか？

		var scene = Story(GameWorld.Scene);
		Assert.Equal(13, user.Common.tutorial_state);
		for (int i = 0; i < 40 && GameWorld.Scene == scene; i++) GameWorld.Do("tap 960 540", "wait 60");   // the gacha's draws
		Assert.Equal(9, user.Cards.Count);
		Assert.Equal(5, new[] { user.Units[0].user_card_id1, user.Units[0].user_card_id2, user.Units[0].user_card_id3,
			user.Units[0].user_card_id4, user.Units[0].user_card_id5 }.Intersect(user.Cards.Select(c => c.id)).Count());

		scene = Story(scene);
		Assert.Equal(14, user.Common.tutorial_state);
		GameWorld.Do("tap TextBoxBase", "type Newcomer", "tap LeftButton", "wait 30", "tap RightButton");   // decide, OK
		Story(scene);
		GameWorld.PastLoginBonus();
		Assert.Equal((1, "Newcomer"), (user.Common.tutorial_state, user.Common.user_name));
		Assert.Contains(Host.Program.Shown(), s => s.Name == "ProducerName" && s.Text == "Newcomer");

		world.Boot(SaveData.m_uuid);
		GameWorld.Do("tap StartButton");
		GameWorld.PastLoginBonus();
		Assert.Contains(Host.Program.Shown(), s => s.Name == "ProducerName" && s.Text == "Newcomer");
	}

	// A start with the tutorial at Scenario4 (story 4 and the name input) goes back to story 4, as saved,
	// without stepping the state.
	[Fact]
	public void AStartInTheTutorialResumesAtItsSavedStep()
	{
		world.Boot(null);
		GameWorld.Do("tap StartButton");
		Story(GameWorld.Scene);
		var user = world.Store.Get(GameData.inst.m_userCommon.m_id);
		user.Common.tutorial_state = 14;   // left at story 4

		world.Boot(SaveData.m_uuid);
		GameWorld.Do("tap StartButton");
		Story(GameWorld.Scene);
		Assert.Contains(Host.Program.Shown(), s => s.Name == "TitleText" && s.Text == "プロデューサー名設定");
		Assert.Equal(14, user.Common.tutorial_state);
	}

	// Waits for the tutorial's next story (S1211), once the scene left has gone, and skips it all with its button.
	static CGameScene Story(CGameScene left)
	{
		for (int i = 0; i < 3600 && GameWorld.Scene == left; i++) Host.Program.Frames(1);
		var story = GameWorld.WaitFor<Project.Scene.S1211>();
		GameWorld.Do("tap AllSkipButton", "wait 30", "tap はい");
		return story;
	}
}
