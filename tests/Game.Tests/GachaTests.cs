using System.Linq;
using GameStatus;
using UnityEngine;
using Xunit;

// Gacha (S2301 → S2321): a draw as the scene starts it, SaveStatus_GachaLot with the tab's gacha and the
// count its button offers, against the server stand-in; and the shortage the client words itself.
[Collection("Game")]
public class GachaTests
{
	readonly GameWorld world;
	public GachaTests(GameWorld world) { this.world = world; }

	[Fact]
	public void TheRareMultiDrawSpendsTheItemItsPriceNamesAndAddsTheCards()
	{
		world.Home();
		var rare = GameData.inst.m_baseGachaTypeList.getGachaType(BaseGachaTypeList.Type.Rare);
		// The player holds R tickets, the rare gacha's priority item (item_use=1), so fewer than ten: a draw for each.
		var price = rare.getUsePriceInfo();
		Assert.Equal(ItemIDType.TicketR, price.m_item_id);
		int tickets = world.Player.ItemCount(rare.m_info.item_id1), jewels = world.Player.ItemCount(rare.m_info.item_id2);
		int cards = world.Player.Cards.Count;

		var lot = (SaveStatus_GachaLot)GameWorld.Run(SaveStatus_GachaLot.Init(rare, price.m_dispRepeatNum).Start());

		Assert.True(lot.isSuccess, lot.isSuccess ? "" : lot.getDispErrorMessage());
		Assert.Equal(tickets - price.m_priceRepeat, world.Player.ItemCount(rare.m_info.item_id1));
		Assert.Equal(jewels, world.Player.ItemCount(rare.m_info.item_id2));
		Assert.Equal(tickets - price.m_priceRepeat, GameData.inst.m_itemList.getItemNum(ItemIDType.TicketR));
		var drawn = lot.getCardList().Select(c => c.m_cardId).ToArray();
		Assert.Equal(price.m_dispRepeatNum, drawn.Length);
		Assert.Equal(drawn, world.Player.Cards.Skip(cards).Select(c => c.card_id));
		// from the rare gacha's own sheet rows, as its detail window lists them
		Assert.All(drawn, id => Assert.Contains(GameData.inst.m_baseGachaSheetList, s => s.m_info.id == rare.m_info.id && s.m_card.m_cardId == id));
	}

	[Fact]
	public void ANormalDrawWithNoCoinsShowsTheClientsShortageMessage()
	{
		world.Home();
		int coins = world.Player.ItemCount((uint)ItemIDType.MoneyCoin), cards = world.Player.Cards.Count;
		world.Player.SpendItem((uint)ItemIDType.MoneyCoin, coins);
		LoadItems();
		try
		{
			GameWorld.Do("tap GachaButton");
			GameWorld.WaitFor<Project.Scene.S2301>();
			GameWorld.Do("tap gacha_tab_normal_off", "wait 10", "tap Gacha1Button", "wait 10", "tap DecideButton", "wait 60");
			Assert.Contains(Host.Program.Shown(), s => s.Text == "コインが不足しています。");
			Assert.Empty(EngineLoop.Exceptions);
			Assert.Equal(cards, world.Player.Cards.Count);
			GameWorld.Do("tap ButtonBase", "wait 30");
		}
		finally
		{
			world.Player.AddItem((uint)ItemIDType.MoneyCoin, coins);
			LoadItems();
		}
	}

	// The player's items into GameData, as the scenes' load steps fetch them.
	static void LoadItems()
	{
		var items = new HttpAPI_ItemGetData();
		items.FirstStart();
		Assert.True(GameWorld.Run(items).isSuccess);
	}
}
