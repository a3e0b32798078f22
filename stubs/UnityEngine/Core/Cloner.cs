// Stand-in for Unity's object cloning behind Object.Instantiate (Unity engine, not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy with its components and their serialized fields; references to
    /// objects inside the copied hierarchy are pointed at their copies.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component src, Component dst)>();
            GameObject clone = CopyObjects(source, map, pairs);
            foreach (var (src, dst) in pairs)
            {
                if (src is Transform st)
                {
                    ((Transform)dst).CopyLocalFrom(st);
                    continue;
                }
                if (src is Behaviour sb)
                {
                    ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                }
                dst.hideFlags = src.hideFlags;
                CopyFields(src, dst, map, 0);
            }
            clone.name = source.name + "(Clone)";

            var ct = clone.m_Transform;
            var srcT = source.m_Transform;
            if (position.HasValue || worldSpace || parent == null)
            {
                // World pose of the original (or the one given), kept under the new parent.
                Vector3 worldPos = position ?? srcT.position;
                Quaternion worldRot = rotation ?? srcT.rotation;
                Vector3 worldScale = position.HasValue ? srcT.localScale : srcT.lossyScale;
                ct.m_Parent = parent;
                ct.position = worldPos;
                ct.rotation = worldRot;
                ct.localScale = worldScale;
                if (parent != null && !position.HasValue)
                {
                    Vector3 ps = parent.lossyScale;
                    ct.localScale = new Vector3(
                        ps.x == 0f ? 0f : worldScale.x / ps.x,
                        ps.y == 0f ? 0f : worldScale.y / ps.y,
                        ps.z == 0f ? 0f : worldScale.z / ps.z);
                }
            }
            else
            {
                ct.m_Parent = parent;
            }
            if (parent != null)
            {
                parent.m_Children.Add(ct);
            }
            else
            {
                EngineLoop.AddRoot(clone);
            }
            EngineLoop.Refresh(clone);
            return map[original];
        }

        /// <summary>Creates the copied GameObjects and blank components, recording original → copy.</summary>
        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name, source.m_Transform is RectTransform, false);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.hideFlags = source.hideFlags;
            map[source] = clone;
            foreach (var c in source.m_Components)
            {
                Component copy;
                if (c is Transform)
                {
                    copy = clone.m_Transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.Attach(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in source.m_Transform.m_Children)
            {
                var childClone = CopyObjects(child.m_GameObject, map, pairs);
                childClone.m_Transform.m_Parent = clone.m_Transform;
                clone.m_Transform.m_Children.Add(childClone.m_Transform);
            }
            return clone;
        }

        private static bool IsCoreType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object) || t == typeof(ValueType);

        /// <summary>
        /// The fields copied for a type: Unity's rule (public or [SerializeField], not static, readonly
        /// or [NonSerialized]) for the project's types; every instance field for stand-in types, except
        /// [NonSerialized] ones.
        /// </summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out var cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool stub = t.Assembly == s_StubAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    if (stub || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly))
                    {
                        list.Add(f);
                    }
                }
            }
            cached = list.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        /// <summary>Whether values of a type are copied (primitives, strings, enums, structs, engine objects, serializable classes, arrays and lists of those).</summary>
        private static bool IsSerializable(Type t)
        {
            // Any struct passes this check, so its value is copied. Unity serializes a custom
            // struct only when the struct is marked [Serializable], so a field of an unmarked
            // struct is not copied in a Unity clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Arrays of arrays and lists of lists pass these checks and are copied here. Unity
            // serializes no nested container, so such a field is not copied in a Unity clone.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.IsClass && !t.IsAbstract && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == s_StubAssembly;
            }
            return false;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in FieldsOf(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        /// <summary>Copies one value: engine objects are remapped, collections and serializable classes copied deeply.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the copy. Unity's serializer does not keep null for a
                // field of a serializable plain class: a Unity clone gets a new default instance
                // there.
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _:
                    return value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return type.IsValueType ? value : null;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType)
            {
                // Boxed copy; fields that hold references are copied the same way.
                object boxed = value;
                CopyFields(value, boxed, map, depth + 1);
                return boxed;
            }
            object instance = CreateInstance(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        /// <summary>New instance through the parameterless constructor, or uninitialized when there is none.</summary>
        internal static object CreateInstance(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
