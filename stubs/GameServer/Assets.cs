// Part of the game-server stand-in (see Program.cs), not the real server: file lists and generated placeholder files.
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

namespace GameServer;

// The asset host: AssetNew/list_v001_android.txt (every file), AssetNew/list_v001_download.txt (the files
// fetched at boot) and the files themselves, as the client's LoadStatus_DownloadFileList fetches them.
// List lines are "And_Comp/<path>,<version>"; the client saves each file under asset/<path> and finds it
// by file name. Files are made on request, none is stored:
// - asset bundles (.unity3d, .icdata) are placeholder bundles: UTF-8 text, first line ASSETBUNDLE, then
//   one asset name a line (optionally name:Type; "prefab/child" names a child of a prefab; name:TextAsset=TEXT
//   a text asset with the rest of the line as its text, e.g. a CSimpleWebWindow page). .ic* files are
//   scrambled with the client's Obfuscation, which it undoes before AssetBundle.LoadFromMemory;
// - .acb sound banks: a few placeholder bytes (a live song's first line names its length, "length=<s>",
//   which the CRI stand-in plays it for);
// - note charts (<note>_<Difficulty>.bin, etc/Tap_Adjustment.bin): the binary chart BMSE.ReadBinary reads;
// - motions (Live/*.bin other than charts): an empty ICMT record (Record.ReadRecord);
// - story scripts (story/<file>.bin): the binary table StoryScript.LoadBinary reads.
// Which files exist: data/assets.json lists the fixed bundles and the asset names in them; the rest follow
// from the master data (cards, idols, songs, stories, sounds, banners, cartoons).
public sealed class Assets
{
    sealed class Doc
    {
        public string platform_dir = "And_Comp";
        public int version = 1;
        public string[] boot_excludes = new string[0];
        public uint tutorial_story;
        public string[] charts = new string[0];
        public Bundle[] bundles = new Bundle[0];
    }
    sealed class Bundle { public string path; public string note; public string[] assets = new string[0]; }

    readonly Doc doc;
    readonly Master m;
    readonly string obfuscationKey;
    // relative path (e.g. "etc/ui.unity3d") → maker of its bytes, in list order
    readonly List<(string path, Func<byte[]> make)> files = new();
    readonly Dictionary<string, Func<byte[]>> byDownloadPath = new();
    readonly Dictionary<string, byte[]> cache = new();

    public Assets(string dataDir, Master master, string obfuscationKey)
    {
        m = master;
        this.obfuscationKey = obfuscationKey;
        string file = Path.Combine(dataDir, "assets.json");
        doc = File.Exists(file) ? JsonMapper.ToObject<Doc>(File.ReadAllText(file)) : new Doc();
        Build();
        foreach (var (path, make) in files)
        {
            string dl = doc.platform_dir + "/" + path;
            if (byDownloadPath.ContainsKey(dl)) continue;
            byDownloadPath[dl] = make;
        }
        byDownloadPath["list_v001_android.txt"] = () => List(_ => true);
        byDownloadPath["list_v001_download.txt"] = () => List(p => !doc.boot_excludes.Any(x => p.StartsWith(x, StringComparison.OrdinalIgnoreCase)));
    }

    public byte[] Get(string downloadPath)
    {
        lock (cache)
        {
            if (cache.TryGetValue(downloadPath, out var data)) return data;
            if (!byDownloadPath.TryGetValue(downloadPath, out var make)) return null;
            return cache[downloadPath] = make();
        }
    }

    byte[] List(Func<string, bool> take)
    {
        var sb = new StringBuilder();
        var seen = new HashSet<string>();
        foreach (var (path, _) in files)
            if (take(path) && seen.Add(path)) sb.Append(doc.platform_dir).Append('/').Append(path).Append(',').Append(doc.version).Append('\n');
        return Encoding.UTF8.GetBytes(sb.ToString());
    }

    void AddBundle(string path, IEnumerable<string> assets)
    {
        var names = assets.SelectMany(Expand).ToList();
        files.Add((path, () =>
        {
            byte[] text = Encoding.UTF8.GetBytes("ASSETBUNDLE\n" + string.Join("\n", names) + "\n");
            return Path.GetExtension(path).StartsWith(".ic", StringComparison.OrdinalIgnoreCase) ? Obfuscation.Encrypt(text, obfuscationKey) : text;
        }));
    }

    void Add(string path, Func<byte[]> make) => files.Add((path, make));

    // "name_{0..9}" and "name_{01..09}" stand for a run of names (zero-padded to the width of the first bound).
    static IEnumerable<string> Expand(string name)
    {
        var match = Regex.Match(name, @"\{(\d+)\.\.(\d+)\}");
        if (!match.Success) { yield return name; yield break; }
        int from = int.Parse(match.Groups[1].Value), to = int.Parse(match.Groups[2].Value), width = match.Groups[1].Value.Length;
        for (int i = from; i <= to; i++)
            foreach (string rest in Expand(name.Substring(0, match.Index) + i.ToString().PadLeft(width, '0') + name.Substring(match.Index + match.Length)))
                yield return rest;
    }

    void Build()
    {
        var cfg = m.Config;
        foreach (var b in doc.bundles) AddBundle(b.path, b.assets);
        foreach (string chart in doc.charts) Add(chart, () => Chart(9));

        // cards: iccard/card_II_RR_NNNN_{n,t,h,r,f}.icdata for both stages (GameStatus.UserCard.getCardFileName)
        foreach (var c in cfg.card_info)
            foreach (uint id in new[] { c.card_id0, c.card_id1 }.Where(x => x != 0).Distinct())
                foreach (char kind in "nthrf")
                {
                    string name = string.Format("card_{0:D2}_{1:D2}_{2:D4}_{3}", id % 100000000 / 1000000, id % 1000000 / 10000, id % 10000, kind);
                    AddBundle("iccard/" + name + ".icdata", new[] { name });
                }
        foreach (var idol in cfg.idol_data)
        {
            AddBundle(string.Format("etc/ui_character{0:D2}.unity3d", idol.id), new[] { string.Format("ui_character{0:D2}", idol.id) });
            // loading-screen SD characters (CLoadingSDChara): every child of the prefab SD_NN is shown in turn
            string sd = string.Format("SD_{0:D2}", idol.id);
            AddBundle("etc/" + sd.ToLowerInvariant() + ".unity3d", new[] { sd, sd + "/" + sd.ToLowerInvariant() + "_01", sd + "/" + sd.ToLowerInvariant() + "_02" });
        }
        foreach (var res in cfg.music_resinfo)
            AddBundle("jacket/" + (res.file_name_resource + "_jacket").ToLowerInvariant() + ".unity3d", new[] { res.file_name_resource + "_jacket" });
        var banners = cfg.home_banner.Select(b => b.banner_file).Concat(cfg.gacha_type.Select(g => g.banner_asset)).Concat(cfg.event_list.Select(e => e.banner_file));
        foreach (string banner in banners.Where(b => !string.IsNullOrEmpty(b)).Distinct())
            AddBundle("banner/" + banner.ToLowerInvariant() + ".unity3d", new[] { banner });
        foreach (var e in cfg.event_list)
        {
            if (!string.IsNullOrEmpty(e.back_file)) AddBundle("etc/" + e.back_file.ToLowerInvariant() + ".unity3d", new[] { e.back_file });
            // the rules window (CSimpleWebWindow): the page index as a TextAsset, like etc/help; a bundle of the
            // same path in assets.json (with the page's text) comes first and is the one served
            if (!string.IsNullOrEmpty(e.event_help_file)) AddBundle("etc/" + e.event_help_file.ToLowerInvariant() + ".unity3d", new[] { "index:TextAsset" });
        }
        foreach (var c in cfg.cartoon)
            AddBundle(string.Format("cartoon/cartoon_{0:D3}.unity3d", c.id), new[] { string.Format("cartoon_{0:D3}", c.id) });
        foreach (string acb in cfg.system_sound.Select(s => s.acb_file).Where(s => !string.IsNullOrEmpty(s)).Distinct())
            Add("syssound/" + acb + ".acb", () => Acb(acb));

        foreach (var s in cfg.story_list)
        {
            if (string.IsNullOrEmpty(s.file_name)) continue;
            var story = s;
            Add("story/" + s.file_name + ".bin", () => StoryScriptFile(story, story.story_id == doc.tutorial_story));
            Add("story/" + s.file_name + ".acb", () => Acb(story.file_name));
        }

        // Live: the files LivePlayer.getFileList and MusicInfo name, for every song, position and card model
        var idols = cfg.card_info.Select(c => c.chara_id).Where(x => x != 0).Distinct().OrderBy(x => x).ToList();
        var costumes = cfg.card_info.Select(c => c.costume_model).Distinct().OrderBy(x => x).ToList();
        foreach (var res in cfg.music_resinfo)
        {
            string f = res.file_name_resource;
            Add("Live/" + f + "_cam.bin", Motion);
            foreach (int idol in new[] { res.idol_id1, res.idol_id2, res.idol_id3 }.Where(x => x > 0).Distinct())
                Add(string.Format("Live/{0}_{1:D2}.acb", f, idol), () => Encoding.ASCII.GetBytes("length=" + SongSeconds + "\nACB placeholder " + f + "\n"));
            foreach (string p in new[] { "L", "C", "R" })
            {
                Add(string.Format("Live/{0}_{1}_character01_body01.bin", f, p), Motion);
                foreach (uint c in idols) Add(string.Format("Live/{0}_{1}_character{2:D2}_hair01.bin", f, p, c), Motion);
                foreach (uint k in costumes) Add(string.Format("Live/{0}_{1}_costume{2:D2}.bin", f, p, k), Motion);
            }
        }
        foreach (uint stage in cfg.music_resinfo.Select(r => r.stage_model_id).Append(1u).Distinct().OrderBy(x => x))
            AddBundle(string.Format("Live/stage{0:D2}.icdata", stage), new[] { string.Format("stage{0:D2}", stage) });
        AddBundle("Live/camera01.icdata", new[] { "camera01", "camera01/CameraRoot", "camera01/CameraRoot/Camera:Camera" });
        foreach (var (chara, body) in cfg.card_info.Select(c => (c.chara_id, c.body_model)).Distinct())
            AddBundle(string.Format("Live/character{0:D2}_body{1:D2}.icdata", chara, body), new[] { string.Format("character{0:D2}_body{1:D2}", chara, body) });
        foreach (uint chara in idols)
            AddBundle(string.Format("Live/character{0:D2}_hair01.icdata", chara), new[] { string.Format("character{0:D2}_hair01", chara) });
        foreach (uint k in costumes)
            AddBundle(string.Format("Live/costume{0:D2}.icdata", k), new[] { string.Format("costume{0:D2}", k), string.Format("costume{0:D2}/ChangeMaterials", k) });
        string[] difficulty = { "_Easy", "_Normal", "_Hard", "_Expert" };
        int[] lanes = { 5, 7, 9, 9 };
        foreach (var info in cfg.music_info)
            for (int d = 0; d < 4; d++)
            {
                int l = lanes[d];
                Add("Live/" + info.file_name_note + difficulty[d] + ".bin", () => Chart(l));
            }
    }

    static byte[] Acb(string name) => Encoding.ASCII.GetBytes("ACB placeholder " + name + "\n");

    // Record.ReadRecord: "ICMT", version 0x00010000, no position/rotation/shape names, one empty frame.
    static byte[] Motion()
    {
        using var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms))
        {
            w.Write(Encoding.ASCII.GetBytes("ICMT"));
            w.Write(0x00010000);
            w.Write(0); w.Write(0); w.Write(0);
            w.Write(1);
        }
        return ms.ToArray();
    }

    // A live song lasts its chart's notes and 3 s after them, so the live ends soon after its last note.
    const int SongSeconds = 24;

    // BMSE.ReadBinary: int32 count, then per note: index, start/end seconds, lanes, long/asterisk flags,
    // and two link lists (empty here). 24 taps, one every 0.75 s from 3 s, walking over the lanes.
    static byte[] Chart(int laneCount)
    {
        using var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms))
        {
            const int count = 24;
            w.Write(count);
            for (int i = 0; i < count; i++)
            {
                int lane = i % laneCount;
                double t = 3.0 + 0.75 * i;
                w.Write(i); w.Write(t); w.Write(t); w.Write(lane); w.Write(lane);
                w.Write(false); w.Write(false); w.Write(false);
                w.Write(0); w.Write(0);
            }
        }
        return ms.ToArray();
    }

    // StoryScript.LoadBinary: int32 rows+1, int32 field count, the field names, then per row an int32
    // field count and the values as strings. Rows with tutorial N are shown in tutorial part N; the
    // tutorial story has one row per part 1-5 besides its ordinary rows (tutorial 0).
    byte[] StoryScriptFile(Dto.BaseStory story, bool tutorial)
    {
        string[] fields = { "no", "name", "text", "icon", "chrA", "faceA", "costumeA", "back", "voice", "bgm", "se", "tutorial" };
        var rows = new List<string[]>();
        string title = string.IsNullOrEmpty(story.story_name) ? story.file_name : story.story_name;
        rows.Add(new[] { "1", "", title, "", "", "", "", "", "", "", "", "0" });
        rows.Add(new[] { "2", "？？？", "（" + title + "のお話です）", "", "", "", "", "", "", "", "", "0" });
        rows.Add(new[] { "3", "主人公", "よろしくお願いします。", "", "", "", "", "", "", "", "", "0" });
        if (tutorial)
            for (int part = 1; part <= 5; part++)
                rows.Add(new[] { (rows.Count + 1).ToString(), "", "チュートリアル " + part, "", "", "", "", "", "", "", "", part.ToString() });
        using var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms, Encoding.UTF8))
        {
            w.Write(rows.Count + 1);
            w.Write(fields.Length);
            foreach (string f in fields) w.Write(f);
            foreach (var row in rows)
            {
                w.Write(row.Length);
                foreach (string v in row) w.Write(v);
            }
        }
        return ms.ToArray();
    }
}
