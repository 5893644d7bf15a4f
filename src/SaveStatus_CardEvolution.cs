/*
 * Runs a card awakening. SetupInit stores the main and material cards on the one shared instance,
 * and Start checks them and the coin balance, then either cancels with a message or queues the
 * awaken request followed by item and card refreshes. getResult_Forecast predicts the outcome from
 * local data before any request, and getResult_Completion builds it from the awaken request's
 * result card.
 */
using UnityEngine;
using UnityEngine.UI;


public class SaveStatus_CardEvolution : SaveLoadStatusListBase
{
	public class Result {
		public GameStatus.UserCard oldCard;
		public GameStatus.UserCard newCard;
		public int useCoin;
		public CountUpControl LimitLevel;
	}

    private GameStatus.UserCard card;
    private GameStatus.UserCard material;
	/// <summary>
	/// Assigned only when Start passes every check; getResult_Completion reads it, so it must
	/// follow a Start that queued the request.
	/// </summary>
	private HttpAPI_CardAwakeData http;

    public SaveStatus_CardEvolution()
    {
    }

    static readonly SaveStatus_CardEvolution Inst = new SaveStatus_CardEvolution();
    public static SaveStatus_CardEvolution SetupInit(GameStatus.UserCard card, GameStatus.UserCard material)
    {
        Inst.card = card;
        Inst.material = material;
        return Inst;
    }

	public override SaveLoadStatusBase Start()
    {
        ListInit();

        // Each failed check calls ListCancel and returns this without calling base.Start.
        if (card == null) {
            ListCancel ("覚醒メインメモリーが不正です。");
            return this;
        }

        if (material == null) {
            ListCancel ("覚醒素材メモリーが不正です。");
            return this;
        }

        if (card.m_id == 0) {
            ListCancel ("覚醒メインメモリーが不正です。");
            return this;
        }

        if (material.m_id == 0) {
            ListCancel ("覚醒素材メモリーが不正です。");
            return this;
        }

        if (card.isEvolve() == false) {
            ListCancel ("条件を満たしていないか、これ以上覚醒できません。");
            return this;
        }

        if (material.m_locked) {
            ListCancel ("覚醒素材メモリーが保護されています。");
            return this;
        }

		if (card.m_id == material.m_id) {
			ListCancel("覚醒素材メモリーが不正です。");
			return this;
		}

		int useCoin = getUseCoin(material);
		int coin = GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyCoin);
		if (coin < useCoin) {
			// The message gives the shortfall: needing 500 coins while holding 300 reports 200
			// short.
			ListCancel(GameData.inst.m_baseItemList.getItemName(GameStatus.ItemIDType.MoneyCoin) + "が" + (useCoin - coin) + GameData.inst.m_baseItemList.getItemUnitName(GameStatus.ItemIDType.MoneyCoin) + "不足しています");
			return this;
		}
        AddList (http = new HttpAPI_CardAwakeData (card, material));
        // Item and card data are fetched after the awaken request, within the same list.
        AddList (new HttpAPI_ItemGetData ());
        AddList (new HttpAPI_CardGetData ());
		ListStart ();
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

    static int getUseCoin(GameStatus.UserCard material)
    {
        return material.getEvolveMaterialUseCoin();
    }

    static GameStatus.UserCard getNewCard(GameStatus.UserCard card, GameStatus.UserCard material)
    {
        // AddEvolve is applied to the result of CopyCardInfo, not to card itself.
        GameStatus.CardInfo newCard = GameStatus.CardInfo.CopyCardInfo(card);
		newCard.AddEvolve();
        return newCard;
    }

    /// <summary>
    /// 開始時点の予測
    /// </summary>
	public static Result getResult_Forecast(GameStatus.UserCard card, GameStatus.UserCard material)
	{
		Result res = new Result();
		res.useCoin = getUseCoin(material);
		res.oldCard = card;
		res.newCard = getNewCard(card, material);
		// The count-up runs from the old card's limit level to the predicted one.
		res.LimitLevel = new CountUpControl (res.oldCard.getLimitLv (), res.newCard.getLimitLv (), 1, 0.8f);
		return res;
	}

    /// <summary>
    /// サーバからのレスポンスがあったので送る
    /// </summary>
	public Result getResult_Completion()
	{
		Result res = new Result();
		// Coins are reported as 0 here, unlike in the forecast.
		res.useCoin = 0;
		res.oldCard = card;
		res.newCard = http.m_resultCard;
		res.LimitLevel = new CountUpControl (res.oldCard.getLimitLv (), res.newCard.getLimitLv (), 1, 0.8f);
		return res;
	}
}
