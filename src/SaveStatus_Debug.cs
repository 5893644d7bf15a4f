/*
 * Debug tool that queues server requests to gift cards or items, change the player level and clear
 * the birthday setting. Unlike the other classes here, the requests are queued in SetupInit
 * through Setup, and Start only launches the list. SetupInit must therefore be called before each
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameDataStruct;


/// <summary>
/// デバッグ処理
/// </summary>
public class SaveStatus_Debug : SaveLoadStatusListBase
{
	#region シングルトン
	private static readonly SaveStatus_Debug Inst = new SaveStatus_Debug();

    /// <summary>
    /// Builds the request list right away, so the values passed here decide what the next Start
    /// sends.
    /// </summary>
    public static SaveStatus_Debug SetupInit(uint cardID, int cardNum, uint itemID, int itemNum, int itemNum2, int newLevel, bool isBirthdayInit)
    {
        Inst.Setup(cardID, cardNum, itemID, itemNum, itemNum2, newLevel, isBirthdayInit);
        return Inst;
    }
    #endregion
    /// <summary>
    /// Each part is independent: a zero id, a non-positive count or an unchanged level skips that
    /// request.
    /// </summary>
    private void Setup(uint cardID, int cardNum, uint itemID, int itemNum, int itemNum2, int newLevel, bool isBirthdayInit)
    {
        ListInit();
        if (cardID != 0 && cardNum > 0)
        {
            List<UpdatePresentAdd> presents = new List<UpdatePresentAdd>();
            presents.Add(new UpdatePresentAdd(GameStatus.ItemType.Card, cardID, cardNum, "デバッグメニューからカードのプレゼントです。"));
            AddList(new HttpAPI_PresentAddData(presents.ToArray()));
        }
        if (itemID != 0 && itemNum > 0)
        {
            List<UpdatePresentAdd> presents = new List<UpdatePresentAdd>();
            // With itemNum2 above 1, that many separate entries are made, each numbered in its
            // message, for example .1 to .3 when itemNum2 is 3.
            if (itemNum2 > 1)
            {//行数が一行複数になる場合
                for (int i = 1; i <= itemNum2; i++)
                {
                    presents.Add(new UpdatePresentAdd(GameStatus.ItemType.Item, itemID, itemNum, "デバッグメニューからアイテムのプレゼント" + "." + i + " です。"));
                }
            }
            else
            {
                // When itemNum2 is 1 this makes one entry, and when it is 0 or less it makes none.
                for (int i = 1; i <= itemNum2; i++)
                {
                    presents.Add(new UpdatePresentAdd(GameStatus.ItemType.Item, itemID, itemNum, "デバッグメニューからアイテムのプレゼントです。"));
                }
            }
            // Prevents sending a present request with no entries.
            if (presents.Count > 0)
            {
                AddList(new HttpAPI_PresentAddData(presents.ToArray()));
            }
        }
        if (newLevel != GameData.inst.m_userCommon.m_lv)
        {//レベル情報に変化があった場合
            UpdateUserCommon_LvExp update = new UpdateUserCommon_LvExp();
            update.level = newLevel;
            update.exp = 0;
            update.card_max = GameData.inst.m_userCommon.m_card_max;
            // The card limit and max LP start from the current values and are then adjusted by the
            // per-level increments crossed.
            update.max_live_point = GameData.inst.m_userCommon.m_max_lp;

            if (newLevel < GameData.inst.m_userCommon.m_lv)
            {//減った場合逆に引く
                // Going down removes the increments of the levels left: from 5 to 3 this subtracts
                // the amounts for levels 5 and 4.
                for (int i = GameData.inst.m_userCommon.m_lv; newLevel < i; i--)
                {
                    update.card_max -= GameData.inst.m_basePLvList.getAddMaxCard(i);
                    update.max_live_point -= GameData.inst.m_basePLvList.getAddLP(i);
                }
            }
            else
            {
                // Going up adds the increments of the levels gained: from 5 to 7 this adds the
                // amounts for levels 6 and 7.
                for (int i = GameData.inst.m_userCommon.m_lv + 1; i < newLevel + 1; i++)
                {
                    update.card_max += GameData.inst.m_basePLvList.getAddMaxCard(i);
                    update.max_live_point += GameData.inst.m_basePLvList.getAddLP(i);
                }
            }
            AddList(new HttpAPI_UserSetData(update));
        }
        if (isBirthdayInit)
        {//誕生日情報をいつ設定しても良いように
            UpdateUserBirthday info = new UpdateUserBirthday();
            // Sets the birthday date to 0.
            info.birthday_date = 0;
            AddList(new HttpAPI_UserSetData(info));
        }
    }

    public override SaveLoadStatusBase Start()
    {
        // ListInit is not called here because Setup has already reset the list and queued the
        // requests.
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
