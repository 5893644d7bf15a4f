// Stand-in for Unity's lights, animators, particles, canvas, render and quality settings, layers, system info. Not Unity.
using System;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public class Flare : Object { }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public LightRenderMode renderMode { get; set; } = LightRenderMode.Auto;
        public LightShadows shadows { get; set; } = LightShadows.None;
        public Flare flare { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float length, float normalizedTime)
        {
            fullPathHash = hash; this.length = length; this.normalizedTime = normalizedTime;
        }
        public int fullPathHash { get; }
        public float length { get; }
        // Whole part = loops done; 1 or more means the state has played to its end.
        public float normalizedTime { get; }
    }

    // Every state is a clip of ClipLength seconds that starts when the Animator is made (or Play is called)
    // and advances with the frame clock.
    public class Animator : Behaviour
    {
        internal const float ClipLength = 1f;

        sealed class State
        {
            internal double start = Now();
            internal int hash;
        }
        readonly State m_State = new State();   // readonly: a copy made by Instantiate starts afresh

        static double Now() { return EngineLoop.FrameCount / 60.0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State.hash, ClipLength, (float)((Now() - m_State.start) / ClipLength));
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (stateNameHash != 0) m_State.hash = stateNameHash;
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = 0f;
            m_State.start = Now() - normalizedTime * ClipLength;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        internal override Material DefaultMaterial() { return Material.Default("Default-Particle", "Particles/Alpha Blended"); }
    }

    // Nothing is drawn; the system only records whether it plays.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    // There is no Java side: calls do nothing and return the default value.
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
        public override string ToString() { return m_ClassName; }
    }
}
