using UnityEngine;
using LitJson;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;

public class HttpAPI_ItemGetUsingData : SaveLoadStatusOneBase
{
    public HttpAPI_ItemGetUsingData()
    {
        BaseInit();
    }
    public override void FirstStart()
    {
        m_http = new HttpConnection("http://app01.game-api.example:10080/item/getusingdata");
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
        GameDataStruct.UserUsingItem[] userUsingItemAry = getResultDataToList<GameDataStruct.UserUsingItem>();
        GameData.inst.m_userUsingItemList.update(userUsingItemAry);
        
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
