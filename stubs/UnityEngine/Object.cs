// Stand-in for Unity's UnityEngine core: object tree, components, messages. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal int m_InstanceId = NewId();
        internal static int NewId() { return ++s_NextId; }
        string m_Name = "";
        internal bool m_Destroyed;       // gone: compares equal to null
        internal bool m_DestroyPending;  // Destroy() called, removed at end of frame

        public string name { get { return GetNameCore(); } set { SetNameCore(value); } }
        internal virtual string GetNameCore() { return m_Name; }
        internal virtual void SetNameCore(string value) { m_Name = value ?? ""; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_Destroyed); }
        public override int GetHashCode() { return m_InstanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_DestroyPending) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            obj.m_DestroyPending = true;
            EngineLoop.s_PendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            EngineLoop.DestroyNow(obj);
        }

        // Assets (textures, meshes, text assets...) are copied field by field; override to deep-copy.
        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneTree(go);
            if (original is Component c)
            {
                int index = c.m_GameObject.m_Components.IndexOf(c);
                return Cloner.CloneTree(c.m_GameObject).m_Components[index];
            }
            var copy = original.CloneAsset();
            copy.SetNameCore(original.name + "(Clone)");
            Cloner.Rebirth(copy);
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in EngineLoop.AllSceneComponents(false))
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var c in EngineLoop.AllSceneComponents(false))
                if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Constructing;
        internal GameObject m_GameObject;

        public Component() { m_GameObject = s_Constructing; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.transform; } }
        internal override string GetNameCore() { return m_GameObject != null ? m_GameObject.name : ""; }
        internal override void SetNameCore(string value) { if (m_GameObject != null) m_GameObject.name = value; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.m_Awoken && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy)
                    mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal Messages m_Messages;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        internal void Send(string message)
        {
            if (m_Messages == null) m_Messages = Messages.For(GetType());
            Messages.Invoke(this, m_Messages.Get(message));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;   // root of a prefab/asset tree: not in the scene, gets no messages

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = (Transform)Create(rect ? typeof(RectTransform) : typeof(Transform));
            m_Components.Add(m_Transform);
            EngineLoop.s_Roots.Add(this);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null ? !m_IsAsset : p.m_GameObject.activeInHierarchy;
            }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any integer is accepted in this stub; Unity only allows layers 0 to 31 and logs an error
        /// for a value outside that range.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored as the tag in this stub, whereas Unity rejects a tag that is not
        /// defined in the project's tag list and throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.ActivationChanged(this, now);
        }

        Component Create(Type type)
        {
            var saved = Component.s_Constructing;
            Component.s_Constructing = this;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = this;
                return c;
            }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { Component.s_Constructing = saved; }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                var rt = (RectTransform)Create(typeof(RectTransform));
                m_Transform.MoveStateTo(rt);
                m_Components[0] = rt;
                m_Transform = rt;
                return rt;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            return AddComponentRaw(type);
        }
        internal Component AddComponentRaw(Type type)
        {
            var comp = Create(type);
            m_Components.Add(comp);
            if (comp is MonoBehaviour mb)
            {
                EngineLoop.s_Behaviours.Add(mb);
                if (activeInHierarchy) EngineLoop.Wake(mb);
            }
            return comp;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components) if (c is T t) list.Add(t);
            foreach (var child in go.m_Transform.m_Children) Collect(child.m_GameObject, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in EngineLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.name == parts[i];
                }
                if (ok && rooted && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }
        /// <summary>
        /// An index outside the child list throws the List's ArgumentOutOfRangeException here,
        /// while Unity throws its own exception for a child index that is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.Normalized(); } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.EulerAngles(); }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value.Normalized() : (m_Parent.rotation.Inverse() * value).Normalized(); }
        }
        // World scale, ignoring skew from rotated parents.
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }
        public Vector3 TransformPoint(Vector3 point)
        {
            var p = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            p = m_LocalRotation.Inverse() * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (var p = parent; p != null; p = p.m_Parent)
                if (p == this) { Debug.LogError("Can't make '" + name + "' a child of its own descendant."); return; }
            var go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Detach();
            m_Parent = parent;
            if (parent == null) EngineLoop.s_Roots.Add(go);
            else parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                if (parent == null) m_LocalScale = ws;
                else { var ps = parent.lossyScale; m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive) EngineLoop.ActivationChanged(go, nowActive);
        }
        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineLoop.s_Roots.Remove(m_GameObject);
            m_Parent = null;
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineLoop.s_Roots.IndexOf(m_GameObject);
        }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null) Move(m_Parent.m_Children, this, index);
            else Move(EngineLoop.s_Roots, m_GameObject, index);
        }
        static void Move<T>(List<T> list, T item, int index)
        {
            if (!list.Remove(item)) return;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }

        public Transform Find(string name)
        {
            if (name == null) return null;
            return FindPath(this, name.Split('/'), 0);
        }
        public Transform FindChild(string name) { return Find(name); }
        static Transform FindPath(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            foreach (var c in t.m_Children)
                if (c.m_GameObject.name == parts[i])
                {
                    var r = FindPath(c, parts, i + 1);
                    if (r != null) return r;
                }
            return null;
        }

        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }
        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;
            public ChildEnumerator(Transform outer) { m_Outer = outer; }
            public object Current { get { return m_Outer.GetChild(m_Index); } }
            public bool MoveNext() { return ++m_Index < m_Outer.childCount; }
            public void Reset() { m_Index = -1; }
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }
        internal void MoveStateTo(Transform other)
        {
            other.CopyFrom(this);
            other.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = other;
            foreach (var c in m_Children) { c.m_Parent = other; other.m_Children.Add(c); }
            m_Children.Clear();
            m_Parent = null;
            m_Destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        // Position of the pivot relative to the anchors' reference point in the parent's rect.
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorOffset(); }
            set { var off = AnchorOffset(); localPosition = new Vector3(value.x + off.x, value.y + off.y, localPosition.z); }
        }
        // Host: the rectangle in local space (x, y = bottom-left corner relative to the pivot).
        public Rect rect
        {
            get { var size = RectSize(); return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y); }
        }
        internal Vector2 RectSize()
        {
            var prt = parent as RectTransform;
            if (prt == null) return sizeDelta;
            var ps = prt.RectSize();
            return new Vector2(sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x, sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y);
        }
        Vector2 AnchorOffset()
        {
            var prt = parent as RectTransform;
            if (prt == null) return Vector2.zero;
            var ps = prt.RectSize();
            float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x, ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
            return new Vector2((ax - prt.pivot.x) * ps.x, (ay - prt.pivot.y) * ps.y);
        }
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
            }
        }
    }
}
