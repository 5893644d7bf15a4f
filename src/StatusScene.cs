/*
 * Draws the home screen's top status bar and an LP recovery popup that holds a scrolling list of
 * six blocks. CStatusWindow creates every header part at Z 180 against one shared base position
 * and refreshes the parts from the game data through its Update* methods. Each frame it sends
 * input either to the popup, when one exists, or to the header buttons. CStatusLPRecoveryPopup is
 * the block factory for its own CScrollBlockList, which calls back CreateByIndex, GetNumofBlock
 * and GetBlockHeight to lay out the rows. While the popup exists, input to the home UI set and the
 * main scene is off, and it is turned back on when the close button is tapped.
 */
using System;
using UnityEngine;
using GameStatus;
using Common = Project.Common;

// LP回復ポップアップ
public class CStatusLPRecoveryPopup : CScrollBlockFactory<CStatusLPRecoveryItem>
{
    // 生成
    private CGameObjectFactory m_GameObjectFactory;
    /// <summary>
    /// List area in canvas coordinates, inset from the popup frame by the margin on each side. With
    /// the constructor's numbers: x = 975 - 1490*0.5 + 19 = 249, y = 514 - 596*0.5 + 19 = 235,
    /// width 1490 - 38 = 1452, height 596 - 38 = 558.
    /// </summary>
    private Rect m_Rect;
    /// <summary>
    /// Base Z of the popup. The background uses it as is, the frame uses +1, the list and every row
    /// use +2, and the close button uses +15, the highest of them.
    /// </summary>
    private int m_ZOrder;
    /// <summary>
    /// Kept only to hand to each row in CreateByIndex. The frame is registered with the constructor
    /// argument directly, and that argument may be null.
    /// </summary>
    private CSpriteObserver m_SpriteObserver;
    private CSpriteBasePos m_BasePos;
    private CSpriteBaseZ m_BaseZ;
    private CHalfBlackBackSprite m_Background;
    private CSprite m_Base;
    private CSprite m_CloseButton;
    // スクロールリスト
    private Vector2 m_BlockSize;
    /// <summary>
    /// Scroll list built over m_Rect with this popup as its factory, so row count, row height and
    /// each row come from the overrides below.
    /// </summary>
    private CScrollBlockList<CStatusLPRecoveryItem> m_BlockList;

    // コンストラクタ
    public CStatusLPRecoveryPopup(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, float BeginScrollY, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
    {
        // ポップアップの位置
        Vector2 position = new Vector2(975, 514);
        // ポップアップのサイズ
        Vector2 popupSize = new Vector2(1490, 596);
        // ベースのマージン
        Vector2 baseMargin = new Vector2(19, 19);
        // リストのベースのサイズ
        Vector2 listBaseSize = popupSize - baseMargin * 2;
        // リストのブロックのサイズ
        m_BlockSize = new Vector2(listBaseSize.x, 132);


        // Factory系
        m_GameObjectFactory = GameObjectFactory;

        // リストのベースの大きさ
        m_Rect = new Rect(position.x - popupSize.x * 0.5f + baseMargin.x,
                           position.y - popupSize.y * 0.5f + baseMargin.y,
                           listBaseSize.x,
                           listBaseSize.y);
        // Z
        m_ZOrder = ZOrder;
        // スプライトオブザーバー
        m_SpriteObserver = SpriteObserver;
        // ポジション
        m_BasePos = BasePos;
        // Z
        m_BaseZ = BaseZ;

        // 背景のスプライト
        m_Background = new CHalfBlackBackSprite(ZOrder, BaseZ, GameObjectFactory);

        // ポップアップベース
        m_Base = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S1000, "common_img_flame2_base"),
            "LPRecoveryPopupBase", Project.Unity.Scene.Canvas.Layer1,
            Project.Anchor.TopLeft,
            position,
            ZOrder + 1);
        // The frame follows the caller's BasePos and BaseZ and is stretched by 9-slice to the 1490
        // x 596 popup size.
        m_Base.SetBase(BasePos, BaseZ);
        m_Base.Set9Slice(popupSize);

        // 閉じるボタン
        m_CloseButton = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S1000, "common_btn_close"),
            "CloseButton", Project.Unity.Scene.Canvas.Layer1,
            Project.Anchor.TopLeft,
            new Vector2(1718, 222),
            ZOrder + 15);
        // The close button shares the same base position and Z objects as the frame, so both move
        // together.
        m_CloseButton.SetBase(BasePos, BaseZ);

        // リスト
        m_BlockList = new CScrollBlockList<CStatusLPRecoveryItem>(m_Rect, m_ZOrder + 2, m_BasePos, m_BaseZ, BeginScrollY, this, m_GameObjectFactory, 0f, 20f, 40f);

        // オブザーバーの登録
        if (SpriteObserver != null)
        {
            // Only the frame is registered with the observer. Dispose erases it from whatever
            // observer it is given, so callers pass the same one both times; the status window
            // passes null to both.
            SpriteObserver.Add(m_Base);
        }
    }
    // 削除
    public void Dispose(CSpriteObserver SpriteObserver)
    {
        // Parts are released in roughly the reverse of creation order: list, close button, frame,
        // background. The list gets the observer for its rows. Each field is nulled, so a repeated
        // call skips it.
        if (m_BlockList != null)
        {
            m_BlockList.Dispose(SpriteObserver);
            m_BlockList = null;
        }
        if (m_CloseButton != null)
        {
            m_CloseButton.Dispose();
            m_CloseButton = null;
        }
        if (m_Base != null)
        {
            if (SpriteObserver != null)
            {
                SpriteObserver.Erase(m_Base);
            }
            m_Base.Dispose();
            m_Base = null;
        }
        if (m_Background != null)
        {
            m_Background.Dispose();
            m_Background = null;
        }
    }
    // 生成する
    public override CStatusLPRecoveryItem CreateByIndex(int Index, CSprite Mask)
    {
        // Row Index sits Index block heights below the list's top-left corner. With m_Rect at
        // 249,235 and a height of 132, Index 2 lands at 249,499. Every row is 1452 wide, shares Z
        // +2 and uses the mask handed in by the list.
        return new CStatusLPRecoveryItem(
                m_Rect.position + new Vector2(0, m_BlockSize.y * Index),
                m_ZOrder + 2,
                Mask,
                m_BasePos,
                m_BaseZ,
                m_BlockSize,
                m_GameObjectFactory,
                m_SpriteObserver
            );
    }
    // ブロックの数を取得する
    public override int GetNumofBlock()
    {
        // The count is fixed at six, so the content is 6 x 132 = 792 high against a list area 558
        // high.
        return 6;
    }
    // ブロックの高さを取得する
    public override float GetBlockHeight()
    {
        // Equal to the step CreateByIndex uses between rows.
        return m_BlockSize.y;
    }


    // アクティブ
    public void ActiveControl(bool Active)
    {
        // All four parts are used without null checks, so this and the other per-frame calls hold
        // only between construction and Dispose.
        m_Background.ActiveControl(Active);
        m_Base.ActiveControl(Active);
        m_CloseButton.ActiveControl(Active);
        m_BlockList.ActiveControl(Active);
    }
    // コライダー
    public void ColliderControl(bool Collider)
    {
        // The frame and background take no collider; only the close button and the list react to
        // input.
        m_CloseButton.ColliderControl(Collider);
        m_BlockList.ColliderControl(Collider);
    }


    // ローディング
    public void UpdateLoading()
    {
        m_BlockList.UpdateLoading();
    }

    // 座標の更新
    public void UpdatePos()
    {
        m_Background.UpdatePos();
        m_Base.UpdatePos();
        m_CloseButton.UpdatePos();
        m_BlockList.UpdatePos();

    }
    // 入力のチェック
    public void CheckInput(CInputState InputState)
    {
        // The close button is checked first. When the list's CheckInput returns true, the tap the
        // button just read is cleared and its collider turned off, so IsTappedCloseButton is false
        // on that frame. On any frame where the list returns false, the collider is switched back
        // on, which also undoes a ColliderControl(false) made on the popup earlier.
        m_CloseButton.CheckInput(InputState);
        if (m_BlockList.CheckInput(InputState))
        {
            m_CloseButton.ColliderControl(false);
            m_CloseButton.ClearInput();
        }
        else
        {
            m_CloseButton.ColliderControl(true);
        }
    }
    // 閉じるボタンが押されたかどうか
    public bool IsTappedCloseButton()
    {
        // Meaningful right after CheckInput in the same frame; the status window closes the popup
        // when this is true.
        return m_CloseButton.IsTapped();
    }

    // スクロール位置の取得
    public float GetScrollY()
    {
        // Starts at the constructor's BeginScrollY; the status window always passes 0.
        return m_BlockList.GetScrollY();
    }
}

// ステータスウィンドウ
public class CStatusWindow
{
    // ステータスにあるデータ
    private GameData m_gameData;

    // ホームのUIセット
    private CHomeUISet m_HomeUISet;

    // ゲームオブジェクトファクトリ
    private CGameObjectFactory m_GameObjectFactory;

    // ベースポジション
    private CSpriteBasePos m_BasePos;

    // ルート
    private CSprite m_Root;
    // ステータスバーのベース
    private CSprite m_StatusBase;
    private CTextSprite m_ProducerName;
    private CSprite m_LevelLabel;
    private CSprite m_LPRecoveryButton;
    private CSprite m_CoinIcon;
    private CSprite m_PieceIcon;
    /// <summary>
    /// The EXP gauge is built with the "ato" asset and no slash asset, and the LP gauge the other
    /// way round. Both start from the gameData argument.
    /// </summary>
    private CStatusGaugeView m_EXPGauge;
    private CStatusGaugeView m_LPGauge;
    private CNumberSprite m_LevelNumber;
    private CNumberSprite m_CoinNumber;
    private CNumberSprite m_PieceNumber;
    // ブーストのアイコン
    private CSprite m_EXPBoostIcon;
    private CSprite m_FanBoostIcon;

    /// <summary>
    /// Toggled by tapping the matching boost icon; their text is the boost end time set in
    /// UpdateBoost.
    /// </summary>
    private CStatusBalloonPopup m_EXPBalloonPopup;
    private CStatusBalloonPopup m_FanBalloonPopup;
    /// <summary>
    /// Null except while the LP recovery popup is open. Update, ActiveControl and ColliderControl
    /// branch on its presence. It is created at Z 240 with its own base position and Z, so
    /// SetBasePos on the window does not move it.
    /// </summary>
    private CStatusLPRecoveryPopup m_LPRecoveryPopup;

    // コンストラクタ
    public CStatusWindow(GameData gameData, CHomeUISet HomeUISet, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory)
    {
        // ステータスにあるデータ
        m_gameData = gameData;

        // ホームのUIセット
        m_HomeUISet = HomeUISet;

        // ゲームオブジェクトファクトリ
        m_GameObjectFactory = GameObjectFactory;

        // Z値
        int StatusZ = 180;

        // ベースポジションの生成
        m_BasePos = new CSpriteBasePos();
        // ルートの生成
        m_Root = CSprite.CreateEmpty("StatusWindow", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, StatusZ);
        // Every part of the bar is given this one m_BasePos, so SetBasePos shifts the whole bar
        // with a single call.
        m_Root.SetBasePos(m_BasePos);

        // ステータスバーのベースの生成
        m_StatusBase = GameObjectFactory.CreateUISprite("common_img_header_base", "StatusBase", new Vector2(1389, 101), StatusZ);
        m_StatusBase.SetParent(m_Root, false);
        m_StatusBase.SetBasePos(m_BasePos);
        // The header frame is stretched by 9-slice to 1062 x 146.
        m_StatusBase.Set9Slice(new Vector2(1062, 146));
        // プロデューサー名の生成
        m_ProducerName = GameObjectFactory.CreateTextSpriteBold("ProducerName", new Vector2(926, 46), StatusZ + 1, 34, new Vector2(786, 48));
        // With rich text off, the player name is shown as typed, even if it contains markup tags.
        m_ProducerName.SetUseRichText(false);
        // Runs before SetBasePos; it only sets text from m_gameData, which is already stored
        // above.
        UpdateProducerName();
        m_ProducerName.SetBasePos(m_BasePos);
        // レベルの生成
        m_LevelLabel = GameObjectFactory.CreateUISprite("common_img_lv", "LevelLabel", new Vector2(922, 130), StatusZ + 1);
        m_LevelLabel.SetParent(m_Root, false);
        m_LevelLabel.SetBasePos(m_BasePos);
        // LP回復ボタンの生成
        m_LPRecoveryButton = GameObjectFactory.CreateUISprite("common_btn_lp_recovery", "LPRecoveryButton", new Vector2(1794, 118), StatusZ + 1);
        m_LPRecoveryButton.SetParent(m_Root, false);
        m_LPRecoveryButton.SetBasePos(m_BasePos);
        // coinアイコンの生成
        m_CoinIcon = GameObjectFactory.CreateUISprite(GameData.inst.m_baseItemList.getItemIconName(ItemIDType.MoneyCoin, ItemIconType.Small), "CoinIcon", new Vector2(1311, 46), StatusZ + 1);
        m_CoinIcon.SetParent(m_Root, false);
        m_CoinIcon.SetBasePos(m_BasePos);
        // pieceアイコンの生成
        m_PieceIcon = GameObjectFactory.CreateUISprite(GameData.inst.m_baseItemList.getItemIconName(ItemIDType.MoneyPiece, ItemIconType.Small), "PieceIcon", new Vector2(1641, 48), StatusZ + 1);
        m_PieceIcon.SetParent(m_Root, false);
        m_PieceIcon.SetBasePos(m_BasePos);

        // EXPゲージの生成
        m_EXPGauge = new CStatusGaugeView(gameData.m_userCommon.m_exp, gameData.m_userCommon.m_exp_next,
                                         new Vector2(1270, 120), StatusZ + 1,
                                         m_BasePos, null,
                                         "common_gauge_base_exp", "common_gauge_exp", "common_img_exp", "common_gauge_ato_exp", "", CNumberSprite.ECGType.COMMON_NUM_EXP, 5,
                                         GameObjectFactory);
        // LPゲージの生成
        m_LPGauge = new CStatusGaugeView(gameData.m_userCommon.getNowLp(), gameData.m_userCommon.m_max_lp,
                                         new Vector2(1590, 120), StatusZ + 1,
                                         m_BasePos, null,
                                         "common_gauge_base_lp", "common_gauge_lp", "common_img_lp", "", "common_num_slash_lp", CNumberSprite.ECGType.COMMON_NUM_LP, 3,
                                         GameObjectFactory);
        // カスタム数字の生成
        // レベル数字
        m_LevelNumber = GameObjectFactory.CreateNumberSprite(new Vector2(946, 118), StatusZ + 1, CNumberSprite.ECGType.COMMON_NUM, new Color(0.0f, 0.81960785f, 0.8980392f), 3, 1.0f);
        m_LevelNumber.SetLeftJustified(true);
        // The first level shown comes from the gameData argument. UpdateLevel later reads
        // GameData.inst.
        m_LevelNumber.SetNumber(gameData.m_userCommon.m_lv);
        m_LevelNumber.SetBasePos(m_BasePos);
        // coin数字 
        m_CoinNumber = GameObjectFactory.CreateNumberSprite(new Vector2(1353, 48), StatusZ + 3, CNumberSprite.ECGType.COMMON_NUM, new Color(1, 1, 0), 10, 0.5f, null, NumberSpriteFactory);
        // No SetNumber here: the coin and piece counts are filled in only by UpdateStatus. They
        // sit at Z +3, above their icons at +1.
        m_CoinNumber.SetBasePos(m_BasePos);
        m_CoinNumber.SetLeftJustified(true);
        // piece数字 
        m_PieceNumber = GameObjectFactory.CreateNumberSprite(new Vector2(1683, 48), StatusZ + 3, CNumberSprite.ECGType.COMMON_NUM, new Color(1, 1, 0), 10, 0.5f, null, NumberSpriteFactory);
        m_PieceNumber.SetBasePos(m_BasePos);
        m_PieceNumber.SetLeftJustified(true);
        // EXPブーストアイコンの生成
        m_EXPBoostIcon = GameObjectFactory.CreateUISprite("common_header_icon_exp", "EXPBoostIcon", new Vector2(1878, 96), StatusZ + 1);
        m_EXPBoostIcon.SetParent(m_Root, false);
        m_EXPBoostIcon.SetBasePos(m_BasePos);
        // fanブーストアイコンの生成
        m_FanBoostIcon = GameObjectFactory.CreateUISprite("common_header_icon_fan", "FanBoostIcon", new Vector2(1878, 142), StatusZ + 1);
        m_FanBoostIcon.SetParent(m_Root, false);
        m_FanBoostIcon.SetBasePos(m_BasePos);

        // Both balloons sit at Z +5, above every header part, and start hidden.
        m_EXPBalloonPopup = new CStatusBalloonPopup(new Vector2(1606, 98), StatusZ + 5,
                                                    m_BasePos,
                                                    GameObjectFactory);
        m_FanBalloonPopup = new CStatusBalloonPopup(new Vector2(1606, 142), StatusZ + 5,
                                                    m_BasePos,
                                                    GameObjectFactory);
        m_EXPBalloonPopup.SetShow(false);
        m_FanBalloonPopup.SetShow(false);

        // No popup at start, so Update sends input to the header buttons. UpdateBoost runs after
        // this because it needs both boost icons and both balloons already built.
        m_LPRecoveryPopup = null;
        // ブーストアイコンの更新
        UpdateBoost();
    }
    // 削除
    public void Dispose()
    {
        // The popup goes first. It was built with a null observer, so null is passed back. The
        // root is released last, after every part that was parented to it.
        if (m_LPRecoveryPopup != null)
        {
            m_LPRecoveryPopup.Dispose(null);
            m_LPRecoveryPopup = null;
        }
        if (m_FanBalloonPopup != null)
        {
            m_FanBalloonPopup.Dispose();
            m_FanBalloonPopup = null;
        }
        if (m_EXPBalloonPopup != null)
        {
            m_EXPBalloonPopup.Dispose();
            m_EXPBalloonPopup = null;
        }
        // ブーストアイコンの削除
        if (m_FanBoostIcon != null)
        {
            m_FanBoostIcon.Dispose();
            m_FanBoostIcon = null;
        }
        if (m_EXPBoostIcon != null)
        {
            m_EXPBoostIcon.Dispose();
            m_EXPBoostIcon = null;
        }

        // piece数字の削除
        if (m_PieceNumber != null)
        {
            m_PieceNumber.Dispose();
            m_PieceNumber = null;
        }
        // coin数字の削除
        if (m_CoinNumber != null)
        {
            m_CoinNumber.Dispose();
            m_CoinNumber = null;
        }
        // レベル数字の削除
        if (m_LevelNumber != null)
        {
            m_LevelNumber.Dispose();
            m_LevelNumber = null;
        }

        // プロデューサー名の削除
        if (m_ProducerName != null)
        {
            m_ProducerName.Dispose();
            m_ProducerName = null;
        }
        // ステータスバーのベースの削除
        if (m_StatusBase != null)
        {
            m_StatusBase.Dispose();
            m_StatusBase = null;
        }
        // レベルの削除
        if (m_LevelLabel != null)
        {
            m_LevelLabel.Dispose();
            m_LevelLabel = null;
        }
        // EXPゲージの削除
        if (m_EXPGauge != null)
        {
            m_EXPGauge.Dispose();
            m_EXPGauge = null;
        }
        // LPゲージの削除
        if (m_LPGauge != null)
        {
            m_LPGauge.Dispose();
            m_LPGauge = null;
        }
        // LP回復ボタンの削除
        if (m_LPRecoveryButton != null)
        {
            m_LPRecoveryButton.Dispose();
            m_LPRecoveryButton = null;
        }
        // pieceアイコンの削除
        if (m_PieceIcon != null)
        {
            m_PieceIcon.Dispose();
            m_PieceIcon = null;
        }
        // coinアイコンの削除
        if (m_CoinIcon != null)
        {
            m_CoinIcon.Dispose();
            m_CoinIcon = null;
        }

        // ルートの削除
        if (m_Root != null)
        {
            m_Root.Dispose();
            m_Root = null;
        }
    }
    // アクティブ
    public void ActiveControl(bool Active)
    {
        // ルート
        if (m_Root != null) { m_Root.ActiveControl(Active); }
        // ステータスバーのベース
        if (m_StatusBase != null) { m_StatusBase.ActiveControl(Active); }
        // プロデューサー名
        if (m_ProducerName != null) { m_ProducerName.ActiveControl(Active); }
        // レベル
        if (m_LevelLabel != null) { m_LevelLabel.ActiveControl(Active); }
        // LP回復ボタン
        if (m_LPRecoveryButton != null) { m_LPRecoveryButton.ActiveControl(Active); }
        // coinアイコン
        if (m_CoinIcon != null) { m_CoinIcon.ActiveControl(Active); }
        // pieceアイコン
        if (m_PieceIcon != null) { m_PieceIcon.ActiveControl(Active); }
        // レベル数字
        if (m_LevelNumber != null) { m_LevelNumber.ActiveControl(Active); }
        // coin数字
        if (m_CoinNumber != null) { m_CoinNumber.ActiveControl(Active); }
        // piece数字
        if (m_PieceNumber != null) { m_PieceNumber.ActiveControl(Active); }
        // EXPゲージ
        if (m_EXPGauge != null) { m_EXPGauge.ActiveControl(Active); }
        // LPゲージ
        if (m_LPGauge != null) { m_LPGauge.ActiveControl(Active); }
        // EXPブーストアイコン
        if (m_EXPBoostIcon != null) { m_EXPBoostIcon.ActiveControl(Active); }
        // Fanブーストアイコン
        if (m_FanBoostIcon != null) { m_FanBoostIcon.ActiveControl(Active); }
        if (m_EXPBalloonPopup != null) { m_EXPBalloonPopup.ActiveControl(Active); }
        if (m_FanBalloonPopup != null) { m_FanBalloonPopup.ActiveControl(Active); }
        // The popup follows the window's active state while it exists.
        if (m_LPRecoveryPopup != null) { m_LPRecoveryPopup.ActiveControl(Active); }
    }
    // コライダー
    public void ColliderControl(bool Collider)
    {
        // Only tappable parts take a collider: the LP button, the two boost icons, and the popup
        // when it is open.
        if (m_LPRecoveryButton != null) { m_LPRecoveryButton.ColliderControl(Collider); }
        // EXPブーストアイコン
        if (m_EXPBoostIcon != null) { m_EXPBoostIcon.ColliderControl(Collider); }
        // Fanブーストアイコン
        if (m_FanBoostIcon != null) { m_FanBoostIcon.ColliderControl(Collider); }

        if (m_LPRecoveryPopup != null) { m_LPRecoveryPopup.ColliderControl(Collider); }
    }

    // 更新
    public void Update(CInputState InputState, CGameSceneManager GameSceneManager)
    {
        // LP回復ポップアップが表示されている時
        if (m_LPRecoveryPopup != null)
        {
            // LP回復ポップアップを更新する
            UpdateLPRecoveryPopup(InputState, GameSceneManager);
        }
        // 表示されていない時
        else
        {
            // LP回復ボタン
            if (m_LPRecoveryButton != null)
            {
                // 入力のチェック
                m_LPRecoveryButton.CheckInput(InputState);
            }

            // ブーストアイコンの入力
            {
                // The header reads input only while no popup exists. With the popup open,
                // UpdateLPRecoveryPopup takes the whole frame and these icons are not checked.
                if (m_EXPBoostIcon != null)
                {
                    // 入力のチェック
                    m_EXPBoostIcon.CheckInput(InputState);
                }
                if (m_FanBoostIcon != null)
                {
                    // 入力のチェック
                    m_FanBoostIcon.CheckInput(InputState);
                }
            }

            // ブーストアイコンがタップされたら
            {
                if (m_EXPBoostIcon != null)
                {
                    // A tap flips the balloon between shown and hidden. The balloon is assumed
                    // present whenever its icon is, since both are created in the constructor and
                    // released in Dispose.
                    if (m_EXPBoostIcon.IsTapped())
                    {
                        m_EXPBalloonPopup.SetShow(!m_EXPBalloonPopup.IsShow());
                    }
                }
                if (m_FanBoostIcon != null)
                {
                    if (m_FanBoostIcon.IsTapped())
                    {
                        m_FanBalloonPopup.SetShow(!m_FanBalloonPopup.IsShow());
                    }
                }
            }
        }

    }

    // ベースポジションのセット
    public void SetBasePos(Vector2 BasePos)
    {
        // The change applies to every part holding this shared instance; the LP recovery popup has
        // its own instance.
        m_BasePos.Set(BasePos);
    }
    // 座標の更新
    public void UpdatePos()
    {
        // UpdatePos is called on the root and on the parts not parented to it (name, numbers,
        // gauges, balloons). It is not called on the sprites given SetParent(m_Root) or on the LP
        // recovery popup.
        if (m_Root != null)
        {
            m_Root.UpdatePos();
        }
        if (m_ProducerName != null)
        {
            m_ProducerName.UpdatePos();
        }
        if (m_LevelNumber != null)
        {
            m_LevelNumber.UpdatePos();
        }
        if (m_CoinNumber != null)
        {
            m_CoinNumber.UpdatePos();
        }
        if (m_PieceNumber != null)
        {
            m_PieceNumber.UpdatePos();
        }
        if (m_EXPGauge != null)
        {
            m_EXPGauge.UpdatePos();
        }
        if (m_LPGauge != null)
        {
            m_LPGauge.UpdatePos();
        }
        // ブーストの座標の更新
        if (m_EXPBalloonPopup != null)
        {
            m_EXPBalloonPopup.UpdatePos();
        }
        if (m_FanBalloonPopup != null)
        {
            m_FanBalloonPopup.UpdatePos();
        }
    }

    // LPのゲージの更新
    private void UpdateLp() {
        // LPゲージのセット
        if (m_LPGauge != null)
        {
            // Shows getNowLp() over m_max_lp from GameData.inst, with false as the last argument,
            // whereas the EXP gauge passes true.
            m_LPGauge.SetFractonNumber(GameData.inst.m_userCommon.getNowLp(), GameData.inst.m_userCommon.m_max_lp, false);
        }
    }

    // プロデューサー名の更新
    public void UpdateProducerName() {
        // プロデューサー名のセット
        m_ProducerName.SetText(m_gameData.m_userCommon.m_name);
    }

    // ステータスの更新
    public void UpdateStatus() {
        // Refreshes LP, coin and piece together; level and EXP are handled by UpdateLevel.
        UpdateLp();
        // coin数字の更新
        if (m_CoinNumber != null)
        {
            // Counts come from m_itemList, while the icon names were taken from m_baseItemList.
            m_CoinNumber.SetNumber(GameData.inst.m_itemList.getItemNum(ItemIDType.MoneyCoin));
        }
        // piece数字の更新
        if (m_PieceNumber != null)
        {
            m_PieceNumber.SetNumber(GameData.inst.m_itemList.getItemNum(ItemIDType.MoneyPiece));
        }
    }
    /// <summary>
    /// Rewrites the level digits only when the level in the data differs from the one shown, then
    /// always resets the EXP gauge. Example: shown 12, data 13 gives SetNumber(13); shown 13, data
    /// 13 leaves the level sprite untouched.
    /// </summary>
    public void UpdateLevel() {
        // レベルの更新
        if (m_LevelNumber != null)
        {
            int level = GameData.inst.m_userCommon.m_lv;
            // レベルが異なる時
            if (level != m_LevelNumber.GetNumber())
            {
                m_LevelNumber.SetNumber(level);
            }
        }
        // EXPのゲージの更新
        if (m_EXPGauge != null)
        {
            // The gauge shows the exp still needed for the next level (the "ato" label).
            m_EXPGauge.SetFractonNumber(GameData.inst.m_userCommon.m_exp, GameData.inst.m_userCommon.m_exp_next, true);
        }
    }

    // ブーストアイコンの更新
    public void UpdateBoost()
    {
        // Each boost type is looked up once per call: isBoost drives icon visibility and end_time
        // drives the balloon text.
        UserUsingItemList.BoostInfo boost_exp_up = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(ItemUseType.BoostEXPUp);
        UserUsingItemList.BoostInfo boost_fan_up = GameData.inst.m_userUsingItemList.GetEffectTypeInfo(ItemUseType.BoostFanUp);
        m_EXPBoostIcon.SetShow(boost_exp_up.isBoost);
        m_FanBoostIcon.SetShow(boost_fan_up.isBoost);
        // Text is rewritten only while a boost is active. When a boost is not active, its icon is
        // hidden, but the balloon keeps its last text and its shown state.
        if (boost_exp_up.isBoost)
        {
            // The end time is formatted with SetYMDHM and followed by a Japanese suffix meaning
            // "ends at".
            m_EXPBalloonPopup.SetText(TimeUtil.GetStringTime(boost_exp_up.end_time, TimeUtil.DateType.SetYMDHM) + "に終了します。");
        }
        if (boost_fan_up.isBoost)
        {
            m_FanBalloonPopup.SetText(TimeUtil.GetStringTime(boost_fan_up.end_time, TimeUtil.DateType.SetYMDHM) + "に終了します。");
        }
    }

    // LPの回復ボタンがタップされているか
    public bool IsLPRecoveryTapped()
    {
        // The button's CheckInput runs in Update only while no popup is open.
        return m_LPRecoveryButton.IsTapped();
    }
    // LP回復のポップアップを開く
    private void OpenLPRecoveryPopup(CGameSceneManager GameSceneManager)
    {
        // ポップアップを削除
        CloseLPRecoveryPopup();

        // LP回復ポップアップの生成
        m_LPRecoveryPopup = new CStatusLPRecoveryPopup(240,
                                                       new CSpriteBasePos(),
                                                       new CSpriteBaseZ(),
                                                       0.0f,
                                                       null,
                                                       m_GameObjectFactory);
        // Homeの入力を無効化
        m_HomeUISet.ColliderControl(false);
        // GameSceneManagerの入力を無効化
        GameSceneManager.ColliderControlMainScene(false);
        // LP回復ポップアップの入力を有効化
        m_LPRecoveryPopup.ColliderControl(true);
        // 表示順をソートする
        Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
    }
    // LP回復のポップアップを更新
    private void UpdateLPRecoveryPopup(CInputState InputState, CGameSceneManager GameSceneManager)
    {
        // LP回復ポップアップの入力チェック
        m_LPRecoveryPopup.CheckInput(InputState);

        // 閉じるボタンが押された時
        if (m_LPRecoveryPopup.IsTappedCloseButton())
        {
            // LP回復ポップアップを閉じる
            CloseLPRecoveryPopup();
            // Homeの入力を有効化
            m_HomeUISet.ColliderControl(true);
            // GameSceneManagerの入力を有効化
            GameSceneManager.ColliderControlMainScene(true);
        }
    }
    // LP回復のポップアップを削除
    private void CloseLPRecoveryPopup()
    {
        // Returns at once when no popup exists, so OpenLPRecoveryPopup can call it unconditionally
        // and keep at most one popup. It only releases the popup; turning the home and main scene
        // colliders back on is done in UpdateLPRecoveryPopup.
        if (m_LPRecoveryPopup == null) { return; }

        // 削除
        m_LPRecoveryPopup.Dispose(null);
        // With the field null, the next Update goes back to checking the header buttons.
        m_LPRecoveryPopup = null;
    }
}
