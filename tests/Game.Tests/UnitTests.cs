using System.Linq;
using Xunit;

// Unit teaming. A slot change, auto formation and the main unit are saved when the scene is left
// (cardunit/setdata) and read back when the memory menu loads the units again.
[Collection("Game")]
public class UnitTests
{
	readonly GameWorld world;
	public UnitTests(GameWorld world) { this.world = world; }

	[Fact]
	public void AutoFormationASlotChangeAndTheMainUnitAreSavedAndReadBack()
	{
		long yui = world.Player.Cards.Single(c => c.card_id == 6110001).id;   // in no unit
		world.Home();
		GameWorld.Do("tap MemoryButton");
		GameWorld.WaitFor<Project.Scene.S1701>();
		GameWorld.Do("tap MemoryFormButton");
		GameWorld.WaitFor<Project.Scene.S1781>();
		GameWorld.Do("drag 1400 420 400 420 10", "wait 60");   // to the empty second unit
		GameWorld.Do("tap AutoButton", "wait 30", "tap OKButton", "wait 60");   // Team A, by the total
		GameWorld.Do("tap MainButton", "wait 30", "tap 418 448");   // the second slot's card
		GameWorld.WaitFor<Project.Scene.S1782>();
		GameWorld.Do("tap card_06_11_0001_t");
		GameWorld.WaitFor<Project.Scene.S1781>();
		GameWorld.Do("tap はい", "wait 30", "tap HeaderBackButton");   // the notice of a free team, then leave
		GameWorld.WaitFor<Project.Scene.S1701>();

		var units = world.Player.Units;
		var second = units.Single(x => x.id == 2);
		Assert.Equal(yui, second.user_card_id2);
		Assert.All(new[] { second.user_card_id1, second.user_card_id3, second.user_card_id4, second.user_card_id5 }, id => Assert.NotEqual(0, id));
		Assert.Equal(new[] { 2u }, units.Where(x => x.select_flag == 1).Select(x => x.id));
		GameWorld.Do("tap MemoryFormButton");   // the units as the memory menu read them back
		GameWorld.WaitFor<Project.Scene.S1781>();
		GameWorld.Do("drag 1400 420 400 420 10", "wait 60");
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Text == "編成　２／８");
		Assert.Contains(shown, s => s.Name == "MainTag");
		Assert.Contains(shown, s => s.Sprite == "card_06_11_0001_t");
	}

	[Fact]
	public void APressSlidOffACardAndHeldLeavesTheNextTapOnItAPlainTap()
	{
		world.Home();
		GameWorld.Do("tap MemoryButton");
		GameWorld.WaitFor<Project.Scene.S1701>();
		GameWorld.Do("tap MemoryFormButton");
		GameWorld.WaitFor<Project.Scene.S1781>();
		// The second slot's card (centre 418 448): pressed at its right edge, slid just off it (less than a swipe),
		// held there past the long tap's second and released; then tapped.
		GameWorld.Do("drag 450 448 480 448 80", "wait 10", "tap 418 448");
		GameWorld.WaitFor<Project.Scene.S1782>();   // a tap's card picker, not a long tap's card detail (S1762)
	}
}
