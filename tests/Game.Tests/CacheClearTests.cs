using System.IO;
using Xunit;

// The title's cache clear dialog deletes the downloaded assets (temporaryCachePath/asset); the next start from
// the title downloads them again and reaches home.
[Collection("Game")]
public class CacheClearTests
{
	readonly GameWorld world;
	public CacheClearTests(GameWorld world) { this.world = world; }

	[Fact]
	public void TheTitlesCacheClearEmptiesTheDownloadsAndTheNextStartFetchesThemAgain()
	{
		world.Home();
		string ui = Path.Combine(AssetPath.DownloadResourceSavePath, "etc", "ui.unity3d");
		Assert.True(File.Exists(ui));
		world.Title();
		GameWorld.Do("tap CacheClearButton", "wait 30", "tap common_btn_ok", "wait 60");
		Assert.Contains(Host.Program.Shown(), s => s.Text == "キャッシュをクリアしました。\n問題が解決されない場合はサポート窓口からご連絡ください。");
		Assert.False(Directory.Exists(AssetPath.DownloadResourceSavePath));
		GameWorld.Do("tap common_btn_ok", "wait 30", "tap StartButton");
		GameWorld.PastLoginBonus();
		Assert.True(File.Exists(ui));
		Assert.Contains(Host.Program.Shown(), s => s.Name == "ProducerName" && s.Text == "Tester One");
	}
}
