using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameStatus;
using Project;
using static Project.Common;

/// <summary>
/// 演出アニメーション
/// </summary>
public abstract class DirectingAnimation
{
    #region Variable
    // ローカルロード
    private AssetBundleLocalLoader m_localLoader;
    // メインオブジェクト
    protected GameObject m_gameObject;
    // アセットバンドル名
    private string m_name;
    // ローディング中か
    protected bool m_isLoading;
    // 親オブジェクト
    private GameObject m_parent;
    // SE
    protected SystemSound m_systemSound;
    #endregion
    #region Function	
    #region Constructor	
    /// <summary>
    /// アセットから生成
    /// </summary>
    /// <param name="bundleName">アセットバンドル名</param>
    /// <param name="name">アセット名</param>
    public DirectingAnimation(string bundleName, string name, SystemSoundID systemSoundID)
        : this(bundleName, name, null, systemSoundID)
    {
    }
    public DirectingAnimation(string bundleName, string name, GameObject parent, SystemSoundID systemSoundID)
        : this(bundleName, name, parent)
    {
        InitSystemSound(systemSoundID);
    }
    public DirectingAnimation(string bundleName, string name, GameObject parent)
    {
        Initialize(bundleName, name, parent);
    }
    /// <summary>
    /// オブジェクトから生成
    /// </summary>
    /// <param name="obj">生成元オブジェクト</param>
    public DirectingAnimation(GameObject obj, SystemSoundID systemSoundID)
        : this(obj, null, systemSoundID)
    {
    }
    public DirectingAnimation(GameObject obj, GameObject parent, SystemSoundID systemSoundID)
        : this(obj, parent)
    {
        InitSystemSound(systemSoundID);
    }
    public DirectingAnimation(GameObject obj, GameObject parent)
    {
        m_isLoading = false;
        m_parent = parent;
        LoadObject(obj);
    }
    #endregion
    #region Variable Accessor
    /// <summary>
    /// 名前
    /// </summary>
    public string name
    {
        // This is empty until the object exists.
        get { return (m_gameObject == null) ? string.Empty : m_gameObject.name; }
        set
        {
            if (m_gameObject != null)
                m_gameObject.name = value;
        }
    }
    #endregion
    /// <summary>
    /// SEの初期化
    /// </summary>
    private void InitSystemSound(SystemSoundID systemSoundID)
    {
        BaseSystemSound s = GameData.inst.m_systemSoundList.getID(systemSoundID);
        if (s != null)
        {
            // If the ID has no sound, m_systemSound stays null and Play and Skip run silently.
            m_systemSound = s.createPlayer(false, false);
        }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    private void Initialize(string assetName, string name, GameObject parent)
    {
        m_isLoading = true;
        m_name = name;
        m_parent = parent;
        m_localLoader = AssetBundleLocalLoader.LoadAssetbundleASync(assetName, AssetPath.Type.UI, AssetPath.FileType.Asset);
    }
    /// <summary>
    /// 更新
    /// </summary>
    protected void Update()
    {
        // Instances built from an existing object have no loader and skip this.
        if (m_isLoading == false || m_localLoader == null)
            return;
        // On success, m_isLoading turns false at once. On error, it stays true and m_gameObject
        // stays null until Unload finishes disposing the loader.
        if (m_localLoader.isDone)
        {
            m_isLoading = false;
            GameObject obj = m_localLoader.getPrefab(m_name);
            LoadObject(obj);
            // アンロードコルーチン
            GameObject.FindObjectOfType<Unity>().StartCoroutine(Unload());
        }
        else if (m_localLoader.isError)
            GameObject.FindObjectOfType<Unity>().StartCoroutine(Unload());
    }
	/// <summary>
    /// オブジェクトのロード
    /// </summary>
    private void LoadObject(GameObject obj)
    {
        m_gameObject = GameObject.Instantiate(obj) as GameObject;
        // The copy starts inactive and is shown only by Play.
        ActiveControl(false);
        if(m_parent != null)
        {
            // The layer is set on the whole tree so it is drawn with the parent's layer.
            m_gameObject.SetLayerRecursively(m_parent.layer);
            m_gameObject.transform.SetParent(m_parent.transform);
            // The offset is added, not set, to every renderer in the tree. A child at order 5
            // becomes 1205. This happens only when a parent is given.
            SetSortingOrder(m_gameObject, 1200);
        }

        InitShader();
    }

    /// <summary>
    /// 配下のRendererを取得する。
    /// </summary>
    /// <param name="gobj"></param>
    /// <returns></returns>
    public Renderer[] GetRenderer(GameObject gobj)
    {
        List<Transform> transformList = new List<Transform>();
        List<Renderer> rendererList = new List<Renderer>();

        transformList.Add(gobj.transform);
        // The list grows while it is walked, so each node's children are appended and visited
        // later in the same loop. This gives a breadth-first pass that includes the root itself.
        for (int i = 0; i < transformList.Count; i++)
        {
            if (transformList[i] == null)
            {
                continue;
            }
            foreach (Transform t in transformList[i])
            {
                transformList.Add(t);
            }

            Renderer r = transformList[i].GetComponent<Renderer>();
            if (r != null)
            {
                rendererList.Add(r);
            }
        }

        return rendererList.ToArray();
    }

    /// <summary>
    /// Shaderの初期化
    /// エディタと実機で表示が異なるのを防ぐため
    /// </summary>
    private void InitShader()
    {
        Renderer[] r = GetRenderer(m_gameObject);
        foreach(Renderer rr in r)
        {
            rr.material.shader = Shader.Find(rr.sharedMaterial.shader.name);
        }
        Renderer renderer = m_gameObject.GetComponent<Renderer>();
        if(renderer != null)
        {
            renderer.material.shader = Shader.Find(renderer.sharedMaterial.shader.name);
        }
    }
    /// <summary>
    /// 開放
    /// </summary>
    private IEnumerator Unload()
    {
        // tryDispose is retried once per frame until it succeeds. Only then are the loader and
        // loading flag cleared.
        while (!m_localLoader.tryDispose())
        {
            yield return new WaitForEndOfFrame();
        }
        m_localLoader = null;
        m_isLoading = false;
    }
    /// <summary>
    /// 生成中か
    /// </summary>
    /// <returns>true : 生成中, false : 生成完了</returns>
    public bool IsLoading()
    {
        // Loading only advances when this is polled. Call it each frame until it returns false.
        Update();
        return m_isLoading;
    }
    /// <summary>
    /// ソートオーダーを変更する
    /// </summary>
    private void SetSortingOrder(GameObject obj, int order)
    {
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null)
        {
            renderer.sortingOrder += order;
        }
        // 子以下
        foreach (Transform child in obj.transform)
        {
            SetSortingOrder(child.gameObject, order);
        }
    }
    /// <summary>
    /// 破棄
    /// </summary>
    public void Dispose()
    {
        if (m_gameObject != null)
        {
            m_gameObject.Dispose();
            m_gameObject = null;
        }

        if(m_systemSound != null)
        {
            m_systemSound.Dispose();
            m_systemSound = null;
        }
    }
    public virtual void Play()
    {
        if(m_systemSound != null)
        {
            m_systemSound.Play(null);
        }


        ActiveControl(true);
    }

    /// <summary>
    /// オブジェクトのアクティブを操作する
    /// </summary>
    /// <param name="isActive"></param>
    public void ActiveControl(bool isActive)
    {
        // m_gameObject is null while an asset is still loading or after Dispose. Only call this
        // once loading has produced an object.
        m_gameObject.ActiveControl(isActive);
    }

    /// <summary>
    /// スプライトを変更する
    /// </summary>
    public void ChangeSprite(string objectName, Sprite sprite)
    {
        // objectName is a path relative to the root, as used by Transform.Find.
        GameObject obj = m_gameObject.transform.FindChild(objectName).gameObject;

        obj.GetComponent<SpriteRenderer>().sprite = null;
        obj.GetComponent<SpriteRenderer>().sprite = sprite;
    }

    /// <summary>
    /// テクスチャを変更する
    /// </summary>
    public void ChangeTexture(string objectName, Sprite sprite)
    {
        GameObject obj = m_gameObject.transform.FindChild(objectName).gameObject;

        obj.GetComponent<MeshRenderer>().material.mainTexture = sprite.texture;
    }

    /// <summary>
    /// SpriteのTextureをコピーする
    /// </summary>
    public void CopyTexture(string source, string destination)
    {
        GameObject sourceObj = m_gameObject.transform.FindChild(source).gameObject;
        GameObject destinationObj = m_gameObject.transform.FindChild(destination).gameObject;

        // After InitShader, sharedMaterial is already this renderer's own copy, so this changes
        // only the destination renderer.
        destinationObj.GetComponent<Renderer>().sharedMaterial.mainTexture = sourceObj.GetComponent<Renderer>().sharedMaterial.mainTexture;
    }

    /// <summary>
    /// マテリアルが持つTextureを変更する
    /// マテリアルの名前とSpriteのtextureメンバに変更先のSpriteを指定する
    /// ただしテクスチャはRead/WriteがEnableである必要がある
    /// </summary>
    public void ChangeMaterialTexture(string materialName, Sprite sprite)
    {
        // 配下にあるオブジェクトのテクスチャを変更
        Renderer[] renders = m_gameObject.GetComponentsInChildren<Renderer>();
        if (renders != null)
            for (int i = 0; i < renders.Length; ++i)
            {
                ChangeMaterialTexture(renders[i],materialName,sprite);
            }

        ChangeMaterialTexture(m_gameObject.GetComponent<Renderer>(), materialName, sprite);
    }


    private void ChangeMaterialTexture(Renderer target, string materialName, Sprite sprite)
    {
        if (target == null) 
            return;

        string renderMaterialName = target.sharedMaterial.name;
        // Reading Renderer.material in InitShader gives each renderer its own copy, which Unity
        // names with " (Instance)". Both the plain and suffixed names must match.
        if (renderMaterialName.Equals(materialName) || renderMaterialName.Equals(materialName + " (Instance)"))
            target.sharedMaterial.mainTexture = sprite.texture;
    }

    /// <summary>
    /// スキップ
    /// </summary>
    public virtual void Skip()
    {
        // The skip happens only on the frame the mouse or tap reaches the Up state.
        if (!IsTapped())
            return;

        Animator animator = m_gameObject.GetComponent<Animator>();
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // Only layer 0 of an Animator on the root is checked. A state already at or past its end
        // is left alone.
        if (info.normalizedTime < 1f)
        {
            // The animation and its sound are jumped to the clip length together so they stay in
            // step.
            animator.SetTime(info.length);
            if(m_systemSound != null)
            {
                m_systemSound.SetTime(info.length);
            }
        }
    }

    /// <summary>
    /// オブジェクトの破棄
    /// </summary>
    public void Dicpose(string objectName)
    {
        GameObject obj = m_gameObject.transform.FindChild(objectName).gameObject;
        obj.Dispose();
    }

    /// <summary>
    /// スキップ判定
    /// </summary>
    protected bool IsTapped()
    {
        return Mouse.Status == (MouseStatus.Up);
    }
    /// <summary>
    /// アニメーションが終わったか
    /// </summary>
    public abstract bool IsEndAnimation();
    #endregion
}
