using System.IO;
using Xunit;

// Home's news button and the menu's Help, 利用規約 and Support open the web popup (CSimpleWebWindow) with its
// bundle's page; a link in a page opens the page it names. Reading the news takes its badge off, also at the next
// start (the read version is saved in local.dat).
[Collection("Game")]
public class PageTests
{
	readonly GameWorld world;
	public PageTests(GameWorld world) { this.world = world; }

	[Fact]
	public void NewsHelpTermsAndSupportShowTheirPagesAndReadNewsLosesItsBadge()
	{
		world.Home();
		LocalSave.Delete(LocalSaveDataType.Flag_NewsReadLastVersion);   // no news read yet on this device
		LocalSave.Save();
		GameWorld.Open(new Project.Scene.S1101(GameWorld.Manager));
		Assert.Contains(Host.Program.Shown(), s => s.Name == "NewsNew");
		GameWorld.Do("tap home_btn_news", "wait 60");
		AssertPage("新着情報", "ライブをクリアしてイベントポイントを集めよう！");
		GameWorld.Do("tap CloseButton", "wait 30");
		LocalSave.Load();   // local.dat, as the next start reads it
		GameWorld.Open(new Project.Scene.S1101(GameWorld.Manager));
		Assert.DoesNotContain(Host.Program.Shown(), s => s.Name == "NewsNew");

		GameWorld.Do("tap MenuButton", "wait 30", "tap HelpButton", "wait 60");
		AssertPage("ヘルプ", "メモリーはストーリーやガチャで手に入ります。");
		GameWorld.Do("tap ライブの遊び方", "wait 60");
		AssertPage("ヘルプ", "流れてくるノーツに合わせてタップしてください。");
		GameWorld.Do("tap CloseButton", "wait 30", "tap MenuButton", "wait 30", "tap TosButton", "wait 60");
		AssertPage("利用規約", "この規約は本アプリの利用条件を定めるものです。");
		GameWorld.Do("tap CloseButton", "wait 30", "tap MenuButton", "wait 30", "tap SupportButton", "wait 60");
		AssertPage("ユーザーサポート", "お問い合わせの際は、プロフィールに表示されるIDをお知らせください。");
		GameWorld.Do("tap CloseButton", "wait 30");
	}

	// A page whose bundle can't be read opens empty, and its close button still closes it.
	[Fact]
	public void APageWhoseBundleCannotBeReadStillCloses()
	{
		world.Home();
		string bundle = AssetPath.getAbsolutePath("support", AssetPath.Type.Web, AssetPath.FileType.Asset);
		File.Move(bundle, bundle + ".away");
		try
		{
			GameWorld.Do("tap MenuButton", "wait 30", "tap SupportButton", "wait 60", "tap CloseButton", "wait 30");
			Assert.DoesNotContain(Host.Program.Shown(), s => s.Name == "TitleText" && s.Text == "ユーザーサポート");
		}
		finally { File.Move(bundle + ".away", bundle); }
	}

	static void AssertPage(string title, string line)
	{
		var shown = Host.Program.Shown();
		Assert.Contains(shown, s => s.Name == "TitleText" && s.Text == title);
		Assert.Contains(shown, s => s.Name == "WebText" && s.Text == line);
	}
}
