/*
 * Shows one reward entry as an item icon with its name, or, when no item info is given, only a
 * fixed text that all rewards have been received. The icon and the name take an optional parent
 * sprite and are placed from Pos. The icon is the only part that loads, so UpdateLoading and
 * IsLoading depend on it alone.
 */
using UnityEngine;

public class CEventRewardItem
{
    //--------------------------------------------------
    // member

    /// <summary>
    /// アイテムスプライト.
    /// </summary>
    private CItemSprite m_Item;

    /// <summary>
    /// アイテム名スプライト.
    /// </summary>
    private CTextSprite m_ItemName;

    //--------------------------------------------------
    // public

	/// <summary>
	/// 生成.
	/// </summary>
	public CEventRewardItem(GameStatus.ItemTypeInfo itemTypeInfo, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null)
    {
        // アイテムスプライト.
        if (itemTypeInfo != null)
        {
            // The icon is built only when item info is given; its thumbnail card image is resolved
            // through the global base card list.
            m_Item = new CItemSprite(itemTypeInfo.m_itemType, itemTypeInfo.m_itemID, GameStatus.ItemIconType.Small, itemTypeInfo.m_cardID, GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail, 0.8f, 0.3f, Pos, ZOrder, ParentSprite, BasePos, BaseZ, GameObjectFactory);
        }
        else
        {
            // A null icon marks the "all rewards received" state, and every later method checks
            // for it.
            m_Item = null;
        }

        // アイテム名スプライト.
        m_ItemName = GameObjectFactory.CreateTextSprite("ItemNameText", Vector2.zero, ZOrder, 36, new Vector2(768, 40));
        if (ParentSprite != null)
        {
            // The name is parented only when a parent is given; otherwise it stays unparented.
            m_ItemName.SetParent(ParentSprite);
        }
        m_ItemName.SetBase(BasePos, BaseZ);
        // The name sits at offset (48, -1) beside the icon. Without an icon it moves 80 left, to
        // (-32, -1), to fill the space.
        m_ItemName.SetPos(Pos + new Vector2(1404, 323) - new Vector2(1356, 324) + new Vector2(itemTypeInfo == null ? -80 : 0 , 0));
        m_ItemName.SetColor(Color.black);
        // The item name is built in the NumSet_Type2 format; without item info the fixed
        // completion message is shown.
        m_ItemName.SetText(itemTypeInfo != null ? itemTypeInfo.getName(GameStatus.ItemNameType.NumSet_Type2) : "全ての報酬を受け取りました。");
    }


    /// <summary>
    /// 消去.
    /// </summary>
    public void Dispose()
    {
        // アイテム名スプライト.
        if (m_ItemName != null)
        {
            m_ItemName.Dispose();
            m_ItemName = null;
        }

        // アイテムスプライト.
        if (m_Item != null)
        {
            m_Item.Dispose(null);
            m_Item = null;
        }
    }


    /// <summary>
    /// 表示のオン、オフ.
    /// </summary>
    public void ActiveControl(bool Active)
    {
        // アイテムスプライト.
        if (m_Item != null)
        {
            m_Item.ActiveControl(Active);
        }

        // アイテム名スプライト.
        m_ItemName.ActiveControl(Active);
    }


    /// <summary>
    /// 更新.
    /// </summary>
    public void UpdateLoading()
    {
        // アイテムスプライト.
        if (m_Item != null)
        {
            m_Item.UpdateLoading();
        }
    }

    /// <summary>
    /// ロード中.
    /// </summary>
    public bool IsLoading()
    {
        // Without an icon nothing is loading, so this returns false.
        if( m_Item != null &&  m_Item.IsLoading() )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 座標更新.
    /// </summary>
    public void UpdatePos()
    {
        // アイテムスプライト.
        if (m_Item != null)
        {
            m_Item.UpdatePos();
        }

        // アイテム名スプライト.
        m_ItemName.UpdatePos();
    }

}
