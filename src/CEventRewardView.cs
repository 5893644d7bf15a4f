/*
 * Builds an event reward screen made of a return button, a two-tab window and one scrolling list
 * below it. The list shows either point-milestone rewards or ranking rewards. CEventRewardView
 * owns the tabs. Whenever a tab is picked, it disposes the current list view and builds a fresh
 * CEventRewardPointView or CEventRewardRankView. Each list view hands itself to a CScrollBlockList
 * as the factory, which can ask it for the row count, the 132-unit row height and a row per index.
 * Each row (CEventRewardPoint or CEventRewardRank) draws an item icon, a point or rank label, the
 * item name, an optional obtained stamp and a divider, and moves them together with the scroll
 * offset.
 */
using UnityEngine;

using GameStatus;

/// <summary>
/// One row of the point reward list, built from a single reward entry; its five sprites are placed
/// relative to the row origin plus the current scroll offset.
/// </summary>
public class CEventRewardPoint : CScrollBlock
{
  /// <summary>
  /// Only its first reward (m_rewards[0]) and its m_point are read.
  /// </summary>
  private GameStatus.BaseEventRewardList.BaseEventReward m_ShopItem;

  /// <summary>
  /// Starts true because every sprite is created visible; ActiveControl uses it to skip calls that
  /// would change nothing.
  /// </summary>
  private bool m_Active;
  /// <summary>
  /// Top-left origin of this row, given by the view as the list rect corner plus 132 per row index.
  /// </summary>
  private Vector2 m_OriginPos;
  /// <summary>
  /// Offsets from the row origin for each sprite; the constructor shows how they are derived.
  /// </summary>
  private Vector2 m_ItemPos;
  private Vector2 m_PointTextPos;
  private Vector2 m_ItemNamePos;
  private Vector2 m_GetIconPos;
  private Vector2 m_BorderLinePos;

  private CItemSprite m_Item;
  private CTextSprite m_PointText;
  private CTextSprite m_ItemName;
  /// <summary>
  /// Created only for rewards already received, so it stays null otherwise and every use below is
  /// null-checked.
  /// </summary>
  private CSprite m_GetIcon;
  private CSprite m_BorderLine;

  public CEventRewardPoint(GameStatus.BaseEventRewardList.BaseEventReward shopItem, Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver)
  {
    m_ShopItem = shopItem;
    // Only the first reward of the entry is shown, so the entry must hold at least one reward.
    var shopRewards = m_ShopItem.m_rewards[0];

    // 常にActive
    m_Active = true;

    m_OriginPos = Pos;

    // Frame of the reward list: centre (1380,553), size (1043,489), the same values the view uses
    // for its scroll rect.
    var BasePos2 = new Vector2(1380, 553);
    var BorderSize = new Vector2(1043, 489);
    // Top-left corner of that frame: (1380 - 521.5, 553 - 244.5) = (858.5, 308.5).
    var BorderOffset = new Vector2(BasePos2.x - BorderSize.x * 0.5f, BasePos2.y - BorderSize.y * 0.5f);

    // Positions are written in whole-screen layout coordinates and turned into offsets from the
    // frame corner. For example, the item at (1134,367) becomes (275.5, 58.5) and the point text
    // at (905,366) becomes (46.5, 57.5).
    m_ItemPos = new Vector2(1134, 367) - BorderOffset;
    m_PointTextPos = new Vector2(905, 366) - BorderOffset;
    m_ItemNamePos = new Vector2(1215, 366) - BorderOffset;
    m_GetIconPos = new Vector2(1779, 366) - BorderOffset;
    m_BorderLinePos = new Vector2(1366, 433) - BorderOffset;

    // Every sprite is created at Vector2.zero; this row places them only in SetScrollY.
    m_Item = new CItemSprite(shopRewards.m_itemType, shopRewards.m_itemID, GameStatus.ItemIconType.Large, shopRewards.m_cardID, GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail, 1f, 0.42857143f, Vector2.zero, ZOrder, Mask, BasePos, BaseZ, GameObjectFactory, SpriteObserver);

    // The 184 by 100 box uses best fit capped at size 34, so long values shrink rather than
    // overflow; a point value of 500 reads "500pt".
    m_PointText = GameObjectFactory.CreateTextSprite("PointText", Vector2.zero, ZOrder, 34, new Vector2(184, 100));
    m_PointText.SetParent(Mask);
    m_PointText.SetBase(BasePos, BaseZ);
    m_PointText.SetColor(Color.black);
    m_PointText.SetTextAlignment(TextAnchor.MiddleLeft, true);
    m_PointText.SetText(shopItem.m_point + "pt", 0f);
    m_PointText.SetBestFit(true);
    m_PointText.SetMaxSize(34);

    // The 620 by 48 name box also uses best fit, capped at size 40.
    m_ItemName = GameObjectFactory.CreateTextSprite("ItemName", Vector2.zero, ZOrder, 40, new Vector2(620, 48));
    m_ItemName.SetParent(Mask);
    m_ItemName.SetBase(BasePos, BaseZ);
    m_ItemName.SetColor(Color.black);
    m_ItemName.SetTextAlignment(TextAnchor.MiddleLeft, true);
    m_ItemName.SetText(shopRewards.getName(ItemNameType.NumSet_Type2), 0f);
    m_ItemName.SetBestFit(true);
    m_ItemName.SetMaxSize(40);

    // The obtained stamp is drawn one layer above the row (ZOrder + 1) at half scale.
    if (shopRewards.m_isGetFlag)
    {
      m_GetIcon = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "loginbonus_img_get"), "GetIcon"
          , Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1f);
      m_GetIcon.SetParent(Mask);
      m_GetIcon.SetBase(BasePos, BaseZ);
      m_GetIcon.SetLocalScale(0.5f);
    }

    // The divider is also at ZOrder + 1, stretched as a 9-slice to 940 by 16 and placed at offset
    // (507.5, 124.5), near the bottom of the 132-high row.
    m_BorderLine = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "presentbox_hr"), "BorderLine"
        , Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1f);
    m_BorderLine.SetParent(Mask);
    m_BorderLine.SetBase(BasePos, BaseZ);
    m_BorderLine.Set9Slice(new Vector2(940f, 16f));
  }

  /// <summary>
  /// Releases the sprites in reverse order of creation and nulls each field, so a second call does
  /// nothing. The other methods dereference these fields and must not run after it. Only the item
  /// sprite is handed the observer.
  /// </summary>
  public override void Dispose(CSpriteObserver SpriteObserver)
  {
    if (m_BorderLine != null)
    {
      m_BorderLine.Dispose();
      m_BorderLine = null;
    }

    if (m_GetIcon != null)
    {
      m_GetIcon.Dispose();
      m_GetIcon = null;
    }

    if (m_ItemName != null)
    {
      m_ItemName.Dispose();
      m_ItemName = null;
    }

    if (m_PointText != null)
    {
      m_PointText.Dispose();
      m_PointText = null;
    }

    if (m_Item != null)
    {
      m_Item.Dispose(SpriteObserver);
      m_Item = null;
    }
  }

  /// <summary>
  /// Because m_Active starts true, the first ActiveControl(true) returns at once without touching
  /// any sprite.
  /// </summary>
  public override void ActiveControl(bool Active)
  {
    if (m_Active == Active)
    {
      return;
    }

    m_Item.ActiveControl(Active);
    m_PointText.ActiveControl(Active);
    m_ItemName.ActiveControl(Active);
    if (m_GetIcon != null)
      m_GetIcon.ActiveControl(Active);
    m_BorderLine.ActiveControl(Active);

    m_Active = Active;
  }

  /// <summary>
  /// Only the obtained stamp takes a collider setting; rows without it ignore the call.
  /// </summary>
  public override void ColliderControl(bool Collider)
  {
    if (m_GetIcon != null)
      m_GetIcon.ColliderControl(Collider);
  }

  /// <summary>
  /// Only the item sprite takes loading updates; the text and static sprites get none.
  /// </summary>
  public override void UpdateLoading()
  {
    m_Item.UpdateLoading();
  }

  /// <summary>
  /// Refreshes every sprite, skipping the stamp when the row has none.
  /// </summary>
  public override void UpdatePos()
  {
    m_Item.UpdatePos();
    m_PointText.UpdatePos();
    m_ItemName.UpdatePos();
    if (m_GetIcon != null)
      m_GetIcon.UpdatePos();
    m_BorderLine.UpdatePos();
  }

  /// <summary>
  /// Rows react to no input; both input hooks are empty.
  /// </summary>
  public override void CheckInput(CInputState InputState)
  {
  }
  public override void ClearInput()
  {
  }

  /// <summary>
  /// Each sprite goes to row origin + its offset + (0, ScrollY). For row 1 with ScrollY -50, the
  /// item lands at (877.5, 459.5) + (275.5, 58.5) + (0, -50) = (1153, 468).
  /// </summary>
  public override void SetScrollY(float ScrollY)
  {
    var Offset = new Vector2(0, ScrollY);
    m_Item.SetPos(m_OriginPos + m_ItemPos + Offset);
    m_PointText.SetPos(m_OriginPos + m_PointTextPos + Offset);
    m_ItemName.SetPos(m_OriginPos + m_ItemNamePos + Offset);
    if (m_GetIcon != null)
      m_GetIcon.SetPos(m_OriginPos + m_GetIconPos + Offset);
    m_BorderLine.SetPos(m_OriginPos + m_BorderLinePos + Offset);
  }
}

/// <summary>
/// Supplies point reward rows to a scrolling block list and forwards the per-frame calls to it.
/// </summary>
public class CEventRewardPointView : CScrollBlockFactory<CEventRewardPoint>
{
  private GameStatus.BaseEventRewardList.BaseEventReward[] m_EventRewardList;
  private CGameObjectFactory m_GameObjectFactory;
  private Rect m_Rect;
  private int m_ZOrder;
  private CSpriteObserver m_SpriteObserver;
  private CSpriteBasePos m_BasePos;
  private CSpriteBaseZ m_BaseZ;
  private Vector2 m_BlockSize;

  private CScrollBlockList<CEventRewardPoint> m_BlockList;

  public CEventRewardPointView(GameStatus.BaseEventRewardList.BaseEventReward[] rewardList, int ZOrder, CSpriteBasePos BasePos
      , CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
  {

    m_EventRewardList = rewardList;

    var BasePos2 = new Vector2(1380, 553);
    var BorderSize = new Vector2(1043, 489);
    // Inset of 19 on every side between the frame and the visible scroll area.
    var BorderOffset = new Vector2(19, 19);
    // ViewSize = (1043 - 38, 489 - 38) = (1005, 451); rows span the full 1005 width and are 132
    // high, so about 3.4 rows are visible at once.
    var ViewSize = BorderSize - BorderOffset * 2;
    m_BlockSize = new Vector2(ViewSize.x, 132);

    m_GameObjectFactory = GameObjectFactory;

    // The scroll rect corner is the frame corner plus the inset: (858.5 + 19, 308.5 + 19) =
    // (877.5, 327.5), with size 1005 by 451.
    m_Rect = new Rect(BasePos2.x - BorderSize.x * 0.5f + BorderOffset.x, BasePos2.y - BorderSize.y * 0.5f + BorderOffset.y, ViewSize.x, ViewSize.y);
    m_ZOrder = ZOrder;
    m_SpriteObserver = SpriteObserver;
    m_BasePos = BasePos;
    m_BaseZ = BaseZ;
    // The list receives this view as its factory, so it is created last, after the fields read by
    // CreateByIndex, GetNumofBlock and GetBlockHeight are set.
    m_BlockList = new CScrollBlockList<CEventRewardPoint>(m_Rect, m_ZOrder, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory);
  }

  /// <summary>
  /// The null check lets Dispose run twice without error.
  /// </summary>
  public void Dispose(CSpriteObserver SpriteObserver)
  {
    if (m_BlockList != null)
    {
      m_BlockList.Dispose(SpriteObserver);
      m_BlockList = null;
    }
  }

  /// <summary>
  /// Row origins step down 132 per index; index 2 gets (877.5, 327.5 + 264) = (877.5, 591.5). Rows
  /// use ZOrder + 2, above the ZOrder given to the block list.
  /// </summary>
  public override CEventRewardPoint CreateByIndex(int Index, CSprite Mask)
  {
    return new CEventRewardPoint(m_EventRewardList[Index]
        , m_Rect.position + new Vector2(0, m_BlockSize.y * Index)
        , m_ZOrder + 2, Mask, m_BasePos, m_BaseZ, m_GameObjectFactory, m_SpriteObserver);
  }

  /// <summary>
  /// One row per reward entry; an empty array gives an empty list.
  /// </summary>
  public override int GetNumofBlock()
  {
    return m_EventRewardList.Length;
  }

  public override float GetBlockHeight()
  {
    return m_BlockSize.y;
  }

  public void ActiveControl(bool Active)
  {
    m_BlockList.ActiveControl(Active);
  }

  public void ColliderControl(bool Collider)
  {
    m_BlockList.ColliderControl(Collider);
  }

  public void UpdateLoading()
  {
    m_BlockList.UpdateLoading();
  }

  public void UpdatePos()
  {
    m_BlockList.UpdatePos();
  }

  public void CheckInput(CInputState InputState)
  {
    if (m_BlockList.CheckInput(InputState))
    {
    }
  }
  /// <summary>
  /// Current scroll offset of the list, the same kind of value the constructor takes as
  /// BeginScrollY.
  /// </summary>
  public float GetScrollY()
  {
    return m_BlockList.GetScrollY();
  }
}
/// <summary>
/// One row of the ranking reward list, with the same layout, sprites and lifetime as
/// CEventRewardPoint but a rank label instead of points.
/// </summary>
public class CEventRewardRank : CScrollBlock
{
  private GameStatus.BaseEventRankingRewardList.BaseEventRankingReward m_ShopItem;

  private bool m_Active;
  private Vector2 m_OriginPos;
  private Vector2 m_ItemPos;
  private Vector2 m_PointTextPos;
  private Vector2 m_ItemNamePos;
  private Vector2 m_GetIconPos;
  private Vector2 m_BorderLinePos;

  private CItemSprite m_Item;
  private CTextSprite m_PointText;
  private CTextSprite m_ItemName;
  private CSprite m_GetIcon;
  private CSprite m_BorderLine;

  public CEventRewardRank(GameStatus.BaseEventRankingRewardList.BaseEventRankingReward shopItem, Vector2 Pos, int ZOrder, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSpriteObserver SpriteObserver)
  {
    m_ShopItem = shopItem;
    // Each ranking entry must hold at least one reward, since only the first is shown.
    var shopRewards = m_ShopItem.m_rewards[0]; 

    // 常にActive
    m_Active = true;

    m_OriginPos = Pos;

    var BasePos2 = new Vector2(1380, 553);
    var BorderSize = new Vector2(1043, 489);
    // Same frame corner (858.5, 308.5) as the point rows, so both lists line up.
    var BorderOffset = new Vector2(BasePos2.x - BorderSize.x * 0.5f, BasePos2.y - BorderSize.y * 0.5f);

    m_ItemPos = new Vector2(1134, 367) - BorderOffset;
    m_PointTextPos = new Vector2(905, 366) - BorderOffset;
    m_ItemNamePos = new Vector2(1215, 366) - BorderOffset;
    m_GetIconPos = new Vector2(1779, 366) - BorderOffset;
    m_BorderLinePos = new Vector2(1366, 433) - BorderOffset;

    m_Item = new CItemSprite(shopRewards.m_itemType, shopRewards.m_itemID, GameStatus.ItemIconType.Large, shopRewards.m_cardID, GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail, 1f, 0.42857143f, Vector2.zero, ZOrder, Mask, BasePos, BaseZ, GameObjectFactory, SpriteObserver);

    m_PointText = GameObjectFactory.CreateTextSprite("PointText", Vector2.zero, ZOrder, 34, new Vector2(184, 100));
    m_PointText.SetParent(Mask);
    m_PointText.SetBase(BasePos, BaseZ);
    m_PointText.SetColor(Color.black);
    m_PointText.SetTextAlignment(TextAnchor.MiddleLeft, true);
    m_PointText.SetBestFit(true);
    m_PointText.SetMaxSize(34);
    // A range prints on two lines, e.g. start 1 and end 10 gives "1～\n10位", while a single rank
    // such as 3 gives "3位". The 100-high box leaves room for the two lines.
    if (shopItem.m_rankingStart != shopItem.m_rankingEnd)
      m_PointText.SetText(shopItem.m_rankingStart + "～\n" + shopItem.m_rankingEnd + "位", 0f);
    else
      m_PointText.SetText(shopItem.m_rankingStart + "位", 0f);

    m_ItemName = GameObjectFactory.CreateTextSprite("ItemName", Vector2.zero, ZOrder, 40, new Vector2(620, 48));
    m_ItemName.SetParent(Mask);
    m_ItemName.SetBase(BasePos, BaseZ);
    m_ItemName.SetColor(Color.black);
    m_ItemName.SetTextAlignment(TextAnchor.MiddleLeft, true);
    m_ItemName.SetText(shopRewards.getName(ItemNameType.NumSet_Type2), 0f);
    m_ItemName.SetBestFit(true);
    m_ItemName.SetMaxSize(40);

    // The stamp is made only for received rewards; the else branch leaves the field null so the
    // null checks below skip it.
    if (shopRewards.m_isGetFlag)
    {
      m_GetIcon = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "loginbonus_img_get"), "GetIcon"
          , Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1f);
      m_GetIcon.SetParent(Mask);
      m_GetIcon.SetBase(BasePos, BaseZ);
      m_GetIcon.SetLocalScale(0.5f);
    } else {
        m_GetIcon = null;
    }

    m_BorderLine = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "presentbox_hr"), "BorderLine"
        , Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1f);
    m_BorderLine.SetParent(Mask);
    m_BorderLine.SetBase(BasePos, BaseZ);
    m_BorderLine.Set9Slice(new Vector2(940f, 16f));
  }

  /// <summary>
  /// Same teardown as the point row: reverse order of creation, each field nulled.
  /// </summary>
  public override void Dispose(CSpriteObserver SpriteObserver)
  {
    if (m_BorderLine != null)
    {
      m_BorderLine.Dispose();
      m_BorderLine = null;
    }

    if (m_GetIcon != null)
    {
      m_GetIcon.Dispose();
      m_GetIcon = null;
    }

    if (m_ItemName != null)
    {
      m_ItemName.Dispose();
      m_ItemName = null;
    }

    if (m_PointText != null)
    {
      m_PointText.Dispose();
      m_PointText = null;
    }

    if (m_Item != null)
    {
      m_Item.Dispose(SpriteObserver);
      m_Item = null;
    }
  }

  /// <summary>
  /// Same early return as the point row, with m_Active starting true.
  /// </summary>
  public override void ActiveControl(bool Active)
  {
    if (m_Active == Active)
    {
      return;
    }

    m_Item.ActiveControl(Active);
    m_PointText.ActiveControl(Active);
    m_ItemName.ActiveControl(Active);
    if(m_GetIcon != null)
      m_GetIcon.ActiveControl(Active);
    m_BorderLine.ActiveControl(Active);

    m_Active = Active;
  }

  public override void ColliderControl(bool Collider)
  {
    if (m_GetIcon != null)
      m_GetIcon.ColliderControl(Collider);
  }

  public override void UpdateLoading()
  {
    m_Item.UpdateLoading();
  }

  public override void UpdatePos()
  {
    m_Item.UpdatePos();
    m_PointText.UpdatePos();
    m_ItemName.UpdatePos();
    if (m_GetIcon != null)
      m_GetIcon.UpdatePos();
    m_BorderLine.UpdatePos();
  }

  public override void CheckInput(CInputState InputState)
  {
  }
  public override void ClearInput()
  {
  }

  /// <summary>
  /// Same placement rule as the point row: origin + offset + (0, ScrollY).
  /// </summary>
  public override void SetScrollY(float ScrollY)
  {
    var Offset = new Vector2(0, ScrollY);
    m_Item.SetPos(m_OriginPos + m_ItemPos + Offset);
    m_PointText.SetPos(m_OriginPos + m_PointTextPos + Offset);
    m_ItemName.SetPos(m_OriginPos + m_ItemNamePos + Offset);
    if (m_GetIcon != null)
      m_GetIcon.SetPos(m_OriginPos + m_GetIconPos + Offset);
    m_BorderLine.SetPos(m_OriginPos + m_BorderLinePos + Offset);
  }
}

/// <summary>
/// Same as CEventRewardPointView, but over ranking reward entries.
/// </summary>
public class CEventRewardRankView : CScrollBlockFactory<CEventRewardRank>
{
  private GameStatus.BaseEventRankingRewardList.BaseEventRankingReward[] m_EventRankingRewardList;
  private CGameObjectFactory m_GameObjectFactory;
  private Rect m_Rect;
  private int m_ZOrder;
  private CSpriteObserver m_SpriteObserver;
  private CSpriteBasePos m_BasePos;
  private CSpriteBaseZ m_BaseZ;
  private Vector2 m_BlockSize;

  private CScrollBlockList<CEventRewardRank> m_BlockList;

  public CEventRewardRankView(GameStatus.BaseEventRankingRewardList.BaseEventRankingReward[] rewardList, int ZOrder, CSpriteBasePos BasePos
      , CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
  {

    m_EventRankingRewardList = rewardList;

    var BasePos2 = new Vector2(1380, 553);
    var BorderSize = new Vector2(1043, 489);
    var BorderOffset = new Vector2(19, 19);
    var ViewSize = BorderSize - BorderOffset * 2;
    m_BlockSize = new Vector2(ViewSize.x, 132);

    m_GameObjectFactory = GameObjectFactory;

    // Same scroll rect as the point list: corner (877.5, 327.5), size 1005 by 451.
    m_Rect = new Rect(BasePos2.x - BorderSize.x * 0.5f + BorderOffset.x, BasePos2.y - BorderSize.y * 0.5f + BorderOffset.y, ViewSize.x, ViewSize.y);
    m_ZOrder = ZOrder;
    m_SpriteObserver = SpriteObserver;
    m_BasePos = BasePos;
    m_BaseZ = BaseZ;
    m_BlockList = new CScrollBlockList<CEventRewardRank>(m_Rect, m_ZOrder, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory);
  }

  public void Dispose(CSpriteObserver SpriteObserver)
  {
    if (m_BlockList != null)
    {
      m_BlockList.Dispose(SpriteObserver);
      m_BlockList = null;
    }
  }

  /// <summary>
  /// Index n starts 132 * n below the rect corner at ZOrder + 2.
  /// </summary>
  public override CEventRewardRank CreateByIndex(int Index, CSprite Mask)
  {
    return new CEventRewardRank(m_EventRankingRewardList[Index]
        , m_Rect.position + new Vector2(0, m_BlockSize.y * Index)
        , m_ZOrder + 2, Mask, m_BasePos, m_BaseZ, m_GameObjectFactory, m_SpriteObserver);
  }

  /// <summary>
  /// An empty ranking array gives an empty list.
  /// </summary>
  public override int GetNumofBlock()
  {
    return m_EventRankingRewardList.Length;
  }

  public override float GetBlockHeight()
  {
    return m_BlockSize.y;
  }

  public void ActiveControl(bool Active)
  {
    m_BlockList.ActiveControl(Active);
  }

  public void ColliderControl(bool Collider)
  {
    m_BlockList.ColliderControl(Collider);
  }

  public void UpdateLoading()
  {
    m_BlockList.UpdateLoading();
  }

  public void UpdatePos()
  {
    m_BlockList.UpdatePos();
  }

  public void CheckInput(CInputState InputState)
  {
    if (m_BlockList.CheckInput(InputState))
    {
    }
  }
  public float GetScrollY()
  {
    return m_BlockList.GetScrollY();
  }
}

/// <summary>
/// Screen for one event's rewards: return button, tab window and whichever list view the selected
/// tab needs.
/// </summary>
public class CEventRewardView
{
  private GameStatus.BaseEventList.BaseEvent m_Event;
  private int m_ZOrder;
  private CSpriteObserver m_SpriteObserver;
  private CGameObjectFactory m_GameObjectFactory;
  private CSpriteBasePos m_BasePos;
  private CSpriteBaseZ m_BaseZ;
  private CSprite m_ReturnButton;
  private CTabWindow m_Tab;
  private CEventRewardPointView m_RewardPointView;
  private CEventRewardRankView m_RewardRankView;


  public CEventRewardView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
  {
    m_Event = ev;
    m_ZOrder = ZOrder;
    m_SpriteObserver = SpriteObserver;
    m_GameObjectFactory = GameObjectFactory;

    // A private child of the caller's base position, so SetOriginPos moves this screen's sprites,
    // lists included, without changing the parent.
    m_BasePos = new CSpriteBasePos();
    m_BasePos.SetParent(BasePos);
    m_BaseZ = BaseZ;

    m_ReturnButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_return_s"), "ReturnButton"
        , Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(747, 757), ZOrder, 1f);
    m_ReturnButton.SetBase(m_BasePos, BaseZ);

    // Tab frame centre (1380,543), size (1043,509). Its bottom edge, 543 + 254.5 = 797.5, matches
    // the list frame's 553 + 244.5, and it reaches 20 units higher to hold the tab buttons at y
    // 248.
    m_Tab = new CTabWindow("event_tab_base", new Vector2(1380, 543), ZOrder, new Vector2(1043, 509), GameObjectFactory);
    // Buttons are added in index order, 0 for points and 1 for ranking, in both the off and on
    // sets; SetActive maps indexes by that order.
    m_Tab.AddOffButton("event_tab_point_off", new Vector2(1027, 248));
    m_Tab.AddOffButton("event_tab_ranking_off", new Vector2(1380, 248));

    m_Tab.AddOnButton("event_tab_point_on", new Vector2(1027, 248));
    m_Tab.AddOnButton("event_tab_ranking_on", new Vector2(1380, 248));

    m_Tab.SetBase(m_BasePos, BaseZ);

    // Neither list exists yet; SetActive(0) builds the point list, so the point tab is selected
    // first.
    m_RewardPointView = null;
    m_RewardRankView = null;

    SetActive(0);
  }

  /// <summary>
  /// Disposes in reverse order of creation; after it, only Dispose may be called again.
  /// </summary>
  public void Dispose(CSpriteObserver SpriteObserver)
  {
    if (m_RewardRankView != null)
    {
      m_RewardRankView.Dispose(SpriteObserver);
      m_RewardRankView = null;
    }

    if (m_RewardPointView != null)
    {
      m_RewardPointView.Dispose(SpriteObserver);
      m_RewardPointView = null;
    }

    if (m_Tab != null)
    {
      m_Tab.Dispose();
      m_Tab = null;
    }

    if (m_ReturnButton != null)
    {
      m_ReturnButton.Dispose();
      m_ReturnButton = null;
    }
  }

  public void ActiveControl(bool Active)
  {
    m_ReturnButton.ActiveControl(Active);

    m_Tab.ActiveControl(Active);

    if (m_RewardPointView != null)
      m_RewardPointView.ActiveControl(Active);

    if (m_RewardRankView != null)
      m_RewardRankView.ActiveControl(Active);
  }

  public void ColliderControl(bool Collider)
  {
    m_ReturnButton.ColliderControl(Collider);

    m_Tab.ColliderControl(Collider);

    if (m_RewardPointView != null)
      m_RewardPointView.ColliderControl(Collider);

    if (m_RewardRankView != null)
      m_RewardRankView.ColliderControl(Collider);
  }

  /// <summary>
  /// Call once per frame. The tabs are checked before the lists, so a tab tap rebuilds the list
  /// before the list sees the same frame's input.
  /// </summary>
  public void Update(CInputState InputState)
  {
    // リターンボタン
    m_ReturnButton.CheckInput(InputState, false, null);

    m_Tab.CheckInput(InputState);
    var Index = m_Tab.GetTappedIndex();
    // -1 means no tab was tapped. Any tap, even on the current tab, rebuilds the list and resets
    // its scroll to the top.
    if (Index != -1)
    {
      SetActive(Index);

      GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play();
      // The fresh view needs its colliders on; only the view SetActive just built is non-null.
      if (m_RewardPointView != null)
        m_RewardPointView.ColliderControl(true);

      if (m_RewardRankView != null)
        m_RewardRankView.ColliderControl(true);
    }

    if (m_RewardPointView != null)
      m_RewardPointView.CheckInput(InputState);

    if (m_RewardRankView != null)
      m_RewardRankView.CheckInput(InputState);
  }

  public bool IsTappedReturnButton()
  {
    // Reports the tap recorded by the CheckInput call in Update.
    return m_ReturnButton.IsTapped();
  }

  // 背景画像のオリジン設定
  public void SetOriginPos(Vector2 Pos)
  {
    // All sprites here, list rows included, are based on m_BasePos, so moving it and refreshing
    // repositions the whole screen.
    m_BasePos.Set(Pos);

    UpdatePos();
  }

  // 各種の位置を更新
  public void UpdatePos()
  {
    m_ReturnButton.UpdatePos();

    m_Tab.UpdatePos();

    if (m_RewardPointView != null)
      m_RewardPointView.UpdatePos();

    if (m_RewardRankView != null)
      m_RewardRankView.UpdatePos();
  }

  // ローディングの更新
  public void UpdateLoading()
  {
    // Only the list rows load anything; the button and tabs take no loading updates.
    if (m_RewardPointView != null)
      m_RewardPointView.UpdateLoading();

    if (m_RewardRankView != null)
      m_RewardRankView.UpdateLoading();
  }

  // 選択ボタン有効化制御
  private void SetActive(int Index)
  {
    // Both lists are disposed before one is rebuilt, so at most one exists. Index 0 gives the
    // Individual point rewards, and any other index gives GetRankingRewardList(0). Both start at
    // scroll 0, one layer above the tab.
    m_Tab.SetActive(Index);

    if (m_RewardPointView != null)
    {
      m_RewardPointView.Dispose(m_SpriteObserver);
      m_RewardPointView = null;
    }

    if (m_RewardRankView != null)
    {
      m_RewardRankView.Dispose(m_SpriteObserver);
      m_RewardRankView = null;
    }

    if (Index == 0)
    {
      var list = m_Event.GetRewardList(BaseEventRewardList.BaseEventReward.Type.Individual, false);
      m_RewardPointView = new CEventRewardPointView(list, m_ZOrder + 1, m_BasePos, m_BaseZ, 0f, m_SpriteObserver, m_GameObjectFactory);
    }
    else
    {
      m_RewardRankView = new CEventRewardRankView(m_Event.GetRankingRewardList(0), m_ZOrder + 1, m_BasePos, m_BaseZ, 0f, m_SpriteObserver, m_GameObjectFactory);
    }
  }
}
