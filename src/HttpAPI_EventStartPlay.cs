using UnityEngine;
using System.Collections.Generic;
using GameStatus;

public class HttpAPI_EventStartPlay : SaveLoadStatusOneBase
{
    GameStatus.BaseEventList.BaseEvent m_event = null;
    public int m_lp;

    public HttpAPI_EventStartPlay(GameStatus.BaseEventList.BaseEvent ev, int lp)
    {
        m_event = ev;
        m_lp = lp;
        BaseInit();
    }
    public override void FirstStart()
    {
        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["event_id"] = m_event.m_id.ToString();
        getData["use_lp"] = m_lp.ToString();

        m_http = new HttpConnection("http://app01.game-api.example:10080/live/startplay");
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
