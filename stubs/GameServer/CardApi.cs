// Part of the game-server stand-in (see Program.cs), not the real server: card and unit handlers.
namespace GameServer;

// card/* and cardunit/*: the player's cards ("memories") and units.
static class CardApi
{
    static object[] All(User u) => u.Cards.ToArray();

    static Dto.UserCard Own(User u, long id) =>
        u.Cards.FirstOrDefault(c => c.id == id) ?? throw new ApiError(ApiError.DbRecord, "no card " + id);

    static bool InUnit(User u, long id) => u.Units.Any(x =>
        x.user_card_id1 == id || x.user_card_id2 == id || x.user_card_id3 == id || x.user_card_id4 == id || x.user_card_id5 == id);

    static void RemoveCards(User u, IEnumerable<long> ids)
    {
        var set = new HashSet<long>(ids);
        u.Cards.RemoveAll(c => set.Contains(c.id));
        foreach (var unit in u.Units)
        {
            if (set.Contains(unit.user_card_id1)) unit.user_card_id1 = 0;
            if (set.Contains(unit.user_card_id2)) unit.user_card_id2 = 0;
            if (set.Contains(unit.user_card_id3)) unit.user_card_id3 = 0;
            if (set.Contains(unit.user_card_id4)) unit.user_card_id4 = 0;
            if (set.Contains(unit.user_card_id5)) unit.user_card_id5 = 0;
        }
    }

    [Api("card/getdata")]
    static object[] GetData(Request r) => All(r.User);

    [Api("card/adddata")]
    static object[] AddData(Request r)
    {
        var u = r.User;
        var adds = r.BodyAs<Dto.UserUpdateCardAdd[]>();
        foreach (var a in adds)
            if (r.M.CardByStageId(a.card_id) == null) throw new ApiError(ApiError.ReqParam, "unknown card " + a.card_id);
        foreach (var a in adds)
            r.Store.AddCard(u, a.card_id, Math.Min(Math.Max(1, a.level), r.M.MaxLevel(a.card_id)), Math.Max(0, a.exp), Math.Max(0, a.friendly), a.locked, r.Now);
        r.Store.RefreshMain(u);
        return All(u);
    }

    // Only the lock flag is taken from the client; level, exp and friendship are the server's.
    [Api("card/setdata")]
    static object[] SetData(Request r)
    {
        var u = r.User;
        foreach (var s in r.BodyAs<Dto.UserUpdateCardSet[]>()) Own(u, s.id).locked = s.locked != 0 ? 1 : 0;
        return All(u);
    }

    [Api("card/deldata")]
    static object[] DelData(Request r)
    {
        var u = r.User;
        var ids = r.BodyAs<Dto.UpdateCardDel>().delete_id ?? new List<long>();
        foreach (long id in ids) Own(u, id);
        RemoveCards(u, ids);
        r.Store.RefreshMain(u);
        return All(u);
    }

    // Selling gives coins: the grow row's release_coin_rate times the card level.
    [Api("card/selldata")]
    static object[] SellData(Request r)
    {
        var u = r.User;
        var ids = r.BodyAs<Dto.UpdateCardSell>().sell_id ?? new List<long>();
        int coins = 0;
        foreach (long id in ids)
        {
            var c = Own(u, id);
            if (c.locked != 0) throw new ApiError(ApiError.MaterialLocked, "card " + id + " is locked");
            if (InUnit(u, id)) throw new ApiError(ApiError.MaterialLocked, "card " + id + " is in a unit");
            var card = r.M.CardByStageId(c.card_id);
            var g = card == null ? null : r.M.Grow(card, r.M.CardStage(c.card_id));
            coins += (g?.release_coin_rate ?? 0) * c.level;
        }
        RemoveCards(u, ids);
        u.AddItem(2, coins);
        return All(u);
    }

    static (Dto.UserCard, List<Dto.UserCard>) BaseAndMaterials(Request r, User u)
    {
        var req = r.BodyAs<Dto.UpdateCardGrow>();
        var baseCard = Own(u, req.base_id);
        var mats = (req.sozai_id ?? new List<long>()).Distinct().Select(id => Own(u, id)).ToList();
        if (mats.Count == 0 || mats.Any(m => m.id == baseCard.id)) throw new ApiError(ApiError.ReqParam, "bad materials");
        if (mats.Any(m => m.locked != 0 || InUnit(u, m.id))) throw new ApiError(ApiError.MaterialLocked, "a material is locked or in a unit");
        return (baseCard, mats);
    }

    // Strengthening: each material gives up_exp_default + its total exp × up_exp_rate / 10000, for
    // up_coin_rate % of that in coins (GameStatus.BaseCardList.BaseCard.GetPowerupMaterialExp/UseCoin).
    // The base levels up by the grow curve up to its stage's max level.
    [Api("card/growdata")]
    static object[] GrowData(Request r)
    {
        var u = r.User;
        var (b, mats) = BaseAndMaterials(r, u);
        var card = r.M.CardByStageId(b.card_id) ?? throw new ApiError(ApiError.DbRecord, "no master card " + b.card_id);
        var g = r.M.Grow(card, r.M.CardStage(b.card_id)) ?? throw new ApiError(ApiError.DbRecord, "no grow row");
        int maxLv = r.M.MaxLevel(b.card_id);
        if (b.level >= maxLv) throw new ApiError(ApiError.PowerupLimit, "base at max level");
        long gain = 0, coins = 0;
        foreach (var m in mats)
        {
            var mc = r.M.CardByStageId(m.card_id);
            var mg = mc == null ? g : r.M.Grow(mc, r.M.CardStage(m.card_id)) ?? g;
            long total = Master.CardTotalExp(mg, m.level) + m.exp;
            long e = mg.up_exp_default + (total * mg.up_exp_rate + 9999) / 10000;
            gain += e;
            coins += (e * mg.up_coin_rate + 99) / 100;
        }
        if (!u.SpendItem(2, (int)coins)) throw new ApiError(ApiError.LackCoin, "coins " + coins);
        long sum = Master.CardTotalExp(g, b.level) + b.exp + gain;
        int lv = b.level;
        while (lv < maxLv && Master.CardTotalExp(g, lv + 1) <= sum) lv++;
        b.level = lv;
        b.exp = lv >= maxLv ? 0 : (int)(sum - Master.CardTotalExp(g, lv));
        RemoveCards(u, mats.Select(m => m.id));
        r.Store.RefreshMain(u);
        return new object[] { b };
    }

    // Awakening: a stage-0 card and a partner of the same card become the stage-1 card, for evolve_coin coins.
    [Api("card/awakedata")]
    static object[] AwakeData(Request r)
    {
        var u = r.User;
        var (b, mats) = BaseAndMaterials(r, u);
        var card = r.M.CardByStageId(b.card_id) ?? throw new ApiError(ApiError.DbRecord, "no master card " + b.card_id);
        if (r.M.CardStage(b.card_id) != 0 || card.card_id1 == 0 || card.card_id1 == card.card_id0)
            throw new ApiError(ApiError.EvolutionRare, "card cannot awaken");
        if (mats.Count != 1 || r.M.CardByStageId(mats[0].card_id) != card) throw new ApiError(ApiError.EvolutionTrust, "partner is not the same card");
        var g = r.M.Grow(card, 0);
        if (!u.SpendItem(2, g?.evolve_coin ?? 0)) throw new ApiError(ApiError.LackCoin, "coins");
        b.card_id = card.card_id1;
        b.exp = 0;
        u.CardCounts[b.card_id] = (u.CardCounts.TryGetValue(b.card_id, out int n) ? n : 0) + 1;
        RemoveCards(u, mats.Select(m => m.id));
        r.Store.RefreshMain(u);
        return new object[] { b };
    }

    [Api("card/getcountdata")]
    static object[] GetCountData(Request r) =>
        r.User.CardCounts.Select(kv => (object)new Dto.UserCardCount { card_id = kv.Key, card_count = kv.Value }).ToArray();

    [Api("cardunit/getdata")]
    static object[] UnitGetData(Request r) => r.User.Units.OrderBy(x => x.id).ToArray();

    // Replaces the units sent (by id); slots must hold the player's own cards or 0.
    [Api("cardunit/setdata")]
    static object[] UnitSetData(Request r)
    {
        var u = r.User;
        var units = r.BodyAs<Dto.UserUnit[]>();
        foreach (var x in units)
        {
            foreach (long id in new[] { x.user_card_id1, x.user_card_id2, x.user_card_id3, x.user_card_id4, x.user_card_id5 })
                if (id != 0) Own(u, id);
            if (x.id == 0 || x.id > 8) throw new ApiError(ApiError.ReqParam, "unit id " + x.id);
        }
        foreach (var x in units)
        {
            u.Units.RemoveAll(y => y.id == x.id);
            x.unit_name ??= "";
            u.Units.Add(x);
        }
        if (units.Any(x => x.select_flag == 1))
        {
            uint selected = units.Last(x => x.select_flag == 1).id;
            foreach (var y in u.Units) y.select_flag = y.id == selected ? 1 : 0;
        }
        u.Units.Sort((a, b) => a.id.CompareTo(b.id));
        r.Store.RefreshMain(u);
        return new object[] { new Dto.JsonResult_cardUnitSet { card_unit = u.Units.ToArray(), user_data = u.Common } };
    }
}
