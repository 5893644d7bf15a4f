// Stand-in for Unity's player loop: frames, messages, coroutines, destruction. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static Action s_ResetHooks = null;   // other stand-in parts clear their static state here

        public static int FrameCount { get; private set; }
        // Exceptions thrown by game code inside messages and coroutines (also written to standard error).
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>
        /// Each frame runs Start, Update, coroutines waiting on yield null, LateUpdate,
        /// end-of-frame coroutines and pending destroys, but never calls FixedUpdate, unlike
        /// Unity's player loop, which runs it on fixed time steps.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Input.BeginFrame();
            StartPass();
            int n = s_Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Messages.Invoke(b, b.m_Messages.Update);
            }
            Coroutines.ResumeAfterUpdate();
            n = s_Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Messages.Invoke(b, b.m_Messages.LateUpdate);
            }
            Coroutines.ResumeEndOfFrame();
            ProcessDestroys();
            Input.EndFrame();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        public static void Reset()
        {
            foreach (var go in s_Roots.ToArray()) MarkGone(go);
            foreach (var b in s_Behaviours) b.m_Destroyed = true;
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            Coroutines.Clear();
            Camera.s_Cameras.Clear();
            Exceptions.Clear();
            FrameCount = 0;
            Input.Reset();
            Random.Reset();
            Application.ResetState();
            s_ResetHooks?.Invoke();
        }

        // Takes a freshly made GameObject out of the scene: it becomes an asset (a prefab) that gets no
        // messages and is not found by Find/FindObjectOfType; Instantiate of it makes scene objects.
        public static void MakeAsset(GameObject root)
        {
            root.m_Transform.SetParent(null, false);
            s_Roots.Remove(root);
            root.m_IsAsset = true;
        }

        static void MarkGone(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            foreach (var t in go.m_Transform.m_Children) MarkGone(t.m_GameObject);
        }

        static void StartPass()
        {
            for (int round = 0; round < 16; round++)
            {
                bool any = false;
                for (int i = 0; i < s_Behaviours.Count; i++)
                {
                    var b = s_Behaviours[i];
                    if (b.m_Started || !b.m_Awoken || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    any = true;
                    if (Messages.Invoke(b, b.m_Messages.Start) is IEnumerator e && b.isActiveAndEnabled) b.StartCoroutine(e);
                }
                if (!any) break;
            }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Console.Error.WriteLine("[Exception] " + e);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            if (b.m_Messages == null) b.m_Messages = Messages.For(b.GetType());
            Messages.Invoke(b, b.m_Messages.Get("Awake"));
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) b.Send("OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
                if (active)
                {
                    if (!go.activeInHierarchy) return;
                    if (!b.m_Awoken) Wake(b);
                    else if (b.enabled) b.Send("OnEnable");
                }
                else
                {
                    if (b.m_Awoken && b.enabled) b.Send("OnDisable");
                    Coroutines.StopAll(b);
                }
            }
            foreach (var t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf && (!active || go.activeInHierarchy)) ActivationChanged(t.m_GameObject, active);
        }

        // Scene objects, roots in creation order, each tree depth first.
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>();
            foreach (var root in s_Roots.ToArray())
            {
                if (root.m_IsAsset || root.m_Destroyed) continue;
                stack.Push(root.m_Transform);
                while (stack.Count > 0)
                {
                    var t = stack.Pop();
                    yield return t.m_GameObject;
                    for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
                }
            }
        }
        internal static IEnumerable<Component> AllSceneComponents(bool includeInactive)
        {
            foreach (var go in AllSceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray()) yield return c;
            }
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) { DestroyTree(go); go.m_Transform.Detach(); MarkGone(go); return; }
            if (obj is Component c)
            {
                if (c is MonoBehaviour b) Retire(b);
                c.m_GameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            go.m_DestroyPending = true;
            foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour b) Retire(b);
            foreach (var t in go.m_Transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
        }
        static void Retire(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            if (b.m_Awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) b.Send("OnDisable");
                b.Send("OnDestroy");
            }
            Coroutines.StopAll(b);
        }
    }

    // Finds and calls the messages a MonoBehaviour type declares (any access level, base classes too).
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
        readonly Type m_Type;
        readonly Dictionary<string, MethodInfo> m_Methods = new Dictionary<string, MethodInfo>();
        internal readonly MethodInfo Start, Update, LateUpdate;

        Messages(Type type)
        {
            m_Type = type;
            Start = Get("Start");
            Update = Get("Update");
            LateUpdate = Get("LateUpdate");
        }

        internal static Messages For(Type type)
        {
            if (!s_Cache.TryGetValue(type, out var m)) s_Cache[type] = m = new Messages(type);
            return m;
        }

        internal MethodInfo Get(string name)
        {
            if (m_Methods.TryGetValue(name, out var found)) return found;
            MethodInfo mi = null;
            // Only methods that take no parameters are found here, so a message with arguments,
            // such as OnCollisionEnter(Collision) or OnApplicationPause(bool), is never called,
            // unlike Unity, which calls those too.
            for (var t = m_Type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            m_Methods[name] = mi;
            return mi;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method)
        {
            if (method == null) return null;
            try { return method.Invoke(target, null); }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); }
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// This AsyncOperation has only isDone, which only this assembly sets, unlike Unity's, which
    /// also has progress, priority, allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal AsyncOperation m_WaitOp;
        internal int m_WaitFrame;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static List<Coroutine> s_Waiting = new List<Coroutine>();     // yield null / AsyncOperation
        static List<Coroutine> s_EndOfFrame = new List<Coroutine>();  // yield WaitForEndOfFrame

        internal static void Clear() { s_Waiting = new List<Coroutine>(); s_EndOfFrame = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            owner.m_Coroutines.Add(co);
            Run(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in owner.m_Coroutines) co.m_Done = true;
            owner.m_Coroutines.Clear();
        }

        static void Run(Coroutine co)
        {
            while (!co.m_Done)
            {
                var owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy) { co.m_Done = true; owner.m_Coroutines.Remove(co); return; }
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); more = false; }
                if (!more) { Finish(co); return; }
                var y = co.m_Routine.Current;
                if (y is WaitForEndOfFrame) { s_EndOfFrame.Add(co); return; }
                if (y is Coroutine c)
                {
                    if (c.m_Done) continue;
                    c.m_Waiters.Add(co);
                    return;
                }
                if (y is IEnumerator e2)
                {
                    var child = Start(owner, e2);
                    if (child.m_Done) continue;
                    child.m_Waiters.Add(co);
                    return;
                }
                co.m_WaitOp = y as AsyncOperation;   // null or anything else: wait one frame
                co.m_WaitFrame = EngineLoop.FrameCount;
                s_Waiting.Add(co);
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            var waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (var w in waiters) Run(w);
        }

        internal static void ResumeAfterUpdate()
        {
            var list = s_Waiting;
            s_Waiting = new List<Coroutine>();
            var keep = new List<Coroutine>();
            foreach (var co in list)
            {
                if (co.m_Done) continue;
                bool ready = co.m_WaitFrame < EngineLoop.FrameCount && (co.m_WaitOp == null || co.m_WaitOp.isDone);
                if (ready) Run(co); else keep.Add(co);
            }
            keep.AddRange(s_Waiting);
            s_Waiting = keep;
        }

        internal static void ResumeEndOfFrame()
        {
            var list = s_EndOfFrame;
            s_EndOfFrame = new List<Coroutine>();
            foreach (var co in list) if (!co.m_Done) Run(co);
        }
    }
}
