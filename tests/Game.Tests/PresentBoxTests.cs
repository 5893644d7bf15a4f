extern alias standin;
using System.Linq;
using Xunit;

// The present box. Receiving one and receiving all add the items and move them to the history.
[Collection("Game")]
public class PresentBoxTests
{
	readonly GameWorld world;
	public PresentBoxTests(GameWorld world) { this.world = world; }

	[Fact]
	public void ReceiveOneAndReceiveAllAddTheItemsAndMoveThemToTheHistory()
	{
		var u = world.Player;
		long now = standin::GameServer.Clock.Now;
		var tickets = world.Store.AddPresent(u, 1, 3, 2, "test tickets", 0, now);
		var coins = world.Store.AddPresent(u, 1, 2, 500, "test coins", 0, now);
		int ticketCount = u.ItemCount(3), coinCount = u.ItemCount(2);
		world.Home();
		GameWorld.Open(new Project.Scene.S1101(GameWorld.Manager));   // reads the box (presentbox/getdata)
		GameWorld.Do("tap home_btn_present");
		GameWorld.WaitFor<Project.Scene.S9041>();
		var shown = Host.Program.Shown();
		var row = shown.Single(s => s.Text == "Rチケット(2枚)");
		// Each row has its own ReceiveButton, so the one whose Y is closest to the ticket row's
		// text belongs to that row.
		var receive = shown.Where(s => s.Name == "ReceiveButton").OrderBy(s => System.Math.Abs(s.Y - row.Y)).First();   // the tickets' row's
		GameWorld.Do($"tap {(int)(receive.X + receive.W / 2)} {(int)(receive.Y + receive.H / 2)}", "wait 60");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "Rチケット(2枚)を取得しました。");
		// Status 1 is the tickets, now received; the coins stay at 0, which shows that only one
		// row was taken.
		Assert.Equal((1, 0), (tickets.status, coins.status));
		Assert.Equal(ticketCount + 2, u.ItemCount(3));
		GameWorld.Do("tap OK", "wait 30", "tap ReceiveAllButton", "wait 30");
		GameWorld.Do("tap はい", "wait 60");
		GameWorld.Do("tap OK", "wait 30", "tap HistoryButton", "wait 30");

		Assert.All(u.Presents, p => Assert.Equal(1, p.status));
		Assert.True(u.ItemCount(2) >= coinCount + 500);   // and the login bonus's coins
		// After receive-all, the client's item list must agree with the server's counts for both
		// coins and tickets.
		Assert.Equal(u.ItemCount(2), GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyCoin));
		Assert.Equal(u.ItemCount(3), GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.TicketR));
		shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Text == "test tickets");
		Assert.Contains(shown, s => s.Text == "test coins");
	}
}
