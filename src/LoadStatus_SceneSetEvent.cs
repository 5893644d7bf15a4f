/*
 * Loads an event screen's data: the user's event data, their own ranking and the top ranking. Each
 * ranking is stored on the event when it arrives. After the top ranking arrives, user data for
 * every distinct user in both rankings is fetched. The event is held on the shared instance, so
 * SetupInit must set it before Start.
 */
using UnityEngine;

using GameStatus;

using System.Collections.Generic;

// イベント画面移行時データロード
public class LoadStatus_SceneSetEvent : SaveLoadStatusListBase
{
    private static readonly LoadStatus_SceneSetEvent Inst = new LoadStatus_SceneSetEvent();
    public static LoadStatus_SceneSetEvent SetupInit(BaseEventList.BaseEvent ev)
    {
        Inst.ev = ev;
        
        return Inst;
    }
    
    private BaseEventList.BaseEvent ev;

    public override SaveLoadStatusBase Start()
    {
        ListInit();
        
        AddList(new HttpAPI_EventGetUserData(ev));
        AddList(new HttpAPI_GetMyRankingData(ev));
        AddList(new HttpAPI_GetRankingData(ev));

        ListStart();
        
        return base.Start();
    }
    
    //1order進行(endと共有なのでそちらで検査)
    protected override void doOneEnd(object obj, int count)
    {
        // 自分のランキング取得
        if (obj.GetType() == typeof(HttpAPI_GetMyRankingData))
        {
            HttpAPI_GetMyRankingData data = (HttpAPI_GetMyRankingData)obj;
            // Stored on the event, where GetUserRanking reads it below when the top ranking ends.
            ev.UpdateMyRanking(data.resultRank);
        }
        // ランキング取得
        if (obj.GetType() == typeof(HttpAPI_GetRankingData))
        {
            HttpAPI_GetRankingData data = (HttpAPI_GetRankingData)obj;
            ev.UpdateTopRanking(data.resultRank);

            List<long> uidList = new List<long>();

            foreach (UserRankingList.UserRanking getData in ev.GetUserRanking())
            {
                // IndexOf keeps each ID once across both rankings; for example, own-ranking IDs 5,
                // 7 and top-ranking IDs 7, 9 give 5, 7, 9.
                if (uidList.IndexOf(getData.m_friendid) >= 0) continue;
                uidList.Add(getData.m_friendid);
            }
            foreach (UserRankingList.UserRanking getData in ev.GetTopRanking())
            {
                if (uidList.IndexOf(getData.m_friendid) >= 0) continue;
                uidList.Add(getData.m_friendid);
            }

            AddList(new HttpAPI_UserGetMultiData(uidList.ToArray()));
        }
        
        base.doOneEnd(obj, count);
    }
    
    protected override bool doSuccess()
    {
        return true;
    }
    protected override void doError() { }
    protected override void doReboot() { }
    protected override void doDebugSuccess() { }
}
