/*
 * Shows a story character as a body sprite plus a separate face sprite, both taken from one asset
 * per character and costume. Init first looks for the asset in a static cache of loaded objects.
 * On a miss it checks the file on disk and starts an async load through a placeholder sprite;
 * UpdateLoading must then be polled until it returns true. Once the object is known, MoveObject
 * parks it under the scene cache, shows a clone of its base, centres it and picks a face. Icons
 * cut from loaded objects go to a second static cache that log rows read.
 */
using System.Collections.Generic;
using UnityEngine;
using Project;

public class CStoryCharacter {

    /// <summary>
    /// Face children are named "diff" plus a two-digit number, so face 5 is "diff05"; icons use
    /// "icon" plus the two-digit character ID.
    /// </summary>
    private const string FORMAT_FACE = "diff{0:D2}";
    private const string FORMAT_ICON = "icon{0:D2}";
    private bool m_isFileExists;
    private GameObject m_Object;
    private CSprite m_base;
    private CSprite m_DummySpriteForLoading;
    private CSprite m_face;
    private Vector2 m_pos;
    private Vector2 m_facePosDiff;
    private int m_sortingOrder;
    /// <summary>
    /// Fallback face numbers, tried in order when the requested face is missing; this is null when
    /// the object is built with an explicit face ID.
    /// </summary>
    private int[] m_checkFaceList;
    /// <summary>
    /// Both caches are shared by every instance; they are created on first Init and set to null by
    /// ClearCache.
    /// </summary>
    static private List<GameObject> iconCache;
    static private List<GameObject> characterCache;
    private int m_faceID;
    private int m_characterID;
    private int m_costumeID;

    /// <summary>
    /// The first entry of the rank's list is also the starting face, with costume fixed at 1; for
    /// example, rank D starts on face 6 and falls back to face 4.
    /// </summary>
    public CStoryCharacter(int characterID, GameStatus.MusicRank rank, Vector2 pos, int sortingOrder) {
        switch (rank) {
            case GameStatus.MusicRank.S:
                {
                    m_checkFaceList = new int[] { 2, 5 };
                    break;
                }
            case GameStatus.MusicRank.A:
                {
                    m_checkFaceList = new int[] { 2, 5 };
                    break;
                }
            case GameStatus.MusicRank.B:
                {
                    m_checkFaceList = new int[] { 1 };
                    break;
                }
            case GameStatus.MusicRank.C:
                {
                    m_checkFaceList = new int[] { 11 };
                    break;
                }
            case GameStatus.MusicRank.D:
                {
                    m_checkFaceList = new int[] { 6, 4 };
                    break;
                }
            case GameStatus.MusicRank.NotClear:
                {
                    m_checkFaceList = new int[] { 8, 6 };
                    break;
                }
        }
        Init(characterID, 1, m_checkFaceList[0], pos, sortingOrder);
    }

    public CStoryCharacter(int characterID, int costumeID, int faceID, Vector2 pos, int sortingOrder) {
        Init(characterID, costumeID, faceID, pos, sortingOrder);
    }

    public int FaceID {
        get { return m_faceID; }
        private set { m_faceID = value; }
    }

    public int CharacterID {
        get { return m_characterID; }
        private set { m_characterID = value; }
    }
    public int CostumeID {
        get { return m_costumeID; }
        private set { m_costumeID = value; }
    }

    void Init(int characterID, int costumeID, int faceID, Vector2 pos, int sortingOrder) {
        m_faceID = faceID;
        m_pos = pos;
        m_costumeID = costumeID;
        m_characterID = characterID;
        m_sortingOrder = sortingOrder;

        if (iconCache == null) {
            iconCache = new List<GameObject>();
        }

        if (characterCache == null) {
            characterCache = new List<GameObject>();
        }

        // A new object with a SpriteRenderer at the given sorting order becomes the base sprite,
        // on Layer1 with a top-left pivot; MoveObject later swaps in the real body.
        var cacheObj = new GameObject();
        cacheObj.SafeGetComponent<SpriteRenderer>().enabled = true;
        cacheObj.SafeGetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        cacheObj.layer = Unity.Scene.Canvas.Layer1.layer;
        cacheObj.transform.SetParent(Unity.Scene.Canvas.Layer1.transform, true);
        cacheObj.SafeGetComponent<RectTransform>().pivot = Vector2.up;

        m_base = new CSprite(cacheObj, "base", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, pos, sortingOrder, 1);
        // For example, character 3 in costume 12 gives "storychara_03_0012", which is matched
        // against cached names by prefix.
        var assetName = string.Format("storychara_{0:D2}_{1:D4}", characterID, costumeID);

        // A cache hit shows the character at once, with no placeholder, so IsLoading reports
        // false.
        foreach (var obj in characterCache) {
            if (obj.name.StartsWith(assetName)) {
                m_Object = obj;
                m_isFileExists = true;
                MoveObject();
                return;
            }
        }

        // The placeholder carries a CAsyncSpriteComponent given the asset name and type, and
        // UpdateLoading reads its gotGameObject. With no file, loading counts as done and
        // ChangeFace does nothing.
        if (System.IO.File.Exists(AssetPath.getAbsolutePath(assetName, AssetPath.Type.StoryCharacter, AssetPath.FileType.Asset))) {
            m_DummySpriteForLoading = CSprite.CreateEmpty("test", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, pos, 0, 1);
            m_DummySpriteForLoading.GetGameObject().AddComponent<CAsyncSpriteComponent>();
            m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().AssetName = assetName;
            m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().AssetPathType = AssetPath.Type.StoryCharacter;
            m_isFileExists = true;
        } else {
            m_isFileExists = false;
        }
    }

    /// <summary>
    /// Returns true when there is nothing to wait for, either because the object is loaded or
    /// because no file exists. Otherwise it polls the placeholder and, once an object arrives,
    /// caches it, shows it and disposes the placeholder.
    /// </summary>
    public bool UpdateLoading() {
        if (m_Object != null) {
            return true;
        }

        if (!m_isFileExists) {
            return true;
        }

        if (m_face != null) {
            return false;
        }

        m_Object = m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().gotGameObject;
        if (m_Object == null) {
            return false;
        }

        characterCache.Add(m_Object);
        MoveObject();

        m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().gotGameObject = null;

        // Only characters built with an explicit face ID cache their icon; the rank constructor
        // sets a fallback list and so skips this.
        if (m_checkFaceList == null) {
            var iconTex = m_Object.transform.Find("icon");
            if (iconTex != null) {
                AddCache(string.Format(FORMAT_ICON, m_characterID), iconTex.gameObject);
            }
        }

        m_DummySpriteForLoading.Dispose();
        m_DummySpriteForLoading = null;

        return true;
    }

    void MoveObject() {
        // The loaded object is hidden under the scene cache and only a clone of its base child is
        // shown, so later instances can clone it again.
        m_Object.ActiveControl(false);
        m_Object.transform.SetParent(Unity.Scene.Cache.transform);

        m_base.MoveGameObject(GameObject.Instantiate(m_Object.transform.Find("base").gameObject));

        // Centres the base on a 1920x1080 screen and adds the given position as an offset; for
        // example, a 600x900 base at (0,0) lands at (660,90).
        m_pos = ((new Vector2(1920.0f, 1080.0f)) - m_base.GetSize()) / 2 + m_pos;
        m_base.SetPos(m_pos);

        ChangeFace(m_faceID);
    }


    /// <summary>
    /// True only while the placeholder exists, which means the async load is still pending.
    /// </summary>
    public bool IsLoading() {
        //File Load End に失敗した
        if (!m_isFileExists) {
            return false;
        }

        return !(m_DummySpriteForLoading == null);
    }


    /// <summary>
    /// Does nothing before the object is loaded; otherwise it replaces the face sprite with a clone
    /// of the matching face child.
    /// </summary>
    public void ChangeFace(int faceID) {
        //File Load End に失敗した
        if (m_isFileExists == false || m_Object == null)
            return;

        m_faceID = faceID;
        if (m_face != null) {
            m_face.Dispose();
        }

        var faceStr = string.Format(FORMAT_FACE, faceID);
        var charaTex = m_Object.transform.Find(faceStr);

        // 表情一致しない場合は表情妥当な表情差分を探す
        if (charaTex == null) {
            // Rank fallbacks are tried in list order; for example, rank S tries face 2 and then
            // face 5.
            if (m_checkFaceList != null) {
                foreach (var faceNo in m_checkFaceList) {
                    faceStr = string.Format(FORMAT_FACE, faceNo);
                    charaTex = m_Object.transform.Find(faceStr);
                    if (charaTex != null) break;
                }
            }

            // 見つからない場合は差分1番を探す
            if (charaTex == null) {
                faceStr = string.Format(FORMAT_FACE, 1);
                charaTex = m_Object.transform.Find(faceStr);
            }
        }

        var objTex = GameObject.Instantiate(charaTex.gameObject);
        // The clone's own position is kept as the face offset from the base, so SetPos can move
        // the face and body together.
        m_facePosDiff = new Vector2(objTex.SafeGetComponent<RectTransform>().position.x, objTex.SafeGetComponent<RectTransform>().position.y);
        m_face = new CSprite(objTex, "face", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, 0, 1);
        m_face.SetParent(m_base, false);
        m_face.SetPos(m_pos + m_facePosDiff);
    }

    public void ActiveControl(bool isActive) {
        if (m_base != null)
            m_base.ActiveControl(isActive);
        if (m_face != null)
            m_face.ActiveControl(isActive);
    }

    /// <summary>
    /// Setting isCacheClear also empties both static caches, which every instance shares.
    /// </summary>
    public void Dispose(bool isCacheClear = false) {
        if (m_DummySpriteForLoading != null) {
            m_DummySpriteForLoading.Dispose();
            m_DummySpriteForLoading = null;
        }
        if (m_base != null) {
            m_base.Dispose();
            m_base = null;
        }
        if (m_face != null) {
            m_face.Dispose();
            m_face = null;
        }
        if (isCacheClear) {
            ClearCache();
        }
    }

    /// <summary>
    /// Keeps only the first icon for each name and disposes any duplicate; a kept icon is renamed,
    /// hidden and parented under the scene cache.
    /// </summary>
    void AddCache(string name, GameObject obj) {
        foreach (var f in iconCache) {
            if (f != null && f.name.Equals(name)) {
                obj.Dispose();
                return;
            }
        }

        obj.transform.SetParent(Unity.Scene.Cache.transform);
        obj.name = name;
        obj.ActiveControl(false);

        iconCache.Add(obj);
    }

    /// <summary>
    /// Returns an active clone of the character's cached icon, or null when none is cached or the
    /// cache was cleared; the caller owns the clone.
    /// </summary>
    static public GameObject GetCache(int characterID) {
        return GetCache(string.Format(FORMAT_ICON, characterID));
    }

    static GameObject GetCache(string name) {
        if (iconCache == null) {
            return null;
        }

        GameObject result = null;
        foreach (var icon in iconCache) {
            if (icon != null && icon.name.Equals(name)) {
                result = GameObject.Instantiate(icon);
                result.ActiveControl(true);
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Disposes every cached icon and character object and nulls both lists; the next Init creates
    /// them again.
    /// </summary>
    static public void ClearCache() {
        if (iconCache == null) {
            return;
        }

        foreach (var icon in iconCache) {

            if (icon != null) {
                icon.Dispose();
            }
        }
        iconCache.Clear();
        iconCache = null;

        // キャラクター　キャッシュを削除
        foreach (var cha in characterCache) {

            if (cha != null) {
                cha.Dispose();
            }
        }
        characterCache.Clear();
        characterCache = null;
    }

    public void SetZ(int sortingOrder) {
        // Skips the work when the order is unchanged or the base has already been disposed.
        if (m_sortingOrder == sortingOrder || m_base == null)
            return;

        m_sortingOrder = sortingOrder;
        m_base.SetZ(sortingOrder);
        m_base.UpdatePos();
    }

    /// <summary>
    /// Moves nothing until both base and face exist; it applies the same centring as MoveObject, so
    /// pos is an offset from the centred spot.
    /// </summary>
    public void SetPos(Vector2 pos) {
        if (m_base != null && m_face != null) {
            m_pos = pos;
            m_pos = ((new Vector2(1920.0f, 1080.0f)) - m_base.GetSize()) / 2 + m_pos;

            m_base.SetPos(m_pos);
            m_face.SetPos(m_pos + m_facePosDiff);
        }
    }
};
