using System.Linq;
using Xunit;

// The profile, the takeover password and the idol introduction: the menu's own pages.
[Collection("Game")]
public class ProfileTests
{
	readonly GameWorld world;
	public ProfileTests(GameWorld world) { this.world = world; }

	/// <summary>
	/// Waits only after MenuButton, so each caller waits for the scene the button opens.
	/// </summary>
	static void Menu(string button)
	{
		GameWorld.Do("tap MenuButton", "wait 30", "tap " + button);
	}

	[Fact]
	public void ANewNameAndCommentAreSavedAndReadBackAtTheNextLogin()
	{
		world.Home();
		Menu("ProfileButton");
		GameWorld.WaitFor<Project.Scene.S9011>();
		Assert.Contains(Host.Program.Shown(), s => s.Name == "Name" && s.Text == "Tester One");
		try
		{
			// As S9011's name and comment windows start them.
			Assert.True(GameWorld.Run(SaveStatus_UserInfo.SetupInitUserName("Tester Uno").Start()).isSuccess);
			Assert.True(GameWorld.Run(SaveStatus_UserInfo.SetupInitUserComment("a new comment").Start()).isSuccess);
			Assert.Equal(("Tester Uno", "a new comment"), (world.Player.Common.user_name, world.Player.Common.comment_text));
			// Restart logs in again, so GameData's name here is the one the server sent back, not
			// a value left over on the client.
			world.Restart();
			Assert.Equal("Tester Uno", GameData.inst.m_userCommon.m_name);
			Assert.Contains(Host.Program.Shown(), s => s.Name == "ProducerName" && s.Text == "Tester Uno");
			Menu("ProfileButton");
			GameWorld.WaitFor<Project.Scene.S9011>();
			Assert.Contains(Host.Program.Shown(), s => s.Text == "a new comment");
		}
		finally
		{
			// Puts back the name and comment that HomeTests and other tests look for, even if an
			// assertion above failed.
			GameWorld.Run(SaveStatus_UserInfo.SetupInit("Tester One", "Registered player 1").Start());
		}
	}

	[Fact]
	public void ASpaceTypedInTheCommentEditorStaysBetweenTheWords()
	{
		world.Home();
		Menu("ProfileButton");
		GameWorld.WaitFor<Project.Scene.S9011>();
		try
		{
			// The comment's frame opens its editor; two keystrokes, the first ending in a space, then OK.
			GameWorld.Do("tap CommentBase", "wait 30", "tap TextBoxBase", "clear", "type good ", "type luck", "tap RightButton", "wait 60");
			// The first keystroke's trailing space survives the second one, so "good " plus "luck"
			// gives one space between the words.
			Assert.Equal("good luck", world.Player.Common.comment_text);
		}
		finally
		{
			GameWorld.Run(SaveStatus_UserInfo.SetupInit("Tester One", "Registered player 1").Start());
		}
	}

	[Fact]
	public void ANewTakeoverPasswordMovesTheAccountAndTheOldOneNoLongerDoes()
	{
		world.Home();
		Menu("DataButton");
		GameWorld.WaitFor<Project.Scene.S9015>();
		Assert.Contains(Host.Program.Shown(), s => s.Text == "データ引継ぎ");
		try
		{
			Assert.True(GameWorld.Run(SaveStatus_TakeOver.SetupInit_SetPassword("newpass22").Start()).isSuccess);   // as S9015's decide
			Assert.Equal("newpass22", world.Player.TakeoverPassword);

			SaveData.m_uuid = null;   // another device, with no account yet
			var old = GameWorld.Run(SaveStatus_TakeOver.SetupInit_CheckUser("STANDIN001", "pass1001").Start());
			// The old password is now refused as a cancel, not a success.
			Assert.True(old.isCancel);
			Assert.Equal("引継ぎ情報が見つかりません。<br>引継ぎコード＆パスワードを確認してください。", old.getDispErrorMessage());
			Assert.True(GameWorld.Run(SaveStatus_TakeOver.SetupInit_CheckUser("STANDIN001", "newpass22").Start()).isSuccess);
			Assert.True(GameWorld.Run(SaveStatus_TakeOver.SetupInit_MoveUser("STANDIN001", "newpass22").Start()).isSuccess);
			// The move binds this device's new UUID as the player's login id on the server.
			Assert.Equal(SaveData.m_uuid, world.Player.LoginId);
		}
		finally
		{
			world.Player.TakeoverPassword = "pass1001";   // the harness and LoginTests take the player over with it
		}
	}

	[Fact]
	public void TheIdolPagesShowEachIdolsMasterRows()
	{
		world.Home();
		Menu("IdolButton");
		GameWorld.WaitFor<Project.Scene.S2501>();
		// The first two idols in the master config's order, one page each.
		foreach (var idol in world.Store.M.Config.idol_data.Take(2))
		{
			// Only objects with X from 0 up to 1800 count as the page in view, so text from a
			// neighbouring page off screen is left out.
			var page = Host.Program.Shown().Where(s => s.X >= 0 && s.X < 1800).Select(s => s.Text).ToList();
			Assert.Contains("ＣＶ：" + idol.cv_name, page);
			foreach (var row in new[] { idol.height + "cm", idol.weight + "kg", idol.blood + "型", idol.hobby_text, idol.skill_text, idol.like_text, idol.hate_text })
				Assert.Contains(row, page);
			GameWorld.Do("drag 1400 540 400 540 10", "wait 60");   // the next idol's page
		}
	}
}
