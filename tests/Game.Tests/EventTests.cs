using System.Linq;
using GameStatus;
using Xunit;

// A live while the point event runs earns its points, through the status job S1521 starts
// (LoadStatus_SceneLiveResult: /live/endplay, then the new stories); S8001's job (LoadStatus_SceneSetEvent)
// reads the total and the ranking back.
[Collection("Game")]
public class EventTests
{
	readonly GameWorld world;
	public EventTests(GameWorld world) { this.world = world; }

	[Fact]
	public void TwoEventLivesEarnPointsByScoreTheirRewardsAndTheEventStory()
	{
		// A player who has not joined the event yet (another test's live may have) starts the game.
		world.Player.EventPoints.Remove(1);
		world.Player.Stories.RemoveAll(s => s.story_id == 300100101);
		world.Restart();
		int presents = world.Player.Presents.Count;
		var ev = GameData.inst.m_baseEventList.GetEvent(1);

		// Normal of song 1 costs 10 LP: 10 x 10 points, and one more for each 10000 of score.
		Assert.Equal((100, 100), EventLive(9000));
		Assert.Equal((102, 202), EventLive(25000));
		Assert.Equal(202, world.Player.EventPoints[1]);
		Assert.Equal(202, ev.GetPoint());

		// The 100 and 200 point rewards went to the present box; the 200 one opens the event's story.
		var rewards = world.Player.Presents.Skip(presents).Select(p => (p.comment, p.item_id, p.item_count));
		Assert.Equal(new[] { ("Stand-in Event 100pt達成報酬です。", 2u, 1000), ("Stand-in Event 100pt達成報酬です。", 1u, 5), ("Stand-in Event 200pt達成報酬です。", 1u, 5) }, rewards);
		Assert.NotNull(GameData.inst.m_userStoryList.getUserStory(300100101));
		Assert.Equal("Stand-in Event のストーリーが解放されました<br>", GameData.inst.m_userStoryList.getAndClearNewStoryLog());   // the result's window
		Assert.Contains(world.Player.Stories, s => s.story_id == 300100101);

		Assert.True(GameWorld.Run(LoadStatus_SceneSetEvent.SetupInit(ev).Start()).isSuccess);
		Assert.Equal(202, ev.GetPoint());
		Assert.Equal(202, ev.GetTopRanking().First(r => r.isMy()).m_score);
	}

	// Sends a play of normal on song 1 with this score as S1521 does; the points it got and the new total, as
	// the result shows them.
	static (long got, long total) EventLive(int score)
	{
		GameData.inst.m_userLiveResult = new UserLiveResult(1, Difficulty.normal, GameData.inst.m_userUnitList.GetMainUnit(), score, 24, 24, new[] { 24, 0, 0, 0 });
		var job = GameWorld.Run(LoadStatus_SceneLiveResult.SetupInit().Start());
		Assert.True(job.isSuccess, job.isSuccess ? "" : job.getDispErrorMessage());
		var result = GameData.inst.m_userLiveResult.events.Single(e => e.m_event.m_id == 1);
		return (result.m_Point.getLast(), result.m_TotalPoint.getLast());
	}
}
