using UnityEngine;
using LitJson;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;
using UserCommon = GameDataStruct.UserCommon;

public class HttpAPI_UserLoginBonus : SaveLoadStatusOneBase
{
    public HttpAPI_UserLoginBonus()
    {
        BaseInit();
    }
    public override void FirstStart()
    {
        m_http = new HttpConnection("http://app01.game-api.example:10080/user/loginbonus");
        m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);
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
        GameDataStruct.JsonResult res = getResult();
        JsonData json = res.data[0];
        string str = JsonUtil.toJson(json);
        UserLoginBonus user = JsonUtil.ToObject<UserLoginBonus>(str, true);
        GameData.inst.m_userCommonList.update((UserCommon)user);
        if (user.login_new_day == 1)
        {
            GameData.inst.loginBonus2.update(user.user_login_sheet);
        }
        else
        {
            GameData.inst.loginBonus2.update(null);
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
