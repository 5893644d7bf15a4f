using UnityEngine;
using System.Collections.Generic;
using GameStatus;


public class HttpAPI_FriendGetData : SaveLoadStatusOneBase
{
    public HttpAPI_FriendGetData()
    {
        BaseInit();
    }
    static float lastUpdate = 0;
    public override void FirstStart()
    {
        m_http = new HttpConnection("http://app01.game-api.example:10080/friend/getdata");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);
        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["status"] = "0";
        m_http.SetGetData(getData);

        base.FirstStart();
    }

    public static float lastUpdateElapsedTime()
    {
        if (lastUpdate == 0) return 9999f;
        return Time.realtimeSinceStartup - lastUpdate;
    }


    protected override void doDebugSuccess()
    {
        #if IS_DEBUG
        DebugPrint();
        #endif
    }
    protected override bool doSuccess()
    {
        GameDataStruct.UserFriend[] userFriendAry = getResultDataToList<GameDataStruct.UserFriend>();
        GameData.inst.m_userFriendList.update(userFriendAry);
        lastUpdate = Time.realtimeSinceStartup;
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
