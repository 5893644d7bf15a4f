// Part of the game-server stand-in (see Program.cs), not the real server: config handler.
namespace GameServer;

static class ConfigApi
{
    // Every master table and the asset root (resource_download_url), from data/master/.
    [Api("config/getgameconfig")]
    static object[] GetGameConfig(Request r) => new object[] { r.M.Config };
}
