using System.Reflection;
using Live;
using UnityEngine;
using Xunit;

// The tutorial live's slide round (S1511, TutorialIndex.SlideNote): a finger pressed on the slide's start lane at
// its start time that slides to its end lane and lifts there at its end time clears it (RhythmData.SlideCheck
// judges the release on the end mark), on time; one that lifts elsewhere misses it.
[Collection("Game")]
public class SlideTests
{
	readonly GameWorld world;
	public SlideTests(GameWorld world) { this.world = world; }

	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	[Fact]
	public void ASlideIsClearedByLiftingOnItsEndLaneAtItsEndTime()
	{
		world.Home();
		var live = GameWorld.Open(new Project.Scene.S1511(GameWorld.Manager, 1, 0, PlayMode.Tutorial));
		try
		{
			for (int i = 0; i < 600 && !Host.Program.Shown().Exists(s => s.Name == "LiveText"); i++) Host.Program.Frames(1);
			typeof(Project.Scene.S1511).GetField("m_tutorialIndex", Private).SetValue(live, 4);   // SlideNote

			foreach (bool slide in new[] { true, false })
			{
				// The practice round as the scene starts it: one slide between two random lanes, 2.55 s to 4.55 s.
				typeof(Project.Scene.S1511).GetMethod("NextTutorialManual", Private).Invoke(live, null);
				RhythmData note = LiveCommon.rhythm[0];
				Vector3 from = LiveCommon.TapPos[note.m_line1], to = slide ? LiveCommon.TapPos[note.m_line2] : from;
				Host.Program.Frames(152);   // the press lands at the start time, the release at the end time
				GameWorld.Do($"drag {960 + from.x} {540 - from.y} {960 + to.x} {540 - to.y} 119");

				Assert.NotEqual(Evaluation.MISS, note.m_startJudge);
				Assert.Equal(slide ? Evaluation.PERFECT : Evaluation.MISS, note.m_endJudge);
			}
		}
		finally
		{
			// The tutorial live leaves only for the tutorial's story; the next test needs home. Its statics go as
			// S1511's own exit disposes them.
			LiveCommon.Dispose();
			world.Restart();
		}
	}
}
