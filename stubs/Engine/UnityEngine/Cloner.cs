// Stand-in of the Unity engine: what Instantiate does (clone a hierarchy, copy serialized fields, re-point references inside it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // IsNotSerialized and IsSerializable read the [NonSerialized] and [Serializable] marks Unity's serializer follows.

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            PlayerLoop.BeginDefer();
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                GameObject root = CloneObject(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) root.m_Transform.SetParent(parent, worldStays);
                if (setPose)
                {
                    root.m_Transform.position = position;
                    root.m_Transform.rotation = rotation;
                }
                foreach (KeyValuePair<Component, Component> pair in pairs)
                    if (pair.Value is MonoBehaviour) PlayerLoop.Sync((MonoBehaviour)pair.Value);
            }
            finally
            {
                PlayerLoop.EndDefer();
            }
            return (Object)map[original];
        }

        // The object, its components (made but not filled yet) and its children, all live in the current scene.
        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            if (source.m_Transform is RectTransform) go.AddComponent<RectTransform>();
            Transform st = source.m_Transform, t = go.m_Transform;
            map[st] = t;
            pairs.Add(new KeyValuePair<Component, Component>(st, t));
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children) CloneObject(child.m_GameObject, t, map, pairs);
            return go;
        }

        // Serialized fields: in the game's scripts public or [SerializeField] fields of types Unity serializes;
        // in the engine's own classes every field that is not [NonSerialized].
        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] cached;
            if (s_FieldCache.TryGetValue(type, out cached)) return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.DeclaringType.Assembly != s_Engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    fields.Add(f);
                }
            cached = fields.ToArray();
            s_FieldCache[type] = cached;
            return cached;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            // Unity serializes no collection of collections, but this check accepts a List whose
            // element is itself a List or an array, and also an array of Lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t == typeof(object)) return false;
            if (t.Assembly == s_Engine) return true;
            return t.IsSerializable && (t.IsValueType || t.Assembly != typeof(object).Assembly);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is UnityEventBase) return CopyEvent((UnityEventBase)value, map);
            if (depth > 10) return null;
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                if (value is IDictionary)
                {
                    IDictionary srcDict = (IDictionary)value, dstDict = (IDictionary)Activator.CreateInstance(t);
                    foreach (DictionaryEntry e in srcDict) dstDict[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                    return dstDict;
                }
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) dst.Add(CopyValue(item, map, depth + 1));
                return dst;
            }
            if (t.Assembly == s_Engine && t.IsValueType) return value;
            if (!(t.IsSerializable || t.Assembly == s_Engine) || t.Assembly == typeof(object).Assembly) return value;
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            return copy;
        }

        // The copy keeps the listeners; one bound to an object inside the cloned hierarchy now calls that object's clone.
        static UnityEventBase CopyEvent(UnityEventBase source, Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(source.GetType(), true);
            // Unity's Instantiate copies only persistent listeners, so a clone there starts
            // without those added by AddListener; this stub copies them too, re-pointed to the
            // clone in the same way as persistent ones.
            copy.m_Calls.Clear();
            foreach (Delegate call in source.m_Calls)
            {
                object target;
                if (call.Target is Object && map.TryGetValue(call.Target, out target))
                    copy.m_Calls.Add(Delegate.CreateDelegate(call.GetType(), target, call.Method));
                else
                    copy.m_Calls.Add(call);
            }
            copy.m_PersistentCalls.Clear();
            foreach (KeyValuePair<Delegate, object[]> call in source.m_PersistentCalls)
            {
                object target;
                if (call.Key.Target is Object && map.TryGetValue(call.Key.Target, out target))
                    copy.AddPersistentCall(Delegate.CreateDelegate(call.Key.GetType(), target, call.Key.Method), call.Value);
                else
                    copy.AddPersistentCall(call.Key, call.Value);
            }
            return copy;
        }
    }
}
