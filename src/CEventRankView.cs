/*
 * Shows the event ranking panel: a return button, a nine-sliced base, a title and two toggle
 * buttons above a scrolling list of ranking rows. The toggles switch between top ranking and the
 * player's own ranking. Each switch disposes the current CEventRankUserView and builds a new one
 * from the matching list, so the row view is always recreated rather than refilled. All sprites
 * use a private base position parented to the caller's, which lets SetOriginPos move the whole
 * panel. CheckInput drives row loading, the buttons and the mode switches in one pass, and the
 * caller reads the results through IsTappedReturnButton and IsTappedFriend.
 */
using UnityEngine;

public class CEventRankView
{
    //--------------------------------------------------
    // member

    /// <summary>
    /// イベント.
    /// </summary>
    private GameStatus.BaseEventList.BaseEvent m_Event;

    /// <summary>
    /// Zオーダー.
    /// </summary>
    private int m_ZOrder;

    /// <summary>
    /// 監視.
    /// </summary>
    private CSpriteObserver m_SpriteObserver;

    /// <summary>
    /// オブジェクト生成.
    /// </summary>
    private CGameObjectFactory m_GameObjectFactory;

    /// <summary>
    /// PoolTransform.
    /// </summary>
    private Transform m_PoolTransform;

    /// <summary>
    /// 基準位置.
    /// </summary>
    private CSpriteBasePos m_BasePos;

    /// <summary>
    /// 基準Z.
    /// </summary>
    private CSpriteBaseZ m_BaseZ;

    /// <summary>
    /// 返すボタン.
    /// </summary>
    private CSprite m_ReturnButton;

    /// <summary>
    /// べーススプライト.
    /// </summary>
    private CSprite m_Base;

    /// <summary>
    /// ランキングスプライト.
    /// </summary>
    private CSprite m_Title;

    /// <summary>
    /// トップランキングボタン.
    /// </summary>
    private CToggleButton m_TopRankingButton;

    /// <summary>
    /// マイランキングボタン.
    /// </summary>
    private CToggleButton m_MyRankingButton;

    /// <summary>
    /// ランキングビュー.
    /// </summary>
    private CEventRankUserView m_UserView;

    /// <summary>
    /// トップランキングモード.
    /// </summary>
    private bool m_TopRankingMode;

    //--------------------------------------------------
    // public

	/// <summary>
	/// 生成.
	/// </summary>
	public CEventRankView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory, Transform PoolTransform, float BeginScrollY)
	{
        // メンバー保存.
        m_Event = ev;
        m_ZOrder = ZOrder;
        m_SpriteObserver = SpriteObserver;
        m_GameObjectFactory = GameObjectFactory;
        m_PoolTransform = PoolTransform;

        // 基準位置.
        m_BasePos = new CSpriteBasePos();
        // A child base position lets SetOriginPos shift this panel without changing the caller's
        // base.
        m_BasePos.SetParent(BasePos);

        // 基準Z.
        m_BaseZ = BaseZ;

        // 返すボタン.
        m_ReturnButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_return_s"), "ReturnButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(747, 757), ZOrder, 1);
		m_ReturnButton.SetBase(m_BasePos, BaseZ);

		// べーススプライト.
		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_base"), "EventBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1380, 500), ZOrder, 1);
		m_Base.SetBase(m_BasePos, BaseZ);
		// The base is stretched by nine-slicing to 1042 x 596.
		m_Base.Set9Slice(new Vector2(1042, 596));

        // ランキングスプライト.
        m_Title = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_tit_eventranking"), "Title", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1380, 232), ZOrder + 1, 1);
		m_Title.SetBase(m_BasePos, BaseZ);

		// トップランキングボタン.
		m_TopRankingButton = new CToggleButton(
			GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_topranking_off"),
			GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_topranking_on"),
			"TopRankingButton",
			Project.Anchor.TopLeft,
			new Vector2(1170, 327), ZOrder + 5);
		// Toggles sit five Z steps up, above the title and base.
		m_TopRankingButton.SetBase(m_BasePos, BaseZ);

		// マイランキングボタン.
		m_MyRankingButton = new CToggleButton(
			GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_myranking_off"),
			GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_myranking_on"),
			"MyRankingButton",
			Project.Anchor.TopLeft,
			new Vector2(1591, 327), ZOrder + 5);
		m_MyRankingButton.SetBase(m_BasePos, BaseZ);

        // ランキングビュー.
        m_UserView = null;
        // Must run after both toggles exist, because SetRankingMode sets their on state. The panel
        // always opens in top ranking mode with the caller's scroll.
        SetRankingMode(true, BeginScrollY);
	}


    /// <summary>
    /// 消去.
    /// </summary>
    public void Dispose()
    {
        // ランキングビュー.
        if (m_UserView != null)
        {
            // The row view is released first, then the remaining parts in reverse order of
            // creation.
            m_UserView.Dispose(m_SpriteObserver);
            m_UserView = null;
        }
        
        // マイランキングボタン.
        if (m_MyRankingButton != null)
        {
            m_MyRankingButton.Dispose();
            m_MyRankingButton = null;
        }
        
        // トップランキングボタン.
        if (m_TopRankingButton != null)
        {
            m_TopRankingButton.Dispose();
            m_TopRankingButton = null;
        }
        
        // ランキングスプライト.
        if (m_Title != null)
        {
            m_Title.Dispose();
            m_Title = null;
        }
        
        // べーススプライト.
        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }
        
        // 返すボタン.
        if (m_ReturnButton != null)
        {
            m_ReturnButton.Dispose();
            m_ReturnButton = null;
        }
    }



    /// <summary>
    /// 表示のオン、オフ.
    /// </summary>
    public void ActiveControl(bool Active)
    {
        // 返すボタン.
        m_ReturnButton.ActiveControl(Active);

        // べーススプライト.
        m_Base.ActiveControl(Active);

        // ランキングスプライト.
        m_Title.ActiveControl(Active);

        // トップランキングボタン.
        m_TopRankingButton.ActiveControl(Active);

        // マイランキングボタン.
        m_MyRankingButton.ActiveControl(Active);

        // ランキングビュー.
        m_UserView.ActiveControl(Active);
    }



    /// <summary>
    /// タップON/OFF.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        // 返すボタン.
        m_ReturnButton.ColliderControl(Collider);

        // トップランキングボタン.
        m_TopRankingButton.ColliderControl(Collider);

        // マイランキングボタン.
        m_MyRankingButton.ColliderControl(Collider);

        // ランキングビュー.
        m_UserView.ColliderControl(Collider);
    }



    /// <summary>
    /// 入力チェック.
    /// </summary>
    public void CheckInput(CInputState InputState)
    {
        // Row loading only advances while CheckInput is called. A toggle tap below rebuilds
        // m_UserView with scroll 0, so it recentres on the own row, then re-enables its taps, and
        // the final row input check reaches the new view. If both toggles are tapped in one call,
        // the my-ranking switch runs last and wins.
        m_UserView.UpdateLoading();

        // 返すボタン.
        m_ReturnButton.CheckInput(InputState, false, null);

        // トップランキングボタン.
        m_TopRankingButton.CheckInput(InputState);

        // マイランキングボタン.
        m_MyRankingButton.CheckInput(InputState);

        // トップランキングボタン.
        if (m_TopRankingButton.IsTapped())
        {
            // SE_Main_Buttonの再生.
            GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);

            // トップランキングモードに変更.
            this.SetRankingMode(true, 0);

            // タップON.
            m_UserView.ColliderControl(true);
        }

        // マイランキングボタン.
        if (m_MyRankingButton.IsTapped())
        {
            // SE_Main_Buttonの再生.
            GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);

            // マイランキングモードに変更.
            this.SetRankingMode(false, 0);

            // タップON.
            m_UserView.ColliderControl(true);
        }
        
        // ランキングビュー.
        m_UserView.CheckInput(InputState);
    }


    /// <summary>
    /// 返すボタンがタップされたか.
    /// </summary>
    public bool IsTappedReturnButton()
    {
        // This only reports the tap; the caller decides what leaving the panel does.
        return m_ReturnButton.IsTapped();
    }



    /// <summary>
    /// ユーザーがタップされたか.
    /// </summary>
    public bool IsTappedFriend(ref long FriendID)
    {
        // ランキングビュー.
        return m_UserView.IsTappedFriend(ref FriendID);
    }



    /// <summary>
    /// 初期位置セット.
    /// </summary>
    public void SetOriginPos(Vector2 Pos)
    {
        // Moving the shared base and then updating positions shifts every sprite in the panel,
        // including the rows.
        m_BasePos.Set(Pos);
        UpdatePos();
    }


    /// <summary>
    /// 座標更新.
    /// </summary>
    public void UpdatePos()
    {
        // 返すボタン.
        m_ReturnButton.UpdatePos();

        // べーススプライト.
        m_Base.UpdatePos();

        // ランキングスプライト.
        m_Title.UpdatePos();

        // トップランキングボタン.
        m_TopRankingButton.UpdatePos();

        // マイランキングボタン.
        m_MyRankingButton.UpdatePos();

        // ランキングビュー.
        m_UserView.UpdatePos();
    }



    /// <summary>
    /// ランキングモード設定.
    /// </summary>
    /// <param name="TopRankingMode">true:トップランキングモード. false: マイランキングモード.</param>
    /// <param name="BeginScrollY">スクロール位置.0の場合は自分の位置にスクロールを合わせる.</param>
    public void SetRankingMode(bool TopRankingMode, float BeginScrollY)
    {
        // トグル.
        m_TopRankingButton.SetOn(TopRankingMode);
        // The two toggles are always set to opposite states.
        m_MyRankingButton.SetOn(!TopRankingMode);

        // ユーザービュー作成のために古いほうを削除.
        if (m_UserView != null)
        {
            // The old view and its rows are disposed before the replacement is built, so the two
            // never exist at once.
            m_UserView.Dispose(m_SpriteObserver);
            m_UserView = null;
        }

        // ランキングビュー.
        m_UserView = new CEventRankUserView(TopRankingMode ? m_Event.GetTopRanking() : m_Event.GetUserRanking(), m_ZOrder + 1, m_BasePos, m_BaseZ, BeginScrollY, m_SpriteObserver, m_GameObjectFactory, m_PoolTransform);
        // The new view is one Z step above the panel and gets no ActiveControl or UpdatePos call
        // here; the mode flag is stored after it is built.
        m_TopRankingMode = TopRankingMode;
	}


    /// <summary>
    /// トップランキングモードか取得.
    /// </summary>
    public bool IsTopRankingMode()
    {
        return m_TopRankingMode;
    }


    /// <summary>
    /// スクロール位置取得.
    /// </summary>
    public float GetScrollY()
    {
        // ユーザービューがないなら0を返す.
        if (m_UserView == null)
        {
            // A missing view reports 0, and as BeginScrollY that value means "centre on own row".
            return 0;
        }

        // ユーザービューのスクロール位置を取得.
        return m_UserView.GetScrollY();
    }

}
