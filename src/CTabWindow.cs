/*
 * Builds a row of tabs over one 9-sliced base sprite and keeps two parallel sprite lists, in which
 * index i of the off list and index i of the on list form one tab. Only off buttons take input:
 * CheckInput feeds them, GetTappedIndex reports the first tapped one, and SetActive swaps which
 * sprite of each pair is shown. The two Add methods therefore need to be called in matching pairs,
 * in tab order.
 */
using System;
using UnityEngine;

public class CTabWindow
{
    //-----------------------------------------------------------
    // public

    public CTabWindow(
        string TabBaseCGName, Vector2 Pos, int ZOrder, Vector2 TabBaseSize, CGameObjectFactory GameObjectFactory)
    {
        m_ZOrder = ZOrder;
        m_GameObjectFactory = GameObjectFactory;

        // These stay null until SetBase is called. Buttons added before that get their base when
        // SetBase is applied to the lists.
        m_BasePos = null;
        m_BaseZ = null;

        // TABの土台
        m_TabBase = GameObjectFactory.CreateUISprite(TabBaseCGName, "TabBase", Pos, ZOrder);
        m_TabBase.Set9Slice(TabBaseSize);

        // TAB
        m_TabOffButtonList = new CSpriteList();
        m_TabOnButtonList = new CSpriteList();
    }

    public void Dispose()
    {
        if (m_TabOnButtonList != null)
        {
            m_TabOnButtonList.Dispose();
            m_TabOnButtonList = null;
        }
        if (m_TabOffButtonList != null)
        {
            m_TabOffButtonList.Dispose();
            m_TabOffButtonList = null;
        }
        if (m_TabBase != null)
        {
            m_TabBase.Dispose();
            m_TabBase = null;
        }
    }
    //--------------------------------------
    public void ActiveControl(bool Active)
    {
        m_TabBase.ActiveControl(Active);
        m_TabOffButtonList.ActiveControl(Active);
        m_TabOnButtonList.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
        // Only the off buttons are switched; the on buttons and the base get no collider control
        // here.
        m_TabOffButtonList.ColliderControl(Collider);
    }

    //-----------------------------
    public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
    {
        m_BasePos = BasePos;
        m_BaseZ = BaseZ;

        m_TabBase.SetBase(m_BasePos, m_BaseZ);
        m_TabOffButtonList.SetBase(m_BasePos, m_BaseZ);
        m_TabOnButtonList.SetBase(m_BasePos, m_BaseZ);
    }
    //--------------------------------------
    public void CheckInput(CInputState InputState)
    {
        m_TabOffButtonList.CheckInput(InputState);
    }
    //-------------------------------
    public void AddOffButton(string CGName, Vector2 Pos)
    {
        // Off buttons sit one Z step above the base (ZOrder + 1) and on buttons two steps above it
        // (ZOrder + 2).
        CSprite Sprite = m_GameObjectFactory.CreateUISprite(CGName, "OffButton", Pos, m_ZOrder + 1);
        if (m_BasePos != null && m_BaseZ != null)
        {
            Sprite.SetBase(m_BasePos, m_BaseZ);
        }
        m_TabOffButtonList.Add(Sprite);
    }
    //-------------------------------
    public void AddOnButton(string CGName, Vector2 Pos)
    {
        CSprite Sprite = m_GameObjectFactory.CreateUISprite(CGName, "OnButton", Pos, m_ZOrder + 2);
        if (m_BasePos != null && m_BaseZ != null)
        {
            Sprite.SetBase(m_BasePos, m_BaseZ);
        }
        m_TabOnButtonList.Add(Sprite);
    }
    //--------------------------------------
    public void SetSpriteObserver(CSpriteObserver SpriteObserver)
    {
        SpriteObserver.Add(m_TabBase);
        m_TabOffButtonList.SetSpriteObserver(SpriteObserver);
        m_TabOnButtonList.SetSpriteObserver(SpriteObserver);
    }
    //--------------------------------------
    public int GetTappedIndex()
    {
        // Returns the lowest tapped index, or -1 when nothing was tapped. It reads the state set
        // by the latest CheckInput.
        for (int i = 0; i < m_TabOffButtonList.GetNumof(); i++)
        {
            if (m_TabOffButtonList[i].IsTapped())
            {
                return i;
            }
        }

        return -1;
    }
    //-------------------------------
    public void SetActive(int Index)
    {
        // Shows the on sprite for Index and the off sprites for every other tab, so an Index of -1
        // or out of range shows all off sprites. The on list must have at least as many entries as
        // the off list.
        for (int i = 0; i < m_TabOffButtonList.GetNumof(); i++)
        {
            m_TabOffButtonList[i].SetShow(i != Index);
            m_TabOnButtonList[i].SetShow(i == Index);
        }
    }
    //-------------------------------
    public void UpdatePos()
    {
        m_TabBase.UpdatePos();
        m_TabOffButtonList.UpdatePos();
        m_TabOnButtonList.UpdatePos();
    }
    //-----------------------------------------------------------
    // private

    int m_ZOrder;
    CGameObjectFactory m_GameObjectFactory;

    CSpriteBasePos m_BasePos;
    CSpriteBaseZ m_BaseZ;

    CSprite m_TabBase;
    CSpriteList m_TabOffButtonList;
    CSpriteList m_TabOnButtonList;
}
