/*
 * Supplies the scroll list with one CEventRankUser per ranking entry. It fixes the block size, the
 * visible rect and a starting scroll that can be centred on the player's own row. The constructor
 * creates a reserver and a number sprite factory, and every row shares them along with the base
 * position, Z order and object factory. CreateByIndex, GetNumofBlock and GetBlockHeight are the
 * factory hooks the block list calls. Visibility, collider, loading, position and input calls are
 * passed straight to the list, and tap queries ask each built row in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEventRankUserView : CScrollBlockFactory<CEventRankUser>
{
    //--------------------------------------------------
    // member

    /// <summary>
    /// ランキング.
    /// </summary>
    private GameStatus.UserRankingList m_UserRankingList;

    /// <summary>
    /// オブジェクト生成.
    /// </summary>
    private CGameObjectFactory m_GameObjectFactory;

    /// <summary>
    /// 領域.
    /// </summary>
    private Rect m_Rect;

    /// <summary>
    /// Zオーダー.
    /// </summary>
    private int m_ZOrder;

    /// <summary>
    /// 監視.
    /// </summary>
    private CSpriteObserver m_SpriteObserver;

    /// <summary>
    /// 基準位置.
    /// </summary>
    private CSpriteBasePos m_BasePos;

    /// <summary>
    /// 基準Z.
    /// </summary>
    private CSpriteBaseZ m_BaseZ;

    /// <summary>
    /// 予約済みオブジェクト.
    /// </summary>
    private CGameObjectReserver m_GameObjectReserver;

    /// <summary>
    /// 数値Sprite生成Factory.
    /// </summary>
    private CNumberSpriteFactory m_NumberSpriteFactory;

    /// <summary>
    /// ブロックサイズ.
    /// </summary>
    private Vector2 m_BlockSize;

    /// <summary>
    /// スクロールブロックリスト.
    /// </summary>
    private CScrollBlockList<CEventRankUser> m_BlockList;

    //--------------------------------------------------
    // public

	/// <summary>
	/// 生成.
	/// </summary>
	public CEventRankUserView(GameStatus.UserRankingList userRankingList, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory, Transform PoolTransform)
	{
        // リスト.
        m_UserRankingList = userRankingList;

        // 大きさ.
        float Space = 60;
        // These constants must match CEventRankUser, which derives its row offsets from the same
        // corner.
        Vector2 VisibleMin = new Vector2(1380, 553 + Space * 0.5f);
        Vector2 VisibleMax = new Vector2(1043, 489 - Space);
        Vector2 Padding = new Vector2(19, 19);
        // VisibleSize = (1043 - 38, 429 - 38) = (1005, 391). Each block is 1005 wide and 142 high,
        // and the rect built below starts at (877.5, 387.5).
        Vector2 VisibleSize = VisibleMax - Padding * 2.0f;
        m_BlockSize = new Vector2(VisibleSize.x, 142);

        // オブジェクト生成.
        m_GameObjectFactory = GameObjectFactory;

        // 領域.
        m_Rect = new Rect(VisibleMin.x - VisibleMax.x * 0.5f + Padding.x, VisibleMin.y - VisibleMax.y * 0.5f + Padding.y, VisibleSize.x, VisibleSize.y);

        // Zオーダー.
        m_ZOrder = ZOrder;

        // 監視.
        m_SpriteObserver = SpriteObserver;

        // 基準位置.
        m_BasePos = BasePos;

        // 基準Z.
        m_BaseZ = BaseZ;

        // 予約済みオブジェクト.
        m_GameObjectReserver = new CGameObjectReserver();
        // Every row shares these reserved objects; CEventRankUser takes its divider from the
        // "BorderLine" entry.
        m_GameObjectReserver.Add("64Panel", GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"));
        m_GameObjectReserver.Add("BorderLine", GameObjectFactory.Create(EAssetGroup.S0000, "presentbox_hr"));

        // 数値Sprite生成Factory.
        m_NumberSpriteFactory = new CNumberSpriteFactory("result_num_m_{0}", GameObjectFactory, PoolTransform);

        // 開始位置が0ならばユーザー位置にセット.
        if (BeginScrollY == 0)
        {
            // A BeginScrollY of exactly 0 means "centre on own row", so a scroll value saved as 0
            // is recentred instead of kept.
            int MyIndex = GetMyRankIndex();
            if (MyIndex != -1)
            {
                // Example: own row at index 5 gives 5 * -142 + (391 - 142) * 0.5 = -585.5. If no
                // own row exists, -1 skips this step and the scroll stays 0.
                BeginScrollY = MyIndex * -m_BlockSize.y + (VisibleSize.y - m_BlockSize.y) * 0.5f;
            }
        }

        // スクロールブロックリスト.
        m_BlockList = new CScrollBlockList<CEventRankUser>(m_Rect, m_ZOrder, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory);
	}


    /// <summary>
    /// 消去.
    /// </summary>
    public void Dispose(CSpriteObserver SpriteObserver)
    {
        // スクロールブロックリスト.
        if (m_BlockList != null)
        {
            // The block list goes first because its rows use the number sprite factory and the
            // reserved objects released after it.
            m_BlockList.Dispose(SpriteObserver);
            m_BlockList = null;
        }

        // 数値Sprite生成Factory.
        if (m_NumberSpriteFactory != null)
        {
            m_NumberSpriteFactory.Dispose();
            m_NumberSpriteFactory = null;
        }

        // 予約済みオブジェクト.
        if (m_GameObjectReserver != null)
        {
            m_GameObjectReserver.Dispose();
            m_GameObjectReserver = null;
        }
    }


    /// <summary>
    /// ブロック生成.
    /// </summary>
    public override CEventRankUser CreateByIndex(int Index, CSprite Mask)
    {
        // Rows stack downward from the rect corner, so index 3 sits at (877.5, 387.5 + 426) =
        // (877.5, 813.5), one Z step above the view.
        return new CEventRankUser(m_UserRankingList[Index], m_Rect.position + new Vector2(0, m_BlockSize.y * Index), m_ZOrder + 1, Mask, m_BasePos, m_BaseZ, m_BlockSize, m_GameObjectFactory, m_GameObjectReserver, m_SpriteObserver, m_NumberSpriteFactory);
    }


    /// <summary>
    /// ブロック数.
    /// </summary>
    public override int GetNumofBlock()
    {
        // One block per ranking entry; an empty list yields no rows.
        return m_UserRankingList.Length;
    }


    /// <summary>
    /// ブロック高さ.
    /// </summary>
    public override float GetBlockHeight()
    {
        return m_BlockSize.y;
    }
    

    /// <summary>
    /// 表示のオン、オフ.
    /// </summary>
    public void ActiveControl(bool Active)
    {
        // スクロールブロックリスト.
        m_BlockList.ActiveControl(Active);
    }


    /// <summary>
    /// タップON/OFF.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        // スクロールブロックリスト.
        m_BlockList.ColliderControl(Collider);
    }
    

    /// <summary>
    /// 更新.
    /// </summary>
    public void UpdateLoading()
    {
        // スクロールブロックリスト.
        m_BlockList.UpdateLoading();
    }



    /// <summary>
    /// 座標更新.
    /// </summary>
    public void UpdatePos()
    {
        // スクロールブロックリスト.
        m_BlockList.UpdatePos();
    }



    /// <summary>
    /// 入力チェック.
    /// </summary>
    public void CheckInput(CInputState InputState)
    {
		if (m_BlockList.CheckInput(InputState))
		{
		}
    }


    /// <summary>
    /// ユーザーがタップされたか.
    /// </summary>
    public bool IsTappedFriend(ref long FriendID)
    {
        // ブロック数分ループ.
        List<CEventRankUser> BlockList = m_BlockList.GetList();
        // Only rows the list currently holds are checked.
        foreach (CEventRankUser CurrentUser in BlockList)
        {
			// Null slots in the list are skipped.
			if (CurrentUser == null)
			{
				continue;
			}

            // The first tapped row wins and writes its friend id; later rows are not checked.
            if (CurrentUser.IsTappedFriend(ref FriendID) == true)
            {
                // 成功. 
                return true;
            }
        }

        // ここまで来たら失敗.
        return false;
    }



    /// <summary>
    /// スクロール位置取得.
    /// </summary>
    public float GetScrollY()
    {
        // This is the value the caller can pass back as BeginScrollY to restore the position.
        return m_BlockList.GetScrollY();
    }



    /// <summary>
    /// 自分の順位が見つからなければ-1を返す.
    /// </summary>
    private int GetMyRankIndex()
    {
        // リスト数分ループ.
        for (int i = 0; i < m_UserRankingList.Length; ++i)
        {
            // 自分.
            if (m_UserRankingList[i].isMy())
            {
                // 成功.
                return i;
            }
        }

        // 失敗.
        return -1;
    }

}
