using UnityEngine;
using System.Collections.Generic;
using GameStatus;

public class HttpAPI_LiveStartPlay : SaveLoadStatusOneBase
{
    private GameStatus.BaseMusicIDList.BaseMusicID m_musicID;
    private GameStatus.Difficulty m_difficulty;

    public HttpAPI_LiveStartPlay(GameStatus.BaseMusicIDList.BaseMusicID musicID, GameStatus.Difficulty difficulty)
    {
        m_musicID = musicID;
        m_difficulty = difficulty;
        BaseInit();
    }
    public override void FirstStart()
    {
        Dictionary<string, string> getData = new Dictionary<string, string>();
        getData["music_id"] = m_musicID.m_id.ToString();
        getData["music_level"] = ((int)m_difficulty).ToString();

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
        GameStatus.BaseMusicInfoList.BaseMusicInfo.Mode mode = m_musicID.m_info.m_mode[(int)m_difficulty];
        if (mode.m_useItemID == (int)GameStatus.ItemIDType.LP)//LPだけ回復通知
        {
            Project.NativeLoader.SendLPRecoveryNotification(mode.m_useItemNum);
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

    protected override bool doErrorCode(HTTP_ERROR code)
    {
        SetCancel(Http_Util.ItemErrorCodeCheck(code));
        return base.doErrorCode(code);
    }

}
