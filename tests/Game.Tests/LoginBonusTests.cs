using System.Linq;
using Xunit;

// The day's first login shows the login bonus sheet (S9031) with that day's stamp, and its present is in the
// present box; another login that day goes straight home. The sheet's last day scrolls to the next sheet, and
// the day after starts it over.
[Collection("Game")]
public class LoginBonusTests
{
	readonly GameWorld world;
	public LoginBonusTests(GameWorld world) { this.world = world; }

	[Fact]
	public void TheDaysFirstLoginShowsItsStampAndSendsItsPresentASecondLoginDoesNot()
	{
		var player = world.Player;
		player.LastBonusDay = -1;   // no bonus taken today
		player.SheetStamps = 2;     // the sheet's first two days stamped before
		int presents = player.Presents.Count;
		world.Title();
		GameWorld.Do("tap StartButton");
		GameWorld.WaitFor<Project.Scene.S9031>();
		var shown = Host.Program.Shown();
		Assert.Equal(7, shown.Count(s => s.Name == "Item"));
		Assert.Equal(2, shown.Count(s => s.Name == "GetMark"));
		Assert.Equal("ログインボーナス 3日目", player.Presents.Last().comment);   // day 3: 1000 coins
		Assert.Equal((2u, 1000), (player.Presents.Last().item_id, player.Presents.Last().item_count));
		Assert.Equal(presents + 1, player.Presents.Count);
		Assert.Equal("コインx1000がプレゼントボックスに送られました。", Tap("CommentText"));
		GameWorld.PastLoginBonus();

		world.Title();
		GameWorld.Do("tap StartButton");
		GameWorld.WaitFor<Project.Scene.S1101>();   // no sheet: it would wait for taps
		Assert.Equal(presents + 1, player.Presents.Count);
		Assert.Equal(3, player.SheetStamps);
	}

	// The last day's stamp, then the next sheet scrolls in with its first present announced; the next day's
	// login (S9030, where the title's login goes) starts the sheet over at its first stamp.
	[Fact]
	public void TheSheetsLastDayScrollsToTheNextSheetAndTheDayAfterStartsItOver()
	{
		world.Home();
		var player = world.Player;
		player.LastBonusDay = -1;
		player.SheetStamps = 6;
		GameWorld.Manager.BeginTransition(new Project.Scene.S9030(GameWorld.Manager));
		GameWorld.WaitFor<Project.Scene.S9031>();
		Assert.Equal(6, Host.Program.Shown().Count(s => s.Name == "GetMark"));
		Assert.Equal("ジュエルx10がプレゼントボックスに送られました。", Tap("CommentText"));
		GameWorld.Do("tap 960 540", "wait 70", "tap 960 540");   // the stamp, a second's scroll, the balloon's text at once
		var shown = Host.Program.Shown();
		Assert.Equal("次はコインx1000をプレゼントしますね！", shown.Single(s => s.Name == "MessageText").Text);
		Assert.Equal(7, shown.Count(s => s.Name == "Item"));   // the next sheet in view, none of it stamped
		Assert.DoesNotContain(shown, s => s.Name == "GetMark");
		GameWorld.PastLoginBonus();

		player.LastBonusDay--;
		GameWorld.Manager.BeginTransition(new Project.Scene.S9030(GameWorld.Manager));
		GameWorld.WaitFor<Project.Scene.S9031>();
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Name == "GetMark");
		Assert.Equal("ログインボーナス 1日目", player.Presents.Last().comment);
		Assert.Equal(1, player.SheetStamps);
		GameWorld.PastLoginBonus();
	}

	// Taps the sheet (the first tap may only finish the balloon's text) until the object named name shows; its text.
	static string Tap(string name)
	{
		for (int i = 0; i < 5 && !Host.Program.Shown().Exists(s => s.Name == name); i++) GameWorld.Do("tap 960 540", "wait 10");
		return Host.Program.Shown().Single(s => s.Name == name).Text;
	}
}
