// Stand-in for the Unity engine's Object: name, id, Unity's null for destroyed objects, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        // destroyed: gone, compares equal to null; dying: being torn down by EngineHost.DestroyNow.
        internal bool destroyed;
        internal bool dying;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            // This is plain reference equality, so a destroyed object is not Equal to null even
            // though == says it is. Unity's Equals treats a destroyed object as equal to null,
            // just as its == does.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        // Takes effect at the end of the frame, or once t seconds of game time have passed.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                EngineHost.Doom(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        // The game has one scene, so there is no other scene to survive into.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go.inScene || !includeInactive && !go.activeInHierarchy)
                    continue;
                if (go is T g)
                    found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t)
                        found.Add(t);
            }
            return found.ToArray();
        }

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }
}
