extern alias standin;
using System.Linq;
using GameStatus;
using Xunit;

// The shop. Each purchase spends and gives what it says, on the server and in GameData; currency
// is not credited when the billing stand-in declines; the server's refusals become the client's messages.
[Collection("Game")]
public class ShopTests
{
	readonly GameWorld world;
	public ShopTests(GameWorld world) { this.world = world; }

	const uint Piece = 1, Coin = 2;   // ItemIDType.MoneyPiece, MoneyCoin

	// Home again, which reads the player's data (user/getdata) after the server's state was set up.
	void HomeAfresh()
	{
		world.Home();
		GameWorld.Open(new Project.Scene.S1101(GameWorld.Manager));
	}

	void AssertItemsAsOnTheServer()
	{
		foreach (var id in new[] { Piece, Coin, 3u })
			Assert.Equal(world.Player.ItemCount(id), GameData.inst.m_itemList.getItemNum((ItemIDType)id));
	}

	[Fact]
	public void TheStatusBarsLpButtonRecoversLpForJewels()
	{
		var c = world.Player.Common;
		c.live_point = 0;
		c.last_live_point_update_date = standin::GameServer.Clock.Now;
		int pieces = world.Player.ItemCount(Piece);
		HomeAfresh();
		GameWorld.Do("tap LPRecoveryButton");
		GameWorld.WaitFor<Project.Scene.S2405>();
		GameWorld.Do("tap RightButton", "wait 60");   // yes

		Assert.Equal(30, c.live_point);   // system_price's LP row: value 30 for 5
		Assert.Equal(pieces - 5, world.Player.ItemCount(Piece));
		Assert.Equal(30, GameData.inst.m_userCommon.getNowLp());
		AssertItemsAsOnTheServer();
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Text == "LPを回復しました。");
		Assert.Contains(shown, s => s.Text == "30/" + c.max_live_point);
	}

	[Fact]
	public void AnExchangeAWatchModeUnlockAndMoreCardSlotsSpendAndGiveWhatTheySay()
	{
		var u = world.Player;
		HomeAfresh();
		int coins = u.ItemCount(Coin), tickets = u.ItemCount(3), pieces = u.ItemCount(Piece), slots = u.Common.card_max;

		var ticket = ShopInfo.getExchangeItem().Single(x => x.m_getItem.m_itemID == ItemIDType.TicketR);   // 5000 coins for one
		Assert.True(GameWorld.Run(SaveStatus_Shop.SetupInitExchangeItem(ticket).Start()).isSuccess);
		Assert.Equal((coins - 5000, tickets + 1), (u.ItemCount(Coin), u.ItemCount(3)));

		var song = ShopInfo.getShowMusic().First();
		Assert.True(GameWorld.Run(SaveStatus_Shop.SetupInitBuyMusicShowMode(song).Start()).isSuccess);
		Assert.Equal(1, u.Music.Single(m => m.id == song.m_res.m_id).show_mode);
		Assert.True(song.isShowMode);

		Assert.True(GameWorld.Run(SaveStatus_Shop.SetupInitBuyCardPocket(ShopInfo.getMemoryPocket()).Start()).isSuccess);
		Assert.Equal(slots + 5, u.Common.card_max);
		Assert.Equal(slots + 5, GameData.inst.m_userCommon.m_card_max);

		Assert.Equal(pieces - song.m_res.m_showPrice - 5, u.ItemCount(Piece));
		AssertItemsAsOnTheServer();
	}

	[Fact]
	public void ACurrencyPurchaseTheBillingDeclinesCreditsNothing()
	{
		HomeAfresh();
		int pieces = world.Player.ItemCount(Piece);
		var buy = GameWorld.Run(SaveStatus_Shop.SetupInitInAppPurchase(ShopInfo.getInAppPurchase().First()).Start());
		Assert.False(buy.isSuccess);
		Assert.Equal(pieces, world.Player.ItemCount(Piece));
		Assert.Empty(world.Store.Receipts);
		AssertItemsAsOnTheServer();
	}

	// The server refuses what the client's data no longer allows: not enough jewels, and more card slots
	// past the limit. Each ends as a cancel with the client's message, and nothing is spent.
	[Fact]
	public void TheServersRefusalsBecomeTheClientsMessages()
	{
		var u = world.Player;
		HomeAfresh();
		int pieces = u.ItemCount(Piece), slots = u.Common.card_max;
		try
		{
			u.Items[Piece].quantity1 = u.Items[Piece].quantity2 = 0;
			var boost = ShopInfo.getExchangeItem().First(x => x.m_priceItem.m_itemID == ItemIDType.MoneyPiece);
			var lack = GameWorld.Run(SaveStatus_Shop.SetupInitExchangeItem(boost).Start());
			Assert.True(lack.isCancel);
			Assert.Equal("想い出のカケラが不足しています。", lack.getDispErrorMessage());
			Assert.Empty(u.UsingItems);
		}
		finally { u.Items[Piece].quantity2 = pieces; }

		u.Common.card_max = 398;   // common_setting's limit_card_max is 400: five more would pass it
		var limit = GameWorld.Run(SaveStatus_Shop.SetupInitBuyCardPocket(ShopInfo.getMemoryPocket()).Start());
		u.Common.card_max = slots;
		Assert.True(limit.isCancel);
		Assert.Equal("メモリー所持上限はこれ以上増やせません。", limit.getDispErrorMessage());
		Assert.Equal(pieces, u.ItemCount(Piece));
	}
}
