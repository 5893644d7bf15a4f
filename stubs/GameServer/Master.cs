// Part of the game-server stand-in (see Program.cs), not the real server: master data from data/master.
using System.Reflection;
using LitJson;

namespace GameServer;

// Master data: data/master/<key>.json holds the rows of one key of config/getgameconfig (the fields of
// Dto.JsonResult_getGameConfig), each file a JSON array. The rows are read with LitJson into the client's
// record types, so a file the client could not map fails here, at start. A missing file is an empty table.
// In resource_download_url, "{port}" is replaced with the port the server listens on.
public sealed class Master
{
    public readonly Dto.JsonResult_getGameConfig Config = new();

    public Master(string dataDir, int port)
    {
        string dir = Path.Combine(dataDir, "master");
        foreach (FieldInfo f in typeof(Dto.JsonResult_getGameConfig).GetFields())
        {
            string file = Path.Combine(dir, f.Name + ".json");
            object rows;
            if (File.Exists(file))
            {
                string text = File.ReadAllText(file).Replace("{port}", port.ToString());
                try { rows = ReadAs(f.FieldType, text); }
                catch (Exception e) { throw new InvalidDataException(file + ": " + e.Message, e); }
            }
            else rows = Array.CreateInstance(f.FieldType.GetElementType(), 0);
            f.SetValue(Config, rows);
        }
        if (Config.common_setting.Length == 0) throw new InvalidDataException("master/common_setting.json needs one row");
        if (Config.resource_download_url.Length == 0) throw new InvalidDataException("master/resource_download_url.json needs one row");
    }

    static object ReadAs(Type type, string json)
    {
        MethodInfo m = typeof(JsonMapper).GetMethods()
            .First(x => x.Name == "ToObject" && x.IsGenericMethod && x.GetParameters()[0].ParameterType == typeof(string));
        return m.MakeGenericMethod(type).Invoke(null, new object[] { json });
    }

    public Dto.BaseCommon Common => Config.common_setting[0];

    public Dto.BaseCard CardByStageId(uint cardId) =>
        Config.card_info.FirstOrDefault(c => c.card_id0 == cardId || c.card_id1 == cardId);

    // Stage 0 or 1 of a card id (the awakened form is stage 1).
    public int CardStage(uint cardId)
    {
        var c = CardByStageId(cardId);
        return c != null && c.card_id1 == cardId && c.card_id0 != cardId ? 1 : 0;
    }

    public Dto.BaseCardGrow Grow(Dto.BaseCard card, int stage)
    {
        uint rarity = stage == 0 ? card.rarity_id0 : card.rarity_id1;
        return Config.card_grow.FirstOrDefault(g => g.grow_type == card.grow_type && (stage == 0 ? g.rarity_id0 : g.rarity_id1) == rarity)
            ?? Config.card_grow.FirstOrDefault(g => g.grow_type == card.grow_type && (g.rarity_id0 == rarity || g.rarity_id1 == rarity));
    }

    public int MaxLevel(uint cardId)
    {
        var card = CardByStageId(cardId);
        if (card == null) return 1;
        int stage = CardStage(cardId);
        var g = Grow(card, stage);
        if (g == null) return 1;
        return stage == 0 ? g.max_level0 : g.max_level1;
    }

    // Total exp needed to reach a level (GameStatus.BaseCardGrowList.BaseCardGrow.GetTotalExp).
    public static int CardTotalExp(Dto.BaseCardGrow g, int level)
    {
        int lv = level - 1;
        if (lv <= 0 || g == null) return 0;
        return g.exp_default * lv + g.add_value * lv * (lv - 1) / 2;
    }

    // Card attribute at a level, as the client computes it (BaseCardList.BaseCard.GetAttrCalc): attr 0 = life.
    public int CardAttr(uint cardId, int level, int attr)
    {
        var card = CardByStageId(cardId);
        if (card == null) return 0;
        int[] a0 = { card.attr4_0, card.attr1_0, card.attr2_0, card.attr3_0 };
        int[] a1 = { card.attr4_1, card.attr1_1, card.attr2_1, card.attr3_1 };
        var g = Grow(card, 1);
        int maxLv = (g?.max_level1 ?? 2) - 1;
        if (maxLv <= 0) maxLv = 1;
        return (a1[attr] - a0[attr]) * (level - 1) / maxLv + a0[attr];
    }

    public int NextExp(int level)
    {
        Dto.BaseExpTable best = null;
        foreach (var row in Config.exp_table)
            if (best == null || (row.id <= level && best.id <= row.id)) best = row;
        return best?.next_exp ?? 0;
    }

    public Dto.BaseExpTable ExpRow(int level) => Config.exp_table.FirstOrDefault(r => r.id == level);

    public Dto.BaseMusicInfo MusicInfoByMusicId(uint musicId)
    {
        var mid = Config.music_id.FirstOrDefault(m => m.id == musicId);
        if (mid == null) return null;
        return Config.music_info.FirstOrDefault(i => i.id == mid.music_info_id);
    }

    public Dto.BasePresentItemType PresentItemType(uint id) => Config.present_item_type.FirstOrDefault(p => p.id == id);

    public uint FirstCardId => Config.card_info.Length > 0 ? Config.card_info[0].card_id0 : 0;
}
