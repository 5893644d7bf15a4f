// Stand-in for Unity's textures and sprites, and the blank placeholders that replace the missing art. Not Unity.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47
    }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;   // made on first use; a new texture is blank white

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored and no mip levels are made, though Unity builds a mip
        /// chain when it is true; the format is only recorded, and pixels stay full-precision Color
        /// whatever it is, whereas Unity stores them in that format, so values Unity would round
        /// there stay exact here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative.");
            m_Width = width; m_Height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        Color[] Pixels()
        {
            if (m_Pixels == null)
            {
                m_Pixels = new Color[m_Width * m_Height];
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
            }
            return m_Pixels;
        }

        public Color[] GetPixels() { return (Color[])Pixels().Clone(); }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Width * m_Height)
                throw new ArgumentException("Array size must be at least width*height");
            m_Pixels = (Color[])colors.Clone();
        }
        Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.white;
            x = Wrap(x, m_Width); y = Wrap(y, m_Height);
            return Pixels()[y * m_Width + x];
        }
        int Wrap(int i, int n)
        {
            if (wrapMode == TextureWrapMode.Clamp) return i < 0 ? 0 : i >= n ? n - 1 : i;
            i %= n;
            return i < 0 ? i + n : i;
        }

        // u, v in 0..1; samples the four nearest texels like a bilinear filter.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color a = Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color b = Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Lerp(a, b, fy);
        }
        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>
        /// Empty here, so nothing is uploaded; in Unity, Apply sends the changed pixels to the GPU,
        /// and that step is needed before rendering shows them.
        /// </summary>
        public void Apply() { }

        // The art is missing, so image data is not decoded: the texture keeps its size and pixels.
        public bool LoadImage(byte[] data) { return data != null; }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            if (m_Pixels != null) copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored; in Unity it sets the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;          // pixels from the rect's bottom-left corner
        float m_PixelsPerUnit;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null."); return null; }
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit,
            };
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        // Box in world units around the pivot (which sits at the object's origin).
        internal void LocalBox(out Vector3 center, out Vector3 size)
        {
            float w = m_Rect.width / m_PixelsPerUnit, h = m_Rect.height / m_PixelsPerUnit;
            size = new Vector3(w, h, 0f);
            center = new Vector3(w * 0.5f - m_Pivot.x / m_PixelsPerUnit, h * 0.5f - m_Pivot.y / m_PixelsPerUnit, 0f);
        }
    }

    // Stand-in only (not Unity): the blank pieces that replace the missing art. All have one fixed size.
    public static class Placeholders
    {
        public const int Size = 64;
        public const float PixelsPerUnit = 100f;

        public static Texture2D Texture(string name)
        {
            var t = new Texture2D(Size, Size);
            t.name = name ?? "";
            return t;
        }

        // Centred pivot, 100 pixels per unit.
        public static Sprite Sprite(string name)
        {
            var s = UnityEngine.Sprite.Create(Texture(name), new Rect(0f, 0f, Size, Size), new Vector2(0.5f, 0.5f), PixelsPerUnit);
            s.name = name ?? "";
            return s;
        }

        // A GameObject (in the scene) carrying a SpriteRenderer with a blank sprite.
        public static GameObject SpriteObject(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            return go;
        }

        internal static Object Asset(Type type, string name)
        {
            if (type == typeof(Sprite)) return Sprite(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture(name);
            if (type == typeof(TextAsset)) return new TextAsset("") { name = name };
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (type == typeof(Mesh)) return new Mesh { name = name };
            if (type == typeof(Font)) return new Font(name);
            if (type == typeof(Shader)) return Shader.Find(name);
            return null;
        }
    }
}
