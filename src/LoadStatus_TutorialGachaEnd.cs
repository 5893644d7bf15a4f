/*
 * Runs the result step of the tutorial gacha. It grants nine built card IDs, one of them chosen at
 * random to get a different rarity digit. Once that grant request has ended, doOneEnd builds unit
 * 1 from the owned cards, updates the local unit list and appends a request that stores it, so the
 * unit request joins the list only after the grant has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LoadStatus_TutorialGachaEnd : SaveLoadStatusListBase
{
    public LoadStatus_TutorialGachaEnd()
    {
    }

    static readonly LoadStatus_TutorialGachaEnd Inst = new LoadStatus_TutorialGachaEnd();
    public static LoadStatus_TutorialGachaEnd SetupInit()
    {
        return Inst;
    }

	public override SaveLoadStatusBase Start()
    {
        ListInit();
        uint[] newCardIdList = new uint[9];
        // Random.Range with int bounds excludes the upper bound, so rareIndex is 0 to 8 and
        // exactly one of the nine IDs gets rareCode 2.
        int rareIndex = UnityEngine.Random.Range(0, newCardIdList.Length);
        for (int i = 0; i < newCardIdList.Length; i++) {
            int rareCode = 1;
            if (i == rareIndex) {
                rareCode = 2;
            }
            // Each ID is built as text: position, then rarity digit, then 10001. For example, i =
            // 0 with rareCode 1 gives 1110001, and i = 4 as the rare slot gives 5210001.
            newCardIdList[i] = System.Convert.ToUInt32(((i + 1).ToString() + rareCode.ToString() + 10001.ToString()));
        }

        AddList(new HttpAPI_CardAddData(newCardIdList));
        ListStart();
        return base.Start();
    }
    protected override void doOneEnd(object obj, int count)
    {
        if (obj.GetType() == typeof(HttpAPI_CardAddData)) {
            GameDataStruct.UserUnit[] userUnitList = new GameDataStruct.UserUnit[1];
            userUnitList[0] = new GameDataStruct.UserUnit();
            // All five slots are read below, so InitUnit must have filled every one of them, which
            // needs enough owned cards with distinct idol IDs.
            GameStatus.UserCard[] cardListMax5 = this.InitUnit(GameData.inst.m_userCardList);
            userUnitList[0].id = 1;
            userUnitList[0].unit_name = "ユニット1";
            userUnitList[0].user_card_id1 = cardListMax5[0].m_id;
            userUnitList[0].user_card_id2 = cardListMax5[1].m_id;
            userUnitList[0].user_card_id3 = cardListMax5[2].m_id;
            userUnitList[0].user_card_id4 = cardListMax5[3].m_id;
            userUnitList[0].user_card_id5 = cardListMax5[4].m_id;
            userUnitList[0].select_flag = 1;
            GameData.inst.m_userUnitList.update(userUnitList);
            GameData.inst.m_userUnitList.SetChange();
            AddList(new HttpAPI_CardUnitSetData());
        }
        base.doOneEnd(obj, count);
    }

    /// <summary>
    /// Picks up to five cards for the unit. It first takes up to three cards from the main card's
    /// team by TOTAL sort, then fills the rest from all cards by TOTAL sort, never placing two
    /// cards with the same idol ID. The main card is the first owned card with rarity rank 2, so at
    /// least one such card must exist.
    /// </summary>
    GameStatus.UserCard[] InitUnit(GameStatus.UserCardList cardinfo)
    {
        GameStatus.UserCard mainCard = null;
        foreach (GameStatus.UserCard cardInfo in GameData.inst.m_userCardList) {
            if (cardInfo.getRarityRank() == 2) {
                mainCard = cardInfo;
                break;
            }
        }
        GameStatus.UserCard[] cardListMax5 = new GameStatus.UserCard[5];
        //列とっていることが多いので先にとっておく
        var cardListTeam = cardinfo.getListOfTeam((int)mainCard.getTeamID());
        List<GameStatus.UserCard> cardListTeamSorted = CMemorySort.Sort(cardListTeam, MemorySortType.TOTAL);

        int index = 0;
        foreach (GameStatus.UserCard cardInfo in cardListTeamSorted) {
            //重なりチェックのため
            foreach (GameStatus.UserCard setcardInfo in cardListMax5) {
                if (setcardInfo == null) {
                    cardListMax5[index] = cardInfo;
                    ++index;
                    break;
                } else {
                    if (setcardInfo.getIdolID().Equals(cardInfo.getIdolID())) {
                        break;
                    }
                }
            }
            //三枚埋まってたら終わり
            if (index == 3) {
                break;
            }
        }

        List<GameStatus.UserCard> cardListSorted = cardinfo.getList();
        CMemorySort.Sort(cardListSorted, MemorySortType.TOTAL);
        foreach (GameStatus.UserCard cardInfo in cardListSorted) {
            foreach (GameStatus.UserCard setcardInfo in cardListMax5) {
                if (setcardInfo == null) {
                    cardListMax5[index] = cardInfo;
                    ++index;
                    break;
                } else {
                    // Besides the idol check, this also skips a card that was already placed
                    // during the team pass.
                    if ((setcardInfo == cardInfo) || (setcardInfo.getIdolID().Equals(cardInfo.getIdolID()))) {
                        break;
                    }
                }
            }
            //五枚埋まってたら終わり
            if (cardListMax5.Length == index) {
                break;
            }
        }
        return cardListMax5;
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
