using UnityEngine;
using System.Collections.Generic;
using GameStatus;


public class HttpAPI_FriendSetData : SaveLoadStatusOneBase
{
    long m_friend_user_id;
    int m_state;

    public HttpAPI_FriendSetData(long friend_user_id, int state)
    {
        BaseInit();
        m_friend_user_id = friend_user_id;
        m_state = state;
    }

    public override void FirstStart()
    {

        m_http = new HttpConnection("http://app01.game-api.example:10080/friend/setdata");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);

        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["user_id_you"] = m_friend_user_id.ToString();
        getData["update_status"]  = m_state.ToString();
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
        SetCancel(Http_Util.FriendErrorCodeCheck(code));
        return base.doErrorCode(code);
    }

}
