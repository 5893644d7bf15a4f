// Part of the game-server stand-in (see Program.cs), not the real server: live, friend and event handlers.
namespace GameServer;

// friend/*, live/*, event/*.
static class LiveSocialApi
{
    [Api("friend/getdata")]
    static object[] FriendGetData(Request r) => r.User.Friends.Values.OrderBy(f => f.user_id_you).ToArray();

    // update_status: 1 applies (the other side sees "pending" 2), 3 accepts (both friends), 0 refuses or breaks.
    [Api("friend/setdata")]
    static object[] FriendSetData(Request r)
    {
        var u = r.User;
        long you = r.QLong("user_id_you");
        int status = (int)r.QLong("update_status");
        if (you == u.Id || r.Store.Get(you) == null) throw new ApiError(ApiError.DbRecord, "no user " + you);
        switch (status)
        {
            case 1:
                if (u.Friends.Count(f => f.Value.status == 3) >= 50) throw new ApiError(ApiError.LimitFriends, "too many friends");
                r.Store.SetFriend(u.Id, you, 1, 2, r.Now);
                break;
            case 3: r.Store.SetFriend(u.Id, you, 3, 3, r.Now); break;
            case 0: r.Store.SetFriend(u.Id, you, 0, 0, r.Now); break;
            default: throw new ApiError(ApiError.ReqParam, "update_status " + status);
        }
        return new object[0];
    }

    [Api("friend/getmessage")]
    static object[] FriendGetMessage(Request r) => r.User.Talk.OrderBy(t => t.id).ToArray();

    // The message goes into both logs: sent (send_type 1) for the sender, received (2) for the friend.
    [Api("friend/sendmessage")]
    static object[] FriendSendMessage(Request r)
    {
        var u = r.User;
        var req = r.BodyAs<SendMessage>();
        var to = r.Store.Get(req.friend_id) ?? throw new ApiError(ApiError.DbRecord, "no user " + req.friend_id);
        r.Store.AddTalk(u, to.Id, 1, req.comment_text, r.Now);
        r.Store.AddTalk(to, u.Id, 2, req.comment_text, r.Now);
        return new object[0];
    }

    sealed class SendMessage { public long friend_id; public string comment_text; }

    // Spends the song's cost for the difficulty: LP when use_item_id is 0, otherwise that item.
    // An event start (event_id, use_lp) spends use_lp LP.
    [Api("live/startplay")]
    static object[] StartPlay(Request r)
    {
        var u = r.User;
        int cost;
        uint item = 0;
        if (r.Query.ContainsKey("event_id")) cost = (int)r.QLong("use_lp", 0);
        else
        {
            var info = r.M.MusicInfoByMusicId((uint)r.QLong("music_id")) ?? throw new ApiError(ApiError.DbRecord, "no music");
            (item, cost) = Cost(info, (int)r.QLong("music_level"));
        }
        if (item == 0)
        {
            r.Store.SettleLp(u, r.Now);
            if (u.Common.live_point < cost) throw new ApiError(ApiError.LackLp, "LP");
            u.Common.live_point -= cost;
        }
        else if (!u.SpendItem(item, cost)) throw new ApiError(ApiError.LackItem, "item " + item);
        return new object[0];
    }

    // The item (0: LP) and how many a difficulty of the song costs.
    static (uint item, int num) Cost(Dto.BaseMusicInfo info, int level) => level switch
    {
        1 => ((uint)info.use_item_id1, info.use_num1),
        2 => ((uint)info.use_item_id2, info.use_num2),
        3 => ((uint)info.use_item_id3, info.use_num3),
        4 => ((uint)info.use_item_id4, info.use_num4),
        _ => throw new ApiError(ApiError.ReqParam, "music_level " + level),
    };

    sealed class EndPlay
    {
        public int music_id, music_level, team_cleard, score_rank_id, combo_rank_id;
        public long score, combo, max_combo, exp;
        public FriendlyUp card_friendly = new();
        public FanUp[] idol_fan = new FanUp[0];
    }
    sealed class FriendlyUp { public int id, user_card_id1, user_card_id2, user_card_id3, user_card_id4, user_card_id5; }
    sealed class FanUp { public int id; public long fan; }

    // Result of a live: exp (levels and LP/slot caps follow the exp table), coins, the best score per
    // difficulty, the rewards of new ranks, friendship of the unit's cards (capped by the card's max), fans
    // of the idols (rank by idol_rank), points of the running events.
    [Api("live/endplay")]
    static object[] EndPlayApi(Request r)
    {
        var u = r.User;
        var req = r.BodyAs<EndPlay>();
        int d = req.music_level;
        if (d < 1 || d > 4) throw new ApiError(ApiError.ReqParam, "music_level " + d);
        r.Store.SettleLp(u, r.Now);
        r.Store.AddExp(u, (int)Math.Max(0, req.exp), r.Now);
        bool cleared = req.score_rank_id > 0 || req.score > 0;
        int coin = cleared ? r.Store.Rules.live_coin : 0;
        u.AddItem(2, coin);

        var s = u.Scores.FirstOrDefault(x => x.music_id == req.music_id);
        if (s == null) u.Scores.Add(s = new Dto.UserMusicScore { music_id = (uint)req.music_id });
        void Best(string field, long value)
        {
            var f = typeof(Dto.UserMusicScore).GetField(field + d);
            if (f.FieldType == typeof(uint)) { if (value > (uint)f.GetValue(s)) f.SetValue(s, (uint)value); }
            else if (value > (int)f.GetValue(s)) f.SetValue(s, (int)value);
        }
        // A new score or combo rank sends the reward of each rank it passes to the present box, as the result
        // tells (UserMusicScore.updateScoreRankID; music_reward_item lists C..S after the NotClear and D slots).
        var rewards = r.M.Config.music_reward_item.FirstOrDefault(x => x.id == req.music_id);
        void RankRewards(string kind, string label, int rank)
        {
            if (rewards == null) return;
            int prev = (int)(uint)typeof(Dto.UserMusicScore).GetField(kind + "_rank_id" + d).GetValue(s);
            string[] ids = ("0,0," + typeof(Dto.BaseMusicRewardItem).GetField(kind + "_reward" + d).GetValue(rewards)).TrimEnd(',').Split(',');
            for (int k = prev + 1; k <= rank && k < ids.Length; k++)
            {
                var gift = r.M.PresentItemType(uint.TryParse(ids[k], out uint id) ? id : 0);
                string name = r.M.Config.music_rank.FirstOrDefault(x => x.id == k)?.rank_name;
                if (gift != null) r.Store.AddPresent(u, (int)gift.item_type, gift.item_id, gift.item_num, label + "Rank" + name + "達成報酬です。", 0, r.Now);
            }
        }
        RankRewards("score", "スコア", req.score_rank_id);
        RankRewards("combo", "コンボ", req.combo_rank_id);
        Best("score", req.score);
        Best("combo", req.combo);   // max_combo is the note count (UserLiveResult.m_fullcomboCount)
        Best("score_rank_id", req.score_rank_id);
        Best("combo_rank_id", req.combo_rank_id);
        if (cleared) Best("clear", 1);
        if (req.team_cleard != 0) Best("team_clear", 1);

        var changedCards = new List<Dto.UserCard>();
        var unit = u.Units.FirstOrDefault(x => x.id == req.card_friendly.id);
        if (unit != null)
        {
            long[] ids = { unit.user_card_id1, unit.user_card_id2, unit.user_card_id3, unit.user_card_id4, unit.user_card_id5 };
            int[] ups = { req.card_friendly.user_card_id1, req.card_friendly.user_card_id2, req.card_friendly.user_card_id3,
                          req.card_friendly.user_card_id4, req.card_friendly.user_card_id5 };
            for (int i = 0; i < 5; i++)
            {
                var c = u.Cards.FirstOrDefault(x => x.id == ids[i]);
                if (c == null) continue;
                var card = r.M.CardByStageId(c.card_id);
                int stage = r.M.CardStage(c.card_id);
                var g = card == null ? null : r.M.Grow(card, stage);
                int max = g == null ? int.MaxValue : stage == 0 ? g.max_friendly0 : g.max_friendly1;
                c.friendly = Math.Min(max, c.friendly + Math.Max(0, ups[i]));
                changedCards.Add(c);
            }
        }
        var changedIdols = new List<Dto.UserIdol>();
        foreach (var f in req.idol_fan ?? new FanUp[0])
        {
            var idol = u.Idols.FirstOrDefault(x => x.idol_id == f.id);
            if (idol == null || changedIdols.Contains(idol)) continue;
            idol.fan_nums += Math.Max(0, f.fan);
            var ranks = r.M.Config.idol_rank.OrderBy(x => x.id).ToList();   // a rank's fan_nums is where it ends (BaseIdolRankList.getRankName)
            idol.idol_rank_id = (ranks.FirstOrDefault(x => idol.fan_nums < x.fan_nums) ?? ranks.Last()).id;
            changedIdols.Add(idol);
        }
        // Each running point event gains the client's own estimate (UserLiveResult: an LP live gives its LP x 10
        // + score / 10000, an item live none); a point reward passed goes to the present box.
        var events = new List<Dto.EventResult>();
        var music = r.M.MusicInfoByMusicId((uint)req.music_id);
        var (item, num) = music == null ? (1u, 0) : Cost(music, d);
        foreach (var ev in r.M.Config.event_list.Where(e => e.event_type == 1 && e.start_time <= r.Now && r.Now <= e.end_time))
        {
            long get = item == 0 ? num * 10 + req.score / 10000 : 0;
            long prev = u.EventPoints.TryGetValue(ev.id, out long had) ? had : 0;
            u.EventPoints[ev.id] = prev + get;
            foreach (var reward in r.M.Config.event_reward.Where(x => x.event_id == ev.id && x.type == 1 && prev < x.point && x.point <= prev + get))
                foreach (string id in (reward.reward ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                    if (r.M.PresentItemType(uint.TryParse(id, out uint n) ? n : 0) is { } gift)
                        r.Store.AddPresent(u, (int)gift.item_type, gift.item_id, gift.item_num, ev.event_name + " " + reward.point + "pt達成報酬です。", 0, r.Now);
            events.Add(new Dto.EventResult { event_id = (uint)ev.id, get_point = get, total_point = prev + get });
        }
        r.Store.RefreshMain(u);
        return new object[]
        {
            new Dto.JsonResult_LiveResult
            {
                user_data = u.Common, card_friendly = changedCards.ToArray(), score_data = s, idol_fan = changedIdols.ToArray(),
                live_bonus = new Dto.LiveResult_Bonus { coin = coin }, event_result = events.ToArray(),
            },
        };
    }

    static List<(long user, long score)> Board(Request r, uint musicId, int level)
    {
        var f = typeof(Dto.UserMusicScore).GetField("score" + level);
        if (f == null) throw new ApiError(ApiError.ReqParam, "music_level " + level);
        return r.Store.Users.Values
            .Select(u => (u.Id, u.Scores.FirstOrDefault(s => s.music_id == musicId)))
            .Select(x => (x.Id, x.Item2 == null ? 0L : (long)(int)f.GetValue(x.Item2)))
            .Where(x => x.Item2 > 0).OrderByDescending(x => x.Item2).ThenBy(x => x.Id).ToList();
    }

    [Api("live/getrankingdata")]
    static object[] LiveRanking(Request r)
    {
        _ = r.User;
        var board = Board(r, (uint)r.QLong("music_id"), (int)r.QLong("music_level"));
        return board.Take((int)r.QLong("count", 10)).Select((x, i) => (object)new Dto.Ranking { rank = i + 1, user_id = x.user, score = x.score }).ToArray();
    }

    // The caller's place and the ones around it.
    [Api("live/getmyrankingdata")]
    static object[] LiveMyRanking(Request r)
    {
        var u = r.User;
        var board = Board(r, (uint)r.QLong("music_id"), (int)r.QLong("music_level"));
        int me = board.FindIndex(x => x.user == u.Id);
        if (me < 0) return new object[0];
        int count = (int)r.QLong("count", 5);
        int from = Math.Max(0, Math.Min(me - count / 2, board.Count - count));
        return board.Skip(from).Take(count).Select((x, i) => (object)new Dto.Ranking { rank = from + i + 1, user_id = x.user, score = x.score }).ToArray();
    }

    // Events: a player joins an event with its first event/getuserdata (at zero points) or live; the
    // rankings list the players who joined, by points.
    [Api("event/getuserdata")]
    static object[] EventUserData(Request r)
    {
        var u = r.User;
        long ev = r.QLong("event_id");
        u.EventPoints.TryAdd(ev, 0);
        return new object[] { new Dto.EventUserData { user_id = u.Id, event_id = ev, total_point = u.EventPoints[ev], regist_date = r.Now, update_date = r.Now } };
    }

    static List<(long user, long score)> EventBoard(Request r, long ev) =>
        r.Store.Users.Values.Where(u => u.EventPoints.ContainsKey(ev)).Select(u => (u.Id, u.EventPoints[ev]))
            .OrderByDescending(x => x.Item2).ThenBy(x => x.Id).ToList();

    [Api("event/getrankingdata")]
    static object[] EventRanking(Request r)
    {
        _ = r.User;
        var board = EventBoard(r, r.QLong("event_id"));
        return board.Take((int)r.QLong("count", 10)).Select((x, i) => (object)new Dto.Ranking { rank = i + 1, user_id = x.user, score = x.score }).ToArray();
    }

    [Api("event/getmyrankingdata")]
    static object[] EventMyRanking(Request r)
    {
        var u = r.User;
        var board = EventBoard(r, r.QLong("event_id"));
        int me = board.FindIndex(x => x.user == u.Id);
        if (me < 0) return new object[0];
        int count = (int)r.QLong("count", 5);
        int from = Math.Max(0, Math.Min(me - count / 2, board.Count - count));
        return board.Skip(from).Take(count).Select((x, i) => (object)new Dto.Ranking { rank = from + i + 1, user_id = x.user, score = x.score }).ToArray();
    }
}
