/*
 * Starts a live for a chosen song and difficulty with one request. LocalErrorCheck is a separate
 * static check that returns a message when the player can't pay the song's cost, or null when they
 * can. The inputs for Start are set by SetupInit_LiveStartCheck.
 */
using UnityEngine;
using static GameDataStruct;
using GameStatus;

/// <summary>
/// ライブ開始前の処理
/// </summary>
public class SaveStatus_LiveStart : SaveLoadStatusListBase
{
    private GameStatus.BaseMusicIDList.BaseMusicID music;
    private GameStatus.Difficulty difficulty;


    #region シングルトン
    /// <summary>
    /// Shared static instance; SetupInit returns it without changing the song or difficulty.
    /// </summary>
    private static readonly SaveStatus_LiveStart Inst = new SaveStatus_LiveStart();

    public static SaveStatus_LiveStart SetupInit()
    {
        return Inst;
    }
    #endregion

    public static string LocalErrorCheck(GameStatus.BaseMusicIDList.BaseMusicID music, GameStatus.Difficulty difficulty)
    {
        if (music == null)
        {
            return "曲が不明";
        }

        // The difficulty's numeric value indexes the song's mode table, which holds the cost item
        // and amount.
        int itemId = music.m_info.m_mode[(int)difficulty].m_useItemID;
        // An item id of 0 means the cost is paid in LP and not with an item.
        if (itemId == 0)
        {
            UpdateUserCommon_LP update = new UpdateUserCommon_LP();
            update.live_point = GameData.inst.m_userCommon.getNowLp() - music.m_info.m_mode[(int)difficulty].m_useItemNum;
            update.last_live_point_update_date = TimeUtil.GetServerUnixTime();
            // Fails when the cost would take LP below zero; for example, 10 LP against a cost of
            // 12 gives -2.
            if (update.live_point < 0)
            {
                return "LPが不足しています。";
            }
        }
        else
        {
            // Any other id is read as an item type, and the held count must cover the cost.
            GameStatus.ItemIDType type = (GameStatus.ItemIDType)itemId;
            int work = GameData.inst.m_itemList.getItemNum(type);
            if (work < music.m_info.m_mode[(int)difficulty].m_useItemNum)
            {
                return GameData.inst.m_baseItemList.getItemName(type) + "が不足しています。";
            }
        }

        return null;
    }

    /// <summary>ライブ開始前チェック</summary>
    public static SaveStatus_LiveStart SetupInit_LiveStartCheck(GameStatus.BaseMusicIDList.BaseMusicID music, GameStatus.Difficulty difficulty)
    {
        // Start uses these values and does no cost check itself, so callers check first with
        // LocalErrorCheck.
        Inst.music = music;
        Inst.difficulty = difficulty;

        return Inst;
    }

    /// <summary>
    /// 通信処理開始。
    /// </summary>
    /// <returns>通信クラス</returns>
    public override SaveLoadStatusBase Start()
    {
        ListInit();

        // Sends the song and difficulty stored by SetupInit_LiveStartCheck.
        this.AddList(new HttpAPI_LiveStartPlay(music, difficulty));

        ListStart();

        return base.Start();
    }

    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }

    protected override void doReboot()
    {
        //通信処理再開なし。
    }

    protected override void doDebugSuccess()
    {
    }
}
