// Stand-in for Unity's UnityEngine core: Time, Input, Screen, Application, Debug, attributes. Not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Time, Input, Screen, Application and Debug fake Unity's per-frame globals for a host-driven
    /// loop. Time advances a fixed 1/60 second per counted frame, unlike Unity, whose deltaTime
    /// varies. Input turns host-set mouse state into press and release edges in BeginFrame. The
    /// rest return fixed values or write to the console.
    /// </summary>
    public static class Time
    {
        internal const float Step = 1f / 60f;
        public static float deltaTime { get { return Step; } }
        public static float time { get { return (float)(EngineLoop.FrameCount / 60.0); } }
        /// <summary>
        /// Derived from the frame count like time, unlike Unity, where it is wall-clock time and
        /// keeps running when frames stall.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)(EngineLoop.FrameCount / 60.0); } }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId; this.position = position; this.phase = phase;
        }
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 s_Mouse;
        static bool s_Pressed, s_WasPressed, s_Down, s_Up;
        static Touch[] s_Touches = new Touch[0];

        // Host: where the mouse is (pixels, origin bottom left) and whether button 0 is held, for the next Frame().
        public static void SetMouse(Vector3 position, bool pressed) { s_Mouse = position; s_Pressed = pressed; }
        // Host: the touches of the next Frame() only (they are cleared after it).
        public static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        public static Vector3 mousePosition { get { return s_Mouse; } }
        /// <summary>
        /// Only button 0 is tracked here, while Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        internal static void BeginFrame()
        {
            s_Down = s_Pressed && !s_WasPressed;
            s_Up = !s_Pressed && s_WasPressed;
            s_WasPressed = s_Pressed;
        }
        internal static void EndFrame() { s_Touches = new Touch[0]; }
        internal static void Reset()
        {
            s_Mouse = Vector3.zero;
            s_Pressed = s_WasPressed = s_Down = s_Up = false;
            s_Touches = new Touch[0];
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = 3
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080, where Unity reports the real window or display size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        static readonly string s_Base = Path.Combine(Path.GetTempPath(), "game");
        static string s_Persistent = Path.Combine(s_Base, "persistent");
        static string s_Cache = Path.Combine(s_Base, "cache");

        // Host: the folders may be set before the game starts; they are created when read.
        public static string persistentDataPath { get { return Ensure(s_Persistent); } set { s_Persistent = value; } }
        public static string temporaryCachePath { get { return Ensure(s_Cache); } set { s_Cache = value; } }
        public static string streamingAssetsPath { get; set; } = Path.Combine(s_Base, "StreamingAssets");
        public static string bundleIdentifier { get; set; } = "com.example.game";
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        // Host: true once the game called Quit().
        public static bool QuitRequested { get; private set; }

        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
        public static void Quit() { QuitRequested = true; }

        static string Ensure(string dir)
        {
            try { Directory.CreateDirectory(dir); } catch (IOException) { }
            return dir;
        }
        internal static void ResetState() { QuitRequested = false; targetFrameRate = -1; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("[Warning] " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + Text(message)); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
