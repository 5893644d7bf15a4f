/*
 * Holds the game's master tables and the player's data as public list fields on one instance,
 * which the constructor registers and inst returns. It also queues reward items for display and
 * for sending. AddRemunerationItems feeds two separate queues: a text one drained by
 * getRemunerationItemsTextAndClear and a request one drained by
 * getHttpUpdateRemunerationItemsTextAndClear, so draining one leaves the other untouched. The
 * nested LocalCSV parses a CSV text asset from Resources into rows, treats the second row as
 * column names and later rows as records, and maps columns onto fields of a given type by
 * reflection. Construction loads the local save, restores the card sort settings and passes a CSV
 * resource path to the system sound list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Ionic.Zip;
using System.Reflection;


/// <summary>
/// ゲーム中のステータス管理クラス
/// </summary>
public class GameData {

	/// <summary>
	/// ベースデータ：共通ベースステータス
	/// </summary>
	public GameStatus.BaseCommon m_baseCommon;

	/// <summary>
	/// ベースデータ：文字列リスト
	/// </summary>
	public GameStatus.BaseTextList m_baseTextList = new GameStatus.BaseTextList();

	/// <summary>
	/// ベースデータ：チームリスト
	/// </summary>
	public GameStatus.BaseTeamList m_baseTeamList = new GameStatus.BaseTeamList();

	/// <summary>
	/// ベースデータ：アイドルステータスリスト
	/// </summary>
	public GameStatus.BaseIdolList m_baseIdolList = new GameStatus.BaseIdolList();

	/// <summary>
	/// ベースデータ：カードレアリティリスト
	/// </summary>
	public GameStatus.BaseCardRarityList m_baseCardRarityList = new GameStatus.BaseCardRarityList();

	/// <summary>
	/// ベースデータ：カード属性リスト
	/// </summary>
	public GameStatus.BaseCardAttrList m_baseCardAttrList = new GameStatus.BaseCardAttrList();

	/// <summary>
	/// ベースデータ：カードグロスリスト
	/// </summary>
	public GameStatus.BaseCardGrowList m_baseCardGrowList = new GameStatus.BaseCardGrowList();

	/// <summary>
	/// ベースデータ：カードスキルリスト
	/// </summary>
	public GameStatus.BaseCardSkillList m_baseCardSkillList = new GameStatus.BaseCardSkillList();

	/// <summary>
	/// ベースデータ：マスタカードリスト
	/// </summary>
	public GameStatus.BaseCardList m_baseCardList = new GameStatus.BaseCardList();

	/// <summary>
	/// ベースデータ：マスタストーリーリスト
	/// </summary>
	public GameStatus.BaseStoryList m_baseStoryList = new GameStatus.BaseStoryList();

	/// <summary>
	/// ベースデータ：マスターアイテムリスト
	/// </summary>
	public GameStatus.BaseItemList m_baseItemList = new GameStatus.BaseItemList();

	/// <summary>
	/// ベースデータ：曲リソース情報リスト
	/// </summary>
	public GameStatus.BaseMusicResInfoList m_baseMusicResInfoList = new GameStatus.BaseMusicResInfoList();

	/// <summary>
	/// ベースデータ：曲情報リスト
	/// </summary>
	public GameStatus.BaseMusicInfoList m_baseMusicInfoList = new GameStatus.BaseMusicInfoList();
    /// <summary>
    /// ベースデータ：曲ID情報
    /// </summary>
    public GameStatus.BaseMusicIDList m_baseMusicIDList = new GameStatus.BaseMusicIDList();
    /// <summary>
    /// ベースデータ：曲リスト（シーン別）
    /// </summary>
    public GameStatus.BaseMusicSelectTableList m_baseMusicSelectTableList = new GameStatus.BaseMusicSelectTableList();
    /// <summary>
    /// ベースデータ：アイドル曲別実力リザルトレート
    /// </summary>
    public GameStatus.BaseMusicResultRateList m_BaseMusicResultRateList = new GameStatus.BaseMusicResultRateList();
    /// <summary>
    /// ベースデータ：ストーリーリリースリスト
    /// </summary>
    public GameStatus.BaseStoryReleaseList m_baseStoryReleaseList = new GameStatus.BaseStoryReleaseList();
    /// <summary>
    /// ベースデータ：楽曲リリースリスト
    /// </summary>
    public GameStatus.BaseMusicReleaseList m_baseMusicReleaseList = new GameStatus.BaseMusicReleaseList();
    /// <summary>
    /// ベースデータ：曲ランク
    /// </summary>
    public GameStatus.BaseMusicRankList m_baseMusicRankList = new GameStatus.BaseMusicRankList();
    /// <summary>
    /// ベースデータ：ホームバナーリスト
    /// </summary>
    public GameStatus.BaseHomeBannerList m_baseHomeBannerList = new GameStatus.BaseHomeBannerList();


    /// <summary>
    /// ベースデータ：プレゼント種別マスタ
    /// </summary>
    public GameStatus.BasePresentItemTypeList m_basePresentItemTypeList = new GameStatus.BasePresentItemTypeList();


    /// <summary>
    /// ベースデータ：楽曲達成
    /// </summary>
    public GameStatus.BaseMusicRewardItemList m_baseMusicRewardItemList = new GameStatus.BaseMusicRewardItemList();

    /// <summary>
    /// ベースデータ：ショップ商品マスタ
    /// </summary>
    public GameStatus.BaseShopItemList m_baseShopItemList = new GameStatus.BaseShopItemList();


    /// <summary>
    /// ベースデータ：ガチャ種別
    /// </summary>
    public GameStatus.BaseGachaTypeList m_baseGachaTypeList = new GameStatus.BaseGachaTypeList();

    /// <summary>
    /// ベースデータ：ガチャ報酬
    /// </summary>
    public GameStatus.BaseGachaSheetList m_baseGachaSheetList = new GameStatus.BaseGachaSheetList();


    /// <summary> シート：ログインシート </summary>
    public GameStatus.BaseLoginSheetList m_baseLoginSheet = new GameStatus.BaseLoginSheetList();
    /// <summary> シート：ログイン告知 </summary>
    public GameStatus.BaseLoginEventInfoList m_baseLoginEventInfo = new GameStatus.BaseLoginEventInfoList();

    /// <summary>
    /// ベースデータ：プレイヤーレベル
    /// </summary>
    public GameStatus.BasePLvList m_basePLvList = new GameStatus.BasePLvList();

    /// <summary>
    /// ベースデータ：アイドルランク
    /// </summary>
    public GameStatus.BaseIdolRankList m_baseIdolRankList = new GameStatus.BaseIdolRankList();


    /// <summary>
    /// ベースデータ：ファイルデータ
    /// </summary>
    public GameStatus.BaseFileList m_baseFileList = new GameStatus.BaseFileList();

	/// <summary>
	/// ベースデータ：ダウンロードファイル情報
	/// </summary>
	public GameStatus.BaseFileList m_downloadFileList = new GameStatus.BaseFileList();

    /// <summary>
    /// ベースデータ：システムSE音声リスト
    /// </summary>
    public GameStatus.BaseSystemSoundList m_systemSoundList = new GameStatus.BaseSystemSoundList();


    /// <summary>
    /// ベースデータ：イベントリスト
    /// </summary>
    public GameStatus.BaseEventList m_baseEventList = new GameStatus.BaseEventList();


    /// <summary>
    /// ベースデータ：イベント報酬リスト
    /// </summary>
    public GameStatus.BaseEventRewardList m_baseEventRewardList = new GameStatus.BaseEventRewardList();


    /// <summary>
    /// ベースデータ：イベントランキング報酬リスト
    /// </summary>
    public GameStatus.BaseEventRankingRewardList m_baseEventRankingRewardList = new GameStatus.BaseEventRankingRewardList();


    /// <summary>
    /// ベースデータ：システム課金リスト
    /// </summary>
    public GameStatus.BaseSystemPriceList m_baseSystemPriceList = new GameStatus.BaseSystemPriceList();


    /// <summary>
    /// ベースデータ：Exchangeアイテムリスト
    /// </summary>
    public GameStatus.BaseExchangeShopItemList m_baseExchangeShopItemList = new GameStatus.BaseExchangeShopItemList();


    /// <summary>
    /// ベースデータ：年齢制限
    /// </summary>
    public GameStatus.BaseAgeLimitList m_baseAgeLimitList = new GameStatus.BaseAgeLimitList();


    /// <summary>
    /// ベースデータ：コミックリスト
    /// </summary>
	public GameStatus.BaseCartoonList m_baseCartoonList = new GameStatus.BaseCartoonList();


    /// <summary>
    /// ユーザデータ：共通ユーザステータス
    /// </summary>
    public GameStatus.UserCommon m_userCommon;

	/// <summary>
	/// ユーザデータ：フレンドリスト
	/// </summary>
	public GameStatus.UserFriendList m_userFriendList = new GameStatus.UserFriendList();

	/// <summary>
	/// ユーザデータ：メモリーリスト
	/// </summary>
	public GameStatus.UserCardList m_userCardList = new GameStatus.UserCardList();

	/// <summary>
	/// ユーザデータ：獲得枚数リスト
	/// </summary>
	public GameStatus.UserCardCountList m_userCardCountList = new GameStatus.UserCardCountList();

	/// <summary>
	/// ユーザデータ：ユニットリスト
	/// </summary>
	public GameStatus.UserUnitList m_userUnitList = new GameStatus.UserUnitList();

	/// <summary>
	/// ユーザデータ：会話ログリスト
	/// </summary>
	public GameStatus.UserTalklogList m_userTalkLogList = new GameStatus.UserTalklogList();

	/// <summary>
	/// ユーザデータ：ストーリー進捗リスト
	/// </summary>
	public GameStatus.UserStoryList m_userStoryList = new GameStatus.UserStoryList();

	/// <summary>
	/// ユーザデータ：共通会話進捗リスト
	/// </summary>
	public GameStatus.UserCommonList m_userCommonList = new GameStatus.UserCommonList();

	/// <summary>
	/// ユーザデータ：楽曲情報リスト
	/// </summary>
	public GameStatus.UserMusicList m_userMusicList = new GameStatus.UserMusicList();

	/// <summary>
	/// ユーザデータ：楽曲難易度別スコアリスト
	/// </summary>
	public GameStatus.UserMusicScoreList m_userMusicScoreList = new GameStatus.UserMusicScoreList();

	/// <summary>
	/// ユーザデータ：楽曲ライブ中ゲスト情報リスト
	/// </summary>
	public GameStatus.UserMusicGuestList m_userMusicGuestList = new GameStatus.UserMusicGuestList();

    /// <summary>
    /// ユーザデータ：ホワイト・ビター・スイート
    /// </summary>
    public GameStatus.UserRankingList m_userRankingList = new GameStatus.UserRankingList();


    /// <summary>
    /// ユーザデータ：フレンドカードリストリスト
    /// </summary>
    public GameStatus.FriendCommonList m_friendCommonList = new GameStatus.FriendCommonList();


    /// <summary>
    /// 獲得したログイン報酬
    /// </summary>
    public GameStatus.UserLoginBonusList loginBonus2 = new GameStatus.UserLoginBonusList();


    /// <summary>
    /// ユーザデータ：所持アイテムリスト
    /// </summary>
    public GameStatus.UserItemList m_itemList = new GameStatus.UserItemList();


    /// <summary>
    /// ユーザデータ：アイドルリスト
    /// </summary>
    public GameStatus.UserIdolList m_userIdolList = new GameStatus.UserIdolList();


    /// <summary>
    /// 獲得したプレゼント
    /// </summary>

	public GameStatus.UserPresentBoxList m_UserPresentBoxList = new GameStatus.UserPresentBoxList();


    /// <summary>
    /// ユーザデータ：共通ユーザライブリザルト
    /// </summary>
    public GameStatus.UserLiveResult m_userLiveResult;


    /// <summary>
    /// イベントスコアリスト
    /// </summary>
    public GameStatus.UserEventScoreList m_UserEventScoreList = new GameStatus.UserEventScoreList();


    /// <summary>
    /// ユーザ使用アイテムリスト
    /// </summary>
    public GameStatus.UserUsingItemList m_userUsingItemList = new GameStatus.UserUsingItemList();


    /// <summary>
    /// ユーザデータ：プレイヤー最高ランキングリスト
    /// </summary>
    public GameStatus.UserRankingList m_userEventRankingList_Top = new GameStatus.UserRankingList();
    /// <summary>
    /// ユーザデータ：プレイヤーランキングリスト
    /// </summary>
    public GameStatus.UserRankingList m_userEventRankingList_User = new GameStatus.UserRankingList();


    /// <summary>
    /// ユーザ課金積算時データ
    /// </summary>
	public GameStatus.UserTakeOverList m_userTakeOverList = new GameStatus.UserTakeOverList();


    /// <summary>
    /// 報酬アイテムの詳細
    /// </summary>
    private class RemunerationItemsSet
    {
        public GameStatus.ItemTypeInfo item;
        /// <summary>
        /// Display line already formatted from the rank text, 達成報酬, the item name and 獲得.
        /// </summary>
        public string message;
    }


    /// <summary>
    /// Display queue, emptied only by getRemunerationItemsTextAndClear.
    /// </summary>
    private List<RemunerationItemsSet> RemunerationItems = new List<RemunerationItemsSet>();

    /// <summary>
    /// Request queue, created lazily on the first add and reset to null when drained; null rather
    /// than empty is how the drain method reports that nothing is pending.
    /// </summary>
    private List<GameDataStruct.UpdatePresentAdd> UpdateRemunerationItems = null;

    /// <summary> 
    /// 報酬アイテム追加 
    /// </summary>
    /// <param name="item"></param>
    /// <param name="rankmessage"></param>
    public void AddRemunerationItems(GameStatus.ItemTypeInfo item,string rankmessage)
    {
        // Each reward goes into both queues: a formatted line for the player, and an
        // UpdatePresentAdd carrying the item's type, id and count plus a note built from the same
        // rank text.
        RemunerationItemsSet set = new RemunerationItemsSet();
        set.item = item;
        set.message = rankmessage + "達成報酬 " + item.getName(GameStatus.ItemNameType.NumSet_Type2) + "獲得";
        RemunerationItems.Add(set);

        if(UpdateRemunerationItems == null)
        {
            UpdateRemunerationItems = new List<GameDataStruct.UpdatePresentAdd>();
        }
        UpdateRemunerationItems.Add(new GameDataStruct.UpdatePresentAdd(item.m_itemType, item.m_itemTypeID, item.m_itemNum ,rankmessage + "達成報酬です。"));
    }

    /// <summary>
    /// 報酬アイテム取得テキストとクリア
    /// </summary>
    /// <returns></returns>
    public string getRemunerationItemsTextAndClear()
    {
        string message = string.Empty;
        // Each queued line is followed by <br>, and one closing notice is added when at least one
        // line exists; e.g. two rewards give line1<br>line2<br>notice<br>.
        foreach(RemunerationItemsSet set in RemunerationItems)
        {
            message += set.message + "<br>";
        }

        if (!string.IsNullOrEmpty(message))
        {
            message += "達成報酬はプレゼントに送られます。<br>";
        }

        // The queue is emptied before the null check, so a second call without new rewards returns
        // null.
        RemunerationItems.Clear();

        if (string.IsNullOrEmpty(message))
        {
            return null;
        }

        return message;
    }


    /// <summary>
    /// Returns the present requests queued since the last call, or null when none were added.
    /// </summary>
    public GameDataStruct.UpdatePresentAdd[] getHttpUpdateRemunerationItemsTextAndClear()
    {
        // Takes the pending list and resets the field to null together, so the next add starts a
        // new list and a repeat call returns null.
        List<GameDataStruct.UpdatePresentAdd> update = UpdateRemunerationItems;
        UpdateRemunerationItems = null;
        if(update == null)
        {
            return null;
        }
        return update.ToArray();
    }

    /// <summary>
    /// ローカル用csvファイル０
    /// </summary>
    public class LocalCSV
    {
        /// <summary>
        /// Parsed rows, with blank lines removed and trailing empty cells trimmed, so rows can
        /// differ in length. Row 1 holds the column names and data starts at row 2. The field is
        /// null when the asset could not be loaded, and the methods that check for this then return
        /// empty results.
        /// </summary>
        string[][] csv = null;

        /// <summary>
        /// Cached contents of the "key" and "value" columns, filled on the first GetAKeyValue call.
        /// </summary>
        string[] Akey = null;
        string[] BValue = null;

        /// <summary>
        /// Resources内のファイルを読み込みcsvファイルを作成する
        /// </summary>
        public LocalCSV( string filename)
        {
            //csvファイルを読み込みして改行しながら配列に入れる
            TextAsset ta = Resources.Load(filename) as TextAsset;

            // When the resource is missing or not a text asset, this logs and leaves csv null; the
            // as cast yields null for other asset types.
            if (ta == null || ta.text == null)
            {
                //このファイルが見つからない場合はエラー
                Debug.LogError("LocalCSV でエラー：" + filename);
                return;
            }

            string csv_txt = ta.text;

            //文字列に分解する
            string[] lines = getCsvLineSplit(csv_txt);

            // Lines whose cells are all empty come back as null and are skipped, so row indices
            // here count only non-empty lines.
            ArrayList lin = new ArrayList();
            foreach (string item in lines)
            {
                string[] texts = getCsvStringSplit(item);

                if (texts == null)
                {
                    continue;
                }
                lin.Add(texts);
            }
            csv = new string[lin.Count][];

            int i = 0;
            foreach (string[] strs in lin)
            {
                csv[i++] = strs;
            }
        }

        /// <summary>
        /// CSVを改行で配列作成
        /// </summary>
        /// <param name="csv"></param>
        /// <returns></returns>
        static string[] getCsvLineSplit(string csv)
        {

            // Line endings are normalized so that one '\n' check handles CRLF, LF and CR files.
            csv = csv.Replace("\r\n", "\n").Replace("\r", "\n");

            //改行ごとに分割しリストにする
            List<string> lines = new List<string>();

            string line = string.Empty;
            bool bDouble = false;
            for (int i = 0; i < csv.Length; ++i)
            {
                char nowChar = csv[i];
                char nextChar = '\0';
                if (i + 1 < csv.Length)
                {
                    nextChar = csv[i + 1];
                }
                // A doubled quote inside a quoted section is kept as two characters and skipped
                // without toggling, so only an unescaped quote opens or closes a section; newlines
                // inside a section stay in the current line.
                if (nowChar == '\"')
                {
                    if (bDouble && nextChar == '\"')
                    {
                        line += "\"\"";
                        ++i;
                        continue;
                    }
                    bDouble = !bDouble;
                }
                if (!bDouble && nowChar == '\n')
                {
                    lines.Add(line);
                    line = string.Empty;
                }
                else
                {
                    line += nowChar;
                }
            }
            // The last line is added even without a trailing newline; empty lines left by final
            // newlines are then dropped.
            lines.Add(line);

            while (lines.Count > 0 && lines[lines.Count - 1] == string.Empty)
            {
                lines.RemoveAt(lines.Count - 1);
            }

            return lines.ToArray();
        }

        /// <summary>
        /// 文字列処理・CSVのトリミングを行う
        /// </summary>
        private static string getCsvStrTrim(string cell)
        {
            // Null becomes an empty string; an empty cell is returned as is.
            if (cell == null)
            {
                return string.Empty;
            }
            if (cell.Length < 1)
            {
                return cell;
            }
            int ss = 0;
            int le = cell.Length;
            // Drops one quote at each end when present, then turns each doubled quote into one;
            // e.g. the cell "a""b" with its outer quotes becomes a"b. A quote in the middle of an
            // unquoted cell is left alone.
            if (cell[0] == '\"')
            {
                ss = 1;
                le -= 1;
            }
            // The length check stops a lone quote from counting as both the opening and the
            // closing quote, which would make the substring length negative.
            if (cell.Length > 1 && cell[cell.Length - 1] == '\"')
            {
                le -= 1;
            }

            return cell.Substring(ss, le).Replace("\"\"", "\"");
        }


        /// <summary>
        /// 文字列を「,」で区切って返却する
        /// </summary>
        /// <param name="csv1line"></param>
        /// <returns></returns>
        static string[] getCsvStringSplit(string csv1line)
        {
            // Splits on commas outside quotes, handling doubled quotes the same way as line
            // splitting; quote characters stay in the cell text until getCsvStrTrim strips them.
            List<string> linetexts = new List<string>();

            string line = string.Empty;
            bool bDouble = false;
            for (int i = 0; i < csv1line.Length; ++i)
            {
                char nowChar = csv1line[i];
                char nextChar = '\0';
                if (i + 1 < csv1line.Length)
                {
                    nextChar = csv1line[i + 1];
                }
                if (nowChar == '\"')
                {
                    if (bDouble && nextChar == '\"')
                    {
                        line += "\"\"";
                        ++i;
                        continue;
                    }
                    bDouble = !bDouble;
                }
                if (!bDouble && nowChar == ',')
                {
                    linetexts.Add(getCsvStrTrim(line));
                    line = string.Empty;
                }
                else
                {
                    line += nowChar;
                }
            }
            linetexts.Add(getCsvStrTrim(line));

            // Trailing empty cells are removed, so a,b,, yields two cells; a row with no non-empty
            // cell returns null, and the constructor skips it.
            while (linetexts.Count > 0 && linetexts[linetexts.Count - 1] == string.Empty)
            {
                linetexts.RemoveAt(linetexts.Count - 1);
            }

            if (linetexts.Count == 0)
            {
                return null;
            }


            return linetexts.ToArray();
        }

        /// <summary>
        /// Jsonデータを作る
        /// </summary>
        /// <returns></returns>
        public JsonCsvType toJsonCsvType()
        {
            JsonCsvType jcsv = new JsonCsvType();

            // Returns an empty JsonCsvType when there is no header row.
            if (csv == null)
            {
                return jcsv;
            }
            if (csv.Length < 2)
            {
                return jcsv;
            }
            if (csv[1] == null)
            {
                return jcsv;
            }

            // For each named column, the lowercased name is paired with every data row's cell
            // along with the row index n; cells missing from short rows are passed as null.
            for (int j = 0; j < csv[1].Length; ++j)
            {
                string key = csv[1][j];
                if (!string.IsNullOrEmpty(key))
                {
                    key = key.ToLower();
                    string[] keyelements = this.GetKeyElements(key);
                    for(int n = 0; n < keyelements.Length; ++n)
                    {
                        jcsv.SetKey(key, n, keyelements[n]);
                    }
                }
            }
            return jcsv;
        }

        /// <summary>
        /// indexにあるものを
        /// 
        /// 
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public object[] toObjects(Type type)
        {
            ArrayList alo = new ArrayList();

            // Returns null when there is no header row.
            if (csv == null)
            {
                return null;
            }
            if (csv.Length < 2)
            {
                return null;
            }
            if (csv[1] == null)
            {
                return null;
            }

            try 
            {
                // Builds one object per data row, filling them column by column: each header's
                // cells are fetched and object n receives cell n.
                for (int j = 0; j < csv[1].Length; ++j)
                {
                    string key = csv[1][j];
                    if (!string.IsNullOrEmpty(key))
                    {
                        string[] keyelements = this.GetKeyElements(key.ToLower());
                        try 
                        {
                            for (int n = 0; n < keyelements.Length; ++n)
                            {
                                if (n >= alo.Count)
                                {
                                    // Objects are created while the first named column is
                                    // processed, one per data row; with no named columns or no
                                    // data rows the result is an empty array.
                                    alo.Add(Activator.CreateInstance(type));
                                }
                                object o = alo[n];
                                // The field is found by the header text exactly as written, while
                                // the cells come from the first header that matches
                                // case-insensitively. A header with no matching public field
                                // throws here, and the inner catch then skips that column only.
                                FieldInfo f = o.GetType().GetField(key);
                                if (f == null)
                                {
                                    throw new Exception(type.Name + " 設定にて key:" + key + " が見つかりませんでした。");
                                }
                                if (f.FieldType == typeof(int))
                                {
                                    int val;
                                    // TryParse yields 0 on empty, missing or non-numeric cells, so
                                    // such cells become 0 without error.
                                    int.TryParse(keyelements[n], out val);
                                    f.SetValue(o, val);
                                }
                                else if (f.FieldType == typeof(uint))
                                {
                                    uint val;
                                    uint.TryParse(keyelements[n], out val);
                                    f.SetValue(o, val);
                                }
                                else if (f.FieldType == typeof(long))
                                {
                                    long val;
                                    long.TryParse(keyelements[n], out val);
                                    f.SetValue(o, val);
                                }
                                else if (f.FieldType == typeof(ulong))
                                {
                                    ulong val;
                                    ulong.TryParse(keyelements[n], out val);
                                    f.SetValue(o, val);
                                }
                                else if (f.FieldType == typeof(string))
                                {
                                    f.SetValue(o, keyelements[n]);
                                }
                                else if (f.FieldType == typeof(List<int>) || f.FieldType == typeof(int[]))
                                {
                                    // A list cell is split on commas, so a quoted cell "1,2,3"
                                    // yields 1, 2 and 3. An empty or missing cell yields a single
                                    // 0 entry, and the field receives a list or an array according
                                    // to its declared type.
                                    string[] sets = (keyelements[n] ?? string.Empty).Split(',');
                                    List<int> list = new List<int>();
                                    foreach (string s in sets)
                                    {
                                        int val;
                                        int.TryParse(s, out val);
                                        list.Add(val);
                                    }
                                    if (f.FieldType == typeof(List<int>))
                                    {
                                        f.SetValue(o, list);
                                    }
                                    else
                                    {
                                        f.SetValue(o, list.ToArray());
                                    }
                                }
                                else if (f.FieldType == typeof(List<uint>) || f.FieldType == typeof(uint[]))
                                {
                                    string[] sets = (keyelements[n] ?? string.Empty).Split(',');
                                    List<uint> list = new List<uint>();
                                    foreach (string s in sets)
                                    {
                                        uint val;
                                        uint.TryParse(s, out val);
                                        list.Add(val);
                                    }
                                    if (f.FieldType == typeof(List<uint>))
                                    {
                                        f.SetValue(o, list);
                                    }
                                    else
                                    {
                                        f.SetValue(o, list.ToArray());
                                    }
                                }
                                else if (f.FieldType == typeof(List<string>) || f.FieldType == typeof(string[]))
                                {
                                    // String entries are kept unparsed; an empty cell gives one
                                    // empty string.
                                    string[] sets = (keyelements[n] ?? string.Empty).Split(',');
                                    List<string> list = new List<string>();
                                    foreach (string s in sets)
                                    {
                                        list.Add(s);
                                    }
                                    if (f.FieldType == typeof(List<string>))
                                    {
                                        f.SetValue(o, list);
                                    }
                                    else
                                    {
                                        f.SetValue(o, list.ToArray());
                                    }
                                }
                                else
                                {
                                    // Any other field type throws, which also skips the column.
                                    throw new Exception(" 設定にて key:" + key + " が設定方法不明な型" + f.FieldType.Name);
                                }
                            }
                        }
                        catch(Exception)
                        {

                        }
                    }
                }
            }                
            catch (Exception) 
            {

            }

            // Objects come in data-row order; fields of skipped columns keep the values the type's
            // constructor gave them.
            return alo.ToArray();

        }

        /// <summary>
        /// indexにあるものを
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] toObjects<T>() where T : new()
        {
            object[] o = toObjects(typeof(T));
            T[] t = new T[o.Length];
            for(int i = 0; i < o.Length; ++i)
            {
                // Each object is cast back to T, which holds because toObjects created them from
                // typeof(T).
                t[i] = (T)o[i];
            }
            return t;
        }


        public uint GetAKeyValue_uint(string key)
        {
            // uint.Parse throws when the key is absent (null) or when the value isn't an unsigned
            // number.
            return uint.Parse(GetAKeyValue(key));
        }

        public string GetAKeyValue(string key)
        {
            // A cache is stored only when its column exists, so a missing column is looked up
            // again on every call.
            if (this.Akey == null)
            {
                this.Akey = GetKeyElements("key");
            }
            if (this.BValue == null)
            {
                this.BValue = GetKeyElements("value");
            }
            if (this.Akey == null || this.BValue == null)
            {
                return null;
            }
            // Returns the value in the row of the first exact, case-sensitive key match, e.g. a
            // row with key max_lv and value 80 makes GetAKeyValue("max_lv") return "80"; null if
            // no row matches.
            for (int i = 0; i < Akey.Length; ++i)
            {
                if (Akey[i] == key)
                {
                    return BValue[i];
                }
            }
            return null;
        }
        /// <summary>
        /// CSVの2列目（項目名部分）のkey指定
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int GetKeyIndex(string key)
        {
            // Header names are compared case-insensitively and the first matching column wins; -1
            // when the name is absent or there is no header row.
            key = key.ToLower();
            if (csv == null)
            {
                return -1;
            }
            if (csv.Length < 2)
            {
                return -1;
            }
            if (csv[1] == null)
            {
                return -1;
            }
            for(int i = 0; i < csv[1].Length; ++i)
            {
                if (csv[1][i].ToLower() == key)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 返却される要素数
        /// </summary>
        /// <returns></returns>
        public int GetElementsNums()
        {
            // Data row count, excluding the two leading rows; e.g. 5 parsed rows give 3.
            return csv.Length - 2;
        }

        /// <summary>
        /// elementは0から始まる
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public string[] GetElements(int element)
        {
            //3列目に対してのものなので２加算
            if( element < 0 || element >= csv.Length - 2)
            {
                return null;
            }
            // Element 0 maps to csv[2], the first data row.
            return csv[element + 2];
        }

        /// <summary>
        /// 2次元指定
        /// </summary>
        /// <param name="element"></param>
        /// <param name="keyindex"></param>
        /// <returns></returns>
        public string GetElement(int element, int keyindex)
        {
            string[] strs = this.GetElements(element);
            if( strs == null )
            {
                return null;
            }
            // Also null when the row is too short for keyindex, which happens because trailing
            // empty cells are trimmed.
            if( keyindex < 0 || keyindex >= strs.Length)
            {
                return null;
            }
            return strs[keyindex];
        }

        public uint GetElement_uint(int element, int keyindex)
        {
            string s = this.GetElement(element, keyindex);
            // uint.Parse throws on a null or non-numeric cell, so a blank cell in a uint column
            // throws.
            return uint.Parse(s);
        }


        public string[] GetKeyElements(int keyindex)
        {
            if(keyindex < 0)
            {
                return null;
            }
            // One entry per data row, null where a row lacks the column; a negative index, which
            // GetKeyIndex returns for an unknown name, gives null.
            string[] strs = new string[this.GetElementsNums()];
            for (int i = 0; i < strs.Length; ++i)
            {
                strs[i] = this.GetElement(i ,keyindex);
            }
            return strs;
        }

        public string[] GetKeyElements(string key)
        {
            return this.GetKeyElements(this.GetKeyIndex(key));
        }


        public uint[] GetKeyElements_uint(int keyindex)
        {
            if (keyindex < 0)
            {
                return null;
            }
            uint[] strs = new uint[this.GetElementsNums()];
            for (int i = 0; i < strs.Length; ++i)
            {
                // Parses every data row's cell, so one blank or non-numeric cell throws for the
                // whole column.
                strs[i] = this.GetElement_uint(i, keyindex);
            }
            return strs;
        }

        public uint[] GetKeyElements_uint(string key)
        {
            return this.GetKeyElements_uint(this.GetKeyIndex(key));
        }


        private string[] getRows(string line)
        {
            if (line == null)
            {
                return null;
            }
            string[] strs = line.Split(new char[] { ',' });
            if (strs == null)
            {
                return null;
            }
            if (strs.Length <= 0)
            {
                return null;
            }
            if (strs[0].Length <= 0)
            {
                return null;
            }
            for (int k = 0; k < strs.Length; ++k)
            {
                strs[k] = this.StrReplace(strs[k]);
            }
            return strs;
        }


        private string StrReplace(string str)
        {
            int st = -1;
            int ed = 0;
            //前切り替え
            for (st = 0; st < str.Length && str[st] == ' '; ++st) ;
            //後切り替え
            for (ed = str.Length - 1; ed >= 0 && str[ed] == ' '; --ed) ;

            str = str.Substring(st, ed - st + 1);

            return str;
        }
    
    }


    private static GameData singleton = null;
    public static GameData inst
    {
        get
        {
            // If no GameData has been constructed yet, this requests the application to quit and
            // returns null.
            if (singleton == null)
            {
                //致命的な不具合です
                Application.Quit();
            }
            return singleton;
        }
    }


    /// <summary>
    /// ソート情報の保持用
    /// </summary>
    private CCardSortType m_CardSortType;

    /// <summary>
    /// ソート情報
    /// </summary>
    /// <returns></returns>
    public CCardSortType GetCardSortType()
    {
        // Returns the object set at construction, either loaded from the local save or newly
        // created; the same instance comes back on each call.
        return m_CardSortType;
    }

    public GameData()
    {
        
        //複数おったらおかしくなるのでエラー中断
        if(GameData.singleton != null)
        {
            //致命的な不具合です
            Application.Quit();
        }
        // The newest instance becomes the one inst returns.
        GameData.singleton = this;

        //前回保存データをロードする
        LocalSave.Load();
        //ソート情報に関しては他とは使い方が違うので
        m_CardSortType = LocalSave.GetObject<CCardSortType>(LocalSaveDataType.MemorySort);
        // Falls back to default sort settings when the save yields null under MemorySort.
        if (m_CardSortType == null)
        {
            m_CardSortType = new CCardSortType();
        }

        // Runs last, after the save data is loaded, and passes the resource path
        // TestDB/system_sound to the sound list.
        m_systemSoundList.updateTestCsv("TestDB/system_sound");
    }

}
