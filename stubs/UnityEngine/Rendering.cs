// Stand-in for Unity's rendering types: renderers, meshes, materials, shaders. Not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;

        // A renderer starts with its kind's shared default material.
        internal virtual Material DefaultMaterial() { return Material.Default("Default-Material", "Standard"); }

        Material[] Slots()
        {
            if (m_Materials == null) m_Materials = new[] { DefaultMaterial() };
            return m_Materials;
        }

        public Material sharedMaterial
        {
            get { var s = Slots(); return s.Length > 0 ? s[0] : null; }
            set { var s = Slots(); if (s.Length == 0) m_Materials = new[] { value }; else s[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])Slots().Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Like Unity: reading material gives this renderer its own copy of a shared material.
        public Material material
        {
            get { var s = Slots(); return s.Length > 0 ? Own(s, 0) : null; }
            set { sharedMaterial = value; if (value != null) value.m_Owner = this; }
        }
        public Material[] materials
        {
            get
            {
                var s = Slots();
                for (int i = 0; i < s.Length; i++) Own(s, i);
                return (Material[])s.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (var m in m_Materials) if (m != null) m.m_Owner = this;
            }
        }
        Material Own(Material[] slots, int i)
        {
            var m = slots[i];
            if (m == null || ReferenceEquals(m.m_Owner, this)) return m;
            var copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.m_Owner = this;
            slots[i] = copy;
            return copy;
        }

        // Box in the object's local space, before the transform; false when there is nothing to draw.
        internal virtual bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero; size = Vector3.zero;
            return false;
        }

        // World-space box around the local box's 8 corners after position, rotation and lossy scale.
        public Bounds bounds
        {
            get
            {
                var t = transform;
                if (t == null) return new Bounds(Vector3.zero, Vector3.zero);
                if (!LocalBounds(out var c, out var s)) return new Bounds(t.position, Vector3.zero);
                var e = s * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = t.TransformPoint(new Vector3(
                        c.x + ((i & 1) == 0 ? -e.x : e.x),
                        c.y + ((i & 2) == 0 ? -e.y : e.y),
                        c.z + ((i & 4) == 0 ? -e.z : e.z)));
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            var tm = gameObject.GetComponent<TextMesh>();
            if (tm != null) return tm.LocalBounds(out center, out size);
            var mf = gameObject.GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null)
            {
                var b = mf.sharedMesh.bounds;
                center = b.center; size = b.size;
                return true;
            }
            return base.LocalBounds(out center, out size);
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_Weights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        public void SetBlendShapeWeight(int index, float value)
        {
            // Meshes in this stub never have blend shapes, so blendShapeCount is 0 and every call
            // logs this error and stores nothing; in Unity a mesh with blend shapes accepts
            // weights for valid indices.
            if (sharedMesh == null || index < 0 || index >= sharedMesh.blendShapeCount)
            {
                Debug.LogError("SkinnedMeshRenderer.SetBlendShapeWeight: index " + index + " is out of bounds.");
                return;
            }
            m_Weights[index] = value;
        }

        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            if (sharedMesh == null) return base.LocalBounds(out center, out size);
            var b = sharedMesh.bounds;
            center = b.center; size = b.size;
            return true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Material DefaultMaterial() { return Material.Default("Sprites-Default", "Sprites/Default"); }

        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            if (sprite == null) return base.LocalBounds(out center, out size);
            sprite.LocalBox(out var c, out var s);
            center = c; size = s;
            return true;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        // Like Unity: reading mesh gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null || ReferenceEquals(m_Mesh.m_Owner, this)) return m_Mesh;
                var copy = (Mesh)m_Mesh.CloneAsset();
                copy.name = m_Mesh.name + " Instance";
                copy.m_Owner = this;
                m_Mesh = copy;
                return copy;
            }
            set { m_Mesh = value; if (value != null) value.m_Owner = this; }
        }
    }

    public class Mesh : Object
    {
        internal object m_Owner;
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        readonly string[] m_BlendShapes = new string[0];   // placeholder meshes have no blend shapes

        public Mesh() { }

        public Bounds bounds { get; set; }
        public int blendShapeCount { get { return m_BlendShapes.Length; } }
        public string GetBlendShapeName(int index)
        {
            if (index < 0 || index >= m_BlendShapes.Length) throw new ArgumentOutOfRangeException(nameof(index));
            return m_BlendShapes[index];
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                var v = value ?? new Vector3[0];
                foreach (var i in m_Triangles)
                    if (i >= v.Length)
                    {
                        Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                        return;
                    }
                if (v.Length != m_Vertices.Length)
                {
                    Array.Resize(ref m_Normals, m_Normals.Length == 0 ? 0 : v.Length);
                    Array.Resize(ref m_Uv, m_Uv.Length == 0 ? 0 : v.Length);
                    Array.Resize(ref m_Colors, m_Colors.Length == 0 ? 0 : v.Length);
                }
                m_Vertices = (Vector3[])v.Clone();
            }
        }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { SetChannel(ref m_Normals, value, "normals"); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { SetChannel(ref m_Uv, value, "uv"); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { SetChannel(ref m_Colors, value, "colors"); } }
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { SetTriangles(value, 0); }
        }

        void SetChannel<T>(ref T[] field, T[] value, string what)
        {
            var v = value ?? new T[0];
            if (v.Length != 0 && v.Length != m_Vertices.Length)
            {
                Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return;
            }
            field = (T[])v.Clone();
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices?.ToArray(); }
        /// <summary>
        /// Only channel 0 is stored, and any other channel is silently dropped, whereas Unity
        /// accepts several UV channels.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> inUVs) { if (channel == 0) uv = inUVs?.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors?.ToArray(); }
        public void SetTriangles(List<int> inTriangles, int submesh) { SetTriangles(inTriangles?.ToArray(), submesh); }
        public void SetTriangles(int[] inTriangles, int submesh)
        {
            var t = inTriangles ?? new int[0];
            // Only submesh 0 exists in this stub; Unity meshes can hold several submeshes set
            // through subMeshCount.
            if (submesh != 0) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
            foreach (var i in t)
                if (i < 0 || i >= m_Vertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return;
                }
            m_Triangles = (int[])t.Clone();
            RecalculateBounds();   // Unity does this when triangles are assigned
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0];
            m_Colors = new Color[0]; m_Triangles = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }
        /// <summary>
        /// This has no effect in this stub; in Unity it only tells the engine that the mesh will be
        /// updated often.
        /// </summary>
        public void MarkDynamic() { }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Per-vertex normals: the normalised sum of the face normals of the triangles using the vertex.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 u = m_Vertices[b] - m_Vertices[a], w = m_Vertices[c] - m_Vertices[a];
                var f = new Vector3(u.y * w.z - u.z * w.y, u.z * w.x - u.x * w.z, u.x * w.y - u.y * w.x);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++)
            {
                float len = (float)Math.Sqrt(n[i].sqrMagnitude);
                n[i] = len > 0f ? n[i] / len : Vector3.zero;
            }
            m_Normals = n;
        }

        internal override Object CloneAsset()
        {
            var copy = (Mesh)base.CloneAsset();
            copy.m_Owner = null;
            return copy;   // arrays are replaced, never changed in place, so sharing them is safe
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        // Every name gives a shader (there is no shader code to miss); the same name gives the same one.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know, but here a new shader
            // is made and cached under that name, and null is treated as the empty name.
            name = name ?? "";
            if (!s_Shaders.TryGetValue(name, out var s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
        /// <summary>
        /// Empty in this stub; there are no shaders to compile.
        /// </summary>
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        static readonly Dictionary<string, Material> s_Defaults = new Dictionary<string, Material>();
        internal object m_Owner;   // the renderer this instance was made for
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shader = source.shader;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        internal static Material Default(string name, string shader)
        {
            if (!s_Defaults.TryGetValue(name, out var m) || m == null)
            {
                m = new Material(Shader.Find(shader));
                m.name = name;
                s_Defaults[name] = m;
            }
            return m;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
        void SetColor(string name, Color value) { m_Colors[name] = value; }
        Color GetColor(string name) { return m_Colors.TryGetValue(name, out var c) ? c : Color.white; }
        void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out var t) ? t : null; }
        void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
        Vector2 GetTextureScale(string name) { return m_Scales.TryGetValue(name, out var v) ? v : Vector2.one; }

        internal override Object CloneAsset()
        {
            var copy = new Material(this);
            return copy;
        }
    }
}
