// The host: plays Unity's part for the game's scripts. It builds the scene (HostScene), then runs frames
// and reads commands, one a line, from standard input; at the end of input it exits.
//   wait N                 runs N frames
//   tap X Y | tap NAME     press one frame, release the next, one frame more; at a screen point (1920x1080,
//                          origin top left) or at the centre of the topmost shown object that NAME names (its
//                          object name, sprite name or text)
//   hold NAME N            presses on it for N frames, then releases (the release frame and one more)
//   hold X Y [X2 Y2] N     the same at a screen point, or with two fingers at once at two points (the mouse at the
//                          first), as a player presses two lanes together
//   drag X1 Y1 X2 Y2 N     presses at the first point, moves to the second over N frames, releases
//                          (tap, hold and drag press the mouse button and, as a phone does, one finger's touch)
//   type TEXT              enters TEXT into the focused input field
//   clear                  empties the focused input field (the player deleting its text)
//   screen                 prints each shown sprite and text as drawn (SceneRoot/Canvas's layers Layer1, Overlay and
//                          Mask, then the LoadingMask canvas; each by sorting order): [layer:]order, object name,
//                          x y w h (screen pixels, origin top left), [sprite name], "text", a=alpha when not 1
// Option: --data DIR (default ./data): persistentDataPath = DIR/persistent, temporaryCachePath = DIR/cache.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else { Console.Error.WriteLine("usage: Host [--data DIR] < commands"); return 2; }
            }
            HostScene.Build(data);

            string line;
            while ((line = Console.In.ReadLine()) != null && !Application.QuitRequested)
            {
                try { Run(line.Trim()); }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.Error.WriteLine("host: bad command: " + line);
                }
            }
            return 0;
        }

        public static void Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (a[0])
            {
                case "wait": Frames(Int(a[1])); break;
                case "tap":
                    if (a.Length == 3) Tap(new Vector2(Float(a[1]), Float(a[2])), 1);
                    else if (Find(a[1], out var p)) Tap(p, 1);
                    break;
                case "hold":
                    if (a.Length == 3) { if (Find(a[1], out var h)) Tap(h, Math.Max(1, Int(a[2]))); }
                    else if (a.Length == 4) Tap(new Vector2(Float(a[1]), Float(a[2])), Math.Max(1, Int(a[3])));
                    else Tap(new Vector2(Float(a[1]), Float(a[2])), Math.Max(1, Int(a[5])), new Vector2(Float(a[3]), Float(a[4])));
                    break;
                case "drag": Drag(new Vector2(Float(a[1]), Float(a[2])), new Vector2(Float(a[3]), Float(a[4])), Math.Max(1, Int(a[5]))); break;
                case "type":
                    var field = InputField.focused;
                    if (field != null) field.TypeText(line.Substring(4).TrimStart());
                    else Console.Error.WriteLine("host: type: no input field has the focus");
                    break;
                case "clear":
                    if (InputField.focused != null) InputField.focused.text = "";
                    else Console.Error.WriteLine("host: clear: no input field has the focus");
                    break;
                case "screen": PrintScreen(); break;
                default: Console.Error.WriteLine("host: unknown command: " + line); break;
            }
        }

        static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // Each frame waits for the HTTP requests in flight (at most 30 s), so a request ends between two frames and a
        // run repeats whatever the network's timing (the game's clock is a fixed 1/60 s a frame).
        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.QuitRequested; i++)
            {
                var waited = Stopwatch.StartNew();
                while (WWW.InFlight > 0 && waited.Elapsed.TotalSeconds < 30) Thread.Sleep(1);
                EngineLoop.Frame();
            }
        }

        // Screen points have their origin top left; the engine's mouse position bottom left.
        static void Mouse(Vector2 p, bool pressed) { Input.SetMouse(new Vector3(p.x, Screen.height - p.y, 0f), pressed); }

        // As on a phone, a press is also one finger's touch (id 0), in the phase of the frame that follows.
        // A second point is a second finger (id 1), pressed and released with the first.
        static void Finger(Vector2 p, TouchPhase phase, Vector2? p2 = null)
        {
            var t = new Touch(0, new Vector2(p.x, Screen.height - p.y), phase);
            Input.SetTouches(p2 == null ? new[] { t } : new[] { t, new Touch(1, new Vector2(p2.Value.x, Screen.height - p2.Value.y), phase) });
        }

        static void Tap(Vector2 p, int frames, Vector2? p2 = null)
        {
            Mouse(p, true);
            Finger(p, TouchPhase.Began, p2);
            Frames(1);
            for (int i = 1; i < frames; i++)
            {
                Finger(p, TouchPhase.Stationary, p2);
                Frames(1);
            }
            Mouse(p, false);
            Finger(p, TouchPhase.Ended, p2);
            Frames(2);
        }

        static void Drag(Vector2 from, Vector2 to, int frames)
        {
            Mouse(from, true);
            Finger(from, TouchPhase.Began);
            Frames(1);
            for (int i = 1; i <= frames; i++)
            {
                Mouse(from + (to - from) * ((float)i / frames), true);
                Finger(from + (to - from) * ((float)i / frames), TouchPhase.Moved);
                Frames(1);
            }
            Mouse(to, false);
            Finger(to, TouchPhase.Ended);
            Frames(2);
        }

        static bool Find(string name, out Vector2 centre)
        {
            var hit = Shown().LastOrDefault(s => s.Name == name || s.Sprite == name || s.Text == name);
            centre = hit == null ? Vector2.zero : new Vector2(hit.X + hit.W / 2f, hit.Y + hit.H / 2f);
            if (hit == null) Console.Error.WriteLine("host: nothing named " + name + " is shown");
            return hit != null;
        }

        public sealed class Item
        {
            public int Order, Group;   // Group: the canvas layer it is drawn in (Layer1, Overlay, Mask, LoadingMask)
            public string Layer;       // that layer's name, but for Layer1
            public string Name, Sprite, Text;
            public float X, Y, W, H, Alpha;
        }

        public static void PrintScreen()
        {
            Console.Out.WriteLine("-- screen, frame " + EngineLoop.FrameCount);
            foreach (var s in Shown())
            {
                string line = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}",
                    (s.Layer == null ? "" : s.Layer + ":") + s.Order.ToString(CultureInfo.InvariantCulture), s.Name, R(s.X), R(s.Y), R(s.W), R(s.H));
                if (s.Sprite != null) line += " [" + s.Sprite + "]";
                if (s.Text != null) line += " \"" + s.Text.Replace("\n", "\\n") + "\"";
                if (s.Alpha < 0.995f) line += string.Format(CultureInfo.InvariantCulture, " a={0:0.00}", s.Alpha);
                Console.Out.WriteLine(line);
            }
        }

        static int R(float v) { return (int)Math.Round(v); }

        // Every shown sprite and text as drawn: the canvas layers in their order (Layer1, Overlay, Mask, then the
        // LoadingMask canvas), each by sorting order, in scene order where that is equal.
        public static List<Item> Shown()
        {
            var list = new List<Item>();
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                int group = Layer(c.transform, out string layer);
                Item item = null;
                if (c is Image img && img.enabled && img.sprite != null)
                    item = FromRect(img.rectTransform, group == 3, View(c.gameObject), img.color.a, img.sprite.name, null);
                else if (c is Text txt && txt.enabled)
                    item = FromRect(txt.rectTransform, group == 3, View(c.gameObject), txt.color.a, null, txt.text);
                else if (c is SpriteRenderer sr && sr.enabled && sr.sprite != null)
                    item = FromBounds(sr.bounds, View(c.gameObject), sr.color.a, sr.sprite.name, null);
                else if (c is TextMesh tm && tm.text.Length > 0 && tm.GetComponent<MeshRenderer>() is MeshRenderer mr && mr.enabled)
                    item = FromBounds(mr.bounds, View(c.gameObject), tm.color.a, null, tm.text);
                if (item == null || item.Alpha < 0.005f) continue;
                if (item.X >= Screen.width || item.Y >= Screen.height || item.X + item.W <= 0 || item.Y + item.H <= 0) continue;
                var renderer = c.GetComponent<Renderer>();
                item.Order = renderer != null ? renderer.sortingOrder : 0;
                item.Name = c.gameObject.name;
                item.Group = group;
                item.Layer = layer;
                list.Add(item);
            }
            return list.OrderBy(s => s.Group).ThenBy(s => s.Order).ToList();
        }

        // 0 Layer1 (and anything outside the canvases), 1 Overlay, 2 Mask, 3 the LoadingMask canvas (pixels).
        static int Layer(Transform t, out string name)
        {
            name = null;
            int group = 0;
            for (; t.parent != null; t = t.parent)
                if (t.parent.gameObject == HostScene.Canvas && t.name != "Layer1")
                {
                    name = t.name;
                    group = t.name == "Overlay" ? 1 : 2;
                }
            if (t.gameObject == HostScene.LoadingCanvas) { name = t.name; group = 3; }
            return group;
        }

        static Item FromRect(RectTransform rt, bool pixels, Camera view, float alpha, string sprite, string text)
        {
            var r = rt.rect;
            var a = rt.TransformPoint(new Vector3(r.x, r.y, 0f));
            var b = rt.TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            return Box(a, b, pixels, view, alpha, sprite, text);
        }

        static Item FromBounds(Bounds bounds, Camera view, float alpha, string sprite, string text)
        {
            var e = bounds.size * 0.5f;
            return Box(bounds.center - e, bounds.center + e, false, view, alpha, sprite, text);
        }

        // The camera that draws the object: the main camera if it is on and its culling mask holds the object's
        // layer, else another camera that is on and holds it (the live's note camera, while the main one is off),
        // else the main camera.
        static Camera View(GameObject go)
        {
            int bit = 1 << go.layer;
            var main = HostScene.Camera;
            if (main.isActiveAndEnabled && (main.cullingMask & bit) != 0) return main;
            foreach (var cam in UnityEngine.Object.FindObjectsOfType<Camera>())
                if (cam != main && cam.isActiveAndEnabled && (cam.cullingMask & bit) != 0) return cam;
            return main;
        }

        // World corners to a screen box with its origin top left (the LoadingMask canvas is in pixels already).
        static Item Box(Vector3 a, Vector3 b, bool pixels, Camera view, float alpha, string sprite, string text)
        {
            if (!pixels)
            {
                a = view.WorldToScreenPoint(a);
                b = view.WorldToScreenPoint(b);
            }
            float x0 = Math.Min(a.x, b.x), x1 = Math.Max(a.x, b.x), y0 = Math.Min(a.y, b.y), y1 = Math.Max(a.y, b.y);
            return new Item { X = x0, Y = Screen.height - y1, W = x1 - x0, H = y1 - y0, Alpha = alpha, Sprite = sprite, Text = text };
        }
    }
}
