using UnityEngine;
using System.Collections.Generic;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;


public class HttpAPI_GetMyRankingData : SaveLoadStatusOneBase
{
    private GameStatus.BaseEventList.BaseEvent m_event = null;
    public GameStatus.UserRankingList resultRank = new GameStatus.UserRankingList();

    public HttpAPI_GetMyRankingData(GameStatus.BaseEventList.BaseEvent ev)
    {
        m_event = ev;
        BaseInit();
    }


    public override void FirstStart()
    {
        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["event_id"] = m_event.m_id.ToString();
        getData["type"] = m_event.IsHolding()? "0" : "1";//0:現行	1:過去
        getData["count"] = "5";

        m_http = new HttpConnection("http://app01.game-api.example:10080/event/getmyrankingdata");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);
        m_http.SetGetData(getData);

        base.FirstStart();
    }

    protected override void doDebugSuccess()
    {
        #if IS_DEBUG
        DebugPrint();
        #endif
    }
    protected override bool doSuccess()
    {
        Ranking[] ary = getResultDataToList<Ranking>();
        GameStatus.UserRankingList userRanking = new GameStatus.UserRankingList();
        resultRank.update(ary);
        return true;
    }
    protected override void doError()
    {
    }
    protected override void doReboot()
    {
    }
    public override void Update()
    {
        base.Update();
    }

    protected override bool doErrorCode(HTTP_ERROR code)
    {
        SetCancel(Http_Util.ItemErrorCodeCheck(code));
        return base.doErrorCode(code);
    }

}
