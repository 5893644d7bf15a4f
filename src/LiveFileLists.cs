/*
 * Keeps a reference-counted list of keyed files and loads them one after another, in list order,
 * through AssetsLoaderASync. addPath registers a key or adds a reference to it. LoadUpdate moves
 * loading forward, and isLoadSuccess, isLoadError and getLoadError each call it, so polling them
 * drives the load. A finished entry keeps its bytes and, when the loader yields an asset bundle,
 * an inactive copy of the bundle's first asset adjusted for the current quality settings.
 * getPrefabAndDec and getBytesAndDec each use up one reference; when the count reaches zero the
 * entry is released and dropped from the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LiveFileLists
{
    private string loadErrorMsg;
    
    public class OneInfo
    {
        public string key;
        public string file;
        public FileType type;
        public GameObject prefab;
        public byte[] binary;
        public int count;
        public AssetsLoaderASync loader;

        public OneInfo(string key, string path, FileType type)
        {
            this.key = key;
            this.file = path;
            this.type = type;
        }
        public void Remove()
        {
            if(prefab != null)
            {
                GameObject.Destroy(prefab);
            }
            prefab = null;
            binary = null;
            file = null;
        }
    }

    private List<OneInfo> list = new List<OneInfo>();
    //データの取得
    public OneInfo get(string key)
    {
        foreach(OneInfo info in list)
        {
            if(info.key == key)
            {
                return info;
            }
        }
        return null;
    }
    public GameObject getPrefabAndDec(string key)
    {
        return getPrefabAndDec((Transform)null, key);
    }
    public GameObject getPrefabAndDec(GameObject parent, string key)
    {
        if(parent == null)
        {
            return getPrefabAndDec((Transform)null, key);
        }
        return getPrefabAndDec(parent.transform, key);
    }
    /// <summary>
    /// Returns a fresh, active copy of the stored template, named without Unity's (Clone) suffix;
    /// for an unknown key or a missing template it returns null and uses up no reference.
    /// </summary>
    public GameObject getPrefabAndDec(Transform parent, string key)
    {
        OneInfo info = get(key);
        if(info == null || info.prefab == null)
        {
            return null;
        }
        GameObject obj = GameObject.Instantiate(info.prefab) as GameObject;
        obj.name = info.prefab.name;
        obj.SetActive(true);
        // The copy is made before the reference is dropped, because releasing the last reference
        // destroys the template.
        DecAndRemoveAssets(info);
        if(obj == null)
        {
            return null;
        }
        if(parent != null)
        {
            obj.transform.SetParent(parent, true);
        }
        return obj;
    }
    public byte[] getBytesAndDec(string key)
    {
        OneInfo info = get(key);
        if(info == null)
        {
            return null;
        }
        // The array is taken before the release clears info.binary, so the caller still receives
        // it.
        byte[] bytes = info.binary;
        DecAndRemoveAssets(info);
        return bytes;
    }

    private bool DecAndRemoveAssets(OneInfo info)
    {
        if(info == null)
        {
            return true;
        }
        info.count--;
        if(info.count <= 0)
        {
            info.Remove();
            list.Remove(info);
            return true;
        }
        return false;
    }
    private bool DecAndRemoveAssets(string key)
    {
        return DecAndRemoveAssets( get(key) );
    }

    /// <summary>
    /// A repeated key only increments the count and ignores the new path and type: adding "a" twice
    /// takes two get calls to release it.
    /// </summary>
    public void addPath(string key, string path, LiveFileLists.FileType type)
    {
        OneInfo info = get(key);
        if(info != null)
        {
            info.count++;
            return;
        }
        info = new OneInfo(key, path, type);
        info.count = 1;
        list.Add(info);
    }
    public void RemoveAll()
    {
        foreach(OneInfo info in list)
        {
            info.Remove();
        }
        list.Clear();
        index = 0;
    }


    private int index=0;
    public void LoadUpdate()
    {
        if(loadErrorMsg != null)
        {
            return;
        }
        while(index < list.Count)
        {
            OneInfo info = list[index];
            if(info == null)
            {
                index++;
                continue;
            }
            // Starts a new loader and breaks out of the loop, so its result is checked on a later
            // call.
            if(info.loader == null)
            {
                info.loader = new AssetsLoaderASync(info.file, (info.type & FileType.Prefab) != 0, (info.type & FileType.Obfuscation) != 0, true);
            }
            else
            {
                if(info.loader.isDone)
                {
                    info.binary = info.loader.bytes;
                    AssetBundle asset = info.loader.assetBundle;
                    if(asset != null)
                    {
                        info.prefab = getPrefab(asset);
                        info.prefab.SetActive(false);
                    }
                    info.loader.Dispose();
                    info.loader = null;
                    // After a finished entry the loop goes straight on to the next one in the same
                    // call and starts its loader.
                    index++;
                    continue;
                }
                else if(info.loader.error != null)
                {
                    // The error is kept and stops all further loading, since LoadUpdate returns at
                    // once while loadErrorMsg is set.
                    loadErrorMsg = info.loader.error;
                    break;
                }
            }
            break;
        }
    }
    public bool isLoadSuccess()
    {
        LoadUpdate();
        // Also true for an empty list; false after an error, because index stays on the failed
        // entry.
        if(index >= list.Count)
        {
            return true;
        }
        return false;
    }
    public bool isLoadError()
    {
        LoadUpdate();
        if(loadErrorMsg != null)
        {
            return true;
        }
        return false;
    }
    public string getLoadError()
    {
        LoadUpdate();
        return loadErrorMsg;
    }

    public GameObject getPrefab(AssetBundle asset)
    {
        if(asset == null)
        {
            return null;
        }
        UnityEngine.Object[] bundles = asset.LoadAllAssets();
        if(bundles == null || bundles.Length <= 0)
        {
            return null;
        }
        GameObject obj = GameObject.Instantiate(bundles[0]) as GameObject;
        obj.name = bundles[0].name;
        ObjectCheck(obj.transform);
        return obj;
    }
    void ObjectCheck(Transform t)
    {
        Renderer rends = t.GetComponent<Renderer>();
        if(null != rends)
        {
            // Reading materials gives this renderer its own material instances, so changing
            // shaders leaves the bundle's shared materials alone.
            foreach(var m in rends.materials)
            {
                string shaderName = m.shader.name;
                // Below High quality, a shader named with a "_low" suffix is tried, falling back
                // to the original name when none is found.
                if(LivePlayer.QualityType_Shader != LivePlayer.QualityType.High)
                {
                    shaderName += "_low";
                }
                Shader shader = Shader.Find(shaderName);
                if(null == shader || shader.name != shaderName)
                {
                    shader = Shader.Find(m.shader.name);
                }
                m.shader = shader;
            }
        }
        Light[] lights = t.GetComponents<Light>();
        if(lights != null)
        {
            foreach(var l in lights)
            {
                // High quality gets per-pixel lights with soft shadows; otherwise only directional
                // lights stay per-pixel, the rest go per-vertex, and shadows and flares are
                // removed.
                if(LivePlayer.QualityType_Light == LivePlayer.QualityType.High)
                {
                    l.renderMode = LightRenderMode.ForcePixel;
                    l.shadows = LightShadows.Soft;
                }
                else{
                    if(LightType.Directional == l.type)
                    {
                        l.renderMode = LightRenderMode.ForcePixel;
                    }
                    else{
                        l.renderMode = LightRenderMode.ForceVertex;
                    }
                    l.shadows = LightShadows.None;
                    l.flare = null;
                }
            }
        }
        // Colliders and GraphicRaycasters are destroyed on every object in the hierarchy, since
        // this method recurses into each child.
        DeleteObjects<Collider>(t);
        DeleteObjects<GraphicRaycaster>(t);
        
        foreach(Transform t2 in t)
        {
            ObjectCheck(t2);
        }
    }
    public void DeleteObjects<T>(Transform t)
    {
        var t_com = t.GetComponents<T>();
        foreach(var t_c in t_com)
        {
            GameObject.Destroy(t_c as UnityEngine.Object);
        }
    }

    ~LiveFileLists()
    {
    }
    
    public enum FileType
    {
        Prefab = 1,
        Bytes = 2,
        Obfuscation = 4
    }
    
}
