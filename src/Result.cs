/*
 * Builds and drives five UI views for the music result scene: a card trust and fan counter, a
 * labelled event-point number row, an event-point panel built from three of those rows plus reward
 * icons, a friend request popup with yes and no buttons, and an experience bar gauge. Each view
 * creates its sprites through CGameObjectFactory in its constructor, shows or hides them with
 * ActiveControl and releases them in Dispose. The owner calls Update on the animated views each
 * frame, and those views step CountUpControl counters and write the current values into number
 * sprites. Views with images that load asynchronously expose UpdateLoading and IsLoading, which
 * the owner polls until loading finishes.
 */
using System.Collections.Generic;
using UnityEngine;

/*===========================================================================*/
/*! MusicResultScene出力グラフパラメータ
 */
public class CLiveResultCardParamView {
    //---------------------------------------------------------------------------
    // 定数
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 型定義
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 変数
    //---------------------------------------------------------------------------
    private CountUpControl m_CountTrust;    // カードの信頼度
    /// <summary>
    /// Both counters are advanced here in Update; the constructor only reads their start and max
    /// values to set the first displayed numbers.
    /// </summary>
    private CountUpControl m_CountFan;      // 増えたファン

    /// <summary>
    /// The numerator follows the trust counter's current value, while the denominator is set once
    /// to the counter's max and not changed by Update.
    /// </summary>
    private CNumberSprite m_TrustNumerator;   // カードの信頼度分子
    private CSprite m_TrustSlash;               // カードの信頼度スラッシュ
    private CNumberSprite m_TrustDenominator; // カードの信頼度分母
    private CNumberSprite m_FanNumber;      // 増えたファン

    //---------------------------------------------------------------------------
    // 関数(static)
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 関数
    //---------------------------------------------------------------------------
    /*! コンストラクタ */
    public CLiveResultCardParamView(CountUpControl countTrust, CountUpControl countFan, Vector2 Pos, int ZOrder, CSprite OffsetBase, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory ResultNumTrustFactory, CNumberSpriteFactory ResultNumFanFactory) {
        // The counters are kept so that Update, IsEndAnimation and IsMaxTrust can read them later.
        m_CountTrust = countTrust;
        m_CountFan = countFan;
        // Every element is placed at an offset from Pos: the numerator at (0, 16.5), the slash at
        // (96, 0), the denominator at (104, 16.5) and the fan number at (0, 61.5). The 3 passed
        // here and the 7 for the fan number fill the same argument that CLiveResultGauge passes as
        // Fig.
        m_TrustNumerator = GameObjectFactory.CreateNumberSprite(Pos + new Vector2(0, 16.5f), ZOrder, CNumberSprite.ECGType.RESULT_NUM_TRUST, Color.white, 3, 1.0f, OffsetBase, ResultNumTrustFactory);
        // The slash comes from CreateUISprite, which takes no parent argument, so it is attached
        // to OffsetBase on the next line, unlike the number sprites, which receive OffsetBase
        // through the factory call.
        m_TrustSlash = GameObjectFactory.CreateUISprite("result_num_trust_slash", "CardTrustSlash", Pos + new Vector2(96, 0), ZOrder);
        m_TrustSlash.SetParent(OffsetBase, false);
        m_TrustSlash.SetPivot(new Vector2(0f, 1f));
        m_TrustDenominator = GameObjectFactory.CreateNumberSprite(Pos + new Vector2(104, 16.5f), ZOrder, CNumberSprite.ECGType.RESULT_NUM_TRUST, Color.white, 3, 1.0f, OffsetBase, ResultNumTrustFactory);
        m_TrustNumerator.SetFixedWidth(true);
        m_TrustDenominator.SetFixedWidth(true);
        // The first frame shows the trust start value over the trust max, for example 80/100,
        // before any Update call.
        m_TrustNumerator.SetNumber((int)m_CountTrust.getStart());
        m_TrustDenominator.SetNumber((int)m_CountTrust.getMax());
        m_FanNumber = GameObjectFactory.CreateNumberSprite(Pos + new Vector2(0, 61.5f), ZOrder, CNumberSprite.ECGType.RESULT_NUM_FAN, Color.white, 7, 1.0f, OffsetBase, ResultNumFanFactory);
        m_FanNumber.SetFixedWidth(true);
        m_FanNumber.SetNumber((int)m_CountFan.getStart());
    }

    /*! デストラクタ */
    public void Dispose() {
        // Each field is checked before it is released and then set to null, so a second call to
        // Dispose does nothing.
        if (m_TrustNumerator != null) { m_TrustNumerator.Dispose(); } m_TrustNumerator = null;
        if (m_TrustSlash != null) { m_TrustSlash.Dispose(); } m_TrustSlash = null;
        if (m_TrustDenominator != null) { m_TrustDenominator.Dispose(); } m_TrustDenominator = null;
        if (m_FanNumber != null) { m_FanNumber.Dispose(); } m_FanNumber = null;
    }

    /*! アクティブ制御 */
    public void ActiveControl(bool Active) {
        // None of these fields is null-checked, so call this only before Dispose.
        m_TrustNumerator.ActiveControl(Active);
        m_TrustSlash.ActiveControl(Active);
        m_TrustDenominator.ActiveControl(Active);
        m_FanNumber.ActiveControl(Active);
    }

    /*! コライダー制御 */
    public void ColliderControl(bool Collider) {
    }

    /*! 更新 */
    public void Update() {
        // Each call steps both counters once and then shows their new current values. The counters
        // are stepped together, not one after the other.
        m_CountTrust.update();
        m_CountFan.update();
        m_TrustNumerator.SetNumber((int)m_CountTrust.getNow());
        m_FanNumber.SetNumber((int)m_CountFan.getNow());
    }

    /*! 演出終了判定 */
    public bool IsEndAnimation() {
        // The animation counts as finished only when both counters have reached their last value.
        // Example: trust goes from 10 to 15 and fans from 0 to 200. While fans show 150, this
        // returns false even if trust already shows 15.
        if (m_CountTrust.getNow() < m_CountTrust.getLast()) { return false; }
        if (m_CountFan.getNow() < m_CountFan.getLast()) { return false; }
        return true;
    }

    /*! 信頼度が最大まで上がるかどうか */
    public bool IsMaxTrust() {
        // True only when trust did not start at its max and ends exactly at the max. Example:
        // start 80, max 100, last 100 gives true; start 100 gives false; start 80, last 95 gives
        // false.
        return m_CountTrust.getStart() != m_CountTrust.getMax() && m_CountTrust.getMax() == m_CountTrust.getLast();
    }
}
/*===========================================================================*/


/*===========================================================================*/
/*! MusicResultScene イベントポイント数値 */
public class CLiveResultEventPointNumber {
    //---------------------------------------------------------------------------
    // 定数
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 型定義
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 変数
    //---------------------------------------------------------------------------
    private CTextSprite m_Title;
    /// <summary>
    /// Null when the row is created with Exist false; SetNumber and the null-checked lines in
    /// ActiveControl and Dispose allow for that.
    /// </summary>
    private CNumberSprite m_Number;
    /// <summary>
    /// Set only when Exist and ShowRestText are both true.
    /// </summary>
    private CTextSprite m_RestText;
    private CSprite m_Underline;

    //---------------------------------------------------------------------------
    // 関数(static)
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 関数
    //---------------------------------------------------------------------------
    // コンストラクタ
    public CLiveResultEventPointNumber(string TitleText, bool Exist, Vector2 Pos, int ZOrder,  CSprite OffsetBase, bool ShowRestText, CGameObjectFactory GameObjectFactory) {
        // The layout is written for a title at (594, 383). CorrectionPos is the shift from that
        // point to Pos and is added to every element. With Pos (594, 383) the shift is zero. With
        // Pos (1245, 383) every element moves 651 to the right.
        Vector2 TitlePos = new Vector2(594.0f, 383.0f);
        Vector2 CorrectionPos = Pos - TitlePos;
        // Created at zero and placed after parenting, so the final position is set in the
        // OffsetBase space.
        m_Title = GameObjectFactory.CreateTextSprite("CountTitleText", Vector2.zero, ZOrder, 32, new Vector2(768.0f, 40.0f));
        m_Title.SetParent(OffsetBase);
        m_Title.SetPos(TitlePos + CorrectionPos);
        m_Title.SetColor(Color.black);
        m_Title.SetText(TitleText);
        // When Exist is false, only the title is built, and the number, rest text and underline
        // stay null.
        if(Exist) {
            m_Number = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder, CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 6, 1.0f, OffsetBase, null);
            m_Number.SetRightJustified(true);
            m_Number.SetFixedWidth(true);
            // With the rest text, the number and underline sit 44 lower (434 instead of 390, 474
            // instead of 430), leaving room for the extra text line placed 60 below the title.
            m_Number.SetPos(new Vector2(1185, ShowRestText ? 434 : 390) + CorrectionPos);
            if(ShowRestText) {
                m_RestText = GameObjectFactory.CreateTextSprite("RestText", Vector2.zero, ZOrder, 32, new Vector2(256.0f, 40.0f));
                m_RestText.SetParent(OffsetBase);
                m_RestText.SetPos(TitlePos + new Vector2(0, 60) + CorrectionPos);
                m_RestText.SetColor(Color.black);
                m_RestText.SetText("あと");
            } else {
                // Set to null explicitly so that Dispose and ActiveControl skip it.
                m_RestText = null;
            }
            // The underline spans the value area as a 9-slice image 612 wide and 3 high.
            m_Underline = GameObjectFactory.CreateUISprite("common_img_underline", "Underline", Vector2.zero, ZOrder);
            m_Underline.SetParent(OffsetBase, false);
            m_Underline.Set9Slice(new Vector2(612, 3));
            m_Underline.SetPos(new Vector2(888, ShowRestText ? 474 : 430) + CorrectionPos);
        } else {
            m_Number = null;
            m_RestText = null;
            m_Underline = null;
        }
    }

    // デストラクタ
    public void Dispose() {
        // Release runs in the reverse order of creation, and each field is nulled so that repeated
        // calls do nothing.
        if (m_Underline != null) { m_Underline.Dispose(); } m_Underline = null;
        if (m_RestText != null) { m_RestText.Dispose(); } m_RestText = null;
        if (m_Number != null) { m_Number.Dispose(); } m_Number = null;
        if(m_Title != null) { m_Title.Dispose(); } m_Title = null;
    }

    // アクティブ制御
    public void ActiveControl(bool Active) {
        // The title is not null-checked, unlike the other three fields, because the constructor
        // creates it in both branches; call this only before Dispose.
        m_Title.ActiveControl(Active);
        if(m_Number != null) { m_Number.ActiveControl(Active); }
        if (m_RestText != null) { m_RestText.ActiveControl(Active); }
        if (m_Underline != null) { m_Underline.ActiveControl(Active); }
    }

    // 数値の変動
    public void SetNumber(int Number) {
        // Does nothing when the row was built with Exist false.
        if (m_Number != null) { m_Number.SetNumber(Number); }
    }
}
/*===========================================================================*/


/*===========================================================================*/
/*! MusicResultScene イベントポイント表示ビュー */
public class CLiveResultEventPointView {
    //---------------------------------------------------------------------------
    // 定数
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 型定義
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 変数
    //---------------------------------------------------------------------------
    private GameStatus.UserLiveResult.EventResult m_EventResult;
    /// <summary>
    /// Empty root sprite; every other element of this panel is parented to it, so moving it moves
    /// the whole panel.
    /// </summary>
    private CSprite m_OffsetBase;
    private CSprite m_TitleBase;
    private CTextSprite m_EventName;
    /// <summary>
    /// Row for the points gained in this live, driven by m_EventResult.m_Point.
    /// </summary>
    private CLiveResultEventPointNumber m_GetNumber;
    /// <summary>
    /// Row for the running total, driven by m_EventResult.m_TotalPoint after the gained points
    /// finish counting.
    /// </summary>
    private CLiveResultEventPointNumber m_PrevNumber;
    private CTextSprite m_GotRewardText;
    private CLiveResultEventPointNumber m_NextReward;
    private CEventRewardItem m_NextRewardItem;
    private CItemSpriteList m_ItemList;
    /// <summary>
    /// Holds one label for each reward whose quantity is above 1, so its indices need not match the
    /// reward indices.
    /// </summary>
    private List<CTextSprite> m_ItemCountList;

    //---------------------------------------------------------------------------
    // 関数(static)
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 関数
    //---------------------------------------------------------------------------
    // コンストラクタ
    public CLiveResultEventPointView(GameStatus.UserLiveResult.EventResult eventResult, int ZOrder, CGameObjectFactory GameObjectFactory) {
        // The event result is kept because its m_Point and m_TotalPoint counters are stepped by
        // Update and skipped by FinishCount.
        m_EventResult = eventResult;

        GameStatus.BaseEventList.BaseEvent Event = eventResult.m_event;
        // The base is created empty at the origin; SetBasePos repositions it later.
        m_OffsetBase = CSprite.CreateEmpty("EventOffsetBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.MiddleCenter, Vector2.zero, ZOrder, 1.0f);
        // Z order rises in layers: base at ZOrder, title plate at +1 and event name at +2 so the
        // name draws over the plate.
        m_TitleBase   = new CSprite(GameObjectFactory.Create(EAssetGroup.S1520, "event_titbase"), "EventTitleBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1213.0f, 302.0f), ZOrder + 1, 1.0f);
        m_TitleBase.SetParent(m_OffsetBase, false);
        m_TitleBase.Set9Slice(new Vector2(1180, 60));
        m_EventName = GameObjectFactory.CreateTextSprite("EventTitleText", Vector2.zero, ZOrder + 2, 40, new Vector2(768.0f, 48.0f));
        m_EventName.SetParent(m_OffsetBase);
        m_EventName.SetTextAlignment(TextAnchor.MiddleCenter, true);
        m_EventName.SetPos(new Vector2(1213, 301));
        m_EventName.SetText(Event.m_eventName);
        
        // Both rows are placed at the design title positions, so their CorrectionPos is zero, and
        // they start from each counter's start value.
        m_GetNumber = new CLiveResultEventPointNumber("今回獲得したポイント：", true, new Vector2(594, 383), ZOrder + 1, m_OffsetBase, false, GameObjectFactory);
        m_GetNumber.SetNumber((int)eventResult.m_Point.getStart());
        m_PrevNumber = new CLiveResultEventPointNumber("これまでのポイント：", true, new Vector2(594, 468), ZOrder + 1, m_OffsetBase, false, GameObjectFactory);
        m_PrevNumber.SetNumber((int)eventResult.m_TotalPoint.getStart());
        m_GotRewardText = GameObjectFactory.CreateTextSprite("GotRewardText", Vector2.zero, ZOrder + 1, 36, new Vector2(512, 42));
        m_GotRewardText.SetParent(m_OffsetBase);
        m_GotRewardText.SetColor(Color.black);
        m_GotRewardText.SetPos(new Vector2(594, 555));
        m_GotRewardText.SetText("獲得報酬：");

        int Count = 0;
        GameStatus.ItemTypeInfo Info = null;
        // GetNextReward fills Count and Info through ref. If it leaves Info null, the next reward
        // row below is built without a number, and SetNumber(Count) then has no effect.
        CEventMainView.GetNextReward(Event, GameStatus.BaseEventRewardList.BaseEventReward.Type.Individual, ref Count, ref Info);
        // ShowRestText is true only for this row, so it gets the extra text line and lowered
        // number.
        m_NextReward = new CLiveResultEventPointNumber("次の報酬：", Info != null, new Vector2(1245, 383), ZOrder + 1, m_OffsetBase, true, GameObjectFactory);
        m_NextReward.SetNumber(Count);
        m_NextRewardItem = new CEventRewardItem(Info, new Vector2(1284, 518), ZOrder + 1, new CSpriteBasePos(), new CSpriteBaseZ(), GameObjectFactory, m_OffsetBase);

        // Reward icons and their count labels are kept in separate lists because only some rewards
        // get a label.
        m_ItemList = new CItemSpriteList();
        m_ItemCountList = new List<CTextSprite>();
        // Icons are laid out in one row, 110 apart from x 640: index 0 at 640, index 1 at 750,
        // index 2 at 860. Their labels go below at y 684.
        for (int i = 0; i < eventResult.Rewards.Length; i++) {
            GameStatus.BasePresentItemTypeEx Reward = eventResult.Rewards[i];
            CItemSprite Sprite = new CItemSprite(Reward.m_itemType, Reward.m_itemID, GameStatus.ItemIconType.Small, Reward.m_cardID, GameData.inst.m_baseCardList, GameStatus.CardImageType.Thumbnail, 1.0f, 0.25925925f, new Vector2(640 + 110 * i, 626), ZOrder + 1, m_OffsetBase, null, null, GameObjectFactory, null);
            m_ItemList.Add(Sprite);
            // A quantity of 1 or less gets no label.
            if (Reward.m_itemNum > 1) {
                CTextSprite CountText = GameObjectFactory.CreateTextSprite("EventTitleText", Vector2.zero, ZOrder + 2, 24, new Vector2(256.0f, 32.0f));
                CountText.SetParent(m_OffsetBase);
                CountText.SetTextAlignment(TextAnchor.MiddleCenter, true);
                CountText.SetColor(Color.black);
                CountText.SetPos(new Vector2(640 + 110 * i, 684));
                CountText.SetText(Reward.m_itemNum.ToString());
                m_ItemCountList.Add(CountText);
            }
        }
    }

    // デストラクタ
    public void Dispose() {
        // Release order mirrors creation: count labels and icons first, then the rows and texts,
        // and the root base last.
        if (m_ItemCountList != null) {
            foreach (CTextSprite CountText in m_ItemCountList) {
                CountText.Dispose();
            }
            m_ItemCountList = null;
        }
        // Each field is nulled after release, so a second Dispose call skips everything.
        if (m_ItemList != null) { m_ItemList.Dispose(null); } m_ItemList = null;
        if (m_NextRewardItem != null) { m_NextRewardItem.Dispose(); } m_NextRewardItem = null;
        if (m_NextReward != null) { m_NextReward.Dispose(); } m_NextReward = null;
        if (m_GotRewardText != null) { m_GotRewardText.Dispose(); } m_GotRewardText = null;
        if (m_PrevNumber != null) { m_PrevNumber.Dispose(); } m_PrevNumber = null;
        if (m_GetNumber != null) { m_GetNumber.Dispose(); } m_GetNumber = null;
        if(m_EventName != null) { m_EventName.Dispose(); } m_EventName = null;
        if (m_TitleBase != null) { m_TitleBase.Dispose(); } m_TitleBase = null;
        if(m_OffsetBase != null) { m_OffsetBase.Dispose(); } m_OffsetBase = null;
    }

    // アクティブ制御
    public void ActiveControl(bool Active) {
        // Nothing here is null-checked, so call this only before Dispose.
        m_OffsetBase.ActiveControl(Active);
        m_TitleBase.ActiveControl(Active);
        m_EventName.ActiveControl(Active);
        m_GetNumber.ActiveControl(Active);
        m_PrevNumber.ActiveControl(Active);
        m_GotRewardText.ActiveControl(Active);
        m_NextReward.ActiveControl(Active);
        m_NextRewardItem.ActiveControl(Active);
        m_ItemList.ActiveControl(Active);
        foreach (CTextSprite CountText in m_ItemCountList) {
            CountText.ActiveControl(Active);
        }
    }

    // ローディング更新
    public void UpdateLoading() {
        // The owner is expected to call this repeatedly while IsLoading returns true.
        m_NextRewardItem.UpdateLoading();
        m_ItemList.UpdateLoading();
    }

    // ローディング中か？
    public bool IsLoading() {
        // Reports loading while either the next reward item or any reward icon list entry is still
        // loading.
        if (m_NextRewardItem.IsLoading()) { return true; }
        if (m_ItemList.IsLoading()) { return true; }
        return false;
    }

    // 演出
    public void Update() {
        // Only one counter moves per call. The running total starts counting only after the gained
        // points have ended. Example: if m_Point needs 30 updates to finish, m_TotalPoint takes
        // its first step on the 31st call.
        if(!m_EventResult.m_Point.isEnd()) {
            m_EventResult.m_Point.update();
            m_GetNumber.SetNumber((int)m_EventResult.m_Point.getNow());
        } else if(!m_EventResult.m_TotalPoint.isEnd()) {
            m_EventResult.m_TotalPoint.update();
            m_PrevNumber.SetNumber((int)m_EventResult.m_TotalPoint.getNow());
        }
    }

    // 終了しているか？
    public bool IsEndCount() {
        // Checking only the total is enough, because Update steps the total only after the gained
        // points have finished, and FinishCount skips both.
        return m_EventResult.m_TotalPoint.isEnd();
    }

    // 強制終了
    public void FinishCount() {
        // Both counters are skipped, and both rows are set straight to their last values without
        // waiting for Update.
        m_EventResult.m_Point.skip();
        m_EventResult.m_TotalPoint.skip();
        m_GetNumber.SetNumber((int)m_EventResult.m_Point.getLast());
        m_PrevNumber.SetNumber((int)m_EventResult.m_TotalPoint.getLast());
    }

    // 基準位置の指定
    public void SetBasePos(Vector2 Pos) {
        // Moves the whole panel, because every element is parented to this base.
        m_OffsetBase.SetPos(Pos);
    }

    // スプライトオブジェクトの取得
    public CSprite GetOffsetBaseSprite() {
        // Returns the panel's root sprite.
        return m_OffsetBase;
    }
}
/*===========================================================================*/


/*===========================================================================*/
/*! MusicResultScene フレンド申請ウィンドウ */
public class CLiveResultFriendRequestWindow {
    //---------------------------------------------------------------------------
    // 定数
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 型定義
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 変数
    //---------------------------------------------------------------------------
    private GameStatus.UserMusicGuestList.UserMusicGuest m_userMusicGuest;
    /// <summary>
    /// The popup is visible only when this and m_isActive are both true; see ActiveControl.
    /// </summary>
    private bool m_isShow;
    /// <summary>
    /// Remembers the last value passed to ActiveControl, so that SetShow can apply it again.
    /// </summary>
    private bool m_isActive;

    private CHalfBlackBackSprite m_Background;  // 背景
    private CSprite m_Base;                      // ベース
    private CCardSprite m_Card;                  // カード
    private CTextSprite m_nameText;              // 名前
    private CTextSprite m_messageText;           // メッセージ
    private CPopupButton m_negativeButton;       // ボタン1
    private CPopupButton m_positiveButton;       // ボタン2

    //---------------------------------------------------------------------------
    // 関数(static)
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 関数
    //---------------------------------------------------------------------------
    // コンストラクタ
    public CLiveResultFriendRequestWindow(int ZOrder, GameStatus.UserMusicGuestList.UserMusicGuest musicGuest, CGameObjectFactory GameObjectFactory) {
        // Both flags start true, so the popup is visible as soon as it is constructed.
        m_userMusicGuest = musicGuest;
        m_isActive = true;
        m_isShow = true;
        
        //-----------------------------------------------------------------------
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);

        //-----------------------------------------------------------------------
        m_Base = GameObjectFactory.CreateUISprite("common_img_flame2_base", "Base", new Vector2(978, 532), ZOrder + 1);
        // The frame is a 9-slice image stretched to 900 by 525.
        m_Base.Set9Slice(new Vector2(900, 525));

        //-----------------------------------------------------------------------
        GameStatus.FriendCommon friend = musicGuest.m_friend;
        // The card is parented to the frame, so it follows the frame's position.
        m_Card = new CCardSprite(friend.m_mainCard, GameStatus.CardImageType.Thumbnail, new Vector2(645, 425), ZOrder + 2, 1f, null, null, m_Base, GameObjectFactory);

        //-----------------------------------------------------------------------
        m_nameText = GameObjectFactory.CreateTextSprite("NameText", new Vector2(776, 415), ZOrder + 2, 34, new Vector2(500, 0));
        // Rich text is turned off on both texts that contain the friend's name.
        m_nameText.SetUseRichText(false);
        m_nameText.SetColor(Color.black);
        // Builds two lines: the friend's name followed by さん, and then P.LV followed by the
        // friend's level.
        m_nameText.SetText(string.Format("{0}さん\nP.LV{1}", friend.m_name, friend.m_lv));

        //-----------------------------------------------------------------------
        m_messageText = GameObjectFactory.CreateTextSprite("MessageText", new Vector2(657, 615), ZOrder + 2, 34, new Vector2(600, 0));
        m_messageText.SetColor(Color.black);
        m_messageText.SetTextAlignment(TextAnchor.MiddleCenter, false);
        m_messageText.SetUseRichText(false);
        // Asks whether to send a friend request to the named friend.
        m_messageText.SetText(string.Format("{0}さんに\nフレンド申請を送りますか？", friend.m_name));

        //-----------------------------------------------------------------------
        m_negativeButton = new CPopupButton(new Vector2(800, 725), ZOrder + 3, new Vector2(300, 100), "いいえ", GameObjectFactory);
        m_positiveButton = new CPopupButton(new Vector2(1150, 725), ZOrder + 3, new Vector2(300, 100), "はい", GameObjectFactory);
    }

    // フレンド情報
    public GameStatus.UserMusicGuestList.UserMusicGuest userMusicGuest {
        // Gives the owner the guest this popup was built for.
        get { return m_userMusicGuest; }
    }

    // アクティブ制御
    public void ActiveControl(bool isActive) {
        m_isActive = isActive;
        // Visibility requires both flags. Example: after SetShow(false), calling
        // ActiveControl(true) still leaves every element hidden, but m_isActive becomes true, so a
        // later SetShow(true) shows the popup.
        bool enable = m_isShow && isActive;
        if (m_Background != null) { m_Background.ActiveControl(enable); }
        if (m_Base != null) { m_Base.ActiveControl(enable); }
        if (m_Card != null) { m_Card.ActiveControl(enable); }
        if (m_nameText != null) { m_nameText.ActiveControl(enable); }
        if (m_messageText != null) { m_messageText.ActiveControl(enable); }
        if (m_negativeButton != null) { m_negativeButton.ActiveControl(enable); }
        if (m_positiveButton != null) { m_positiveButton.ActiveControl(enable); }
    }

    // デストラクタ
    public void Dispose() {
        if (m_positiveButton != null) { m_positiveButton.Dispose(); } m_positiveButton = null;
        if (m_negativeButton != null) { m_negativeButton.Dispose(); } m_negativeButton = null;
        if (m_messageText != null){ m_messageText.Dispose(); } m_messageText = null;
        if (m_nameText != null){ m_nameText.Dispose(); } m_nameText= null;
        if(m_Card != null){ m_Card.Dispose(null); } m_Card = null;
        if (m_Base != null) { m_Base.Dispose(); } m_Base = null;
        if (m_Background != null) { m_Background.Dispose(); } m_Background = null;
    }

    // コライダー制御
    public void ColliderControl(bool isCollider) {
        // Collider state is set separately from visibility; hiding the popup does not change it.
        if (m_negativeButton != null) { m_negativeButton.ColliderControl(isCollider); }
        if (m_positiveButton != null) { m_positiveButton.ColliderControl(isCollider); }
    }

    // ローディング更新
    public void UpdateLoading() {
        // Only the card loads asynchronously in this popup.
        if (m_Card != null) { m_Card.UpdateLoading(); }
    }

    // ローディング中か？
    public bool IsLoading() {
        // Returns false when there is no card, so the owner's loading wait ends.
        return m_Card != null && m_Card.IsLoading();
    }

    // 表示設定
    public void SetShow(bool isShow) {
        // The stored active flag is applied again, so hiding and then showing brings the popup
        // back to the active state it had before.
        m_isShow = isShow;
        ActiveControl(m_isActive);
    }

    // 入力チェック
    public void CheckInput(CInputState inputState) {
        // Both buttons receive the same input state; call this before the IsNegativeButtonTapped
        // and IsPositiveButtonTapped queries in the same frame.
        m_negativeButton.CheckInput(inputState);
        m_positiveButton.CheckInput(inputState);
    }

    // ボタンのタップを確認
    public bool IsNegativeButtonTapped() {
        // Reports whether the "No" button was tapped.
        return m_negativeButton.IsTapped();
    }

    // ボタンのタップを確認
    public bool IsPositiveButtonTapped() {
        // Reports whether the "Yes" button was tapped.
        return m_positiveButton.IsTapped();
    }
}
/*===========================================================================*/


/*===========================================================================*/
/*! MusicResultScene 観覧者PL経験値バー */
public class CLiveResultGauge {
    //---------------------------------------------------------------------------
    // 定数
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 型定義
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 変数
    //---------------------------------------------------------------------------
    private CSprite m_PLVBase;
    /// <summary>
    /// The bar fill is a child of the base. Update changes its 9-slice width to show progress.
    /// </summary>
    private CSprite m_PLVBar;
    /// <summary>
    /// The current experience value shown over the denominator.
    /// </summary>
    private CNumberSprite m_ExpNumerator;
    private CSprite m_ExpSlash;
    private CNumberSprite m_ExpDenominator;

    //---------------------------------------------------------------------------
    // 関数(static)
    //---------------------------------------------------------------------------
    // none

    //---------------------------------------------------------------------------
    // 関数
    //---------------------------------------------------------------------------
    // コンストラクタ
    public CLiveResultGauge(Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null) {
        // Fig is the same argument passed to both number sprites. Offset_y1 is used as both the x
        // and the y inset of the bar inside its base.
        int Fig = 5;
        float Offset_y1 = 3.0f;
        Vector2 PLVBasePos = Pos;
        // The layout is written for a base at (1193, 553), and OffsetPos shifts every element to
        // Pos. Example: Pos (1193, 600) moves the numerator from (1212, 580) to (1212, 627).
        Vector2 OffsetPos = Pos - new Vector2(1193, 553);
        Vector2 ExpNumeratorPos = new Vector2(1212.0f, 580.0f) + OffsetPos;
        Vector2 ExpSlashPos = new Vector2(1355, 565) + OffsetPos;
        Vector2 ExpDenominatorPos = new Vector2(1362.0f, 580.0f) + OffsetPos;
        // 経験値バー
        m_PLVBase = GameObjectFactory.CreateUISprite("result_fan_plvbar_base", "PLVBase", PLVBasePos, ZOrder);
        // ParentSprite defaults to null when the caller does not pass one.
        m_PLVBase.SetParent(ParentSprite, false); 
        // Masking is turned on for the base, and the bar is then made its child.
        m_PLVBase.SetUseMask(true);
        m_PLVBase.SetPivot(new Vector2(0f, 1f));
        m_PLVBar = GameObjectFactory.CreateUISprite("result_fan_plvbar_bar", "PLVBar", Vector2.zero, ZOrder + 1);
        m_PLVBar.SetParent(m_PLVBase, false); 
        m_PLVBar.SetPivot(new Vector2(0f, 1f));
        // The bar starts with zero width and gets its real width from Update.
        m_PLVBar.Set9Slice(new Vector2(0, 48));
        // The bar is inset by 3 on each axis from the base position.
        m_PLVBar.SetPos(PLVBasePos + new Vector2(Offset_y1, Offset_y1));

        // スコアなど共通部分
        m_ExpNumerator = GameObjectFactory.CreateNumberSprite(ExpNumeratorPos, ZOrder + 2, CNumberSprite.ECGType.RESULT_NUM_PLVBAR, Color.white, Fig, 1.0f, ParentSprite, null);
        m_ExpSlash = GameObjectFactory.CreateUISprite("result_num_plvbar_slash", "ExpSlash", ExpSlashPos, ZOrder + 2);
        m_ExpSlash.SetParent(ParentSprite, false);
        m_ExpSlash.SetPivot(new Vector2(0f, 1f));
        m_ExpDenominator = GameObjectFactory.CreateNumberSprite(ExpDenominatorPos, ZOrder + 2, CNumberSprite.ECGType.RESULT_NUM_PLVBAR, Color.white, Fig, 1.0f, ParentSprite, null);
        
        // 数値を固定幅に
        m_ExpNumerator.SetFixedWidth(true);
        // The denominator uses fixed-width digits, like the numerator, so that both numbers line
        // up the same way.
        m_ExpDenominator.SetFixedWidth(true);
    }

    // デストラクタ
    public void Dispose() {
        // Release runs in the reverse order of creation, and each field is nulled so that repeated
        // calls do nothing.
        if (m_ExpDenominator != null) { m_ExpDenominator.Dispose(); } m_ExpDenominator = null;
        if (m_ExpSlash != null) { m_ExpSlash.Dispose(); } m_ExpSlash = null;
        if (m_ExpNumerator != null) { m_ExpNumerator.Dispose(); } m_ExpNumerator = null;
        if (m_PLVBar != null) { m_PLVBar.Dispose(); } m_PLVBar = null;
        if (m_PLVBase != null) { m_PLVBase.Dispose(); } m_PLVBase = null;
    }

    // アクティブ制御
    public void ActiveControl(bool Active) {
        // Nothing here is null-checked, so call this only before Dispose.
        m_PLVBase.ActiveControl(Active);
        m_PLVBar.ActiveControl(Active);
        m_ExpNumerator.ActiveControl(Active);
        m_ExpSlash.ActiveControl(Active);
        m_ExpDenominator.ActiveControl(Active);
    }

    // 表示設定
    public void SetShow(bool Show) {
        m_PLVBase.SetShow(Show);
        m_PLVBar.SetShow(Show);
        m_ExpNumerator.SetShow(Show);
        m_ExpSlash.SetShow(Show);
        m_ExpDenominator.SetShow(Show);
    }

    // スプライト監視設定
    public void SetSpriteObserver(CSpriteObserver SpriteObserver) {
        // All five sprites are registered, including the two number sprites, so the observer
        // tracks the whole gauge.
        SpriteObserver.Add(m_PLVBase);
        SpriteObserver.Add(m_PLVBar);
        SpriteObserver.Add(m_ExpNumerator);
        SpriteObserver.Add(m_ExpSlash);
        SpriteObserver.Add(m_ExpDenominator);
    }

    // 更新
    public void Update(int Numerator, int Denominator, bool isLimit) {
        // Rate starts at 1, so a gauge at the level limit shows a full bar.
        float Rate = 1.0f;
        if (isLimit) {
            // 最終レベルに到達しているので固定表示
            Numerator = Denominator = 0;
            
            // At the level limit, both values are forced to 0 and the numbers and slash are
            // hidden; only the full bar remains.
            m_ExpNumerator.SetShow(false);
            m_ExpDenominator.SetShow(false);
            m_ExpSlash.SetShow(false);
        }
        else {
            // A denominator of 0 or less gives an empty bar and avoids division by zero. Example:
            // 150 over 300 gives a Rate of 0.5.
            if (Denominator > 0) {
                Rate = (float)Numerator / (float)Denominator;
            }
            else {
                Rate = 0f;
            }

            // Outside the limit, the numbers and slash are shown again, which undoes any hiding
            // from an earlier call made at the limit.
            m_ExpNumerator.SetShow(true);
            m_ExpDenominator.SetShow(true);
            m_ExpSlash.SetShow(true);
        }

        // The full width is 343, so a Rate of 0.5 gives 171.5. Rate is not clamped, so a numerator
        // above the denominator makes the bar wider than 343.
        m_PLVBar.Set9Slice(new Vector2(343.0f * Rate, 48.0f));
        // The numbers are written on every call; at the limit the values are 0, but the number
        // sprites are hidden.
        m_ExpNumerator.SetNumber(Numerator);
        m_ExpDenominator.SetNumber(Denominator);
    }
}
/*===========================================================================*/
