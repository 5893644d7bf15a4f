// Stand-in for the game's HTTP server. The real server can't be had; this console program answers the
// client's API calls (src/HttpAPI_*.cs) and serves its file lists and placeholder asset files, so that
// the client's code can run against it. It is a plain stand-in, not a rebuilt server: state lives in
// memory while it runs (and in the --state file, if one is given), master data and registered players
// come from plain JSON in the data folder.
//
// Settings (command line, then environment, then default):
//   --host ADDR     GAME_SERVER_HOST      127.0.0.1   (the address to listen on; the client's WWW sends its requests to the same variable)
//   --port N        GAME_SERVER_PORT      10080
//   --data DIR      GAME_SERVER_DATA      the data folder beside the program (copied to the build output)
//   --aes-key K     GAME_SERVER_AES_KEY   StandInAesKey16b   (must equal the client's HttpConnection.AES_KEY, 16 chars)
//   --obf-key K     GAME_SERVER_OBF_KEY   OBFUSCATION-KEY-PLACEHOLDER-   (key the client's .ic* loaders de-obfuscate with)
//   --plain         GAME_SERVER_PLAIN=1   replies as plain JSON with X-idolconnect-enc: off (for looking at traffic)
//   --quiet         GAME_SERVER_QUIET=1   no request log on standard output
//   --state FILE    GAME_SERVER_STATE     none: users and counters in memory only; with FILE: loaded from it at
//                                         start if it exists (instead of data/users.json), written back after each API request
namespace GameServer;

public sealed class Settings
{
    public string Host = "127.0.0.1";
    public int Port = 10080;
    public string DataDir;
    public string StateFile;
    public string AesKey = "StandInAesKey16b";
    public string ObfuscationKey = "OBFUSCATION-KEY-PLACEHOLDER-";
    public bool Plain;
    public bool Quiet;

    public static Settings Parse(string[] args)
    {
        var s = new Settings();
        string Env(string name) => Environment.GetEnvironmentVariable(name);
        if (!string.IsNullOrEmpty(Env("GAME_SERVER_HOST"))) s.Host = Env("GAME_SERVER_HOST");
        if (int.TryParse(Env("GAME_SERVER_PORT"), out int envPort)) s.Port = envPort;
        if (!string.IsNullOrEmpty(Env("GAME_SERVER_DATA"))) s.DataDir = Env("GAME_SERVER_DATA");
        if (!string.IsNullOrEmpty(Env("GAME_SERVER_STATE"))) s.StateFile = Env("GAME_SERVER_STATE");
        if (!string.IsNullOrEmpty(Env("GAME_SERVER_AES_KEY"))) s.AesKey = Env("GAME_SERVER_AES_KEY");
        if (!string.IsNullOrEmpty(Env("GAME_SERVER_OBF_KEY"))) s.ObfuscationKey = Env("GAME_SERVER_OBF_KEY");
        s.Plain = Env("GAME_SERVER_PLAIN") == "1";
        s.Quiet = Env("GAME_SERVER_QUIET") == "1";

        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
            switch (args[i])
            {
                case "--host": s.Host = Next(); break;
                case "--port": s.Port = int.Parse(Next()); break;
                case "--data": s.DataDir = Next(); break;
                case "--state": s.StateFile = Next(); break;
                case "--aes-key": s.AesKey = Next(); break;
                case "--obf-key": s.ObfuscationKey = Next(); break;
                case "--plain": s.Plain = true; break;
                case "--quiet": s.Quiet = true; break;
                default: throw new ArgumentException("unknown argument " + args[i]);
            }
        }
        s.DataDir ??= DefaultDataDir();
        if (!Directory.Exists(s.DataDir)) throw new ArgumentException("data folder not found: " + s.DataDir);
        if (System.Text.Encoding.UTF8.GetByteCount(s.AesKey) != 16)
            throw new ArgumentException("the AES key must be 16 bytes (AES-128), got \"" + s.AesKey + "\"");
        return s;
    }

    // The data folder copied beside the program; when run from the project folder, the one there.
    static string DefaultDataDir()
    {
        string beside = Path.Combine(AppContext.BaseDirectory, "data");
        if (Directory.Exists(beside)) return beside;
        return Path.Combine(Directory.GetCurrentDirectory(), "data");
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        Settings settings;
        Server server;
        try
        {
            settings = Settings.Parse(args);
            server = new Server(settings);
        }
        catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); return 2; }
        Console.WriteLine("GameServer: data " + Path.GetFullPath(settings.DataDir) + ", " + server.Paths.Count() + " API paths");

        using var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Cancel(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Cancel();
        try { HttpHost.Run(settings.Host, settings.Port, server.Handle, stop.Token); }
        catch (Exception e) { Console.Error.WriteLine("GameServer: cannot listen on " + settings.Host + ":" + settings.Port + ": " + e.Message); return 1; }
        return 0;
    }
}
