using GameStatus;
using Xunit;

// Which users each friend list scene shows: S4021 friends, S4022 the requests sent, S4023 those received.
public class FriendListTests
{
	[Fact]
	public void EachListViewTypeShowsItsFriendState()
	{
		Assert.Equal(FriendState.Friend, Project.Scene.S4021.GetFriendState(EFriendViewType.LIST));
		Assert.Equal(FriendState.Applying, Project.Scene.S4021.GetFriendState(EFriendViewType.APPLYING));
		Assert.Equal(FriendState.Pending, Project.Scene.S4021.GetFriendState(EFriendViewType.PENDING));
	}
}
