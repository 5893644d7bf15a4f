using UnityEngine;
using GameStatus;


public class HttpAPI_FriendGetMessage : SaveLoadStatusOneBase
{

    static int sendCommentCount = 0;

    public HttpAPI_FriendGetMessage()
    {
        BaseInit();
    }
    static float lastUpdate = 0;
    public override void FirstStart()
    {
        m_http = new HttpConnection("http://app01.game-api.example:10080/friend/getmessage");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);

        base.FirstStart();
    }

    protected override void doDebugSuccess()
    {
        #if IS_DEBUG
        DebugPrint();
        #endif
    }

    public static float lastUpdateElapsedTime()
    {
        if (lastUpdate == 0) return 9999f;
        return Time.realtimeSinceStartup - lastUpdate;
    }

    public static bool isSendComment()
    {
        return sendCommentCount != 0;
    }

    public static void SetSendComment()
    {
        sendCommentCount++;
    }

    protected override bool doSuccess()
    {
        GameDataStruct.UserTalkLog[] userTalkLogAry = getResultDataToList<GameDataStruct.UserTalkLog>();
        GameData.inst.m_userTalkLogList.update(userTalkLogAry);
        lastUpdate = Time.realtimeSinceStartup;
        sendCommentCount = 0;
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
