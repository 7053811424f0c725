// Stand-in for the Unity engine's Instantiate: copies a whole hierarchy, its components and their field values, with references into the original pointing into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // A null original fails here with a NullReferenceException, where Unity throws an
            // ArgumentException. Any other object that is neither a GameObject nor a Component
            // comes back as a shallow member-by-member copy that keeps its name unchanged. Unity's
            // Instantiate adds (Clone) to such a copy's name too.
            if ((object)source == null)
                return original.Copy();
            var map = new Dictionary<Object, Object>();
            GameObject root;
            EngineHost.quiet++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                if (parent != null)
                    root.transform.SetParent(parent, worldPositionStays);
                if (position != null)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                EngineHost.quiet--;
            }
            root.SyncTree();
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.SetActiveFlag(source.activeSelf);
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = CopyTree(child.gameObject, map).transform;
                t.parentT = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // Every field declared below the engine's own classes. Private fields that the copy's own
        // initializers already filled (a dictionary, say) keep that value, so copies share no private state.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
                ((Behaviour)copy).on = b.on;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object value = f.GetValue(source);
                    // Every value-type and string field is copied, private or not, and so is every
                    // public field of any type, even one marked NonSerialized; a public
                    // dictionary, for example, ends up shared. Unity's Instantiate copies only
                    // serialized fields and leaves the rest at the values the clone's own
                    // initializers give.
                    if (value is Object || value is Array || IsList(value) || value is UnityEventBase)
                        f.SetValue(copy, Map(value, map));
                    else if (f.FieldType.IsValueType || value is string || f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.GetValue(copy) == null)
                        f.SetValue(copy, value);
                }
            }
        }

        static bool IsList(object value)
        {
            return value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>);
        }

        // Objects of the copied hierarchy map to their copies; arrays, lists and events are copied
        // (events with their listeners re-aimed at the copies), anything else is shared.
        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            if (IsList(value))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(Map(item, map));
                return copy;
            }
            if (value is Delegate d)
            {
                Delegate copy = null;
                foreach (Delegate part in d.GetInvocationList())
                    copy = Delegate.Combine(copy, part.Target is Object target && map.TryGetValue(target, out Object mapped)
                        ? Delegate.CreateDelegate(part.GetType(), mapped, part.Method)
                        : part);
                return copy;
            }
            if (value is UnityEventBase)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                for (Type t = value.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        f.SetValue(copy, Map(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
