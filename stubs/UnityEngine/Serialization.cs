// Stand-in for Unity's serializer: the defaults it leaves in serialized fields, and Instantiate's
// copy of an object's hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Public fields, and private ones marked [SerializeField], up the type chain.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>
        /// Leaves no serializable class, list, array, string or UnityEvent field null.
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            // Nesting stops past depth 7 here, while Unity's serializer stops at a depth of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (IsSerializableClass(t) && !typeof(UnityEventBase).IsAssignableFrom(t))
                {
                    FillDefaults(value, depth + 1);
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.BeginLoad();
            GameObject root = CloneTree(source, parent, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            if (place || parent == null)
            {
                root.transform.position = place ? position : source.transform.position;
                root.transform.rotation = place ? rotation : source.transform.rotation;
            }
            Engine.EndLoad();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Type transformType = source.transform.GetType();
            var go = new GameObject(source.name, transformType == typeof(Transform) ? Type.EmptyTypes : new[] { transformType });
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c != source.transform && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t)
                    && !typeof(UnityEventBase).IsAssignableFrom(t) && !IsSerializableClass(t))
                {
                    continue;
                }
                f.SetValue(target, Copy(f.GetValue(source), map));
            }
        }

        /// <summary>
        /// References into the copied hierarchy point at the copies; serializable classes and lists
        /// are copied deep. Listeners added at run time are not copied.
        /// </summary>
        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when IsList(value.GetType()):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Copy(item, map));
                    return copy;
                case UnityEventBase _:
                    // The clone gets a new instance of the event's type, unlike Unity, which
                    // copies an event's serialized (persistent) listeners to the clone.
                    return Activator.CreateInstance(value.GetType());
            }
            if (!IsSerializableClass(value.GetType())) return value;
            // The clone keeps the value's runtime type, so a derived instance stays derived;
            // Unity's serializer, without SerializeReference, copies it as the field's declared
            // type and drops the derived data.
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
