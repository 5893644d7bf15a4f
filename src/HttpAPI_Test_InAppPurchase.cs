using UnityEngine;
using LitJson;
using GameStatus;
using static GameDataStruct;
using Ionic.Zlib;

public class HttpAPI_Test_InAppPurchase : SaveLoadStatusOneBase
{
    private bool isErrorCancel = false;

    public HttpAPI_Test_InAppPurchase(bool isServerErrorISCancelError = true)
    {
        isErrorCancel = isServerErrorISCancelError;
        BaseInit();
    }

    public override void FirstStart()
    {
        if(PurchaseManager.ExistsReceipt())
        {
            string str = PurchaseManager.LoadReceipt();

            m_http = new HttpConnection("http://app01.game-api.example:10080/shop/buypaymentitem");
            m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id);
            GameDataStruct.BuyPaymentItem item = new BuyPaymentItem();
            item.product_id = str.Substring(0, str.IndexOf("\n"));
            string st = str.Substring(str.IndexOf("\n")+1);
            item.receipt_data = st;
            m_http.SetPostData(JsonMapper.ToJson(item));
        }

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
        PurchaseManager.DeleteReceipt();
        GameDataStruct.JsonResult res = getResult();
        if (res != null)
        {
            GameDataStruct.JsonResult_ShopBuyPaymentItem m_ShopBuyPaymentItem = LitJson.JsonMapper.ToObject<GameDataStruct.JsonResult_ShopBuyPaymentItem>(JsonUtil.toJson(res.data[0]));
            GameData.inst.m_userCommonList.update(m_ShopBuyPaymentItem.user_data);
            GameData.inst.m_itemList.update(m_ShopBuyPaymentItem.item_data);
        }
        
        
        return true;
    }
    protected override void doError()
    {
    }

    protected override bool doErrorCode(HTTP_ERROR code)
    {
        if (code == HTTP_ERROR.IN_APP_PURCHASE_COLLATION_ERROR || code == HTTP_ERROR.IN_APP_PURCHASE_REGISTERED_ERROR || code == HTTP_ERROR.REQ_PARAM_ERROR)
        {
            PurchaseManager.DeleteReceipt();
            if (isErrorCancel)
            {
                if (code == HTTP_ERROR.IN_APP_PURCHASE_REGISTERED_ERROR)
                {
                    SetCancel("課金レシートの照合を行いましたが、すでに決済済みな為キャンセルしました\nError code = " + (int)code);
                }
                else if (code == HTTP_ERROR.IN_APP_PURCHASE_COLLATION_ERROR)
                {
                    SetCancel("課金レシートの照合に失敗しました。\nError code = " + (int)code);
                }
                else if (code == HTTP_ERROR.REQ_PARAM_ERROR)
                {
                    SetCancel("課金レシートの照合に失敗しました。\nError code = " + (int)code);
                }

            }
            else
            {
                ForceSuccess();
            }
            
        }

            return base.doErrorCode(code);
    }



    protected override void doReboot()
    {
    }
    public override void Update()
    {
        base.Update();
    }

}
