using System;
using System.IO;
using GameStatus;
using UnityEngine;
using Xunit;

// The rank a play's score earns: UserMusicScore.updateScore walks the song's thresholds (BaseMusicInfo.Mode,
// indexed by MusicRank) and stores the highest rank met, read back through getScoreRankID.
// Own non-parallel collection: it swaps the process-wide scene and GameData.inst, as TitleTests does.
[Collection("MusicRank")]
public class MusicRankTests
{
	[Fact]
	public void AScoreEarnsTheHighestRankWhoseThresholdItMeets()
	{
		string data = Path.Combine(Path.GetTempPath(), "musicrank-test-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		Host.HostScene.Build(data);
		EngineLoop.Frame();   // Main.Start makes GameData
		Directory.Delete(data, true);
		Assert.Empty(EngineLoop.Exceptions);

		// Master data as the client loads it: song 7 plays music info 70, whose easy mode has C/B/A/S at 100/200/300/400.
		GameData.inst.m_baseMusicInfoList.update(new[] { new GameDataStruct.BaseMusicInfo
		{
			id = 70, level1 = 1, score_1c = 100, score_1b = 200, score_1a = 300, score_1s = 400,
		} });
		GameData.inst.m_baseMusicIDList.update(new[] { new GameDataStruct.BaseMusicID { id = 7, music_info_id = 70 } });

		// Rising scores, so each play's rank is at least the stored one and is what gets read back.
		var record = GameData.inst.m_userMusicScoreList.getScore(7);
		foreach (var (score, rank) in new[] { (50, MusicRank.D), (250, MusicRank.B), (400, MusicRank.S) })
		{
			record.updateScore(Difficulty.easy, score);
			Assert.Equal(rank, record.getScoreRankID(Difficulty.easy));
		}
	}
}

[CollectionDefinition("MusicRank", DisableParallelization = true)]
public class MusicRankCollection { }
