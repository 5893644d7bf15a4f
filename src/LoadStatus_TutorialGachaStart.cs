/*
 * Clears the user's cards at the start of the tutorial gacha. It fetches the card list, and when
 * that fetch ends with at least one card it queues a delete request for every card ID then held.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadStatus_TutorialGachaStart : SaveLoadStatusListBase
{
    public LoadStatus_TutorialGachaStart()
    {
    }

    static readonly LoadStatus_TutorialGachaStart Inst = new LoadStatus_TutorialGachaStart();
    public static LoadStatus_TutorialGachaStart SetupInit()
    {
        return Inst;
    }

	public override SaveLoadStatusBase Start()
    {
        ListInit();
        AddList(new HttpAPI_CardGetData());
        ListStart();
        return base.Start();
    }

    protected override void doOneEnd(object obj, int count)
    {
        // The delete is queued from doOneEnd rather than from Start, so the IDs are read only
        // after the fetch has ended; with zero cards nothing is deleted.
        if (obj.GetType() == typeof(HttpAPI_CardGetData) && 0 < GameData.inst.m_userCardList.Length) {
            long[] newCardIdList = new long[GameData.inst.m_userCardList.Length];
            for (int i = 0; i < newCardIdList.Length; i++) {
                newCardIdList[i] = GameData.inst.m_userCardList[i].m_id;
            }
            AddList(new HttpAPI_CardDelData(newCardIdList));
        }
        base.doOneEnd(obj, count);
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
