extern alias standin;
using System.Linq;
using Xunit;

// The card list and detail (lock, transfer), strengthen and awaken.
[Collection("Game")]
public class CardTests
{
	readonly GameWorld world;
	public CardTests(GameWorld world) { this.world = world; }

	static long Now => standin::GameServer.Clock.Now;

	[Fact]
	public void ACardIsTransferredForCoinsUnlessLockedOrInAUnit()
	{
		var card = world.Store.AddCard(world.Player, 7110001, 3, 0, 0, 0, Now);   // the only one of its kind
		int coins = world.Player.ItemCount(2);
		world.Home();
		GameWorld.Do("tap MemoryButton");
		GameWorld.WaitFor<Project.Scene.S1701>();
		GameWorld.Do("tap MemoryListButton");
		GameWorld.WaitFor<Project.Scene.S1761>();
		GameWorld.Do("tap card_07_11_0001_t");
		GameWorld.WaitFor<Project.Scene.S1762>();

		// Locking is checked on both sides: the store keeps it as 1, and the client's record has
		// m_locked set.
		GameWorld.Do("tap LockButtonOff", "wait 30");
		Assert.Equal(1, card.locked);
		Assert.True(GameData.inst.m_userCardList.GetCardData(card.id).m_locked);
		GameWorld.Do("tap DeleteButton", "wait 30");   // dimmed while locked: the tap does nothing
		Assert.Contains(Host.Program.Shown(), s => s.Name == "DeleteButton" && s.Alpha < 0.6f);
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Text == "移籍します。");
		GameWorld.Do("tap LockButtonOn", "wait 30");
		Assert.Equal(0, card.locked);

		// With the lock off again, the same tap now brings up the transfer confirmation.
		GameWorld.Do("tap DeleteButton", "wait 30");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "移籍します。");
		GameWorld.Do("tap はい");
		GameWorld.WaitFor<Project.Scene.S1761>();
		Assert.DoesNotContain(world.Player.Cards, c => c.id == card.id);
		Assert.True(world.Player.ItemCount(2) > coins, "the transfer pays coins");
		// The client's coin count must match the store's after the transfer, not merely have
		// risen.
		Assert.Equal(world.Player.ItemCount(2), GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyCoin));
		// Once the transfer is done, the client no longer has a record for the id, so GetCardData
		// gives null.
		Assert.Null(GameData.inst.m_userCardList.GetCardData(card.id));
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Sprite == "card_07_11_0001_t");

		// A card in a unit (the player's only 3210001) is not transferred either: the client says why.
		GameWorld.Do("tap card_03_21_0001_t");
		GameWorld.WaitFor<Project.Scene.S1762>();
		GameWorld.Do("tap DeleteButton", "wait 30");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "ユニットに設定されています。");
		GameWorld.Do("tap ＯＫ", "wait 30", "tap OKButton");
		GameWorld.WaitFor<Project.Scene.S1761>();
	}

	// Goes to the memory menu, which loads the cards (card/getdata), and gives the client's record of each id.
	static GameStatus.UserCard[] Loaded(params long[] ids)
	{
		GameWorld.Do("tap MemoryButton");
		GameWorld.WaitFor<Project.Scene.S1701>();
		return ids.Select(id => GameData.inst.m_userCardList.GetCardData(id)).ToArray();
	}

	[Fact]
	public void TwoMaterialsRaiseTheBaseAsForecastForTheForecastCoins()
	{
		var u = world.Player;
		var b = world.Store.AddCard(u, 4110001, 1, 0, 0, 0, Now);
		var m1 = world.Store.AddCard(u, 8110001, 5, 0, 0, 0, Now);
		var m2 = world.Store.AddCard(u, 9110001, 3, 0, 0, 0, Now);
		int coins = u.ItemCount(2);
		world.Home();
		var cards = Loaded(b.id, m1.id, m2.id);
		var chosen = new CMemorySelectedCardList();
		chosen.Add(cards[1]);
		chosen.Add(cards[2]);
		GameWorld.Open(new Project.Scene.S1722(GameWorld.Manager, cards[0], chosen, 0));   // as S1723 returns with the two chosen
		// Captured before strengthening, because the forecast is gone once S1724 is shown. The
		// asserts below compare it with the real outcome.
		var forecast = Host.Program.Shown();   // the level and coins it will take
		GameWorld.Do("tap StrengthenButton", "wait 30", "tap はい");
		GameWorld.WaitFor<Project.Scene.S1724>();

		Assert.True(b.level > 1, "levelled up: " + b.level);
		// The forecast pads the level to width 3 and the gain to width 2. For example, level 5
		// from 1 shows "  5(+ 4)".
		Assert.Contains(forecast, s => s.Text == string.Format("{0,3}(+{1,2})", b.level, b.level - 1));
		// The coins actually spent (the count before minus the count after) must equal the figure
		// the forecast showed.
		Assert.Contains(forecast, s => s.Text == (coins - u.ItemCount(2)).ToString());
		Assert.DoesNotContain(u.Cards, c => c.id == m1.id || c.id == m2.id);
		Assert.Equal(b.level, GameData.inst.m_userCardList.GetCardData(b.id).m_lv);
		Assert.Null(GameData.inst.m_userCardList.GetCardData(m1.id));
		Assert.Equal(u.ItemCount(2), GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyCoin));
	}

	[Fact]
	public void AFullTrustCardAwakensWithItsTwinAndOneBelowFullTrustIsRefused()
	{
		var u = world.Player;
		var b = world.Store.AddCard(u, 1110001, 20, 0, 50, 0, Now);   // 50: card_grow's max_friendly0
		var twin = world.Store.AddCard(u, 1110001, 1, 0, 0, 0, Now);
		var low = world.Store.AddCard(u, 1110001, 20, 0, 49, 0, Now);
		int coins = u.ItemCount(2);
		world.Home();
		var cards = Loaded(b.id, twin.id, low.id);

		// The card one point short of full trust, with the twin as material, is refused by the
		// client's job. It ends in cancel, and the store's card id stays unawakened.
		var refused = GameWorld.Run(SaveStatus_CardEvolution.SetupInit(cards[2], cards[1]).Start());
		Assert.True(refused.isCancel);
		Assert.Equal("条件を満たしていないか、これ以上覚醒できません。", refused.getDispErrorMessage());
		Assert.Equal(1110001u, low.card_id);

		GameWorld.Open(new Project.Scene.S1732(GameWorld.Manager, cards[0], cards[1], 0));   // as S1733 returns with the twin
		Assert.Contains(Host.Program.Shown(), s => s.Text == "1000");   // the coins it will take: card_grow's evolve_coin
		GameWorld.Do("tap AwareButton", "wait 30", "tap はい");
		GameWorld.WaitFor<Project.Scene.S1734>();
		Assert.Equal(1120001u, b.card_id);
		Assert.DoesNotContain(u.Cards, c => c.id == twin.id);
		// Exactly the evolve coin is spent: 1000, as the scene forecast.
		Assert.Equal(coins - 1000, u.ItemCount(2));
		Assert.Equal(1120001u, GameData.inst.m_userCardList.GetCardData(b.id).m_cardId);
		Assert.Null(GameData.inst.m_userCardList.GetCardData(twin.id));
	}
}
