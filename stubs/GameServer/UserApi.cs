// Part of the game-server stand-in (see Program.cs), not the real server: user handlers.
using System.Security.Cryptography;
using LitJson;

namespace GameServer;

// user/*: accounts, login, profile, takeover, story and music flags, the login bonus.
static class UserApi
{
    static T CopyCommon<T>(Dto.UserCommon c) where T : Dto.UserCommon, new()
    {
        var t = new T();
        foreach (var f in typeof(Dto.UserCommon).GetFields()) f.SetValue(t, f.GetValue(c));
        return t;
    }

    static Dto.UserLoginInfo LoginInfo(User u)
    {
        var info = CopyCommon<Dto.UserLoginInfo>(u.Common);
        info.login_id = u.LoginId ?? "";
        return info;
    }

    static void StartSession(Request r, User u)
    {
        u.SessionId = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        r.NewSession = u.SessionId;
    }

    // A new account (header myloginid = a fresh UUID) starts at the tutorial's first state (tutorial_state 0).
    [Api("user/new")]
    static object[] New(Request r)
    {
        if (string.IsNullOrEmpty(r.LoginId)) throw new ApiError(ApiError.ReqHeader, "no X-idolconnect-myloginid");
        if (r.Store.ByLogin(r.LoginId) != null) throw new ApiError(ApiError.DataRegistered, "login id already registered");
        var u = r.Store.NewUser(r.LoginId, r.Now);
        StartSession(r, u);
        return new object[] { LoginInfo(u) };
    }

    // An unknown login id answers DB_RECORD_ERROR, on which the client switches to user/new.
    [Api("user/login")]
    static object[] Login(Request r)
    {
        var u = r.Store.ByLogin(r.LoginId) ?? throw new ApiError(ApiError.DbRecord, "unknown login id");
        u.Common.update_date = r.Now;
        StartSession(r, u);
        return new object[] { LoginInfo(u) };
    }

    [Api("user/getdata")]
    static object[] GetData(Request r) => new object[] { r.User.Common };

    // Applies the UserCommon fields present in the body (the client's UpdateUserCommon_* records).
    [Api("user/setdata")]
    static object[] SetData(Request r)
    {
        var u = r.User;
        var c = u.Common;
        JsonData body = r.BodyJson();
        if (!body.IsObject) throw new ApiError(ApiError.ReqParam, "body is not an object");
        var keys = new HashSet<string>(((System.Collections.IDictionary)body).Keys.Cast<string>());
        string Str(string k) => body[k] == null ? "" : body[k].IsString ? (string)body[k] : body[k].ToString();
        long Num(string k) => body[k] == null ? 0 : body[k].IsLong ? (long)body[k] : body[k].IsInt ? (int)body[k] : long.Parse(body[k].ToString());
        if (keys.Contains("user_name"))
        {
            string name = Str("user_name");
            if (name.Length == 0 || name.Length > 20) throw new ApiError(ApiError.ReqParam, "user_name length");
            c.user_name = name;
        }
        if (keys.Contains("comment_text")) c.comment_text = Str("comment_text");
        if (keys.Contains("tutorial_state")) c.tutorial_state = (int)Num("tutorial_state");
        if (keys.Contains("birthday_date")) c.birthday_date = (int)Num("birthday_date");
        if (keys.Contains("level")) c.level = Math.Max(1, (int)Num("level"));
        if (keys.Contains("exp")) c.exp = Math.Max(0, (int)Num("exp"));
        if (keys.Contains("max_live_point")) c.max_live_point = (int)Num("max_live_point");
        if (keys.Contains("card_max")) c.card_max = (int)Num("card_max");
        if (keys.Contains("live_point")) c.live_point = Math.Max(0, (int)Num("live_point"));
        if (keys.Contains("last_live_point_update_date")) c.last_live_point_update_date = Num("last_live_point_update_date");
        c.update_date = r.Now;
        return new object[] { c };
    }

    [Api("user/getidoldata")]
    static object[] GetIdolData(Request r) => r.User.Idols.ToArray();

    [Api("user/getscoredata")]
    static object[] GetScoreData(Request r) => r.User.Scores.ToArray();

    [Api("user/getmusicdata")]
    static object[] GetMusicData(Request r) => r.User.Music.ToArray();

    [Api("user/setmusicdata")]
    static object[] SetMusicData(Request r)
    {
        var u = r.User;
        foreach (var m in r.BodyAs<Dto.UserMusic[]>())
        {
            if (!r.M.Config.music_resinfo.Any(x => x.id == m.id)) throw new ApiError(ApiError.ReqParam, "unknown music " + m.id);
            var have = u.Music.FirstOrDefault(x => x.id == m.id);
            if (have == null) u.Music.Add(have = new Dto.UserMusic { id = m.id });
            have.release_flag = m.release_flag;
            have.show_mode = m.show_mode;
        }
        return u.Music.ToArray();
    }

    [Api("user/getstorydata")]
    static object[] GetStoryData(Request r) => r.User.Stories.ToArray();

    [Api("user/setstorydata")]
    static object[] SetStoryData(Request r)
    {
        var u = r.User;
        foreach (var s in r.BodyAs<Dto.UserStory[]>())
        {
            if (!r.M.Config.story_list.Any(x => x.story_id == s.story_id)) throw new ApiError(ApiError.ReqParam, "unknown story " + s.story_id);
            var have = u.Stories.FirstOrDefault(x => x.story_id == s.story_id);
            if (have == null) u.Stories.Add(have = new Dto.UserStory { story_id = s.story_id });
            have.kidoku_flag = Math.Max(have.kidoku_flag, s.kidoku_flag);
        }
        return u.Stories.ToArray();
    }

    [Api("user/getmultidata")]
    static object[] GetMultiData(Request r)
    {
        _ = r.User;
        var ids = r.BodyAs<Dto.SendMultiUser>().user_id ?? new List<long>();
        return ids.Distinct().Select(id => r.Store.Get(id)).Where(u => u != null).Select(u => (object)u.Common).ToArray();
    }

    // Guests for a live: players who finished the tutorial, other than the caller and the excluded ids.
    // When the exclusions leave nobody, excluded players are offered again (the client needs one guest).
    [Api("user/getrandomdata")]
    static object[] GetRandomData(Request r)
    {
        var me = r.User;
        var req = r.BodyAs<RandomRequest>();
        var excluded = new HashSet<long>(req.exclude_user_id ?? new long[0]);
        var others = r.Store.Users.Values.Where(u => u.Id != me.Id && u.Common.tutorial_state == 1).ToList();
        var pick = others.Where(u => !excluded.Contains(u.Id)).OrderBy(_ => Random.Shared.Next()).ToList();
        if (pick.Count == 0) pick = others.OrderBy(_ => Random.Shared.Next()).ToList();
        return pick.Take(Math.Max(0, req.get_count)).Select(u => (object)u.Common).ToArray();
    }

    sealed class RandomRequest { public long[] exclude_user_id; public int get_count; }

    static Dto.UserTakeOver TakeOver(User u) => new()
    {
        user_id = u.Id, takeover_code = u.TakeoverCode, password = u.TakeoverPassword, regist_date = u.TakeoverRegist, update_date = u.TakeoverUpdate,
    };

    [Api("user/gettakeoverdata")]
    static object[] GetTakeoverData(Request r) => new object[] { TakeOver(r.User) };

    [Api("user/settakeoverdata")]
    static object[] SetTakeoverData(Request r)
    {
        var u = r.User;
        string pw = r.BodyAs<TakeoverRequest>().password ?? "";
        if (pw.Length < 4 || pw.Length > 16) throw new ApiError(ApiError.ReqParam, "password length");
        u.TakeoverPassword = pw;
        u.TakeoverUpdate = r.Now;
        return new object[] { TakeOver(u) };
    }

    sealed class TakeoverRequest { public string takeover_code; public string password; public int new_uuid; }

    static User FindTakeover(Request r, TakeoverRequest req)
    {
        string code = (req.takeover_code ?? "").Trim();
        string pw = req.password ?? "";
        var u = r.Store.Users.Values.FirstOrDefault(x => string.Equals(x.TakeoverCode, code, StringComparison.OrdinalIgnoreCase));
        if (u == null || u.TakeoverPassword.Length == 0 || u.TakeoverPassword != pw)
            throw new ApiError(ApiError.DbRecord, "takeover code or password does not match");
        return u;
    }

    [Api("user/checktakeoverdata")]
    static object[] CheckTakeoverData(Request r)
    {
        var u = FindTakeover(r, r.BodyAs<TakeoverRequest>());
        return new object[] { new Dto.JsonResult_TakeOver { user_data = new[] { u.Common }, takeover_data = new[] { TakeOver(u) } } };
    }

    // Binds the caller's device (myloginid) to the account; the device the account had before loses it
    // (its next user/login answers DB_RECORD_ERROR), and so does the account this device had. The code
    // and password stay valid, so a registered player of data/users.json can be taken over again.
    [Api("user/movetakeoverdata")]
    static object[] MoveTakeoverData(Request r)
    {
        if (string.IsNullOrEmpty(r.LoginId)) throw new ApiError(ApiError.ReqHeader, "no X-idolconnect-myloginid");
        var req = r.BodyAs<TakeoverRequest>();
        var target = FindTakeover(r, req);
        var holder = r.Store.ByLogin(r.LoginId);
        if (req.new_uuid == 1 && holder != null && holder != target) throw new ApiError(ApiError.DataRegistered, "new login id already registered");
        if (holder != null && holder != target) holder.LoginId = null;
        target.LoginId = r.LoginId;
        target.TakeoverUpdate = r.Now;
        StartSession(r, target);
        return new object[0];
    }

    // On the first call of a new day (days counted in UTC + day_offset_hours) the next stamp of the
    // login sheet is taken and its reward goes to the present box; login_new_day tells the client to
    // show the sheet. A finished sheet starts over.
    [Api("user/loginbonus")]
    static object[] LoginBonus(Request r)
    {
        var u = r.User;
        long day = (r.Now + r.Store.Rules.day_offset_hours * 3600L) / 86400;
        var sheet = r.M.Config.login_sheet.Where(s => s.sheet_id == u.SheetId).OrderBy(s => s.event_day).ThenBy(s => s.id).ToArray();
        bool newDay = day != u.LastBonusDay && sheet.Length > 0;
        if (newDay)
        {
            u.LastBonusDay = day;
            if (u.SheetStamps >= sheet.Length) u.SheetStamps = 0;
            var stamp = sheet[u.SheetStamps];
            u.SheetStamps++;
            var gift = r.M.PresentItemType(stamp.present_item_type_id);
            if (gift != null)
                r.Store.AddPresent(u, (int)gift.item_type, gift.item_id, gift.item_num, "ログインボーナス " + stamp.event_day + "日目", 0, r.Now);
        }
        var bonus = CopyCommon<Dto.UserLoginBonus>(u.Common);
        bonus.login_id = u.LoginId ?? "";
        bonus.login_new_day = newDay ? 1 : 0;
        long dayEnd = (day + 1) * 86400 - r.Store.Rules.day_offset_hours * 3600L;
        bonus.user_login_sheet = sheet.Length == 0 ? new Dto.UserLoginSheet[0] : new[]
        {
            new Dto.UserLoginSheet
            {
                id = 1,   // login_event_info id; 1 is the everyday sheet
                sheet_count = u.SheetStamps,
                stamp_data = sheet.Select((s, i) => new Dto.UserLoginStamp
                {
                    id = s.id, sheet_id = s.sheet_id, event_day = s.event_day, present_item_type_id = s.present_item_type_id,
                    get_flag = i < u.SheetStamps ? 1 : 0,
                }).ToArray(),
                expire_date = dayEnd,
                complete = u.SheetStamps >= sheet.Length ? 1 : 0,
                next_sheet_id = u.SheetId,
            },
        };
        return new object[] { bonus };
    }
}
