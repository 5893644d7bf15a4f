/*
 * Maps server error codes to user-facing messages. CommomErrorCheck holds the shared cases. Each
 * feature-specific check first handles the codes that need different wording, most often
 * LIMIT_VALUE_ERROR, and otherwise falls back to it. A null result means there is no message for
 * that code; the request classes pass the result straight to SetCancel.
 */
using UnityEngine;
using GameStatus;


public class Http_Util
{

    /// <summary>
    /// Codes are tested in turn and the first match is returned. The item only matters for the two
    /// shortage codes: its m_text1 names what is lacking, and a null item gives a generic
    /// balance-shortage message.
    /// </summary>
    public static string CommomErrorCheck(HTTP_ERROR code, BaseItemList.BaseItem item=null)
    {

        if (code == HTTP_ERROR.MATERIAL_LOCKED_ERROR)
        {
            return "消費メモリーが保護されています";
        }
        if (code == HTTP_ERROR.POWERUP_LIMIT_LV_ERROR)
        {
            return "これ以上強化できません。";
        }
        if (code == HTTP_ERROR.EVOLUTION_LIMIT_RARE_ERROR)
        {
            return "これ以上覚醒できません。";
        }
        if (code == HTTP_ERROR.EVOLUTION_TRUST_ERROR)
        {
            return "覚醒条件を満たしていません";
        }
        if (code == HTTP_ERROR.LACK_OF_ITEM_ERROR)
        {
            if (item == null) return "残高が不足しています。";
            return item.m_text1 + "が不足しています。";
        }
        if (code == HTTP_ERROR.LACK_OF_GACHA_ITEM_ERROR)
        {
            // ガチャなどに使うアイテムが足りていない場合
            if (item == null) return "残高が不足しています。";
            return item.m_text1 + "が不足しています。";
        }

        if (code == HTTP_ERROR.LACK_OF_PIECE_ERROR)
        {
            return "想い出のカケラが不足しています。";
        }
        if (code == HTTP_ERROR.LACK_OF_COIN_ERROR)
        {
            return "コインが不足しています。";
        }
        if (code == HTTP_ERROR.OVERLAID_CLIFF_ERROR)
        {
            return "既にブースト中で重ねがけができない為、この処理は無効です。";
        }
        if (code == HTTP_ERROR.LACK_OF_LP_ERROR)
        {
            return "LPが不足しています。";
        }
        if (code == HTTP_ERROR.LIMIT_VALUE_ERROR)
        {
            return "上限に達したため、この処理は無効です。";
        }
        if (code == HTTP_ERROR.LIMIT_FRIEND_NUMS_ERROR)
        {
            return "自分もしくは相手のフレンド数(申請中・承認待ち含む)が上限に達している為処理できませんでした。";
        }


        // Any code not matched above gets null, so callers must cope with a null message.
        return null;
    }

    public static string CardErrorCodeCheck(HTTP_ERROR code)
    {
        if (code == HTTP_ERROR.LIMIT_VALUE_ERROR)
        {
            return "カードの所持上限に達した為、更新できませんでした。";
        }
        return CommomErrorCheck(code);
    }

    /// <summary>
    /// LIMIT_VALUE_ERROR is caught before the common check, so item requests get an item-specific
    /// limit message. Every other code goes to CommomErrorCheck with no item.
    /// </summary>
    public static string ItemErrorCodeCheck(HTTP_ERROR code)
    {
        if (code == HTTP_ERROR.LIMIT_VALUE_ERROR)
        {
            return "アイテムの所持上限に達した為、更新できませんでした。";
        }
        return CommomErrorCheck(code);
    }

    public static string FriendErrorCodeCheck(HTTP_ERROR code)
    {
        return CommomErrorCheck(code);
    }

    public static string PresentErrorCodeCheck(HTTP_ERROR code)
    {

        if (code == HTTP_ERROR.LIMIT_VALUE_ERROR)
        {
            return "所持上限に達した為、取得に失敗しました。";
        }

        return CommomErrorCheck(code);
    }

    /// <summary>
    /// Only LP_Recovery and Memory_LimitUp get their own LIMIT_VALUE_ERROR wording. For any other
    /// id, that code falls through to the common message.
    /// </summary>
    public static string BuyKakeraItemErrorCodeCheck(HTTP_ERROR code, BaseSystemPriceList.SystemPriceID id)
    {

        if (code == HTTP_ERROR.LIMIT_VALUE_ERROR)
        {
            if (id == BaseSystemPriceList.SystemPriceID.LP_Recovery)
            {
                return "LPは既に回復している為、これ以上の回復はできません。";
            }
            else if (id == BaseSystemPriceList.SystemPriceID.Memory_LimitUp)
            {
                return "メモリー所持上限はこれ以上増やせません。";
            }
        }

        // The MoneyPiece base item is passed so that shortage messages name that item instead of
        // the generic balance.
        return CommomErrorCheck(code, GameData.inst.m_baseItemList.getItem(ItemIDType.MoneyPiece));
    }
    public static string BuyItemErrorCodeCheck(HTTP_ERROR code, BaseItemList.BaseItem item)
    {
        return CommomErrorCheck(code, item);
    }
    public static string BuyGachaErrorCodeCheck(HTTP_ERROR code, BaseItemList.BaseItem item)
    {
        return CommomErrorCheck(code, item);
    }


    public static string LiveErrorCodeCheck(HTTP_ERROR code)
    {

        return CommomErrorCheck(code);
    }
    /// <summary>
    /// DB_RECORD_ERROR gets its own message here, whose text uses an HTML-style break tag rather
    /// than a newline.
    /// </summary>
    public static string TakeOverErrorCodeCheck(HTTP_ERROR code)
    {

        if (code == HTTP_ERROR.DB_RECORD_ERROR)
        {
            return "引継ぎ情報が見つかりません。<br>引継ぎコード＆パスワードを確認してください。";
        }
        return CommomErrorCheck(code);
    }


}
