/*
 * Runs a window that shows pages from an asset bundle, starting with "index". Pages load
 * asynchronously: OpenSimpleWebView starts a text load, and Update builds a page model and view
 * once the text arrives, replacing the old view. Event passes input to the view and follows any
 * link it returns, either in the system browser or by loading another page in the same window. The
 * layout, close button and scroll bar differ depending on whether a title is given. The scroll bar
 * is hidden while a page loads and shown again by UpdateScrollBoxPos when the page can scroll.
 */
using UnityEngine;

public class CSimpleWebWindow
{
    private int                 m_ZOrder;
    private CGameObjectFactory  m_GameObjectFactory;
    private string              m_AssetBundleName;
    private CAsyncTextAsset     m_AsyncTextAsset;
    private CHalfBlackBackSprite m_Background;
    private CSprite             m_Base;
    private CSimpleWebView      m_SimpleWebView;
    private Rect                m_SimpleWebViewRect;
    private CSprite             m_CloseButton;
    private CScrollBar          m_ScrollBar;
    private CTextSprite         m_TitleText;

    /// <summary>
    /// This overload passes an empty title, so the untitled layout is used.
    /// </summary>
    public CSimpleWebWindow(string AssetBundleName, int ZOrder, CGameObjectFactory GameObjectFactory) : this(AssetBundleName, string.Empty, ZOrder, GameObjectFactory){}

    public CSimpleWebWindow(string AssetBundleName, string title, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        bool useTitle = !string.IsNullOrEmpty(title);

        m_ZOrder = ZOrder;
        m_GameObjectFactory = GameObjectFactory;
        m_AssetBundleName = AssetBundleName;
        m_AsyncTextAsset = null;
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
        m_SimpleWebView = null;
        m_SimpleWebViewRect = useTitle ? new Rect(300.0f, 160.0f, 1350.0f, 822.3f) : new Rect(480.0f, 125.0f, 1000.0f, 818.0f);

        if (useTitle == false) {
            m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1100, "common_img_flame2_base"), "Base", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(978.0f, 532.0f), ZOrder + 1, 1.0f);
            // The frame is made 2% larger than the page rect so that it surrounds the page.
            m_Base.Set9Slice(m_SimpleWebViewRect.size * 1.02f);
            m_TitleText = null;
        } else {
            Vector2 centerPos = new Vector2(978.0f, 532.0f);
            Vector2 panelSize = new Vector2(m_SimpleWebViewRect.width + 20, 950.64f);

            m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.DefaultSet, "common_img_popup_base"), "Base", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, centerPos, ZOrder + 1, 1.0f);
            m_Base.Set9Slice(panelSize);

            float titleHeight = 101.0f;
            float titleOffsetX = 10.0f;

            // The title is offset from the panel centre by minus half the panel height plus half
            // the title height, so its band sits against the panel edge. With a panel 950.64 high
            // and a title 101 high, the vertical offset is -424.82.
            Vector2 titlePosition = centerPos + new Vector2(titleOffsetX, -panelSize.y * 0.5f + titleHeight * 0.5f);
            m_TitleText = GameObjectFactory.CreateTextSprite("TitleText", titlePosition, ZOrder + 2, 48, new Vector2(panelSize.x - titleOffsetX, titleHeight));
            m_TitleText.SetTextAlignment(TextAnchor.MiddleLeft);
            m_TitleText.SetPivot(new Vector2(0.5f, 0.5f));
            m_TitleText.SetText(title);
        }

        Vector2 CloseButtonPos = useTitle ? new Vector2(1658.0f, 62.0f) : new Vector2(1480.0f, 117.0f);
        m_CloseButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "common_btn_close"), "CloseButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, CloseButtonPos, ZOrder + 3, 1.0f);

        Vector2 scrollPos = useTitle ? new Vector2(m_SimpleWebViewRect.x + m_SimpleWebViewRect.width - 4.0f, m_SimpleWebViewRect.y + 40) : new Vector2(m_SimpleWebViewRect.x+m_SimpleWebViewRect.width-24.0f, m_SimpleWebViewRect.y+32.0f+40);
        // The bar is shorter than the page by fixed margins. Untitled, that gives 818-64-40 = 714;
        // titled, it gives 822.3-40-33 = 749.3.
        float scrollHeight = useTitle ? m_SimpleWebViewRect.height - 40.0f - 33.0f : m_SimpleWebViewRect.height - 32.0f*2.0f - 40.0f;
        m_ScrollBar = new CScrollBar(scrollPos, ZOrder + 3, scrollHeight, GameObjectFactory);

        // m_SimpleWebView is still null here, so this call returns at once. The bar is first set
        // by Event after a page has loaded.
        UpdateScrollBoxPos();

        OpenSimpleWebView("index");
    }

    public void Dispose()
    {
        if (m_Background != null) {
            m_Background.Dispose();
            m_Background = null;
        }
        if (m_Base != null) {
            m_Base.Dispose();
            m_Base = null;
        }
        if (m_SimpleWebView != null) {
            m_SimpleWebView.Dispose();
            m_SimpleWebView = null;
        }
        if (m_CloseButton != null) {
            m_CloseButton.Dispose();
            m_CloseButton = null;
        }
        if (m_ScrollBar != null) {
            m_ScrollBar.Dispose();
            m_ScrollBar = null;
        }
        if (m_TitleText != null) {
            m_TitleText.Dispose();
            m_TitleText = null;
        }
        if (m_AsyncTextAsset != null) {
            m_AsyncTextAsset.Dispose();
            m_AsyncTextAsset = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_Background != null) {
            m_Background.ActiveControl(Active);
        }
        if (m_Base != null) {
            m_Base.ActiveControl(Active);
        }
        if (m_SimpleWebView != null) {
            m_SimpleWebView.ActiveControl(Active);
        }
        if (m_CloseButton != null) {
            m_CloseButton.ActiveControl(Active);
        }
        if (m_ScrollBar != null) {
            m_ScrollBar.ActiveControl(Active);
        }
        if (m_TitleText != null) {
            m_TitleText.ActiveControl(Active);
        }
    }

    public void ColliderControl(bool Collider)
    {
        if (m_SimpleWebView != null) {
            m_SimpleWebView.ColliderControl(Collider);
        }
        if (m_CloseButton != null) {
            m_CloseButton.ColliderControl(Collider);
        }
    }

    public void Update()
    {
        // Finished text is consumed once: the asset is released and cleared, so this block does
        // not run again until another page is opened.
        if (m_AsyncTextAsset != null && m_AsyncTextAsset.IsLoading() == false)
        {
            string TableJson = m_AsyncTextAsset.GetText();
            m_AsyncTextAsset.Dispose();
            m_AsyncTextAsset = null;

            CSimpleWebModel WebView = new CSimpleWebModel(TableJson);
            if (m_SimpleWebView != null) {
                m_SimpleWebView.Dispose();
                m_SimpleWebView = null;
            }
            // The previous page stays on screen until the new text is ready, then it is replaced
            // by a view with font size 32, two z-orders above the window.
            m_SimpleWebView = new CSimpleWebView(32, m_ZOrder+2, true, m_SimpleWebViewRect, WebView, m_GameObjectFactory, m_AssetBundleName);
            Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
            // 何故かコライダーが効かないので再度ONに
            m_SimpleWebView.ColliderControl(true);
        }
        if (m_SimpleWebView != null) {
            m_SimpleWebView.UpdateLoading();
        }

        if (m_ScrollBar != null) {
            m_ScrollBar.UpdatePos();
        }
    }

    public bool IsLoading()
    {
        // The window counts as loading while either the page text or the page view's own content
        // is still loading.
        if (m_AsyncTextAsset != null) {
            if (m_AsyncTextAsset.IsLoading()) {
                return true;
            }
        }
        if (m_SimpleWebView != null) {
            if (m_SimpleWebView.IsLoading()) {
                return true;
            }
        }
        return false;
    }

    public void Event(CGameSceneManager GameSceneManager)
    {
        m_CloseButton.CheckInput(GameSceneManager.GetInputState());
        if (m_SimpleWebView != null) {
            string OpenURL = string.Empty;
            m_SimpleWebView.Update(GameSceneManager.GetInputState(), ref OpenURL);
            // Any target starting with "http", "https" included, goes to the system browser. Any
            // other non-empty target is a bundle page, and everything from its last dot on is cut
            // off, so "page2.html" loads "page2".
            if (OpenURL.Length >= 4 && OpenURL.Substring(0, 4) == "http") {
                Application.OpenURL(OpenURL);
            } else if (OpenURL != string.Empty) {
                int ext = OpenURL.LastIndexOf('.');
                if (ext != -1) {
                    OpenURL = OpenURL.Substring(0, ext);
                }
                OpenSimpleWebView(OpenURL);
                m_SimpleWebView.ColliderControl(true);
            }
            // This runs every frame while a view exists, so the bar tracks scrolling and reappears
            // after a new page loads.
            UpdateScrollBoxPos();
        }
    }

    public bool IsTappedCloseButton()
    {
        return m_CloseButton.IsTapped();
    }

    private void OpenSimpleWebView(string HTMLFileName)
    {
        // A load still in progress is dropped, so only the latest requested page arrives.
        if (m_AsyncTextAsset != null) {
            m_AsyncTextAsset.Dispose();
            m_AsyncTextAsset = null;
        }
        // The scroll bar stays hidden until UpdateScrollBoxPos sees the new page.
        m_ScrollBar.ActiveControl(false);
        m_AsyncTextAsset = new CAsyncTextAsset(m_AssetBundleName, HTMLFileName, AssetPath.Type.Web, m_GameObjectFactory);
    }

    void UpdateScrollBoxPos()
    {
        if (m_SimpleWebView == null) {
            return;
        }
        // The bar is shown only when the view reports it can scroll, and its box follows the
        // view's scroll rate.
        m_ScrollBar.ActiveControl(m_SimpleWebView.CanScroll());
        m_ScrollBar.SetBoxPosByRate(m_SimpleWebView.GetScrollRate());
    }
}
