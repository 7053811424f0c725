// Stand-in for the Unity engine's GameObject: name, tag, active flags, components, SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform t;
        bool self = true;
        // Set on the root of a prefab.
        internal bool asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(t = rect ? new RectTransform() : new Transform());
            EngineHost.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted here. Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return t; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return self; }
        }

        public bool activeInHierarchy
        {
            get { return self && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
        }

        // Part of the scene: not destroyed and not inside a prefab.
        internal bool inScene
        {
            get { return !destroyed && !t.root.gameObject.asset; }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (self == value)
                return;
            self = value;
            SyncTree();
        }

        // Brings Awake/OnEnable/OnDisable of this object and its children in line with their active flags.
        internal void SyncTree()
        {
            foreach (GameObject go in Tree().ToArray())
                foreach (Component c in go.components.ToArray())
                    (c as MonoBehaviour)?.Sync();
        }

        // This object and all below it, depth first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in t.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b)
                EngineHost.behaviours.Add(b);
        }

        internal void SetActiveFlag(bool value)
        {
            self = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && GetComponent(need) == null)
                        AddComponent(need);
            if (componentType == typeof(RectTransform))
            {
                if (!(t is RectTransform))
                    SwapTransform(new RectTransform());
                return t;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        // A UI object's Transform is a RectTransform: the plain one is replaced in place.
        void SwapTransform(RectTransform rect)
        {
            rect.CopyFrom(t);
            rect.go = this;
            rect.parentT = t.parentT;
            if (t.parentT != null)
                t.parentT.children[t.parentT.children.IndexOf(t)] = rect;
            foreach (Transform child in t.children)
                child.parentT = rect;
            rect.children.AddRange(t.children);
            components[components.IndexOf(t)] = rect;
            t.destroyed = true;
            t = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// The walk reaches inactive parents and their components too. Unity's GetComponentInParent
        /// without includeInactive returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform p = t; p != null; p = p.parent)
            {
                T found = p.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // Calls the method of that name (public or not) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b))
                    continue;
                MethodInfo m = EngineHost.FindMethod(b.GetType(), methodName, value != null ? 1 : 0)
                    ?? EngineHost.FindMethod(b.GetType(), methodName, value != null ? 0 : 1);
                if (m == null)
                    continue;
                received = true;
                try
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // A params object[] receiver gets the value as its one element.
                    object arg = ps.Length == 1 && ps[0].ParameterType == typeof(object[]) && !(value is object[]) ? new object[] { value } : value;
                    m.Invoke(b, ps.Length == 1 ? new[] { arg } : null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            if (!received)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        // An object name, or a path such as "Canvas/MainUI/btn"; active scene objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.name != parts[0] || !go.inScene)
                    continue;
                Transform found = parts.Length == 1 ? go.t : go.t.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                    return found.gameObject;
            }
            return null;
        }
    }
}
