using System;
using System.Linq;
using System.Reflection;
using GameStatus;
using Xunit;

// A live chosen on S1501 is played on S1511 (taps on the lanes as the song reaches each note), its
// result S1521 sends /live/endplay; the rules under it: a miss's damage and game over with continue, and the
// result rates that give EXP, fans and trust.
[Collection("Game")]
public class LiveTests
{
	readonly GameWorld world;
	public LiveTests(GameWorld world) { this.world = world; }

	[Fact]
	public void APlayWithTwoMissesReachesTheResultAndEndplaySavesIt()
	{
		var player = world.Player;
		int exp = player.Common.exp, level = player.Common.level;
		long fans = player.Idols.Sum(i => i.fan_nums);
		StartLive("tap music0002_jacket", "wait 60");   // "Second Song", never played: any score is its best
		Play(2, 5);

		GameWorld.WaitFor<Project.Scene.S1521>();
		var result = GameData.inst.m_userLiveResult;
		Assert.Equal(2u, result.m_musicID);
		Assert.Equal(2, result.m_EvaluationCounts[3].getLast());   // misses
		Assert.Equal(18, result.m_combo.getLast());                // the longest run, notes 6..23
		var score = player.Scores.Single(s => s.music_id == 2);
		Assert.Equal(result.m_score.getLast(), score.score2);
		Assert.Equal(18, score.combo2);
		Assert.Equal(1, score.clear2);
		// EXP, fans and trust by the result rates, the server's level and exp as the client counted them
		Assert.True(result.add_exp > 0 && result.m_UpTotalFan.getLast() > 0 && result.m_TotalFriendly.getLast() > 0);
		Assert.Equal(player.Common.level, GameData.inst.m_userCommon.m_lv);
		Assert.Equal(player.Common.exp, GameData.inst.m_userCommon.m_exp);
		Assert.True(player.Common.level > level || player.Common.exp == exp + result.add_exp);
		Assert.Equal(fans + result.m_UpTotalFan.getLast(), player.Idols.Sum(i => i.fan_nums));
		// the combo reached rank C (15 on normal): its reward is in the present box
		Assert.Contains(player.Presents, p => p.comment == "コンボRankC達成報酬です。" && p.item_id == 2 && p.item_count == 1000);
		ResultToHome();
	}

	[Fact]
	public void AMissCostsAPartOfTheBarGameOverStopsTheLiveAndContinueRefillsIt()
	{
		world.Player.AddItem(1, 5);   // the continue's 5 jewels, whatever other tests spent; the game starts with them
		world.Restart();
		StartLive();
		var scene = GameWorld.WaitFor<Project.Scene.S1511>();
		int max = Number("main_num_hps_");
		Assert.Equal(max, Number("main_num_hpl_"));
		// Every note missed: each takes normal's MISS_DAMAGE (140) off the bar, a few leave it far from empty.
		int misses = 0;
		for (int i = 0; i < 3600 && !Live.LiveCommon.IsGameOver(); i++)
		{
			Host.Program.Frames(1);
			if (Live.LiveCommon.score.missCount == misses) continue;
			misses = Live.LiveCommon.score.missCount;
			Assert.Equal(Math.Max(0, max - 140 * misses), Number("main_num_hpl_"));
		}
		Assert.Equal((max + 139) / 140, misses);
		Assert.True(misses > 5, "a unit's bar outlasts a few misses: " + max);

		// the failure window opens
		for (int i = 0; i < 600 && !Host.Program.Shown().Exists(s => s.Text == "ライブ失敗…" && s.W > 0); i++) Host.Program.Frames(1);
		Assert.Contains(Host.Program.Shown(), s => s.Text == "ライブ失敗…" && s.W > 0);
		GameWorld.Do("wait 30");
		int jewels = world.Player.ItemCount(1);
		double stoppedAt = SongTime(scene);
		GameWorld.Do("tap CancelButton", "wait 100");   // "5で続きからプレイ"
		Assert.Equal(jewels - 5, world.Player.ItemCount(1));
		Assert.Equal(max, Number("main_num_hpl_"));   // the bar refills before the count down
		GameWorld.Do("wait 240");
		Assert.False(Live.LiveCommon.IsGameOver());
		Assert.True(SongTime(scene) > stoppedAt + 1, "the live goes on after the count down");
		GameWorld.WaitFor<Project.Scene.S1521>();
		ResultToHome();
	}

	[Fact]
	public void TheResultRatesGiveMoreForAHigherComboStepMoreLpAndABetterScore()
	{
		world.Home();
		var rates = GameData.inst.m_BaseMusicResultRateList;
		foreach (var type in new[] { BaseMusicResultRateList.Type.Exp, BaseMusicResultRateList.Type.Fan, BaseMusicResultRateList.Type.Friendly })
		{
			// Normal of song 1 (10 LP, level 5): each combo step (0, 50, 80, 100 %) gives more than the one below.
			int[] steps = new[] { 0.49f, 0.5f, 0.8f, 1f }.Select(c => rates.Calc(type, 10, 5, 12000, c)).ToArray();
			Assert.True(steps[0] > 0 && steps[0] < steps[1] && steps[1] < steps[2] && steps[2] < steps[3], type + ": " + string.Join(",", steps));
			Assert.Equal(steps[1], rates.Calc(type, 10, 5, 12000, 0.79f));
			Assert.True(rates.Calc(type, 25, 11, 12000, 1f) > steps[3], type + " grows with the LP and the level");
			Assert.True(rates.Calc(type, 10, 5, 30000, 1f) > steps[3], type + " grows with the score");
		}
	}

	[Fact]
	public void DecliningTheResultsFriendRequestLeavesTheMenuBarWorking()
	{
		world.Player.Friends.Remove(1003);   // no friends yet, whether or not FriendTests ran first
		world.Store.Get(1003).Friends.Remove(GameWorld.PlayerId);
		world.Home();
		GameWorld.Do("tap LiveButton");
		GameWorld.WaitFor<Project.Scene.S1501>();
		// "Stand-In Song", whose best scores this play stays under; the unit; then the guest
		GameWorld.Do("tap music0001_jacket", "wait 60", "tap OKButton", "wait 60", "tap OKButton", "wait 60");
		var guest = Host.Program.Shown().Single(s => s.Text == "Tester Three");   // the guest who is no friend of the player
		GameWorld.Do("tap " + (guest.X + guest.W / 2) + " " + (guest.Y + guest.H / 2), "wait 30", "tap LiveStartButton");
		Play();
		GameWorld.WaitFor<Project.Scene.S1521>();
		// past the count-ups to the request window; いいえ declines it, then the menu bar's Menu opens the menu
		for (int i = 0; i < 20 && !Host.Program.Shown().Exists(s => s.Text == "いいえ"); i++) GameWorld.Do("tap 960 540", "wait 60");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "Tester Threeさんに\nフレンド申請を送りますか？");
		GameWorld.Do("tap いいえ", "wait 30", "tap MenuButton", "wait 30");
		Assert.True(Host.Program.Shown().Exists(s => s.Name == "HomeSubMenuBase"), "the menu opens on the result");
		GameWorld.Do("tap CloseButton", "wait 30");
		ResultToHome();
	}

	// From home to a live of normal on S1511: menu Live, the song (first commands), OK, the unit, the guest.
	void StartLive(params string[] chooseSong)
	{
		world.Home();
		GameWorld.Do("tap LiveButton");
		GameWorld.WaitFor<Project.Scene.S1501>();
		GameWorld.Do(chooseSong);
		GameWorld.Do("tap OKButton", "wait 60", "tap OKButton", "wait 60", "tap LiveStartButton");
	}

	// Plays the live on S1511: taps each note's lane as the song reaches it, but the notes numbered in miss,
	// until the live leaves for its result.
	static void Play(params int[] miss)
	{
		var scene = GameWorld.WaitFor<Project.Scene.S1511>();
		var lanes = Host.Program.Shown().Where(s => s.Name == "TapBtn").OrderBy(s => s.X).ToList();
		int next = 0;
		for (int i = 0; i < 3600 && GameWorld.Scene == scene; i++)
		{
			var notes = Live.LiveCommon.rhythm;
			if (notes == null || next >= notes.Length || SongTime(scene) < notes[next].m_startTime - 0.02) { Host.Program.Frames(1); continue; }
			var lane = lanes[notes[next].m_line1];
			if (Array.IndexOf(miss, next++) < 0) GameWorld.Do("tap " + (lane.X + lane.W / 2) + " " + (lane.Y + lane.H / 2));
		}
	}

	// Taps through the result as a player does (its count-ups, and OK on the window of level-ups, unlocks and
	// rewards) until home.
	static void ResultToHome()
	{
		for (int i = 0; i < 40 && !(GameWorld.Scene is Project.Scene.S1101); i++)
			GameWorld.Do(Host.Program.Shown().Exists(s => s.Text == "OK") ? "tap OK" : "tap 960 540", "wait 60");
		GameWorld.WaitFor<Project.Scene.S1101>();
	}

	// The song's time as S1511 judges the notes by.
	static double SongTime(CGameScene live) =>
		(double)typeof(Project.Scene.S1511).GetField("m_time", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(live);

	// A number the live shows in digit sprites (prefix + digit), read left to right.
	static int Number(string prefix) =>
		int.Parse(string.Concat(Host.Program.Shown().Where(s => s.Sprite != null && s.Sprite.StartsWith(prefix)).OrderBy(s => s.X).Select(s => s.Sprite.Substring(prefix.Length))));
}
