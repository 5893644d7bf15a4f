/*
 * Builds the scrolling list of a present box. CPresentBoxWindow draws a background frame and hands
 * a CScrollBlockList a factory callback. The list then asks it, through CreateByIndex,
 * GetNumofBlock and GetBlockHeight, for one CPresentBox row per entry. Each row owns an item icon,
 * a name, a message text, a date line, an optional receive button and a divider, all parented to
 * the list's mask and placed by SetScrollY from a fixed row origin plus the scroll offset.
 * Per-frame calls (UpdateLoading, UpdatePos, CheckInput) flow from the window through the block
 * list into the rows. In history mode rows show when an entry was received and create no receive
 * button, so only the pending list can report a tap through IsTappedReceiveButton.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the list for a single present entry. Every child sprite is created at Vector2.zero
/// and only gets its real place when SetScrollY runs.
/// </summary>
public class CPresentBox : CScrollBlock {
    /// <summary>
    /// The entry this row shows; IsTappedReceiveButton hands it back to the caller when the receive
    /// button is tapped.
    /// </summary>
    private GameStatus.UserPresentBoxList.UserPresentBox m_UserPresentBox;
    /// <summary>
    /// Last applied visibility, used by ActiveControl to skip repeated calls. It starts true, so a
    /// first ActiveControl(true) does nothing.
    /// </summary>
    private bool m_Active;
    /// <summary>
    /// Row origin in screen space, fixed at construction; SetScrollY adds the scroll offset on top
    /// of it.
    /// </summary>
    private Vector2 m_OriginPos;

    /// <summary>
    /// Offsets of each child from the row origin, filled in the constructor.
    /// </summary>
    private Vector2 m_ItemPos;
    private Vector2 m_ItemNamePos;
    private Vector2 m_ItemDescriptionPos;
    private Vector2 m_ExpireDatePos;
    private Vector2 m_ReceiveButtonPos;
    private Vector2 m_BorderLinePos;

    private CItemSprite m_Item;
    private CTextSprite m_ItemName;
    private CTextSprite m_ItemDescriptionText;
    private CTextSprite m_ExpireDateText;
    /// <summary>
    /// Null in history mode, which is why every use of it is null-checked.
    /// </summary>
    private CSprite m_ReceiveButton;
    private CSprite m_BorderLine;

    public CPresentBox(
        GameStatus.UserPresentBoxList.UserPresentBox userPresentBox,
        bool History,
        GameStatus.BaseItemList baseItemList, GameStatus.BaseCardList baseCardList,
        Vector2 Pos, int ZOrder, CSprite Mask,
        CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
        CGameObjectFactory GameObjectFactory,
        CSpriteObserver SpriteObserver
        ) {
        m_UserPresentBox = userPresentBox;
        m_Active = true;
        m_OriginPos = Pos;

        {
            // Offsets are measured from the window's top-left (652, 202), the same point
            // CPresentBoxWindow uses for its background. For example, the icon lands at (772 -
            // 652, 295.5 - 202) = (120, 93.5) from the row origin.
            Vector2 BasePos2 = new Vector2(652, 202);
            m_ItemPos = new Vector2(772, 295.5f) - BasePos2;
            m_ItemNamePos = new Vector2(850, 236) - BasePos2;
            // Message and date are stacked under the name: the name sits at (198, 34), the message
            // 60 lower at (198, 94), and the date a further 78 lower at (198, 172).
            m_ItemDescriptionPos = m_ItemNamePos + new Vector2(0, 60);
            m_ExpireDatePos = m_ItemDescriptionPos + new Vector2(0, 78);
            m_ReceiveButtonPos = new Vector2(1685, 284.5f) - BasePos2;
            m_BorderLinePos = new Vector2(1257, 407) - BasePos2;
        }

        // The card image comes from GameData.inst's card list, not from the baseCardList argument.
        m_Item = new CItemSprite(
            userPresentBox.m_itemType, userPresentBox.m_itemID, GameStatus.ItemIconType.Large,
            userPresentBox.m_cardID,
            GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail,
            1f, 0.42857143f,
            Vector2.zero, ZOrder,
            Mask,
            BasePos, BaseZ,
            GameObjectFactory, null
        );
        {
            string Name = userPresentBox.getName(GameStatus.ItemNameType.NumSet_Type2);

            // Name text uses size 36 in a 768 x 42 box, drawn black.
            m_ItemName = GameObjectFactory.CreateTextSprite("ItemNameText", Vector2.zero, ZOrder, 36, new Vector2(768, 42));
            m_ItemName.SetParent(Mask);
            m_ItemName.SetBase(BasePos, BaseZ);
            m_ItemName.SetColor(Color.black);
            m_ItemName.SetText(Name, 0);
        }
        {
            m_ItemDescriptionText = GameObjectFactory.CreateTextSprite("ItemDescriptionText", Vector2.zero, ZOrder, 30, new Vector2(700, 78));
            m_ItemDescriptionText.SetParent(Mask);
            m_ItemDescriptionText.SetBase(BasePos, BaseZ);
            m_ItemDescriptionText.SetColor(Color.black);
            // The message is anchored upper-left, so longer text fills its 700 x 78 box from the
            // top down toward the date line.
            m_ItemDescriptionText.SetTextAlignment(TextAnchor.UpperLeft, false);
            m_ItemDescriptionText.SetText(userPresentBox.m_message, 0);
        }
        {
            // History rows use a 960-wide box, right-aligned. A pending row's text starts at x 198
            // and the button at x 1033, so 198 + 768 = 966 stays near the button, while 198 + 960
            // = 1158 would reach past it.
            m_ExpireDateText = GameObjectFactory.CreateTextSprite("ExpireDateText", Vector2.zero, ZOrder, 30, new Vector2(History ? 960 : 768, 40));
            m_ExpireDateText.SetParent(Mask);
            m_ExpireDateText.SetBase(BasePos, BaseZ);
            m_ExpireDateText.SetColor(Color.black);
            if(History) {
                m_ExpireDateText.SetTextAlignment(TextAnchor.MiddleRight, false);
                // History rows show the received date. A zero update date is treated as unknown
                // and gets a fixed text instead of a formatted date.
                if(userPresentBox.m_updateDate != 0) {
                    m_ExpireDateText.SetText(TimeUtil.GetStringTime(userPresentBox.m_updateDate, TimeUtil.DateType.SetDate) + " 受け取り", 0);
                } else {
                    m_ExpireDateText.SetText("受け取り？？？", 0);
                }
            } else {
                // Pending rows show the expiry with the full date and time. A zero expiry date
                // gets a fixed text instead of a formatted date.
                if(userPresentBox.m_expireDate != 0) {
                    m_ExpireDateText.SetText("受け取り期限：" + TimeUtil.GetStringTime(userPresentBox.m_expireDate, TimeUtil.DateType.SetFull), 0);
                } else {
                    m_ExpireDateText.SetText("受け取り期限：なし", 0);
                }
            }
        }
        {
            // Only pending rows get a button. It uses ZOrder + 1 so it draws above the row's texts
            // and icon.
            if(History) {
                m_ReceiveButton = null;
            } else {
                m_ReceiveButton = GameObjectFactory.CreateUISprite("presentbox_btn_receive", "ReceiveButton", Vector2.zero, ZOrder + 1);
                m_ReceiveButton.SetParent(Mask);
                m_ReceiveButton.SetBase(BasePos, BaseZ);
            }
        }
        {
            m_BorderLine = GameObjectFactory.CreateUISprite("presentbox_hr", "BorderLine", Vector2.zero, ZOrder + 1);
            // Unlike the other children, the divider is parented with the extra false argument.
            // Its offset (605, 205) places it near the bottom of the 210-high row.
            m_BorderLine.SetParent(Mask, false);
            m_BorderLine.SetBase(BasePos, BaseZ);
        }
    }
    /// <summary>
    /// Releases the children in reverse creation order, removing each from the observer before
    /// disposing it; the item icon does its own observer cleanup. Each field is nulled, so a second
    /// call does nothing.
    /// </summary>
    public override void Dispose(CSpriteObserver SpriteObserver) {
        if(m_BorderLine != null) {
            SpriteObserver.Erase(m_BorderLine);
            m_BorderLine.Dispose(); m_BorderLine = null;
        }
        if(m_ReceiveButton != null) {
            SpriteObserver.Erase(m_ReceiveButton);
            m_ReceiveButton.Dispose(); m_ReceiveButton = null;
        }
        if(m_ExpireDateText != null) {
            SpriteObserver.Erase(m_ExpireDateText);
            m_ExpireDateText.Dispose(); m_ExpireDateText = null;
        }
        if(m_ItemDescriptionText != null) {
            SpriteObserver.Erase(m_ItemDescriptionText);
            m_ItemDescriptionText.Dispose(); m_ItemDescriptionText = null;
        }
        if(m_ItemName != null) {
            SpriteObserver.Erase(m_ItemName);
            m_ItemName.Dispose(); m_ItemName = null;
        }
        if(m_Item != null) {
            m_Item.Dispose(SpriteObserver); m_Item = null;
        }
    }
    /// <summary>
    /// Returns early when the state is unchanged; the button is skipped when it is null in history
    /// mode.
    /// </summary>
    public override void ActiveControl(bool Active) {
        if(m_Active == Active) {
            return;
        }
        if(m_Item != null) {
            m_Item.ActiveControl(Active);
        }
        m_ItemName.ActiveControl(Active);
        m_ItemDescriptionText.ActiveControl(Active);
        m_ExpireDateText.ActiveControl(Active);
        if(m_ReceiveButton != null) {
            m_ReceiveButton.ActiveControl(Active);
        }
        m_BorderLine.ActiveControl(Active);
        m_Active = Active;
    }
    /// <summary>
    /// Only the receive button takes touches, so its collider is the only one switched.
    /// </summary>
    public override void ColliderControl(bool Collider) {
        if(m_ReceiveButton != null) {
            m_ReceiveButton.ColliderControl(Collider);
        }
    }
    public override void UpdateLoading() {
        if(m_Item != null) {
            m_Item.UpdateLoading();
        }
    }
    /// <summary>
    /// A row counts as loading only while its item icon does; no other child reports loading.
    /// </summary>
    public override bool IsLoading() {
        if(m_Item != null && m_Item.IsLoading()) {
            return true;
        }
        return false;
    }
    public override void UpdatePos() {
        if(m_Item != null) {
            m_Item.UpdatePos();
        }
        m_ItemName.UpdatePos();
        m_ItemDescriptionText.UpdatePos();
        m_ExpireDateText.UpdatePos();
        if(m_ReceiveButton != null) {
            m_ReceiveButton.UpdatePos();
        }
        m_BorderLine.UpdatePos();
    }
    /// <summary>
    /// Input goes only to the receive button, so history rows ignore input.
    /// </summary>
    public override void CheckInput(CInputState InputState) {
        if(m_ReceiveButton != null) {
            m_ReceiveButton.CheckInput(InputState, false, null);
        }
    }
    public override void ClearInput() {
        if(m_ReceiveButton != null) {
            m_ReceiveButton.ClearInput();
        }
    }

    /// <summary>
    /// Writes this row's entry into userPresentBox and returns true only when the receive button
    /// registered a tap. On false, the ref argument is left as it was.
    /// </summary>
    public bool IsTappedReceiveButton(ref GameStatus.UserPresentBoxList.UserPresentBox userPresentBox) {
        if(m_ReceiveButton == null) {
            return false;
        }
        if(!m_ReceiveButton.IsTapped()) {
            return false;
        }

        userPresentBox = m_UserPresentBox;
        return true;
    }

    /// <summary>
    /// Every child sits at row origin + its offset + (0, ScrollY). For example, the first row's
    /// origin (671, 221) with ScrollY = -100 puts the icon at (671 + 120, 221 + 93.5 - 100) = (791,
    /// 214.5).
    /// </summary>
    public override void SetScrollY(float ScrollY) {
        Vector2 ScrollPos = new Vector2(0, ScrollY);
        if(m_Item != null) {
            m_Item.SetPos(m_OriginPos + m_ItemPos + ScrollPos);
        }
        m_ItemName.SetPos(m_OriginPos + m_ItemNamePos + ScrollPos);
        m_ItemDescriptionText.SetPos(m_OriginPos + m_ItemDescriptionPos + ScrollPos);
        m_ExpireDateText.SetPos(m_OriginPos + m_ExpireDatePos + ScrollPos);
        if(m_ReceiveButton != null) {
            m_ReceiveButton.SetPos(m_OriginPos + m_ReceiveButtonPos + ScrollPos);
        }
        m_BorderLine.SetPos(m_OriginPos + m_BorderLinePos + ScrollPos);
    }
}

/// <summary>
/// Supplies rows to a CScrollBlockList. It keeps the entries plus the shared build parameters that
/// CreateByIndex passes to each new CPresentBox.
/// </summary>
public class CPresentBoxWindow : CScrollBlockFactory<CPresentBox> {
    /// <summary>
    /// Entries fetched once in the constructor; the row count and row indices refer to this array.
    /// </summary>
    private GameStatus.UserPresentBoxList.UserPresentBox[] m_UserPresentBoxList;
    private bool m_History;
    private GameStatus.BaseItemList m_BaseItemList;
    private GameStatus.BaseCardList m_BaseCardList;
    private CGameObjectFactory m_GameObjectFactory;
    private Rect m_Rect;
    private int m_ZOrder;
    private CSpriteObserver m_SpriteObserver;
    private CSpriteBasePos m_BasePos;
    private CSpriteBaseZ m_BaseZ;

    private CSprite m_Base;

    /// <summary>
    /// Row size: the full list width and a fixed height of 210.
    /// </summary>
    private Vector2 m_BlockSize;
    private CScrollBlockList<CPresentBox> m_BlockList;

    public CPresentBoxWindow(
        GameStatus.UserPresentBoxList userPresentBoxList, bool History,
        GameStatus.BaseItemList baseItemList, GameStatus.BaseCardList baseCardList,
        int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
        float BeginScrollY,
        CSpriteObserver SpriteObserver,
        CGameObjectFactory GameObjectFactory
        ) {
        // History selects which entry set is fetched, and it is kept for every row built later.
        m_UserPresentBoxList = userPresentBoxList.getPresentList(History);
        m_History = History;
        m_BaseItemList = baseItemList;
        m_BaseCardList = baseCardList;

        // Background at (652, 202) with size 1250 x 506. The list is inset by 19 on each side, so
        // ListSize = (1212, 468) and the visible rect is (671, 221, 1212, 468).
        Vector2 Pos = new Vector2(652, 202);
        Vector2 BgSize = new Vector2(1250, 506);
        Vector2 BoarderOffset = new Vector2(19, 19);
        Vector2 ListSize = BgSize - BoarderOffset * 2;

        m_BlockSize = new Vector2(ListSize.x, 210);

        m_GameObjectFactory = GameObjectFactory;
        m_Rect = new Rect(
            Pos.x + BoarderOffset.x, Pos.y + BoarderOffset.y,
            ListSize.x, ListSize.y);
        m_ZOrder = ZOrder;
        m_SpriteObserver = SpriteObserver;
        m_BasePos = BasePos;
        m_BaseZ = BaseZ;

        {
            // The background is positioned by its centre: (652 + 625, 202 + 253) = (1277, 455).
            m_Base = GameObjectFactory.CreateUISprite("presentbox_base", "PresentBoxBase", Pos + BgSize * 0.5f, ZOrder);
            m_Base.SetBase(BasePos, BaseZ);
        }

        // Passes itself as the factory, so the block list calls back into CreateByIndex,
        // GetNumofBlock and GetBlockHeight. Every field those callbacks read is set before this
        // line. The list sits one z step above the background.
        m_BlockList = new CScrollBlockList<CPresentBox>(m_Rect, m_ZOrder + 1, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory);

        // Only the background is registered with the observer here; Dispose erases it again.
        SpriteObserver.Add(m_Base);
    }
    /// <summary>
    /// Disposes the rows before the background and nulls both, so a repeat call does nothing.
    /// </summary>
    public void Dispose(CSpriteObserver SpriteObserver) {
        if(m_BlockList != null) {
            m_BlockList.Dispose(SpriteObserver);
            m_BlockList = null;
        }
        if(m_Base != null) {
            SpriteObserver.Erase(m_Base);
            m_Base.Dispose(); m_Base = null;
        }
    }

    /// <summary>
    /// Builds the row for Index, which must lie in 0 to GetNumofBlock() - 1. Rows are stacked 210
    /// apart from the list rect's corner; for example, Index 2 gets origin (671, 221 + 420) = (671,
    /// 641). Rows draw at ZOrder + 2, above the block list.
    /// </summary>
    public override CPresentBox CreateByIndex(int Index, CSprite Mask) {
        GameStatus.UserPresentBoxList.UserPresentBox UserPresentBox = m_UserPresentBoxList[Index];
        return new CPresentBox(
            UserPresentBox, m_History,
            m_BaseItemList, m_BaseCardList,
            m_Rect.position + new Vector2(0, m_BlockSize.y * Index), m_ZOrder + 2, Mask,
            m_BasePos, m_BaseZ,
            m_GameObjectFactory,
            m_SpriteObserver
        );
    }
    /// <summary>
    /// Row count for the block list, equal to the number of entries fetched at construction.
    /// </summary>
    public override int GetNumofBlock() {
        return m_UserPresentBoxList.Length;
    }
    public override float GetBlockHeight() {
        return m_BlockSize.y;
    }

    /// <summary>
    /// Background and rows are shown or hidden together.
    /// </summary>
    public void ActiveControl(bool Active) {
        m_Base.ActiveControl(Active);
        m_BlockList.ActiveControl(Active);
    }
    public void ColliderControl(bool Collider) {
        m_BlockList.ColliderControl(Collider);
    }

    public void UpdateLoading() {
        m_BlockList.UpdateLoading();
    }
    public bool IsLoading() {
        return m_BlockList.IsLoading();
    }

    public void UpdatePos() {
        m_Base.UpdatePos();
        m_BlockList.UpdatePos();
    }

    /// <summary>
    /// Nothing follows the check, so the block list's result has no effect here.
    /// </summary>
    public void CheckInput(CInputState InputState) {
        if(m_BlockList.CheckInput(InputState)) {
            return;
        }
    }

    /// <summary>
    /// Scans the rows the block list currently holds, skipping null slots, and reports the first
    /// row whose receive button was tapped. A history window always returns false, since none of
    /// its rows has a button.
    /// </summary>
    public bool IsTappedReceiveButton(ref GameStatus.UserPresentBoxList.UserPresentBox userPresentBox) {
        List<CPresentBox> BlockList = m_BlockList.GetList();
        foreach(CPresentBox Block in BlockList) {
            if(Block == null) {
                continue;
            }
            if(Block.IsTappedReceiveButton(ref userPresentBox)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The current scroll offset; it can be passed as BeginScrollY to a new window to keep the same
    /// position.
    /// </summary>
    public float GetScrollY() {
        return m_BlockList.GetScrollY();
    }
}
