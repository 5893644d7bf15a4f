/*
 * Validates a card-enhancement request, then queues the grow request plus item and card refreshes
 * on a single shared instance. SetupInit stores the target card and materials, and Start checks
 * them and the player's coins before any request is queued. Once the grow request has finished,
 * getResult_Completion reads the server's resulting card. getResult_Forecast is static and
 * computes a preview locally from a copy of the card. Both build a Result whose count-up controls
 * animate level and stats from the old card to the new one.
 */
using System.Collections.Generic;
using static GameDataStruct;
using GameStatus;
using UnityEngine;
using UserCard = GameStatus.UserCard;

/// <summary>
/// カード強化
/// </summary>
public class SaveStatus_CardPowerup : SaveLoadStatusListBase
{
    /// <summary>通信クラス。</summary>
    private HttpAPI_CardGrowData http;
    /// <summary>育成状態カード</summary>
    private UserCard card;
    /// <summary>育成素材</summary>
    private UserCard[] materials;

    #region シングルトン
    /// <summary>
    /// One static instance is shared by every caller, so each SetupInit call overwrites the card
    /// and materials used by the next Start.
    /// </summary>
    private static readonly SaveStatus_CardPowerup Inst = new SaveStatus_CardPowerup();

    /// <summary>
    /// Stores the arguments and returns the shared instance; nothing is checked until Start runs.
    /// </summary>
    public static SaveStatus_CardPowerup SetupInit(UserCard card, params UserCard[] materials)
    {
        Inst.card = card;
        Inst.materials = materials;
        return Inst;
    }
    #endregion

    /// <summary>
    /// 通信処理開始。
    /// </summary>
    /// <returns>通信クラス</returns>
    public override SaveLoadStatusBase Start()
    {
        // The list is reset before validation, so a cancelled start leaves no request from an
        // earlier run queued.
        ListInit();


        // Every failed check cancels with a message and returns before any request is added.
        if (card == null)
        {
            ListCancel("強化メインメモリーが不正です。");
            return this;
        }
        if (card.m_id == 0)
        {
            ListCancel("強化メインメモリーが不正です。");
            return this;
        }
        if (materials == null)
        {
            ListCancel("強化素材メモリーが不正です。");
            return this;
        }
        if (materials.Length <= 0)
        {
            ListCancel("強化素材メモリーが不正です。");
            return this;
        }
        // Runs only after the target card is known to be non-null with a non-zero id.
        if (!card.isPowerup())
        {
            ListCancel("Lv上限などの為これ以上強化できません。");
            return this;
        }

        // Each material must be non-null, have a non-zero id, not be locked, differ from the
        // target card and appear only once.
        for (int n = 0; n < materials.Length; n++)
        {
            if (materials[n] == null)
            {
                ListCancel("強化素材メモリーが不正です。");
                return this;
            }
            if (materials[n].m_id == 0)
            {
                ListCancel("強化素材メモリーが不正です。");
                return this;
            }
            if (materials[n].m_locked)
            {
                ListCancel("強化素材メモリーが保護されています。");
                return this;
            }
            if (card.m_id == materials[n].m_id)
            {
                ListCancel("強化素材メモリーが不正です。");
                return this;
            }
            // The duplicate check only compares later entries, which is enough to catch every
            // pair; for [A, B, A], n=0 and k=2 match.
            for (int k = n + 1; k < materials.Length; k++)
            {
                if (materials[n].m_id == materials[k].m_id)
                {
                    ListCancel("強化素材メモリーが不正です。");
                    return this;
                }
            }
        }

        int nCount = getAddExp(materials);
        int nUseCoin = getUseCoin(materials);
        int nNowCoin = GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyCoin);
        // The message reports the shortfall; for example, needing 300 coins with 120 held reports
        // 180 missing.
        if (nNowCoin < nUseCoin)
        {
            ListCancel(GameData.inst.m_baseItemList.getItemName(GameStatus.ItemIDType.MoneyCoin) + "が" + (nUseCoin - nNowCoin) + GameData.inst.m_baseItemList.getItemUnitName(GameStatus.ItemIDType.MoneyCoin) + "不足しています");
            return this;
        }

        // The grow request is kept in http so getResult_Completion can read its m_resultCard
        // later.
        this.AddList(http = new HttpAPI_CardGrowData(card, materials));
        this.AddList(new HttpAPI_ItemGetData());
        this.AddList(new HttpAPI_CardGetData());
        ListStart();

        return base.Start();
    }

    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }

    protected override void doReboot()
    {
    }

    protected override void doDebugSuccess()
    {
    }

    /// <summary>
    /// Sums the per-material coin cost; an empty array gives 0.
    /// </summary>
    private static int getUseCoin(UserCard[] materials)
    {
        int nUseCoin = 0;
        for (int n = 0; n < materials.Length; n++)
        {
            nUseCoin += materials[n].getGrowMaterialUseCoin();
        }

        return nUseCoin;
    }

    /// <summary>
    /// Sums the experience each material gives, and getNewCard applies that same total.
    /// </summary>
    private static int getAddExp(UserCard[] materials)
    {
        int nCount = 0;
        for (int n = 0; n < materials.Length; n++)
        {
            nCount += materials[n].getGrowMaterialExp();
        }
        return nCount;
    }

    /// <summary>
    /// Works on a copy made by CardInfo.CopyCardInfo, so the experience is added to the copy and
    /// not to the caller's card.
    /// </summary>
    private static UserCard getNewCard(UserCard card, UserCard[] materials)
    {
        CardInfo cardInfo = CardInfo.CopyCardInfo(card);
        int nCount = getAddExp(materials);
        cardInfo.AddExp(nCount);

        return cardInfo;
    }

    /// <summary>
    /// Builds one entry per level from startlv to endlv inclusive, each with that level's needed
    /// experience; for old level 3 and new level 5 that gives three entries.
    /// </summary>
    private static CountUpExpControl.Exp[] getCardExpTable(UserCard card, int startlv, int endlv)
    {
        List<CountUpExpControl.Exp> exp = new List<CountUpExpControl.Exp>();
        for (int lv = startlv; lv <= endlv; lv++)
        {
            exp.Add(new CountUpExpControl.Exp(lv, card.getNeedExp(lv)));
        }
        return exp.ToArray();
    }

    /// <summary>
    /// 結果を返す処理
    /// </summary>
    /// <param name="card"></param>
    /// <param name="materials"></param>
    /// <returns></returns>
    public static Result getResult_Forecast(UserCard card, params UserCard[] materials)
    {
        // Preview path: nothing is sent to the server, and the new card is computed locally from
        // the material experience.
        Result result = new Result();

        result.oldCard = card;
        result.newCard = getNewCard(card, materials);
        result.useCoin = getUseCoin(materials);

        result.Level = new CountUpExpControl(new CountUpExpControl.Exp(result.oldCard.m_lv, result.oldCard.m_exp), new CountUpExpControl.Exp(result.newCard.m_lv, result.newCard.m_exp), getCardExpTable(result.newCard, result.oldCard.m_lv, result.newCard.m_lv), 0.8f);
        result.Life = new Result.CountUpControlEx(result.oldCard.getLife(), result.newCard.getLife(), 1, 0.8f);
        result.Attr1 = new Result.CountUpControlEx(result.oldCard.getAttr1(), result.newCard.getAttr1(), 1, 0.8f);
        result.Attr2 = new Result.CountUpControlEx(result.oldCard.getAttr2(), result.newCard.getAttr2(), 1, 0.8f);
        result.Attr3 = new Result.CountUpControlEx(result.oldCard.getAttr3(), result.newCard.getAttr3(), 1, 0.8f);

        return result;
    }

    /// <summary>
    /// 結果を返す処理
    /// </summary>
    /// <returns></returns>
    public Result getResult_Completion()
    {
        // The coin cost is left at 0 here because it has already been paid, and the new card comes
        // from the grow request's result.
        Result result = new Result();
        result.useCoin = 0;

        result.oldCard = card;
        // Requires that Start has queued the grow request and it has finished, since http and its
        // result are only set then.
        result.newCard = http.m_resultCard;
        // The level table runs from the old level to the new one and uses the new card's
        // experience requirements.
        result.Level = new CountUpExpControl(new CountUpExpControl.Exp(result.oldCard.m_lv, result.oldCard.m_exp), new CountUpExpControl.Exp(result.newCard.m_lv, result.newCard.m_exp), getCardExpTable(result.newCard, result.oldCard.m_lv, result.newCard.m_lv), 0.8f);
        result.Life = new Result.CountUpControlEx(result.oldCard.getLife(), result.newCard.getLife(), 1, 0.8f);
        result.Attr1 = new Result.CountUpControlEx(result.oldCard.getAttr1(), result.newCard.getAttr1(), 1, 0.8f);
        result.Attr2 = new Result.CountUpControlEx(result.oldCard.getAttr2(), result.newCard.getAttr2(), 1, 0.8f);
        result.Attr3 = new Result.CountUpControlEx(result.oldCard.getAttr3(), result.newCard.getAttr3(), 1, 0.8f);

        return result;
    }

    /// <summary>
    /// Holds the before and after cards, the coin cost and the count-up controls the display steps
    /// through.
    /// </summary>
    public class Result
    {
        public UserCard oldCard;
        public UserCard newCard;

        public int useCoin;

        public CountUpExpControl Level;
        public CountUpControlEx Attr1;
        public CountUpControlEx Attr2;
        public CountUpControlEx Attr3;
        public CountUpControlEx Life;

        /// <summary>
        /// 結果を返す処理
        /// </summary>
        /// <returns></returns>
        public bool update()
        {
            // Level.update advances the level count-up; the stat values below are
            // rebuilt from the level it now shows.
            bool bLvUp = Level.update();

            // The stats are recomputed from a copy of the new card set to the level the animation
            // currently shows, so the stat numbers rise in step with the level.
            CardInfo info = CardInfo.CopyCardInfo(newCard);
            info.ChangeLevel(Level.getNow().m_level, 0);

            Life.setNow(info.getLife());
            Attr1.setNow(info.getAttr1());
            Attr2.setNow(info.getAttr2());
            Attr3.setNow(info.getAttr3());

            // The result of the single Level.update above (true once the count-up has reached its end)
            // is returned, so each call to this method advances the level animation once.
            return bLvUp;
        }

        /// <summary>
        /// 結果を返す処理
        /// </summary>
        public void skip()
        {
            // Only the level animation is skipped; the stat values catch up on the next update
            // call, which rebuilds them from the level.
            Level.skip();
        }

        /// <summary>
        /// Overrides getNow to return a value set from outside rather than the base class's counted
        /// value, so Result.update can drive it.
        /// </summary>
        public class CountUpControlEx : CountUpControl
        {
            private long m_val;

            public CountUpControlEx(long start, long end, long minUpCount, float maxTime)
                : base(start, end, minUpCount, maxTime)
            {
                // Seeds the shown value with the start value so it reads the old stat before the
                // first update.
                setNow(getStart());
            }

            public CountUpControlEx(long start, long end, long max, long minUpCount, float maxTime)
                : base(start, end, max, minUpCount, maxTime)
            {
                setNow(getStart());
            }

            public void setNow(long val)
            {
                m_val = val;
            }

            public override long getNow()
            {
                return m_val;
            }
        }
    }
}
