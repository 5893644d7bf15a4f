/*
 * Shows music jackets as a looping horizontal carousel of nine view slots, with the current jacket
 * in the middle slot, and turns swipes and taps into a new current index. Each slot has a fixed
 * position, scale, alpha and Z. UpdateSpriteList places each jacket by blending the slot of its
 * own index with the slot one place right, so a whole-slot offset plus a 0..1 rate describes any
 * scroll state. The owner calls CheckInput and Update each frame: dragging adds to m_ScrollX,
 * releasing starts a 0.3 s settle animation, and tapping a side jacket steps the carousel one
 * index per 0.3 s until that jacket is centred. Each step of the current index is reported through
 * OnUpdateMusicID.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCDJacketSelecter
{
    /// <summary>
    /// Element cnt of this list is the song whose jacket is sprite cnt in m_SpriteList, so both
    /// lists share indices.
    /// </summary>
    private GameStatus.BaseMusicIDList m_MusicIDList;
    /// <summary>
    /// Index of the centred jacket; UpdateCurrentIndex wraps it back into 0..count-1 after each
    /// change.
    /// </summary>
    private int m_CurrentIndex;

    // 位置のリスト
    private List<Vector2> m_PosList;
    /// <summary>
    /// Per-slot look, indexed like m_PosList: slot 4 is the centre (scale 0.60, alpha 1, Z 4), and
    /// slots 0 and 8 have alpha 0, so jackets resting there are hidden.
    /// </summary>
    private List<float> m_ScaleList;
    private List<float> m_AlphaList;
    private List<int> m_ZList;

    /// <summary>
    /// uint.MaxValue means no song was requested, and the constructor then leaves index 0 centred.
    /// </summary>
    private uint m_CurrentMusicID = uint.MaxValue;

    // マスク用スプライト
    private CSprite m_Mask;

    // ジャケットリスト
    private CAsyncSpriteList m_SpriteList;

    // カーソル
    private CLRArrow m_LRArrow;

    // 入力用の矩形
    private CInputRect m_InputRect;

    // X方向のスクロール値
    private float m_ScrollX;

    // スワイプ終了アニメーション用
    private bool m_SwipeEndAnimation;
    private float m_SwipeEndAnimationCurrentTime;
    /// <summary>
    /// Rate at release and the rate the settle animation ends on (0 or 1), both measured from
    /// m_SwipeScrollOffsetIndex.
    /// </summary>
    private float m_BeginScrollRate;
    private float m_EndScrollRate;
    private int m_SwipeScrollOffsetIndex;
    /// <summary>
    /// Signed change applied to m_CurrentIndex when the settle animation finishes.
    /// </summary>
    private int m_SwipeAddIndex;

    // タップによるスクロールアニメーション用
    private bool m_ScrollAnimationByTap;
    /// <summary>
    /// Target index of a tap animation; m_ScroolAnimationLeft tells whether jackets slide left
    /// (index counts up) or right (index counts down).
    /// </summary>
    private int m_ScrollToIndex;
    private bool m_ScroolAnimationLeft;
    private float m_ScrollAnimationCurrentTime;

    /// <summary>
    /// Called with the new music ID by UpdateCurrentIndex; it may be left null.
    /// </summary>
    private System.Action<uint> m_onUpdateMusicID;
    public System.Action<uint> OnUpdateMusicID
    {
        set { m_onUpdateMusicID = value; }
        get { return m_onUpdateMusicID; }
    }

    // コンストラクタ
    public CCDJacketSelecter(GameStatus.BaseMusicIDList MusicIDList, int ZOrder, CGameObjectFactory GameObjectFactory, uint currentMusicID)
    {
        m_MusicIDList = MusicIDList;
        m_CurrentIndex = 0;

        m_CurrentMusicID = currentMusicID;

        // SetByMusicID only reads m_MusicIDList, so it can run before any sprite exists; an ID
        // that is not in the list leaves index 0.
        if (m_CurrentMusicID != uint.MaxValue)
        {
            SetByMusicID(m_CurrentMusicID);
        }

        // 位置リストを生成
        m_PosList = new List<Vector2>();
        // Nine slot positions from left to right; slot 4 at x 953 matches the mask centre, and
        // slots 0 and 8 are the hidden edges.
        m_PosList.Add(new Vector2(70f, 397f));
        m_PosList.Add(new Vector2(259f, 397f));
        m_PosList.Add(new Vector2(448f, 397f));
        m_PosList.Add(new Vector2(674f, 397f));
        m_PosList.Add(new Vector2(953f, 397f));
        m_PosList.Add(new Vector2(1240f, 397f));
        m_PosList.Add(new Vector2(1466f, 397f));
        m_PosList.Add(new Vector2(1676f, 397f));
        m_PosList.Add(new Vector2(1886f, 397f));

        m_ScaleList = new List<float>();
        m_AlphaList = new List<float>();
        m_ZList = new List<int>();

        float[] scaleList = new float[]{
            0.00f,
            0.30f,
            0.40f,
            0.47f,
            0.60f,
            0.47f,
            0.40f,
            0.30f,
            0.00f,
        };
        float[] alphaList = new float[]{
            0.00f,
            0.40f,
            0.60f,
            0.80f,
            1.00f,
            0.80f,
            0.60f,
            0.40f,
            0.00f,
        };
        int[] zList = new int[]{
            0,
            1,
            2,
            3,
            4,
            3,
            2,
            1,
            0,
        };

        // The three tables must stay nine long, like m_PosList, because CalcViewIndexByIndex
        // returns slots 0 to 8.
        for (int cnt = 0; cnt < 9; cnt++)
        {
            m_ScaleList.Add(scaleList[cnt]);
            m_AlphaList.Add(alphaList[cnt]);
            m_ZList.Add(zList[cnt]);
        }

        // Every jacket is parented to this mask, which is centred on slot 4 and sized 1750 by 300
        // through the nine-slice below.
        m_Mask = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"),
                             "JacketMask",
                             Project.Unity.Scene.Canvas.Layer1,
                             Project.Anchor.TopLeft,
                             (new Vector2(953f, 397f)),
                             ZOrder,
                             1f);
        m_Mask.Set9Slice(new Vector2(1750f, 300f));
        m_Mask.SetShowMask(false);

        int MusicIDNum = MusicIDList.Length;

        m_SpriteList = new CAsyncSpriteList();
        // Jackets are created in list order, so sprite cnt always stands for MusicIDList[cnt].
        for (int cnt = 0; cnt < MusicIDNum; cnt++)
        {
            AddJacket(ZOrder, GameObjectFactory, MusicIDList[cnt]);
        }
        m_LRArrow = new CLRArrow(new Vector2(47f, 392f),
                                new Vector2(1876f, 392f),
                                ZOrder + 1,
                                GameObjectFactory,
                                "common_img_arrow");
        // Swipes are only detected inside this rectangle.
        m_InputRect = new CInputRect(new Rect(303f, 267f, 1750f, 260f));

        // スクロール値初期化
        m_ScrollX = 0f;

        // スワイプ終了アニメーション用
        m_SwipeEndAnimation = false;
        m_SwipeEndAnimationCurrentTime = 0f;
        m_BeginScrollRate = 0f;
        m_EndScrollRate = 0f;
        m_SwipeScrollOffsetIndex = 0;
        m_SwipeAddIndex = 0;

        // タップによるスクロールアニメーション用
        m_ScrollAnimationByTap = false;
        m_ScrollToIndex = 0;
        m_ScroolAnimationLeft = false;
        m_ScrollAnimationCurrentTime = 0f;

        // Lays out every jacket at rest and sets the arrows; it needs all the lists built above.
        UpdateShow();
    }

    // スプライト追加
    private void AddJacket(int ZOrder, CGameObjectFactory GameObjectFactory, GameStatus.BaseMusicIDList.BaseMusicID music)
    {
        string fileName = music.m_res.m_file_jacket;

        // Each jacket starts at the zero position and loads its file asynchronously;
        // UpdateSpriteList gives it its real slot.
        CAsyncSprite Sprite = new CAsyncSprite
                        ("Jacket",
                         fileName,
                         AssetPath.Type.Jacket,
                         Project.Unity.Scene.Canvas.Layer1,
                         Project.Anchor.TopLeft,
                         Vector2.zero,
                         ZOrder,
                         GameObjectFactory,
                         1.0f);
        Sprite.SetParent(m_Mask);
        m_SpriteList.Add(Sprite);
    }

    // 破棄
    public void Dispose()
    {
        // 位置リスト破棄
        m_PosList = null;

        // スプライトリスト破棄
        if (m_SpriteList != null)
        {
            m_SpriteList.Dispose();
            m_SpriteList = null;
        }

        // カーソル破棄
        if (m_LRArrow != null)
        {
            m_LRArrow.Dispose();
            m_LRArrow = null;
        }

        if (m_Mask != null)
        {
            m_Mask.Dispose();
            m_Mask = null;
        }
    }

    // アクティブコントロール
    public void ActiveControl(bool Active)
    {
        m_SpriteList.ActiveControl(Active);
        m_LRArrow.ActiveControl(Active);
        m_Mask.ActiveControl(Active);
    }

    // コライダーコントロール
    public void ColliderControl(bool Collider)
    {
        m_SpriteList.ColliderControl(Collider);
    }

    // ロード中か？
    public bool IsLoading()
    {
        if (m_SpriteList.IsLoading())
        {
            return true;
        }
        return false;
    }

    // 更新
    public void Update()
    {
        // The settle animation runs before the tap animation; each does work only while its own
        // flag is set.
        m_SpriteList.UpdateLoading();
        UpdateSwipeEndAnimation();
        UpdateScrollAnimationByTap();

        if (m_LRArrow != null)
        {
            m_LRArrow.UpdateFrame();
        }
    }

    /// <summary>
    /// Centres the first entry whose ID equals MusicID; if none matches, m_CurrentIndex keeps its
    /// old value. It neither redraws nor calls OnUpdateMusicID.
    /// </summary>
    public void SetByMusicID(uint MusicID)
    {
        m_CurrentMusicID = m_MusicIDList[0].m_id;

        for (int cnt = 0; cnt < m_MusicIDList.Length; cnt++)
        {
            if (m_MusicIDList[cnt].m_id == MusicID)
            {
                m_CurrentIndex = cnt;
                break;
            }
        }
    }

    /// <summary>
    /// Reports the jacket that will be centred once any scroll settles, without changing state.
    /// During the settle animation it uses the already chosen m_SwipeAddIndex, and while dragging
    /// it rounds to the nearest slot. Example with 10 jackets, index 5 and m_ScrollX 450: offset 1
    /// and rate 0.505 round to 2, giving index 3.
    /// </summary>
    public int GetCurrentIndex()
    {
        int ScrollOffsetIndex = 0;
        if (m_SwipeEndAnimation)
        {
            ScrollOffsetIndex = -m_SwipeAddIndex;
        }
        else if (m_ScrollX != 0f)
        {
            float ScrollRate = 0f;
            GetScrollRate(ref ScrollRate, ref ScrollOffsetIndex);

            // In both directions, a rate of 0.5 or more rounds up one slot, the same cut EndSwipe
            // uses.
            if (m_ScrollX > 0f)
            {
                if (ScrollRate >= 0.5f)
                {
                    ScrollOffsetIndex += 1;
                }
            }
            else
            {
                if (ScrollRate >= 0.5f)
	            {
                    ScrollOffsetIndex += 1;
	            }
            }
        }

        // The offset is subtracted because a positive scroll brings lower indices to the centre;
        // the loop and the modulus wrap the result and require a non-empty list.
        int Ret = m_CurrentIndex - ScrollOffsetIndex;
        while (Ret < 0)
        {
            Ret += m_SpriteList.GetNumof();
        }
        Ret %= m_SpriteList.GetNumof();

        return Ret;
    }

    // 入力確認
    public void CheckInput(CInputState InputState)
    {
        // Input is ignored until a released swipe has finished settling.
        if (m_SwipeEndAnimation)
        {
            return;
        }

        m_InputRect.Check(InputState);
        if (m_InputRect.IsSwiping())
        {
            m_SpriteList.ClearInput();
            float SwipeDistanceX = m_InputRect.GetSwipeDistance().x;
            // Distances add up, so m_ScrollX holds the whole horizontal drag since the last
            // release in pixels; 299 px equals one slot.
            m_ScrollX += SwipeDistanceX;

            UpdateShow();
        }
        else
        {
            // スワイプ終了した時の処理
            if (m_ScrollX != 0f)
            {
                // This is the first frame after the drag ends: the accumulated scroll is handed to
                // the settle animation.
                EndSwipe();
            }

            // タップでジャケットを選択
            if (null != m_SpriteList && !m_ScrollAnimationByTap)
            {
                // Tapping the centred jacket does nothing, and tapping another starts a stepwise
                // scroll to it. Taps are skipped while a tap scroll is already running.
                for (int cnt = 0; cnt < m_SpriteList.GetNumof(); cnt++)
                {
                    m_SpriteList[cnt].CheckInput(InputState, false);

                    if (m_CurrentIndex != cnt
                     && m_SpriteList[cnt].IsTapped()
                       )
                    {
                        // SE
                        SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Slide);

                        BeginScrollAnimationByTap(cnt);
                    }
                }
            }
        }
    }

    // スワイプ中か？
    public bool IsSwiping()
    {
        // Stays true until the settle animation ends, not only while the finger is down.
        return m_InputRect.IsSwiping() || m_SwipeEndAnimation;
    }

    // スワイプ終了
    private void EndSwipe()
    {
        // Splits the scroll into whole slots and a fraction, then settles to the nearer slot. At
        // 450 px, offset 1 and rate 0.505 run to 1 with m_SwipeAddIndex -2. At 120 px, rate 0.401
        // runs back to 0 with add 0. At -450 px, offset -2 and rate 0.495 run to 0 with add 2.
        GetScrollRate(ref m_BeginScrollRate, ref m_SwipeScrollOffsetIndex);

        m_SwipeEndAnimation = true;
        m_SwipeEndAnimationCurrentTime = 0f;
        if (m_ScrollX >= 0f)
        {
            if (m_BeginScrollRate >= 0.5f)
            {
                m_EndScrollRate = 1f;
                m_SwipeAddIndex = -m_SwipeScrollOffsetIndex - 1;
            }
            else
            {
                m_EndScrollRate = 0f;
                m_SwipeAddIndex = -m_SwipeScrollOffsetIndex;
            }
        }
        else
        {
            if (m_BeginScrollRate >= 0.5f)
            {
                m_EndScrollRate = 1f;
                m_SwipeAddIndex = -m_SwipeScrollOffsetIndex - 1;
            }
            else
            {
                m_EndScrollRate = 0f;
                m_SwipeAddIndex = -m_SwipeScrollOffsetIndex;
            }
        }
        // Cleared because the animation now works from the saved rate and offset; the UpdateShow
        // call when it ends needs zero here to draw the rest layout.
        m_ScrollX = 0f;
    }

    // タップによるスクロールアニメーションを始める
    private void BeginScrollAnimationByTap(int ScrollToIndex)
    {
        // View slot with no scroll: slots 5 to 8 lie right of centre, so the jackets slide left
        // and the index counts up; slots 0 to 3 slide them right and count down.
        int Index = CalcViewIndexByIndex(ScrollToIndex, 0);

        m_ScrollAnimationByTap = true;
        m_ScrollToIndex = ScrollToIndex;
        m_ScroolAnimationLeft = (Index > 3);
        m_ScrollAnimationCurrentTime = 0f;
    }

    // タップによるスクロールアニメーションの更新
    private void UpdateScrollAnimationByTap()
    {
        if (!m_ScrollAnimationByTap)
        {
            return;
        }

        // Every 0.3 s the index moves by one and the callback fires. The animation stops once the
        // target is centred, so a jacket two slots away takes two steps.
        if (m_ScrollAnimationCurrentTime >= 0.3f)
        {
            if (m_ScroolAnimationLeft)
            {
                m_CurrentIndex += 1;
            }
            else
            {
                m_CurrentIndex -= 1;
            }
            UpdateCurrentIndex();

            if (m_CurrentIndex == m_ScrollToIndex)
            {
                m_ScrollAnimationByTap = false;
                UpdateShow();
                return;
            }

            // Subtracting rather than zeroing carries any overshoot into the next step, so total
            // time stays proportional to the distance.
            m_ScrollAnimationCurrentTime -= 0.3f;
        }

        float Rate = (m_ScrollAnimationCurrentTime / 0.3f);

        if (m_ScroolAnimationLeft)
        {
            // Leftward uses offset -1 with rate 1-Rate, which starts at the rest layout and ends
            // one slot left as Rate reaches 1. Rightward goes from rest to one slot right.
            UpdateSpriteList(1f - Rate, -1);
        }
        else
        {
            UpdateSpriteList(Rate, 0);
        }

        // Time advances after drawing, so the first frame of each step draws rate 0.
        m_ScrollAnimationCurrentTime += Time.deltaTime;
    }

    // スワイプ終了アニメーションの更新
    private void UpdateSwipeEndAnimation()
    {
        if (!m_SwipeEndAnimation)
        {
            return;
        }
        m_SwipeEndAnimationCurrentTime += Time.deltaTime;

        // After 0.3 s the chosen index change is applied and the carousel is redrawn at rest.
        if (m_SwipeEndAnimationCurrentTime >= 0.3f)
        {
            m_SwipeEndAnimation = false;
            m_CurrentIndex += m_SwipeAddIndex;
            UpdateCurrentIndex();
            UpdateShow();
            return;
        }

        float Rate = (m_SwipeEndAnimationCurrentTime / 0.3f);
        // Linear move from the release rate to 0 or 1 with the offset held. For example, 0.505 to
        // 1 is about 0.75 at 0.15 s.
        Rate = Mathf.Lerp(m_BeginScrollRate, m_EndScrollRate, Rate);
        UpdateSpriteList(Rate, m_SwipeScrollOffsetIndex);
    }

    // カレントインデックスを使用して
    // カレントの曲IDを更新する
    private void UpdateCurrentIndex()
    {
        // Wraps into range: with 10 jackets, -1 becomes 9 and 10 becomes 0.
        while (m_CurrentIndex < 0)
        {
            m_CurrentIndex += m_SpriteList.GetNumof();
        }
        m_CurrentIndex %= m_SpriteList.GetNumof();

        m_CurrentMusicID = m_MusicIDList[m_CurrentIndex].m_id;
        if( m_onUpdateMusicID != null )
            m_onUpdateMusicID( m_CurrentMusicID );
    }

    // 矢印の表示可否設定
    public void SetShowArrow(bool Show)
    {
        // With fewer than seven jackets the left arrow stays hidden, and with fewer than six the
        // right arrow does too, whatever Show is.
        m_LRArrow.SetShowLeft(Show && (m_SpriteList.GetNumof() >= 7) );
        m_LRArrow.SetShowRight(Show && (m_SpriteList.GetNumof() >= 6) );
    }

    /// <summary>
    /// Splits m_ScrollX into a whole-slot offset and a 0..1 rate toward the next slot right, at 299
    /// px per slot, so that offset + rate equals m_ScrollX / 299. Negative values floor downward:
    /// -450 px gives offset -2 and rate 0.495.
    /// </summary>
    private void GetScrollRate(ref float ScrollRate, ref int ScrollOffsetIndex)
    {
        if (m_ScrollX >= 0f)
        {
            ScrollRate = m_ScrollX / 299f;
            ScrollOffsetIndex = (int)ScrollRate;
            ScrollRate = ScrollRate - Mathf.Floor(ScrollRate);
        }
        else
        {
            ScrollRate = -m_ScrollX / 299f;
            ScrollOffsetIndex = -1 - (int)ScrollRate;
            ScrollRate = ScrollRate - Mathf.Floor(ScrollRate);
            ScrollRate = 1f - ScrollRate;
        }
    }

    // 描画更新
    private void UpdateShow()
    {
        // Draws the current drag state directly; with no drag this is offset 0 and rate 0.
        float ScrollRate = 0f;
        int ScrollOffsetIndex = 0;
        GetScrollRate(ref ScrollRate, ref ScrollOffsetIndex);
        UpdateSpriteList(ScrollRate, ScrollOffsetIndex);

        SetShowArrow(true);
    }

    // インデックスからビューのインデックスへ変換
    private int CalcViewIndexByIndex(int Index, int ScrollOffsetIndex)
    {
        // Add is how many places Index lies right of the centred jacket, after wrapping. Up to
        // DistanceToCenter places map to slots 4 to 8. The rest count from the left, where count-1
        // gets slot 3 and anything further left collapses into hidden slot 0. With 10 jackets
        // centred on 0, index 2 gives slot 6, 9 gives 3, 7 gives 1 and 5 gives 0.
        int DistanceToCenter = (int)Mathf.Min(4, m_SpriteList.GetNumof() / 2);

        int Add = Index - m_CurrentIndex + ScrollOffsetIndex;
        while (Add < 0)
        {
            Add += m_SpriteList.GetNumof();
        }
        Add %= m_SpriteList.GetNumof();

        if (Add <= DistanceToCenter)
        {
            return Add + 4;
        }

        return Mathf.Max(3 - Mathf.Max(m_SpriteList.GetNumof() - 1 - Add, 0), 0);
    }

    /// <summary>
    /// Each jacket blends its own slot with the slot of the next index, normally one place right,
    /// so rate 0 is the layout for ScrollOffsetIndex and rate 1 is the layout one slot further
    /// right.
    /// </summary>
    private void UpdateSpriteList(float ScrollRate, int ScrollOffsetIndex)
    {
        for (int cnt = 0; cnt < m_SpriteList.GetNumof(); cnt++)
        {
            int ViewIndex     = CalcViewIndexByIndex(cnt, ScrollOffsetIndex);
            int ViewIndexNext = CalcViewIndexByIndex(cnt + 1, ScrollOffsetIndex);

            m_SpriteList[cnt].SetPos(Vector2.Lerp(m_PosList[ViewIndex], m_PosList[ViewIndexNext], ScrollRate));
            m_SpriteList[cnt].SetLocalScale(Mathf.Lerp(m_ScaleList[ViewIndex], m_ScaleList[ViewIndexNext], ScrollRate) * 1.25f);
            float Alpha = Mathf.Lerp(m_AlphaList[ViewIndex], m_AlphaList[ViewIndexNext], ScrollRate);
            m_SpriteList[cnt].SetAlpha(Alpha);
            // Jackets fully in slot 0 or 8 get alpha 0 and are switched off rather than drawn
            // transparent.
            m_SpriteList[cnt].SetShow(Alpha > 0f);

            float Z = Mathf.Lerp(m_ZList[ViewIndex], m_ZList[ViewIndexNext], ScrollRate);
            // Rounding up takes the higher slot Z as soon as a jacket leaves a slot: a blend of
            // 3.2 becomes 4, then 8 after the base of 4.
            int IntZ = (int)Mathf.Ceil(Z);
            m_SpriteList[cnt].SetZ(4 + IntZ);
        }

        // Runs once after every Z has changed, on the mask that parents all the jackets.
        Project.Common.ObjectSorting(m_Mask.GetGameObject());
    }
}
