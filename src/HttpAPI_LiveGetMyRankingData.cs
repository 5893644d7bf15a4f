using UnityEngine;
using System.Collections.Generic;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;


public class HttpAPI_LiveGetMyRankingData : SaveLoadStatusOneBase
{
    private GameStatus.BaseMusicIDList.BaseMusicID m_musicID;
    private GameStatus.Difficulty m_difficulty;
    public GameStatus.UserRankingList resultRank = new GameStatus.UserRankingList();

    public HttpAPI_LiveGetMyRankingData(GameStatus.BaseMusicIDList.BaseMusicID musicID, GameStatus.Difficulty difficulty)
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
        getData["count"] = "5";

        m_http = new HttpConnection("http://app01.game-api.example:10080/live/getmyrankingdata");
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
