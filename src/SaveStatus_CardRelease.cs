/*
 * Sells (releases) a single card, then refreshes the item list, unless the card is set in a unit.
 */
using UnityEngine;
using static GameDataStruct;
using GameStatus;
using UserCard = GameStatus.UserCard;

/// <summary>
/// カード解放
/// </summary>
public class SaveStatus_CardRelease : SaveLoadStatusListBase
{
    /// <summary>解放ターゲットカード</summary>
    private UserCard card;

    #region シングルトン
    /// <summary>
    /// Shared static instance; SetupInit overwrites its target card for the next Start.
    /// </summary>
    private static readonly SaveStatus_CardRelease Inst = new SaveStatus_CardRelease();

    public static SaveStatus_CardRelease SetupInit(UserCard card)
    {
        Inst.card = card;
        return Inst;
    }
    #endregion

    /// <summary>
    /// 通信処理開始。
    /// </summary>
    /// <returns>通信クラス</returns>
    public override SaveLoadStatusBase Start()
    {
        ListInit();

        // A card that is part of a unit is rejected before anything is queued.
        if (card.isUnit())
        {
            ListCancel("ユニットに設定されている為、移籍できません。");
            return this;
        }

        // The sell request takes an array of ids; here it always holds just this card's id.
        long[] sellValue = new long[] { card.m_id };
        this.AddList(new HttpAPI_CardSellData(sellValue));
        this.AddList(new HttpAPI_ItemGetData());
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
}
