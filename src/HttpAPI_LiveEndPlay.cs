using UnityEngine;
using GameStatus;
using static GameDataStruct;
using LitJson;

public class HttpAPI_LiveEndPlay : SaveLoadStatusOneBase
{
    GameStatus.UserLiveResult m_LiveResult;

    [System.Serializable]
    public class SendData
    {

        [System.Serializable]
        public class SendData_card_friendly
        {
            public int id;
            public int user_card_id1;
            public int user_card_id2;
            public int user_card_id3;
            public int user_card_id4;
            public int user_card_id5;
        }
        [System.Serializable]
        public class SendData_idol_fan
        {
            public int id;
            public long fan;
        }

        //以下のメンバ宣言変更禁止！
        public int music_id;
        public int music_level;
        public int team_cleard;
        public long score;
        public long combo;
        public long max_combo;
        public int score_rank_id;
        public int combo_rank_id;
        public long exp;
        public SendData_card_friendly card_friendly = new SendData_card_friendly();
        public SendData_idol_fan[] idol_fan = new SendData_idol_fan[5];


        public SendData(GameStatus.UserLiveResult result)
        {
            card_friendly = new SendData_card_friendly();
            idol_fan = new SendData_idol_fan[5];

            music_id = (int)result.m_musicID;
            music_level = (int)result.m_difficulty;
            team_cleard = result.isTeamClear ? 1 : 0;
            score = result.m_score.getLast();
            combo = result.m_combo.getLast();
            max_combo = result.m_fullcomboCount;
            score_rank_id = (int)result.m_ScoreRank;
            combo_rank_id = (int)result.m_ComboRank;
            exp = result.add_exp;

            card_friendly.id = (int)result.m_useUnit.m_id;
            card_friendly.user_card_id1 = (int)(result.m_UpFriendly[0].getLast() - result.m_UpFriendly[0].getStart());
            card_friendly.user_card_id2 = (int)(result.m_UpFriendly[1].getLast() - result.m_UpFriendly[1].getStart());
            card_friendly.user_card_id3 = (int)(result.m_UpFriendly[2].getLast() - result.m_UpFriendly[2].getStart());
            card_friendly.user_card_id4 = (int)(result.m_UpFriendly[3].getLast() - result.m_UpFriendly[3].getStart());
            card_friendly.user_card_id5 = (int)(result.m_UpFriendly[4].getLast() - result.m_UpFriendly[4].getStart());


            for (int i = 0; i < 5; i++)
            {
                idol_fan[i] = new SendData_idol_fan();
                idol_fan[i].id = (int)result.m_useUnit.m_UserCardList[i].getIdolID();
                idol_fan[i].fan = result.m_UpFans[i].getLast()  - result.m_UpFans[i].getStart();
            }
        }
    }


    SendData m_sendData = null;

    public HttpAPI_LiveEndPlay(GameStatus.UserLiveResult result)
    {
        m_LiveResult = result;
        m_sendData = new SendData(result);
        BaseInit();
    }

    public override void FirstStart()
    {
        string jsondata = JsonMapper.ToJson(m_sendData);

        m_http = new HttpConnection("http://app01.game-api.example:10080/live/endplay");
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
        if (m_http != null)
        {
            JsonResult res = getResult();

            JsonResult_LiveResult item = JsonUtil.ToObject<JsonResult_LiveResult>(JsonUtil.toJson(res.data[0]), true);
            GameData.inst.m_userCommonList.update(item.user_data);

            m_LiveResult.update_server_result(item);
        }

        return base.doSuccess();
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
