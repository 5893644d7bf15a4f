// Stand-in for Unity's AssetBundle: placeholder bundles that name the blank assets they hold. Not Unity.
//
// Placeholder bundle format (plain UTF-8 text, the server stand-in serves such files):
//   line 1: ASSETBUNDLE
//   then one asset a line:  name            a GameObject carrying a SpriteRenderer with a blank sprite
//                           name:Type       an asset of that type: Sprite, Texture2D, Texture, TextAsset (empty
//                                           text), Material, Mesh, Font, Shader or GameObject (bare)
//                           name:TextAsset=TEXT  a TextAsset whose text is the rest of the line (one line, trimmed)
//                           name:C1,C2      a GameObject carrying components C1, C2 (SpriteRenderer, Camera,
//                                           Animator, Light, ... or any loaded Component class by name); a
//                                           SpriteRenderer listed there also gets a blank sprite
//                           parent/child    a child GameObject of the GameObject `parent` (deeper paths too), with
//                                           a SpriteRenderer, or with the components named after ':'
//   Blank lines and lines starting with '#' are skipped; a BOM and '\r' are ignored. A parent that is not
//   listed itself is a bare GameObject (and, at the top, an asset too). Names match without regard to case.
//   LoadAsset<Sprite>/<Texture2D> of a sprite GameObject gives its sprite/texture; of any other GameObject
//   entry, a blank one named like it. LoadAsset<SomeComponent> gives the component on the GameObject.
// Anything else (wrong first line, missing file) fails to load, giving null as Unity does.
// Blank sprites and textures are 64x64 pixels (Placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; isDone = true; }
        public AssetBundle assetBundle { get; }
    }

    public class AssetBundle : Object
    {
        internal const string Magic = "ASSETBUNDLE";

        sealed class Entry
        {
            internal string name;
            internal Type assetType;          // an asset type, or null for a GameObject
            internal List<Type> components;   // for a GameObject: null = SpriteRenderer with a blank sprite
            internal string text;             // a TextAsset's text (name:TextAsset=TEXT), or null
            internal List<Entry> children = new List<Entry>();
            internal readonly Dictionary<Type, Object> loaded = new Dictionary<Type, Object>();
        }

        readonly List<Entry> m_Entries = new List<Entry>();   // top-level assets, in file order
        bool m_Unloaded;

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            byte[] data;
            try { data = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = Parse(data);
            if (bundle != null) bundle.name = Path.GetFileName(path);
            else Debug.LogError("Failed to read data for the AssetBundle '" + path + "'.");
            return bundle;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = Parse(binary);
            if (bundle == null) Debug.LogError("Failed to read data for the AssetBundle.");
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }

        static AssetBundle Parse(byte[] data)
        {
            if (data == null) return null;
            string text;
            try { text = new UTF8Encoding(false, true).GetString(data); }
            catch (ArgumentException) { return null; }
            var lines = text.TrimStart('\uFEFF').Split('\n');
            if (lines.Length == 0 || lines[0].Trim() != Magic) return null;
            var bundle = new AssetBundle();
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!bundle.Add(line)) { Debug.LogError("AssetBundle: bad placeholder line '" + line + "'."); return null; }
            }
            return bundle;
        }

        bool Add(string line)
        {
            string path = line, types = null, text = null;
            int colon = line.IndexOf(':');
            if (colon >= 0) { path = line.Substring(0, colon).Trim(); types = line.Substring(colon + 1); }
            int equals = types == null ? -1 : types.IndexOf('=');
            if (equals >= 0) { text = types.Substring(equals + 1); types = types.Substring(0, equals); }
            var parts = path.Split('/');
            foreach (var p in parts) if (p.Length == 0) return false;

            Entry e = null;
            var level = m_Entries;
            foreach (var part in parts)
            {
                e = level.Find(x => string.Equals(x.name, part, StringComparison.OrdinalIgnoreCase));
                if (e == null) { e = new Entry { name = part, components = new List<Type>() }; level.Add(e); }
                level = e.children;
            }
            e.assetType = null;
            e.components = null;
            e.text = text;
            if (types == null) return true;
            var list = new List<Type>();
            foreach (var raw in types.Split(','))
            {
                var n = raw.Trim();
                if (n.Length == 0) continue;
                var t = ResolveType(n);
                if (t == null) return false;
                if (typeof(Component).IsAssignableFrom(t)) list.Add(t);
                else if (t == typeof(GameObject)) continue;
                else if (parts.Length == 1 && e.assetType == null) e.assetType = t;
                else return false;
            }
            if (e.assetType != null && list.Count > 0) return false;
            if (text != null && e.assetType != typeof(TextAsset)) return false;
            e.components = e.assetType == null ? list : null;
            return true;
        }

        static readonly Type[] s_AssetTypes =
        {
            typeof(GameObject), typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(TextAsset), typeof(Material),
            typeof(Mesh), typeof(Font), typeof(Shader),
        };

        static readonly Dictionary<string, Type> s_Resolved = new Dictionary<string, Type>();

        static Type ResolveType(string name)
        {
            if (!s_Resolved.TryGetValue(name, out var type)) s_Resolved[name] = type = FindType(name);
            return type;
        }

        static Type FindType(string name)
        {
            foreach (var t in s_AssetTypes) if (t.Name == name) return t;
            var engine = typeof(Object).Assembly;
            var found = engine.GetType("UnityEngine." + name) ?? engine.GetType("UnityEngine.UI." + name);
            if (found != null && typeof(Component).IsAssignableFrom(found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { all = ex.Types; }
                foreach (var t in all)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            return null;
        }

        Entry Find(string name)
        {
            if (name == null) return null;
            foreach (var e in m_Entries) if (string.Equals(e.name, name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        // The entry's own object: its asset, or its GameObject (made once, kept out of the scene).
        Object Main(Entry e)
        {
            var key = e.assetType ?? typeof(GameObject);
            if (e.loaded.TryGetValue(key, out var obj) && obj != null) return obj;
            obj = e.text != null ? new TextAsset(e.text) { name = e.name } : e.assetType != null ? Placeholders.Asset(e.assetType, e.name) : Build(e, null);
            e.loaded[key] = obj;
            return obj;
        }

        // Made outside the scene first, so that no component gets Awake (a prefab asset is not live).
        static GameObject Build(Entry e, Transform parent)
        {
            var go = new GameObject(e.name);
            if (parent == null) EngineLoop.MakeAsset(go);
            else go.transform.SetParent(parent, false);
            if (e.components == null) go.AddComponent<SpriteRenderer>().sprite = Placeholders.Sprite(e.name);
            else foreach (var t in e.components) if (go.GetComponent(t) == null) go.AddComponent(t);
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite == null) sr.sprite = Placeholders.Sprite(e.name);
            foreach (var child in e.children) Build(child, go.transform);
            return go;
        }

        // The asset as `type`: the entry's object if it is one; for a GameObject entry, its component of
        // that type, or a blank placeholder of an asset type (e.g. a Sprite) named like the entry.
        Object As(Entry e, Type type)
        {
            var main = Main(e);
            if (type.IsInstanceOfType(main)) return main;
            if (e.assetType != null) return null;
            var go = (GameObject)main;
            if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                if (type.IsInstanceOfType(sr.sprite)) return sr.sprite;
                if (type.IsInstanceOfType(sr.sprite.texture)) return sr.sprite.texture;
            }
            if (e.loaded.TryGetValue(type, out var obj) && obj != null) return obj;
            obj = Placeholders.Asset(type, e.name);
            if (obj != null) e.loaded[type] = obj;
            return obj;
        }

        bool Usable(string what)
        {
            if (!m_Unloaded) return true;
            Debug.LogError("AssetBundle." + what + ": the AssetBundle '" + name + "' has been unloaded.");
            return false;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (!Usable("LoadAsset")) return null;
            var e = Find(name);
            return e == null ? null : As(e, type ?? typeof(Object));
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object
        {
            var all = LoadAllAssets(typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        public Object[] LoadAllAssets(Type type)
        {
            if (!Usable("LoadAllAssets")) return new Object[0];
            var list = new List<Object>();
            foreach (var e in m_Entries)
            {
                var obj = As(e, type);
                if (obj != null) list.Add(obj);
            }
            return list.ToArray();
        }

        // unloadAllLoadedObjects: also destroy what was loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            if (!unloadAllLoadedObjects) return;
            foreach (var e in m_Entries)
                foreach (var obj in e.loaded.Values)
                    if (obj != null && !(obj is Shader)) DestroyImmediate(obj, true);
        }
    }
}
