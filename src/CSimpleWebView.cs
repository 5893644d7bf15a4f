/*
 * Hosts a scrollable page made of three parts: a masked background panel covering the view rect, a
 * list of element views built from the page model, and an input rect that tells swipes from taps.
 * The list stays hidden while its content loads, and UpdateLoading shows it once loading finishes.
 * Update then routes each frame's input either to scrolling or to the elements' link handling.
 */
using UnityEngine;

public class CSimpleWebView
{
    private Rect                    m_ViewRect;
    private int                     m_FontSize;
    private CSprite                 m_Background;
    private CSimpleWebElementViewList    m_ElementList;
    private bool                    m_Loading;
    private CInputRect              m_InputRect;

    public CSimpleWebView(int FontSize, int ZOrder, bool ShowBackground, Rect ViewRect, CSimpleWebModel WebModel, CGameObjectFactory GameObjectFactory, string AssetBundleName="")
    {
        m_ViewRect = ViewRect;
        m_FontSize = FontSize;

        m_Background = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "Background", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, m_ViewRect.position, ZOrder, 1.0f);
        m_Background.SetPivot(new Vector2(0.0f, 1.0f));
        m_Background.Set9Slice(m_ViewRect.size);
        // The background always uses a mask. When ShowBackground is false, only SetShowMask(false)
        // is called, and the mask use set here is kept.
        m_Background.SetUseMask(true);
        if (ShowBackground == false) {
            m_Background.SetShowMask(false);
        }

        // The elements sit one z-order above the background and take it as their parent sprite.
        m_ElementList = new CSimpleWebElementViewList(m_FontSize, ZOrder+1, m_ViewRect, m_Background, WebModel, GameObjectFactory, AssetBundleName);
        m_ElementList.SetShow(false);

        m_Loading = true;

        m_InputRect = new CInputRect(m_ViewRect);
    }

    public void Dispose()
    {
        if (m_ElementList != null) {
            m_ElementList.Dispose();
            m_ElementList = null;
        }
        if (m_Background != null) {
            m_Background.Dispose();
            m_Background = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        m_Background.ActiveControl(Active);
        m_ElementList.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
        m_Background.ColliderControl(Collider);
        m_ElementList.ColliderControl(Collider);
    }

    public void UpdateLoading()
    {
        if (m_ElementList == null) {
            return;
        }
        if (m_Loading == false) {
            return;
        }

        m_ElementList.UpdateLoading();
        // This runs at most once. After the list reports no pending loads, UpdateElement is
        // called, the list is shown and m_Loading goes false, so every later call returns early.
        if (m_Loading && !m_ElementList.IsLoading()) {
            m_ElementList.UpdateElement();
            m_ElementList.SetShow(true);
            m_Loading = false;
        }
    }

    public bool IsLoading()
    {
        return m_Loading;
    }

    public void Update(CInputState InputState, ref string OpenURL)
    {
        UpdateLoading();
        m_InputRect.Check(InputState);
        m_ElementList.CheckInput(InputState);
        // A swipe clears the elements' pressed state, so dragging across a link never opens it,
        // and the page scrolls by the vertical swipe distance only. Without a swipe, taps are
        // turned into OpenURL.
        if (m_InputRect.IsSwiping()) {
            m_ElementList.ClearInput();
            m_ElementList.Scroll(new Vector2(0.0f, m_InputRect.GetSwipeDistance().y));
        } else {
            m_ElementList.DoInput(ref OpenURL);
        }
    }

    public bool CanScroll()
    {
        return m_ElementList.CanScroll();
    }

    public float GetScrollRate()
    {
        return m_ElementList.GetScrollRate();
    }
}
