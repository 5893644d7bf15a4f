// Stand-in for Unity's Instantiate: copies a GameObject tree and its components' field values. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Engine components (this assembly) get every field copied. Game scripts get what Unity serializes:
    // public or [SerializeField] fields of serializable types; the rest keep their constructor values.
    // References to objects inside the copied tree point to the copies.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneNode(original, null, map);
            root.m_Transform.CopyFrom(original.m_Transform);
            root.m_Transform.localPosition = original.m_Transform.position;
            root.m_Transform.localRotation = original.m_Transform.rotation;
            root.m_Transform.localScale = original.m_Transform.lossyScale;
            root.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            root.m_IsAsset = false;
            if (root.activeInHierarchy) EngineLoop.ActivationChanged(root, true);
            return root;
        }

        static GameObject CloneNode(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            if (parent == null) go.m_IsAsset = true;   // no Awake until every field is copied
            else go.m_Transform.SetParent(parent.m_Transform, false);
            go.m_Transform.CopyFrom(src.m_Transform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var copy = go.AddComponentRaw(c.GetType());
                map[c] = copy;
            }
            foreach (var child in src.m_Transform.m_Children) CloneNode(child.m_GameObject, go, map);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsStatic) continue;
                    if (engine)
                    {
                        if (f.IsInitOnly) continue;
                        f.SetValue(dst, CopyShallow(f.GetValue(src), map));
                    }
                    else if (IsSerialized(f))
                        f.SetValue(dst, CopySerialized(f.GetValue(src), f.FieldType, map, 0));
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && map.TryGetValue(o, out var c) ? c : v;
        }

        static object CopyShallow(object v, Dictionary<Object, Object> map)
        {
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return Remap(v, map);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == s_Engine) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0], false);
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.IsValueType || t.IsClass) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopySerialized(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (declared.IsArray)
            {
                if (v == null) return Array.CreateInstance(declared.GetElementType(), 0);
                var a = (Array)v;
                var copy = Array.CreateInstance(declared.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopySerialized(a.GetValue(i), declared.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(declared);
                if (v != null)
                    foreach (var item in (IList)v) copy.Add(CopySerialized(item, declared.GetGenericArguments()[0], map, depth + 1));
                return copy;
            }
            // A null field of a [Serializable] class type stays null in the copy here, whereas
            // Unity's serializer does not keep null for such fields and gives the clone a new
            // instance with default values.
            if (v == null || v is string || declared.IsPrimitive || declared.IsEnum) return v;
            if (v is Object) return Remap(v, map);
            if (declared.IsValueType && declared.Assembly == s_Engine) return v;
            if (depth > 7) return null;
            // [Serializable] class or struct of the game: a new value with its serialized fields copied.
            var obj = Activator.CreateInstance(v.GetType(), true);
            for (var t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsStatic && IsSerialized(f)) f.SetValue(obj, CopySerialized(f.GetValue(v), f.FieldType, map, depth + 1));
            return obj;
        }

        internal static void Rebirth(Object copy)
        {
            copy.m_InstanceId = Object.NewId();
            copy.m_Destroyed = false;
            copy.m_DestroyPending = false;
        }
    }
}
