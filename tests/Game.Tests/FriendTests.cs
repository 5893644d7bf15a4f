extern alias standin;
using System.Linq;
using Xunit;

// Friends. The search's messages, a request, its acceptance by the other player, and a comment
// that the other player reads.
[Collection("Game")]
public class FriendTests
{
	readonly GameWorld world;
	public FriendTests(GameWorld world) { this.world = world; }

	[Fact]
	public void ASearchedPlayerGetsARequestAcceptsItAndReadsAComment()
	{
		world.Home();
		GameWorld.Do("tap home_btn_friend");
		GameWorld.WaitFor<Project.Scene.S4001>();
		GameWorld.Do("tap SearchButton", "wait 30", "tap TextBoxBase");
		foreach (var (id, message) in new[] { ("99999", "ユーザーが存在しません。"), ("1001", "自分のユーザーIDが入力されています。") })
		{
			GameWorld.Do("clear", "type " + id, "tap common_btn_ok", "wait 30");
			Assert.Contains(Host.Program.Shown(), s => s.Name == "ErrorText" && s.Text == message);
		}
		GameWorld.Do("clear", "type 1003", "tap common_btn_ok");
		GameWorld.WaitFor<Project.Scene.S4011>();
		GameWorld.Do("tap RightButton", "wait 30");   // request
		GameWorld.Do("tap はい");
		GameWorld.WaitFor<Project.Scene.S4001>();
		var three = world.Store.Get(1003);
		Assert.Equal(1, world.Player.Friends[1003].status);   // applying; the other side sees it pending
		Assert.Equal(2, three.Friends[1001].status);

		world.Store.SetFriend(1003, 1001, 3, 3, standin::GameServer.Clock.Now);   // 1003 accepts, as its friend/setdata does
		GameWorld.Do("wait 3600", "tap FriendListButton");   // a minute on, the list is fetched again
		GameWorld.WaitFor<Project.Scene.S4021>();
		Assert.Contains(Host.Program.Shown(), s => s.Name == "Name" && s.Text == "Tester Three" && s.Y > 400);
		GameWorld.Do("tap 745 720");   // its profile button
		GameWorld.WaitFor<Project.Scene.S4011>();
		GameWorld.Do("tap LeftButton", "wait 30");
		GameWorld.Do("tap TextBoxBase", "type Thanks!", "tap common_btn_send", "wait 60");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "コメントを送信しました。");
		GameWorld.Do("tap OK", "wait 30");

		Assert.Equal((3, 3), (world.Player.Friends[1003].status, three.Friends[1001].status));
		var read = three.Talk.Last();   // what friend/getmessage gives 1003
		Assert.Equal((1001L, 2, "Thanks!"), (read.friend_id, read.send_type, read.comment_text));
	}
}
