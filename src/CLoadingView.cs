/*
 * Builds the loading screen: a dimmed background, a popup titled after a randomly picked cartoon,
 * that cartoon's image, a blinking loading mark, and an animated SD character that plays a voice
 * when tapped. Character sprites come from an asset bundle loaded asynchronously by polling
 * CheckLoad each frame. Once the bundle loads, the child objects of its prefabs become hidden
 * sprites, and Update cycles which one is shown. CLoadingSDCharaList holds nine such characters in
 * shuffled order, starts their loads one at a time, and animates only as many as a supplied load
 * rate allows. CLoadingView counts display time only after the cartoon has loaded, so callers can
 * enforce a two-second minimum.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラとモニターを指定する
/// </summary>
public class CLoadingSDChara
{
    int m_Number;
    string m_AssetName;
    Vector2 m_Pos;
    int m_ZOrder;
    AssetBundleLocalLoader m_LocalLoader;
    CSpriteList m_SpriteList;
    float m_ParseTime;
    int m_ActiveIndex;

    /// <summary>
    /// 初期化
    /// </summary>
    public CLoadingSDChara (int Number, Vector2 Pos, int ZOrder)
    {
        m_Number = Number;
        // Two-digit zero padding; for example, Number 3 gives SD_03.
        m_AssetName = string.Format("SD_{0:D2}", Number);
        m_Pos = Pos;
        m_ZOrder = ZOrder;

        m_LocalLoader = null;
        m_SpriteList = null;
        m_ParseTime = 0.0f;
        m_ActiveIndex = 0;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void Dispose()
    {
        if (m_SpriteList != null)
        {
            m_SpriteList.Dispose();
            m_SpriteList = null;
        }

        if (m_LocalLoader != null)
        {
            m_LocalLoader.Dispose();
            m_LocalLoader = null;
        }
    }

    /// <summary>
    /// 読み込みを確認する
    /// </summary>
    public bool CheckLoad ()
    {
        // Poll this each frame. The first call starts the async load and returns false, and later
        // calls return false until the loader is done. Once sprites exist, it returns true at
        // once; after a load error, it keeps returning false without restarting the load.
        if (m_SpriteList != null) { return true; }

        if (m_LocalLoader != null)
        {
            if (m_LocalLoader.isError) { return false; }

            if (!m_LocalLoader.isDone) { return false; }
                UnityEngine.Object[] bundleObject = m_LocalLoader.LoadAllAssets();
            if (bundleObject == null) { return false; }

            m_LocalLoader.Dispose();
            m_LocalLoader = null;
            // The loader is released once its assets are taken. Each child of each loaded prefab
            // becomes its own sprite at m_Pos, scaled to 0.8 and hidden until SetActive picks it.
            m_SpriteList = new CSpriteList();
            foreach(UnityEngine.Object obj in bundleObject)
            {
                UnityEngine.GameObject prefab = obj as UnityEngine.GameObject;
                for (int i = 0; i < prefab.transform.childCount; ++i)
                {
                    UnityEngine.GameObject child = prefab.transform.GetChild(i).gameObject;
                    var sprite = new CSprite(UnityEngine.Object.Instantiate(child), child.name,
                        Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, m_Pos, m_ZOrder);
                    sprite.SetLocalScale(0.8f);
                    sprite.ActiveControl(true);
                    sprite.ColliderControl(true);
                    sprite.SetShow(false);
                    sprite.SetDownSemiTransparent(false);
                    m_SpriteList.Add(sprite);
                }
            }
            // Runs once after every sprite is added rather than once per sprite.
            Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
            return true;
        }

        m_LocalLoader = AssetBundleLocalLoader.LoadAssetbundleASync(m_AssetName, AssetPath.Type.SD, AssetPath.FileType.Asset);
        return false;
    }

    /// <summary>
    /// 有効か
    /// </summary>
    public void ActiveControl(bool Active)
    {
        if (m_SpriteList == null) { return; }
        m_SpriteList.ActiveControl(Active);
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        if (m_SpriteList == null) { return; }
        m_SpriteList.ColliderControl(Collider);
    }

    /// <summary>
    /// 読み込み中
    /// </summary>
    public bool IsLoading()
    {
        return m_SpriteList==null;
    }

    /// <summary>
    /// 指定のスプライト以外は非表示にする
    /// </summary>
    public void SetActive(int Index)
    {
        // An index outside the list hides every sprite.
        if (m_SpriteList == null) { return; }
        for (int i=0; i<m_SpriteList.GetNumof(); ++i)
        {
            m_SpriteList[i].SetShow( i==Index );
        }
    }

    /// <summary>
    /// 入力
    /// </summary>
    public void CheckInput(CInputState InputState)
    {
        if (m_SpriteList == null) { return; }
        for (int i = 0; i < m_SpriteList.GetNumof(); ++i)
        {
            m_SpriteList[i].CheckInput(InputState);
        }
    }

    /// <summary>
    /// タップされたか
    /// </summary>
    public bool IsTapped()
    {
        if (m_SpriteList == null){ return false; }
        for (int i = 0; i < m_SpriteList.GetNumof(); ++i)
        {
            if (m_SpriteList[i].IsTapped()) { return true; }
        }
        return false;
    }

    /// <summary>
    /// 番号の取得
    /// </summary>
    public int GetNumber()
    {
        return m_Number;
    }

    /// <summary>
    /// Advances the shown sprite every 1.5 s. Subtracting the interval keeps leftover time, and the
    /// modulo wraps the index; with 3 sprites, it goes 0, 1, 2, 0. Both callers run this only after
    /// loading has finished.
    /// </summary>
    public void Update()
    {
        const float MonitorChangeTime = 1.5f;
        if (m_ParseTime >= MonitorChangeTime)
        {
            m_ActiveIndex = (m_ActiveIndex + 1) % m_SpriteList.GetNumof();
            m_ParseTime -= MonitorChangeTime;
        }

        //  モニターを指定する
        SetActive(m_ActiveIndex);

        //  時間を進める
        m_ParseTime += Time.deltaTime;
    }
}

/// <summary>
/// リスト管理
/// </summary>
public class CLoadingSDCharaList
{
    /// <summary>
    /// Nine characters whose numbers 1 to 9 are shuffled by the constructor.
    /// </summary>
    System.Collections.Generic.List<CLoadingSDChara> m_List;
    // 負荷対策に、ランダム性を増やす
    //  1,2,3,4,5,6,7,8,9

    public CLoadingSDCharaList(int ZOrder)
    {
        // Twenty random swaps shuffle the numbers, and a swap may pick the same slot twice and
        // change nothing. Positions stay fixed: slot i sits at x = 246 + (i - 1) * 180, which runs
        // from 246 to 1686, at y 711.
        int[] rand_list = {1, 2, 3, 4, 5, 6, 7, 8, 9};
        for (int i = 0; i < 20; i++){
            int n1 = UnityEngine.Random.Range(0, rand_list.Length);
            int n2 = UnityEngine.Random.Range(0, rand_list.Length);
            int temp = rand_list[n1];
            rand_list[n1] = rand_list[n2];
            rand_list[n2] = temp; 
        }
        m_List = new System.Collections.Generic.List<CLoadingSDChara>();
        for (int i=1; i<=9; ++i)
        {
            Vector2 TappedPos = new Vector2(
                246.0f + (i - 1) * 180,
                711.0f
            );
            m_List.Add(new CLoadingSDChara(rand_list[i - 1], TappedPos, ZOrder));
            
        }
    }

    /// <summary>
    /// Nulling the list makes the later guarded methods return early.
    /// </summary>
    public void Dispose()
    {
        if (m_List != null)
        {
            foreach (CLoadingSDChara item in m_List) { item.Dispose(); }
            m_List = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_List == null) { return; }
        foreach (CLoadingSDChara item in m_List) { item.ActiveControl(Active); }
    }

    public void ColliderControl(bool Collider)
    {
        if (m_List == null) { return; }
        foreach (CLoadingSDChara item in m_List) { item.ColliderControl(Collider); }
    }

    /// <summary>
    /// Stops at the first character that is not ready, so each character's load starts only after
    /// every earlier one has finished.
    /// </summary>
    public bool CheckLoad ()
    {
            foreach (CLoadingSDChara item in m_List)
            {
                if (!item.CheckLoad()) { return false; }
            }
        return true;
    }

    public bool IsLoading()
    {
        if (m_List == null) { return false; }
        foreach (CLoadingSDChara item in m_List) { if (item.IsLoading()) return true; }
        return false;
    }

    public void CheckInput(CInputState InputState)
    {
        if (m_List == null) { return; }
        foreach (CLoadingSDChara item in m_List) { item.CheckInput(InputState); }
    }

    /// <summary>
    /// Reports the first tapped character in list order and writes its number; TappedNumber is left
    /// untouched when nothing is tapped.
    /// </summary>
    public bool IsTapped(ref int TappedNumber)
    {
        if (m_List == null) { return false; }
        foreach (CLoadingSDChara item in m_List)
        {
            if (!item.IsTapped()) { continue; }
            TappedNumber = item.GetNumber();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing until every character has loaded. Slot i animates when i / count is below
    /// LoadRate and is otherwise pinned to its first sprite; for example, LoadRate 0.5 with 9 slots
    /// animates slots 0 to 4 (4/9 ≈ 0.44) and pins slots 5 to 8.
    /// </summary>
    public void Update(float LoadRate)
    {
        if (IsLoading()) { return; }
        for(int i=0; i<m_List.Count; ++i)
        {
            bool Loaded = ((float)i/(float)m_List.Count) < LoadRate;
            if (!Loaded) { m_List[i].SetActive(0); continue; }
            m_List[i].Update();
        }
    }
}

/// <summary>
/// UI部分
/// </summary>
public class CLoadingView
{
    /// <summary>
    /// Seconds the cartoon must be shown before IsDisplayEnd reports true.
    /// </summary>
    private const float MIN_DISPLAY_TIME = 2.0f;
    private float m_dispTime;

    //  背景
    private CHalfBlackBackSprite m_Background;

    //  窓枠
    private CPopupBase m_WindowBase;
    
    //  漫画
    private CAsyncSprite m_cartoon;
    //  SD
    private CLoadingSDChara m_SDChara;

    //  読み中…の表示
    private CSprite m_NowLoadingMark;

    //  ボイス
    private SystemSound m_voice;

    /// <summary>
    /// 初期化
    /// </summary>
    public CLoadingView (CGameObjectFactory GameObjectFactory)
    {
        // One random entry supplies the popup title, the cartoon asset id (three-digit padding, so
        // id 7 gives cartoon_007) and the idol number used for the SD character.
        var baseCartoon = GameData.inst.m_baseCartoonList.GetRandom();

        int ZOrder = 0;

        //  背景
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);

        int WindowZ = ZOrder + 1;

        //  窓枠
        m_WindowBase = new CPopupBase(new Vector2(866.0f, 540.0f), WindowZ, new Vector2(1440.0f, 1020.0f),
            baseCartoon.m_title, false, GameObjectFactory, "common_img_popup_base");

        //  漫画
        m_cartoon = new CAsyncSprite(
            "Cartoon",
            string.Format("cartoon_{0:D3}", baseCartoon.m_id),
            AssetPath.Type.Cartoon,
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(866.0f, 587.0f),
            WindowZ + 1, GameObjectFactory
        );

        // 負荷対応済み（007_asset_system - 2017.01.19交換）
        m_SDChara = new CLoadingSDChara((int)baseCartoon.m_idolID, new Vector2(1746.0f, 832.0f), WindowZ + 1);

        m_NowLoadingMark = new CSprite (
            GameObjectFactory.Create(EAssetGroup.DefaultSet, "loading_txt_s"),
            "NowLoadingMark",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(1754.0f, 1029.0f), ZOrder + 1, 1.0f
        );

        m_NowLoadingMark.BeginAnimation(CSprite.AnimationType.BLINK, 2.0f);


        m_voice = null;
        // Display time starts at zero and grows only in UpdateCheck.
        m_dispTime = 0;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void Dispose()
    {
        // Objects are released in reverse order of creation, voice first and background last.
        if (m_voice != null)
        {
            m_voice.Dispose();
            m_voice = null;
        }

        if (m_NowLoadingMark != null)
        {
            m_NowLoadingMark.Dispose();
            m_NowLoadingMark = null;
        }

        if (m_SDChara != null)
        {
            m_SDChara.Dispose();
            m_SDChara = null;
        }

        if (m_cartoon != null)
        {
            m_cartoon.Dispose();
            m_cartoon = null;
        }

        if (m_WindowBase != null)
        {
            m_WindowBase.Dispose(null);
            m_WindowBase = null;
        }

        if (m_Background != null)
        {
            m_Background.Dispose();
            m_Background = null;
        }
    }

    /// <summary>
    /// 有効か
    /// </summary>
    public void ActiveControl(bool Active)
    {
        m_Background.ActiveControl(Active);
        m_WindowBase.ActiveControl(Active);
        m_SDChara.ActiveControl(Active);
        m_NowLoadingMark.ActiveControl(Active);
        m_cartoon.ActiveControl(Active);
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        m_SDChara.ColliderControl(Collider);
    }

    /// <summary>
    /// Call each frame: this keeps polling the SD bundle load, which the first call starts, and
    /// steps the blinking mark.
    /// </summary>
    public void Update()
    {
        //  SDを読み込む
        m_SDChara.CheckLoad();

        //  アニメーションの更新
        m_NowLoadingMark.UpdateAnimation();
    }

    public void UpdateCheck(CInputState InputState)
    {
        // Time counts only while the cartoon is loaded, so a slow load does not eat into the
        // minimum display time.
        if (!m_cartoon.IsLoading())
        {
            m_dispTime += Time.deltaTime;
        }

        if (!m_SDChara.IsLoading())
        {
            m_SDChara.Update();
            m_SDChara.CheckInput(InputState);

            // Each tap creates a new player for this character number's Loading voice and plays
            // it.
            if (m_SDChara.IsTapped())
            {
                m_voice = GameData.inst.m_systemSoundList.getScene((uint)m_SDChara.GetNumber(), GameStatus.SystemSoundType.Loading).createPlayer(false, false);
                m_voice.Play();
            }
        }
    }

    public bool IsDisplayEnd()
    {
        return MIN_DISPLAY_TIME <= m_dispTime;
    }
}
