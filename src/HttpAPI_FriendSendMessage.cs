using UnityEngine;
using GameStatus;
using LitJson;


public class HttpAPI_FriendSendMessage : SaveLoadStatusOneBase
{

    [System.Serializable]
    public class SendData
    {
        public long             friend_id;                  // フレンドのユーザーID
        public string           comment_text;                  // メッセージ
    };

    SendData m_sendData = null;

    long m_friend_user_id;
    int m_state;

    public HttpAPI_FriendSendMessage(long friend_user_id, string comment)
    {
        BaseInit();

        m_sendData = new SendData();
        m_sendData.friend_id = friend_user_id;
        m_sendData.comment_text = comment;
    }

    public override void FirstStart()
    {
        string jsondata = JsonMapper.ToJson(m_sendData);

        m_http = new HttpConnection("http://app01.game-api.example:10080/friend/sendmessage");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);
        m_http.SetPostData(jsondata);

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
        HttpAPI_FriendGetMessage.SetSendComment();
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
        SetCancel(Http_Util.CommomErrorCheck(code));
        return base.doErrorCode(code);
    }


}
