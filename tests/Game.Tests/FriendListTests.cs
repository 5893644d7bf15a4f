using System;
using System.IO;
using System.Linq;
using GameStatus;
using UnityEngine;
using Xunit;

// Which users each friend list scene shows: S4021 friends, S4022 the requests sent, S4023 those received.
// Their Initialize lists m_userFriendList.getListOfState(GetFriendState(viewType)); this checks that through GameData.
[Collection("MusicRank")]   // swaps the process-wide scene and GameData.inst, like MusicRankTests
public class FriendListTests
{
	[Fact]
	public void EachListViewTypeShowsItsFriendState()
	{
		string data = Path.Combine(Path.GetTempPath(), "friendlist-test-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		Host.HostScene.Build(data);
		EngineLoop.Frame();   // Main.Start makes GameData
		Directory.Delete(data, true);
		Assert.Empty(EngineLoop.Exceptions);

		// The player (user 1) as login loads it: getUser compares every id with the player's own.
		GameData.inst.m_userCommonList.update(new GameDataStruct.UserCommon { user_id = 1, regist_date = 1 });
		// Profiles of users 11..14 (regist_date 0 would mark them unregistered), and one relation each.
		GameData.inst.m_friendCommonList.update(new long[] { 11, 12, 13, 14 }
			.Select(id => new GameDataStruct.UserCommon { user_id = id, user_name = "u" + id, regist_date = 1 }).ToArray());
		GameData.inst.m_userFriendList.update(new[] { (11L, FriendState.Friend), (12L, FriendState.Applying),
				(13L, FriendState.Pending), (14L, FriendState.Unrelated) }
			.Select(f => new GameDataStruct.UserFriend { user_id_you = f.Item1, status = (int)f.Item2 }).ToArray());

		foreach (var (view, user) in new[] { (EFriendViewType.LIST, 11L), (EFriendViewType.APPLYING, 12L), (EFriendViewType.PENDING, 13L) })
		{
			var shown = GameData.inst.m_userFriendList.getListOfState(Project.Scene.S4021.GetFriendState(view));
			Assert.Equal(new[] { user }, shown.Select(fc => fc.m_id).ToArray());
		}
	}
}
