// Part of the game-server stand-in (see Program.cs), not the real server: item, shop, gacha and present box handlers.
namespace GameServer;

// item/*, shop/*, gacha/*, presentbox/*: stocks, what they buy and what they receive.
static class ItemShopApi
{
    const uint Piece = 1, Coin = 2;   // ItemIDType.MoneyPiece, MoneyCoin

    static void Spend(User u, uint item, int count)
    {
        if (u.SpendItem(item, count)) return;
        throw new ApiError(item == Piece ? ApiError.LackPiece : item == Coin ? ApiError.LackCoin : ApiError.LackItem, "not enough of item " + item);
    }

    [Api("item/getdata")]
    static object[] GetData(Request r) => r.User.Items.Values.ToArray();

    [Api("item/getusingdata")]
    static object[] GetUsingData(Request r)
    {
        var u = r.User;
        u.UsingItems.RemoveAll(x => x.end_time <= r.Now);
        return u.UsingItems.ToArray();
    }

    // A purchase the store confirmed: the product's items go to the paid stock. A receipt counts once.
    [Api("shop/buypaymentitem")]
    static object[] BuyPaymentItem(Request r)
    {
        var u = r.User;
        var req = r.BodyAs<Dto.BuyPaymentItem>();
        if (string.IsNullOrEmpty(req.receipt_data) || string.IsNullOrEmpty(req.product_id)) throw new ApiError(ApiError.ReqParam, "no receipt");
        if (r.Store.Receipts.Contains(req.receipt_data)) throw new ApiError(ApiError.PurchaseRegistered, "receipt already used");
        var product = r.M.Config.shop_item.FirstOrDefault(p => p.product_id == req.product_id && p.platform == 2)
            ?? throw new ApiError(ApiError.PurchaseCollation, "unknown product " + req.product_id);
        r.Store.Receipts.Add(req.receipt_data);
        u.AddItem(product.add_item_id, product.add_item_num, paid: true);
        u.Common.purchase_amount += product.price;
        return new object[] { new Dto.JsonResult_ShopBuyPaymentItem { user_data = u.Common, item_data = u.Items.Values.ToArray() } };
    }

    // Exchange shop: pays price_item_num of price_item_id for item_num of item_id. Items whose
    // item_use_type is a boost (100-102) start a boost of item_use_value2 seconds instead
    // (BaseExchangeShopItem.lastTime; item_use_value1 is its percent).
    [Api("shop/buyitem")]
    static object[] BuyItem(Request r)
    {
        var u = r.User;
        long id = r.QLong("buy_id");
        var row = r.M.Config.exchange_shop_item.FirstOrDefault(x => x.id == id) ?? throw new ApiError(ApiError.DbRecord, "no exchange item " + id);
        var item = r.M.Config.item_data.FirstOrDefault(x => x.id == row.item_id);
        if (item != null && item.item_use_type >= 100 && item.item_use_type <= 102)
        {
            if (u.UsingItems.Any(x => x.item_id == row.item_id && x.end_time > r.Now)) throw new ApiError(50004, "boost already running");
            Spend(u, row.price_item_id, row.price_item_num);
            u.UsingItems.Add(new Dto.UserUsingItem { item_id = row.item_id, start_time = r.Now, end_time = r.Now + Math.Max(60, item.item_use_value2) });
        }
        else
        {
            if (item != null && item.max_quantity > 0 && u.ItemCount(row.item_id) + row.item_num > item.max_quantity)
                throw new ApiError(ApiError.Limit, "over max quantity");
            Spend(u, row.price_item_id, row.price_item_num);
            u.AddItem(row.item_id, row.item_num);
        }
        u.UsingItems.RemoveAll(x => x.end_time <= r.Now);
        return new object[] { new Dto.JsonResult_ShopBuyItem { user_data = u.Common, user_using_item = u.UsingItems.ToArray() } };
    }

    // system_price rows (BaseSystemPriceList.SystemPriceID): 1 adds `value` LP (past the max, as the shop forecasts), 2 adds `value` card slots,
    // 3 is a live continue. Each costs `price` MoneyPiece.
    [Api("shop/buykakeraitem")]
    static object[] BuyKakeraItem(Request r)
    {
        var u = r.User;
        var c = u.Common;
        long id = r.QLong("buy_id");
        var row = r.M.Config.system_price.FirstOrDefault(x => x.id == id) ?? throw new ApiError(ApiError.DbRecord, "no system price " + id);
        if (id == 2 && r.M.Common.limit_card_max > 0 && c.card_max + row.value > r.M.Common.limit_card_max)
            throw new ApiError(ApiError.Limit, "card slots at limit");
        Spend(u, Piece, row.price);
        if (id == 1)
        {
            r.Store.SettleLp(u, r.Now);
            c.live_point += (int)row.value;
            c.last_live_point_update_date = r.Now;
        }
        else if (id == 2) c.card_max += row.value;
        return new object[] { c };
    }

    // Unlocks a song's watch mode for its show_price in MoneyPiece.
    [Api("shop/buymusic")]
    static object[] BuyMusic(Request r)
    {
        var u = r.User;
        long id = r.QLong("buy_res_id");
        var mid = r.M.Config.music_id.FirstOrDefault(x => x.id == id);
        var info = mid == null ? null : r.M.Config.music_info.FirstOrDefault(x => x.id == mid.music_info_id);
        var res = r.M.Config.music_resinfo.FirstOrDefault(x => x.id == (info?.music_resinfo_id ?? (uint)id))
            ?? throw new ApiError(ApiError.DbRecord, "no music " + id);
        var m = u.Music.FirstOrDefault(x => x.id == res.id);
        if (m == null) u.Music.Add(m = new Dto.UserMusic { id = res.id, release_flag = 0 });
        if (m.show_mode == 0)
        {
            Spend(u, Piece, res.show_price);
            m.show_mode = 1;
        }
        return new object[] { new Dto.JsonResult_ShopBuyMusic { id = m.id, release_flag = m.release_flag, show_mode = m.show_mode, user_id = u.Id } };
    }

    // Draws play_count (1..10) cards: a rarity rank by the gacha's ratio_1..4, then a card of that
    // rank from the gacha's own gacha_sheet rows (id = gacha id) by rate. Paid with the gacha's
    // priority item 1 (item_use=1) or item 2, the ten-draw price for 10, else the single price
    // play_count times (GachaPriceInfo). Cards over the player's card_max go to the present box.
    [Api("gacha/getdata")]
    static object[] Gacha(Request r)
    {
        var u = r.User;
        long gachaId = r.QLong("gacha_id");
        int count = (int)r.QLong("play_count", 1);
        if (count < 1 || count > 10) throw new ApiError(ApiError.ReqParam, "play_count " + count);
        var g = r.M.Config.gacha_type.FirstOrDefault(x => x.id == gachaId) ?? throw new ApiError(ApiError.DbRecord, "no gacha " + gachaId);
        bool first = r.QLong("item_use", 0) == 1 && g.item_id1 != 0;
        uint item = first ? g.item_id1 : g.item_id2;
        int price = first ? (count == 10 ? g.price1_10 : g.price1_1 * count) : (count == 10 ? g.price2_10 : g.price2_1 * count);
        if (!u.SpendItem(item, price)) throw new ApiError(first ? ApiError.LackGachaItem : item == Piece ? ApiError.LackPiece : item == Coin ? ApiError.LackCoin : ApiError.LackItem, "price");

        var rnd = Random.Shared;
        int[] ratios = { g.ratio_1, g.ratio_2, g.ratio_3, g.ratio_4 };
        var sheet = r.M.Config.gacha_sheet.Where(s => s.id == g.id && s.rate > 0).ToArray();
        var result = new List<object>();
        for (int n = 0; n < count; n++)
        {
            int rank = Pick(rnd, ratios) + 1;
            var pool = sheet.Where(s => s.card_id % 1000000 / 100000 == rank).ToArray();
            if (pool.Length == 0) pool = sheet;
            if (pool.Length == 0) throw new ApiError(ApiError.DbRecord, "empty gacha sheet");
            var hit = pool[Pick(rnd, pool.Select(s => s.rate).ToArray())];
            if (u.Cards.Count < u.Common.card_max) r.Store.AddCard(u, hit.card_id, 1, 0, 0, 0, r.Now);
            else
            {
                r.Store.AddPresent(u, 2, hit.card_id, 1, "ガチャ", 0, r.Now);
                u.CardCounts[hit.card_id] = (u.CardCounts.TryGetValue(hit.card_id, out int c) ? c : 0) + 1;
            }
            result.Add(new Dto.ResultGachaData { card_id = hit.card_id });
        }
        return result.ToArray();
    }

    static int Pick(Random rnd, int[] weights)
    {
        int total = weights.Where(w => w > 0).Sum();
        if (total <= 0) return 0;
        int x = rnd.Next(total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] <= 0) continue;
            if (x < weights[i]) return i;
            x -= weights[i];
        }
        return 0;
    }

    static object[] PresentBox(Request r, User u)
    {
        u.Presents.RemoveAll(p => p.status == 0 && p.expire_date > 0 && p.expire_date <= r.Now);
        return new object[]
        {
            new Dto.UserPresentBoxData
            {
                new_data = u.Presents.Where(p => p.status == 0).OrderByDescending(p => p.id).ToArray(),
                open_data = u.Presents.Where(p => p.status == 1).OrderByDescending(p => p.update_date).Take(100).ToArray(),
            },
        };
    }

    [Api("presentbox/getdata")]
    static object[] PresentGetData(Request r) => PresentBox(r, r.User);

    [Api("presentbox/createdata")]
    static object[] PresentCreateData(Request r)
    {
        var u = r.User;
        // the client's UpdatePresentAdd has no parameterless constructor, so its fields are read by name
        foreach (LitJson.JsonData p in (IList<LitJson.JsonData>)r.BodyAs<List<LitJson.JsonData>>())
            r.Store.AddPresent(u, (int)p["item_type"], (uint)(int)p["item_id"], (int)p["item_count"], (string)p["comment"], 0, r.Now);
        return PresentBox(r, u);
    }

    // Receives presents: is_open 1 when received, 3 when it would go over the stock or card limit (it stays in the box).
    [Api("presentbox/readdata")]
    static object[] PresentReadData(Request r)
    {
        var u = r.User;
        var ids = r.BodyAs<Dto.UpdatePresentRead>().box_id ?? new List<long>();
        var result = new List<object>();
        foreach (long id in ids)
        {
            var p = u.Presents.FirstOrDefault(x => x.id == id) ?? throw new ApiError(ApiError.DbRecord, "no present " + id);
            uint open = 2;
            if (p.status == 0)
            {
                if (p.item_type == 2)
                {
                    if (u.Cards.Count + p.item_count > u.Common.card_max) open = 3;
                    else for (int i = 0; i < p.item_count; i++) r.Store.AddCard(u, p.item_id, 1, 0, 0, 0, r.Now);
                }
                else
                {
                    var item = r.M.Config.item_data.FirstOrDefault(x => x.id == p.item_id);
                    if (item != null && item.max_quantity > 0 && u.ItemCount(p.item_id) + p.item_count > item.max_quantity) open = 3;
                    else u.AddItem(p.item_id, p.item_count);
                }
                if (open != 3) { open = 1; p.status = 1; p.update_date = r.Now; }
            }
            result.Add(new Dto.ResultPresentRead { box_data = p, id = p.id, is_open = open });
        }
        return result.ToArray();
    }
}
