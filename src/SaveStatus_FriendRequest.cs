/*
 * Changes the relationship with another user by mapping a request type to a friend state and
 * sending it. Once that request completes, a friend-list fetch is appended to the list.
 */
using UnityEngine;
using static GameDataStruct;

/// <summary>
/// コミュ申請関連
/// </summary>
public class SaveStatus_FriendRequest : SaveLoadStatusListBase
{
    private long friend_user_id;
    private RequestType type;


    #region シングルトン
    /// <summary>
    /// Shared static instance; SetupInit overwrites the target user and request type.
    /// </summary>
    private static readonly SaveStatus_FriendRequest Inst = new SaveStatus_FriendRequest();

    public static SaveStatus_FriendRequest SetupInit(long friend_user_id, RequestType type)
    {
        Inst.friend_user_id = friend_user_id;
        Inst.type = type;
        return Inst;
    }
    #endregion

    /// <summary>
    /// 通信処理開始。
    /// </summary>
    /// <returns>通信クラス</returns>
    public override SaveLoadStatusBase Start()
    {
        ListInit();

        // A type with no case below leaves state at -1.
        int state = -1;
        switch (type)
        {
            case RequestType.Request:
                state = (int)GameStatus.FriendState.Applying;
                break;
            case RequestType.Permit:
                state = (int)GameStatus.FriendState.Friend;
                break;
            case RequestType.Reject:
                state = (int)GameStatus.FriendState.Unrelated;
                break;
            // Rejecting and breaking both send the Unrelated state.
            case RequestType.Break:
                state = (int)GameStatus.FriendState.Unrelated;
                break;
        }
        // When no state was mapped, no set request is queued, but the list is still started.
        if (state >= 0)
        {
            AddList(new HttpAPI_FriendSetData(friend_user_id, state));
        }

        ListStart();

        return base.Start();
    }

    protected override void doOneEnd(object obj, int count)
    {
        // Matches the exact runtime type, so only the friend-set request triggers the follow-up
        // fetch.
        if (obj.GetType() == typeof(HttpAPI_FriendSetData))
        {
            // The fetch is appended after the set request has finished, so it reads the updated
            // relationship.
            AddList(new HttpAPI_FriendGetData());
        }

        base.doOneEnd(obj, count);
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
    }

    protected override void doDebugSuccess()
    {
    }

    /// <summary>
    /// The numeric values match the order of the switch cases in Start.
    /// </summary>
    public enum RequestType
    {
        /// <summary>依頼</summary>
        Request = 0,
        /// <summary>承諾</summary>
        Permit = 1,
        /// <summary>拒否</summary>
        Reject = 2,
        /// <summary>解除</summary>
        Break = 3,
    }
}
