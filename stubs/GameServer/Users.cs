// Part of the game-server stand-in (see Program.cs), not the real server: per-user state.
using System.Text.Json;
using LitJson;

namespace GameServer;

// One player's state, kept in memory while the server runs.
public sealed class User
{
    public Dto.UserCommon Common = new();
    public string LoginId;                       // the device UUID bound to the account (X-idolconnect-myloginid)
    public string SessionId;
    public string TakeoverCode = "";
    public string TakeoverPassword = "";
    public long TakeoverRegist, TakeoverUpdate;

    public List<Dto.UserCard> Cards = new();
    public List<Dto.UserUnit> Units = new();
    public SortedDictionary<uint, Dto.UserItem> Items = new();
    public List<Dto.UserStory> Stories = new();
    public List<Dto.UserMusic> Music = new();
    public List<Dto.UserMusicScore> Scores = new();
    public List<Dto.UserIdol> Idols = new();
    public SortedDictionary<uint, int> CardCounts = new();  // times each card id was obtained
    public List<Dto.UserPresentBox> Presents = new();
    public List<Dto.UserUsingItem> UsingItems = new();
    public Dictionary<long, Dto.UserFriend> Friends = new();  // by the other user's id
    public List<Dto.UserTalkLog> Talk = new();
    public Dictionary<long, long> EventPoints = new();  // by event id: the events joined (event/getuserdata) and their points

    // login bonus: the sheet in progress, how many stamps of it are taken, the last bonus day
    public uint SheetId = 1;
    public int SheetStamps;
    public long LastBonusDay = -1;

    public long Id => Common.user_id;

    public int ItemCount(uint id) => Items.TryGetValue(id, out var it) ? it.quantity1 + it.quantity2 : 0;

    // Rewards go to the free stock (quantity2), purchases to the paid one (quantity1).
    public void AddItem(uint id, int count, bool paid = false)
    {
        if (!Items.TryGetValue(id, out var it)) Items[id] = it = new Dto.UserItem { id = id };
        if (paid) it.quantity1 += count; else it.quantity2 += count;
    }

    // Spends the free stock first. False (and nothing spent) when there is not enough.
    public bool SpendItem(uint id, int count)
    {
        if (count <= 0) return true;
        if (ItemCount(id) < count) return false;
        var it = Items[id];
        int fromFree = Math.Min(it.quantity2, count);
        it.quantity2 -= fromFree;
        it.quantity1 -= count - fromFree;
        return true;
    }
}

// The seeds in data/users.json (registered players) and the new-account template in data/server.json.
public sealed class PlayerSeed
{
    public long user_id;
    public string login_id = "";
    public string user_name = "";
    public string comment_text = "";
    public string takeover_code = "";
    public string password = "";
    public int level = 1;
    public int exp;
    public int tutorial_state = 1;
    public int birthday_date;
    public long regist_date;
    public Dto.UserItem[] items = new Dto.UserItem[0];
    public SeedCard[] cards = new SeedCard[0];
    public SeedUnit[] units = new SeedUnit[0];
    public Dto.UserStory[] stories = new Dto.UserStory[0];
    public Dto.UserMusic[] music = new Dto.UserMusic[0];
    public Dto.UserMusicScore[] scores = new Dto.UserMusicScore[0];
    public SeedPresent[] presents = new SeedPresent[0];
    public long[] friends = new long[0];
}

public sealed class SeedCard { public uint card_id; public int level = 1; public int exp; public int friendly; public int locked; }
public sealed class SeedUnit { public uint id; public string unit_name = ""; public int select_flag; public int[] cards = new int[0]; }
public sealed class SeedPresent { public int item_type = 1; public uint item_id; public int item_count; public string comment = ""; }

public sealed class ServerRules
{
    public long first_new_user_id = 100001;
    public int day_offset_hours = 9;       // login-bonus days are counted in this time zone (UTC+9)
    public int live_coin = 100;            // coins per cleared live
    public PlayerSeed new_user = new();
}

// What --state keeps between runs: every user and the store's counters.
public sealed class StoreState
{
    public List<User> Users = new();
    public List<string> Receipts = new();
    public long NextUserId, NextCardId, NextPresentId, NextTalkId;
}

public sealed class Store
{
    public readonly Master M;
    public readonly ServerRules Rules;
    public readonly Dictionary<long, User> Users = new();
    public readonly HashSet<string> Receipts = new();
    long nextUserId, nextCardId = 1, nextPresentId = 1, nextTalkId = 1;

    static readonly JsonSerializerOptions StateJson = new() { IncludeFields = true };

    // With a state file that exists, its users and counters replace the seeds of data/users.json.
    public Store(Master master, string dataDir, string stateFile = null)
    {
        M = master;
        string rulesFile = Path.Combine(dataDir, "server.json");
        Rules = File.Exists(rulesFile) ? JsonMapper.ToObject<ServerRules>(File.ReadAllText(rulesFile)) : new ServerRules();
        nextUserId = Rules.first_new_user_id;
        if (stateFile != null && File.Exists(stateFile))
        {
            var st = JsonSerializer.Deserialize<StoreState>(File.ReadAllText(stateFile), StateJson);
            foreach (var u in st.Users) Users[u.Id] = u;
            Receipts.UnionWith(st.Receipts);
            (nextUserId, nextCardId, nextPresentId, nextTalkId) = (st.NextUserId, st.NextCardId, st.NextPresentId, st.NextTalkId);
            return;
        }

        string usersFile = Path.Combine(dataDir, "users.json");
        var seeds = File.Exists(usersFile) ? JsonMapper.ToObject<PlayerSeed[]>(File.ReadAllText(usersFile)) : new PlayerSeed[0];
        long now = Clock.Now;
        foreach (var seed in seeds)
        {
            var u = FromSeed(seed, seed.user_id, now);
            if (!string.IsNullOrEmpty(seed.login_id)) u.LoginId = seed.login_id;
            Users[u.Id] = u;
            nextUserId = Math.Max(nextUserId, u.Id + 1);
        }
        // friendships named in the seeds hold both ways
        foreach (var seed in seeds)
            foreach (long other in seed.friends)
                if (Users.ContainsKey(other)) SetFriend(seed.user_id, other, 3, 3, now);
    }

    // Writes the users and counters to FILE.tmp, then moves it over FILE.
    public void Save(string stateFile)
    {
        var st = new StoreState
        {
            Users = Users.Values.ToList(), Receipts = Receipts.ToList(),
            NextUserId = nextUserId, NextCardId = nextCardId, NextPresentId = nextPresentId, NextTalkId = nextTalkId,
        };
        File.WriteAllText(stateFile + ".tmp", JsonSerializer.Serialize(st, StateJson));
        File.Move(stateFile + ".tmp", stateFile, true);
    }

    public User ByLogin(string loginId) =>
        string.IsNullOrEmpty(loginId) ? null : Users.Values.FirstOrDefault(u => u.LoginId == loginId);

    public User Get(long id) => Users.TryGetValue(id, out var u) ? u : null;

    public User NewUser(string loginId, long now)
    {
        var u = FromSeed(Rules.new_user, nextUserId++, now);
        u.LoginId = loginId;
        Users[u.Id] = u;
        return u;
    }

    User FromSeed(PlayerSeed seed, long id, long now)
    {
        var u = new User();
        var c = u.Common;
        c.user_id = id;
        c.user_name = seed.user_name ?? "";
        c.comment_text = seed.comment_text ?? "";
        c.level = Math.Max(1, seed.level);
        c.exp = seed.exp;
        c.tutorial_state = seed.tutorial_state;
        c.birthday_date = seed.birthday_date;
        c.regist_date = seed.regist_date > 0 ? seed.regist_date : now;
        c.update_date = now;
        ApplyLevelCaps(u);
        c.live_point = c.max_live_point;
        c.last_live_point_update_date = now;
        c.main_card_id = M.FirstCardId;
        c.main_card_level = 1;

        u.TakeoverCode = string.IsNullOrEmpty(seed.takeover_code) ? NewTakeoverCode(id) : seed.takeover_code;
        u.TakeoverPassword = seed.password ?? "";
        u.TakeoverRegist = u.TakeoverUpdate = c.regist_date;

        foreach (var it in seed.items) u.AddItem(it.id, it.quantity1, true);
        foreach (var it in seed.items) u.AddItem(it.id, it.quantity2);
        var seeded = new List<Dto.UserCard>();
        foreach (var sc in seed.cards)
            seeded.Add(AddCard(u, sc.card_id, sc.level, sc.exp, sc.friendly, sc.locked, c.regist_date));
        foreach (var su in seed.units)
        {
            var unit = new Dto.UserUnit { id = su.id, unit_name = su.unit_name ?? "", select_flag = su.select_flag };
            long Slot(int i) => i < su.cards.Length && su.cards[i] >= 1 && su.cards[i] <= seeded.Count ? seeded[su.cards[i] - 1].id : 0;
            unit.user_card_id1 = Slot(0); unit.user_card_id2 = Slot(1); unit.user_card_id3 = Slot(2);
            unit.user_card_id4 = Slot(3); unit.user_card_id5 = Slot(4);
            u.Units.Add(unit);
        }
        u.Stories.AddRange(seed.stories);
        u.Music.AddRange(seed.music);
        u.Scores.AddRange(seed.scores);
        foreach (var idol in M.Config.idol_data)
            u.Idols.Add(new Dto.UserIdol { idol_id = idol.id, idol_rank_id = 1, fan_nums = 0 });
        foreach (var p in seed.presents) AddPresent(u, p.item_type, p.item_id, p.item_count, p.comment, 0, now);
        RefreshMain(u);
        return u;
    }

    static string NewTakeoverCode(long id)
    {
        const string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        var rnd = Random.Shared;
        var chars = new char[10];
        for (int i = 0; i < chars.Length; i++) chars[i] = alphabet[rnd.Next(alphabet.Length)];
        return new string(chars);
    }

    public Dto.UserCard AddCard(User u, uint cardId, int level, int exp, int friendly, int locked, long now)
    {
        var card = new Dto.UserCard
        {
            id = nextCardId++, card_id = cardId, level = Math.Max(1, level), exp = exp, friendly = friendly, locked = locked, regist_date = now,
        };
        u.Cards.Add(card);
        u.CardCounts[cardId] = (u.CardCounts.TryGetValue(cardId, out int n) ? n : 0) + 1;
        return card;
    }

    public Dto.UserPresentBox AddPresent(User u, int itemType, uint itemId, int count, string comment, long fromUser, long now)
    {
        var p = new Dto.UserPresentBox
        {
            id = nextPresentId++, from_user_id = fromUser, status = 0, item_type = (uint)itemType, item_id = itemId, item_count = count,
            regist_date = now, update_date = now, expire_date = now + 30L * 86400, comment = comment ?? "",
        };
        u.Presents.Add(p);
        return p;
    }

    public Dto.UserTalkLog AddTalk(User u, long friendId, int sendType, string text, long now)
    {
        var t = new Dto.UserTalkLog { id = nextTalkId++, friend_id = friendId, send_type = sendType, regist_date = (uint)now, comment_text = text ?? "" };
        u.Talk.Add(t);
        return t;
    }

    // status of a as seen by a, and of b as seen by b (FriendState: 0 none, 1 applying, 2 pending, 3 friend)
    public void SetFriend(long a, long b, int statusOfA, int statusOfB, long now)
    {
        void One(long me, long you, int status)
        {
            var u = Get(me);
            if (u == null) return;
            if (status == 0) { u.Friends.Remove(you); return; }
            if (!u.Friends.TryGetValue(you, out var f))
                u.Friends[you] = f = new Dto.UserFriend { user_id_my = me, user_id_you = you, regist_date = now };
            f.status = status;
            f.update_date = now;
        }
        One(a, b, statusOfA);
        One(b, a, statusOfB);
    }

    // max LP and card slots for the level: the base values plus the exp table's additions below it
    public void ApplyLevelCaps(User u)
    {
        var c = u.Common;
        int lp = M.Common.default_live_point_max, cards = M.Common.default_card_max;
        for (int lv = 1; lv < c.level; lv++)
        {
            var row = M.ExpRow(lv);
            if (row == null) continue;
            lp += row.add_lp_max;
            cards += row.add_card_max;
        }
        if (M.Common.limit_live_point_max > 0) lp = Math.Min(lp, M.Common.limit_live_point_max);
        if (M.Common.limit_card_max > 0) cards = Math.Min(cards, M.Common.limit_card_max);
        c.max_live_point = Math.Max(c.max_live_point, lp);
        c.card_max = Math.Max(c.card_max, cards);
    }

    // Adds exp, levelling up by the exp table (GameStatus.BasePLvList.CalcLevel); a level-up refills LP.
    public void AddExp(User u, int add, long now)
    {
        var c = u.Common;
        int limit = M.Common.limit_level > 0 ? M.Common.limit_level : int.MaxValue;
        c.exp += Math.Max(0, add);
        bool up = false;
        while (true)
        {
            if (c.level >= limit) { c.level = limit; c.exp = 0; break; }
            int next = M.NextExp(c.level);
            if (next <= 0 || c.exp < next) break;
            c.exp -= next;
            c.level++;
            up = true;
        }
        if (up)
        {
            ApplyLevelCaps(u);
            SettleLp(u, now);
            c.live_point = Math.Max(c.live_point, c.max_live_point);
            c.last_live_point_update_date = now;
        }
    }

    // LP as the client computes it (GameStatus.UserCommon.getNowLp).
    public int NowLp(User u, long now)
    {
        var c = u.Common;
        int sec = Math.Max(1, M.Common.live_point_recovery_sec);
        long ready = c.live_point + Math.Max(0, now - c.last_live_point_update_date) / sec;
        if (ready > c.max_live_point) ready = c.max_live_point;
        if (ready < c.live_point) ready = c.live_point;
        return (int)ready;
    }

    // Folds the recovered LP into live_point, keeping the part of a recovery period already gone.
    public void SettleLp(User u, long now)
    {
        var c = u.Common;
        int sec = Math.Max(1, M.Common.live_point_recovery_sec);
        if (c.live_point >= c.max_live_point) { c.last_live_point_update_date = now; return; }
        long periods = Math.Max(0, now - c.last_live_point_update_date) / sec;
        if (c.live_point + periods >= c.max_live_point)
        {
            c.live_point = c.max_live_point;
            c.last_live_point_update_date = now;
        }
        else
        {
            c.live_point += (int)periods;
            c.last_live_point_update_date += periods * sec;
        }
    }

    // main_card_* and the unit totals of UserCommon follow the selected unit's first card.
    public void RefreshMain(User u)
    {
        var c = u.Common;
        var unit = u.Units.FirstOrDefault(x => x.select_flag == 1) ?? u.Units.FirstOrDefault();
        if (unit == null)
        {
            var first = u.Cards.FirstOrDefault();
            if (first != null) { c.main_card_id = first.card_id; c.main_card_level = first.level; }
            return;
        }
        long[] ids = { unit.user_card_id1, unit.user_card_id2, unit.user_card_id3, unit.user_card_id4, unit.user_card_id5 };
        var cards = ids.Select(id => u.Cards.FirstOrDefault(x => x.id == id)).Where(x => x != null).ToList();
        if (cards.Count > 0) { c.main_card_id = cards[0].card_id; c.main_card_level = cards[0].level; }
        // attrN_total sums the cards' attrN (CardAttr index N; index 0 is attr4, the life)
        c.main_unit_attr1_total = cards.Sum(x => M.CardAttr(x.card_id, x.level, 1));
        c.main_unit_attr2_total = cards.Sum(x => M.CardAttr(x.card_id, x.level, 2));
        c.main_unit_attr3_total = cards.Sum(x => M.CardAttr(x.card_id, x.level, 3));
        c.main_unit_attr4_total = cards.Sum(x => M.CardAttr(x.card_id, x.level, 0));
    }
}

public static class Clock
{
    public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
