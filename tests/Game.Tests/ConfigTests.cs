using System.Linq;
using Xunit;

// The settings window (menu, Setting): volumes on its system tab, note speeds on its live tab. OK keeps
// the changes (SaveData, local.dat), so the window and the next start have them; Cancel drops them.
[Collection("Game")]
public class ConfigTests
{
	readonly GameWorld world;
	public ConfigTests(GameWorld world) { this.world = world; }

	[Fact]
	public void AChangedVolumeAndNoteSpeedAreKeptAfterClosingAndARestartButNotOnCancel()
	{
		world.Home();
		OpenSettings();
		Assert.Equal("10", Slide("VolumeBox", "VolumeText", -5));   // BGM, ten steps of 80 pixels
		GameWorld.Do("tap InactiveTabButtonLive", "wait 10", "drag 960 840 960 200 40", "wait 10");   // scrolled to the speeds
		Slide("ValueBox", null, 3);   // EASY, from 2
		GameWorld.Do("tap OKButton", "wait 30");
		Assert.Equal((50, 5), (SaveData.m_SoundVolume_BGM, SaveData.m_LiveSpeedEasy));

		OpenSettings();
		Assert.Equal("5", Slide("VolumeBox", "VolumeText", 3));
		GameWorld.Do("tap CancelButton", "wait 30");
		Assert.Equal(50, SaveData.m_SoundVolume_BGM);

		(SaveData.m_SoundVolume_BGM, SaveData.m_LiveSpeedEasy) = (100, 2);   // a new process's, till the title reads local.dat
		world.Restart();
		Assert.Equal((50, 5), (SaveData.m_SoundVolume_BGM, SaveData.m_LiveSpeedEasy));
		OpenSettings();
		Assert.Equal("5", Slide("VolumeBox", "VolumeText", 0));
		GameWorld.Do("tap CancelButton", "wait 30");
	}

	static void OpenSettings() => GameWorld.Do("tap MenuButton", "wait 30", "tap SettingButton", "wait 30");

	// Drags the topmost slider's knob (named knob) by steps of 80 pixels; the value its label (named label)
	// showed before.
	static string Slide(string knob, string label, int steps)
	{
		var shown = Host.Program.Shown();
		string before = label == null ? null : shown.Where(s => s.Name == label).OrderBy(s => s.Y).First().Text;
		var box = shown.Where(s => s.Name == knob).OrderBy(s => s.Y).First();
		float x = box.X + box.W / 2, y = box.Y + box.H / 2;
		if (steps != 0) GameWorld.Do($"drag {x} {y} {x + 80 * steps} {y} 20", "wait 5");
		return before;
	}
}
