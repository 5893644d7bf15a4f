using Xunit;

// The timing adjustment (menu, Setting, the live tab's adjust button: S1511 in Adjustment mode). The player
// taps the one lane to the beat; once four taps in a row agree within 0.1 s, the tune fades out and their mean
// offset comes up on the slider (steps of 0.004 s); 設定を反映 saves it to local.dat, キャンセル does not.
[Collection("Game")]
public class AdjustmentTests
{
	readonly GameWorld world;
	public AdjustmentTests(GameWorld world) { this.world = world; }

	[Fact]
	public void FourTapsATenthOfASecondEarlyAreSavedAsTheAdjustment()
	{
		world.Home();
		GameWorld.Do("tap MenuButton", "wait 30", "tap SettingButton", "wait 30", "tap InactiveTabButtonLive", "wait 10",
			"drag 960 800 960 300 30", "wait 10", "tap AdjustButton");
		Begin();
		for (int note = 0; note < 4; note++) TapEarly(note, 0.1);
		Assert.Equal("25", Result());
		GameWorld.Do("tap 設定を反映");
		GameWorld.WaitFor<Project.Scene.S1101>();
		SaveData.m_LiveAdjustment = 0;
		SaveData.Load();   // local.dat, as the next start reads it
		Assert.Equal(25, SaveData.m_LiveAdjustment100);
	}

	// A tap more than 0.1 s off any of the three before it keeps the adjustment going; it ends on four that agree,
	// at their mean, not the mean of all taps. Cancel leaves the saved adjustment as it was.
	[Fact]
	public void OnlyFourTapsThatAgreeEndItAtTheirMeanAndCancelKeepsTheSavedValue()
	{
		world.Home();
		float saved = SaveData.m_LiveAdjustment;
		GameWorld.Manager.BeginTransition(new Project.Scene.S1511(GameWorld.Manager));   // as the adjust button does
		Begin();
		int note = 0;
		foreach (double early in new[] { 0, 0, 0.2, 0.2, 0.2, 0.2 }) TapEarly(note++, early);
		Assert.Equal("50", Result());   // not 25 (the first four) nor 33 (all six)
		GameWorld.Do("tap キャンセル");
		GameWorld.WaitFor<Project.Scene.S1101>();
		Assert.Equal(saved, SaveData.m_LiveAdjustment);
		SaveData.Load();
		Assert.Equal(saved, SaveData.m_LiveAdjustment);
	}

	// Waits for the adjustment scene, then taps its message away (the first tap shows it whole); the tune starts.
	static void Begin()
	{
		GameWorld.WaitFor<Project.Scene.S1511>();
		GameWorld.Do("tap 960 540", "wait 10", "tap 960 540");
	}

	// Taps the lane so that the press is judged early seconds before note n, by the tune's clock (1/60 s a frame).
	static void TapEarly(int n, double early)
	{
		var note = Live.LiveCommon.rhythm[n];
		for (int i = 0; i < 600 && note.m_startTime - Live.SoundControl.bgmTime > early + 1 / 60.0 + 0.001; i++) Host.Program.Frames(1);
		GameWorld.Do("tap TapBtn");
	}

	// The value the result window shows, once the tune has faded out.
	static string Result()
	{
		for (int i = 0; i < 300 && !Host.Program.Shown().Exists(s => s.Name == "ResultText"); i++) Host.Program.Frames(1);
		return Host.Program.Shown().Find(s => s.Name == "ResultText")?.Text;
	}
}
