using UnityEngine;
using System.Collections.Generic;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;

public class HttpAPI_EventGetUserData : SaveLoadStatusOneBase
{
    GameStatus.BaseEventList.BaseEvent m_event = null;

    public HttpAPI_EventGetUserData(GameStatus.BaseEventList.BaseEvent ev)
    {
        BaseInit();
        m_event = ev;
    }
    public override void FirstStart()
    {
        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["event_id"] = m_event.m_id.ToString();

        m_http = new HttpConnection("http://app01.game-api.example:10080/event/getuserdata");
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
        EventUserData[] eventUserData = getResultDataToList<EventUserData>();
        if(eventUserData != null && eventUserData.Length > 0)
        {
            m_event.UpdateUserData(eventUserData[0]);
        }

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


}
