// Stand-in for Unity's Resources and TextAsset: assets read from a folder on disk. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        // UTF-8 unless a byte order mark says otherwise.
        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }
        public override string ToString() { return text; }
    }

    // Resources.Load(path) looks in Root for a file whose name without extension is the path's last part:
    //   .png .jpg .jpeg .tga .bmp .gif .psd -> Texture2D (a Sprite when a Sprite is asked for), blank, 64x64
    //   .sprite -> Sprite, .prefab -> GameObject with a SpriteRenderer (both blank), .mat -> Material
    //   any other extension -> TextAsset with the file's bytes.
    // A path with no file gives null. The same path gives the same object until the engine is reset.
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_Images = { ".png", ".jpg", ".jpeg", ".tga", ".bmp", ".gif", ".psd" };

        static Resources() { EngineLoop.s_ResetHooks += () => s_Loaded.Clear(); }

        // Stand-in setting: the folder that plays Unity's Resources folders. Default: the folder named by
        // the environment variable GAME_RESOURCES, else "Resources" beside the running assembly.
        public static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                    s_Root = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
                }
                return s_Root;
            }
            set { s_Root = value; s_Loaded.Clear(); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            if (s_Loaded.TryGetValue(key, out var cached) && cached != null) return cached;
            foreach (var file in Candidates(path))
            {
                var obj = Make(file, type, Path.GetFileNameWithoutExtension(file));
                if (obj == null) continue;
                s_Loaded[key] = obj;
                return obj;
            }
            return null;
        }

        static IEnumerable<string> Candidates(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            string dir = Path.Combine(Root, slash < 0 ? "" : path.Substring(0, slash));
            string name = slash < 0 ? path : path.Substring(slash + 1);
            if (!Directory.Exists(dir)) yield break;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files) if (Path.GetFileNameWithoutExtension(f) == name) yield return f;
            foreach (var f in files)
                if (Path.GetFileNameWithoutExtension(f) != name
                    && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) yield return f;
        }

        static Object Make(string file, Type type, string name)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object obj;
            if (Array.IndexOf(s_Images, ext) >= 0)
                obj = type == typeof(Sprite) ? (Object)Placeholders.Sprite(name) : Placeholders.Texture(name);
            else if (ext == ".sprite") obj = Placeholders.Sprite(name);
            else if (ext == ".mat") obj = Placeholders.Asset(typeof(Material), name);
            else if (ext == ".prefab")
            {
                var go = Placeholders.SpriteObject(name);
                EngineLoop.MakeAsset(go);
                obj = go;
            }
            else obj = new TextAsset(File.ReadAllBytes(file)) { name = name };
            return type.IsInstanceOfType(obj) ? obj : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
