// Stand-in for the Unity engine's player loop: the host builds the scene, makes prefabs and steps frames of simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Every live GameObject and MonoBehaviour, in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        // loading: inside LoadScene's build; quiet: inside Instantiate. Either holds lifecycle calls back.
        internal static bool loading;
        internal static int quiet;

        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<Task> requests = new List<Task>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Raised once per frame after Update and coroutines (LeanTween steps its tweens here).
        public static event Action Tick;

        // Builds a scene in place of the current one, whose objects are all destroyed first (prefabs stay).
        // Objects made inside build() get no lifecycle calls while it runs; after it returns, every component
        // on an active-in-hierarchy scene object gets Awake then OnEnable (object creation order, components
        // in add order). Outside LoadScene, AddComponent on an active object calls Awake and OnEnable at once.
        public static void LoadScene(Action build)
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                DestroyNow(root);
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        (c as MonoBehaviour)?.Sync();
        }

        // Marks root and its whole hierarchy as a prefab asset: outside the scene, never gets lifecycle calls
        // (make it inside LoadScene's build, or inactive); Instantiate(prefab) gives a live scene copy.
        public static GameObject MakePrefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        // One frame of `seconds` game time (Time.deltaTime = seconds * Time.timeScale): waits for tracked web
        // requests (up to 30 s), runs the NextFrame queue, Start, Update, due Invokes, coroutines, Tick,
        // LateUpdate, WaitForEndOfFrame coroutines, then destroys what Destroy scheduled.
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.unscaledNow += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            WaitForRequests();
            Action[] actions;
            lock (nextFrame)
            {
                actions = nextFrame.ToArray();
                nextFrame.Clear();
            }
            foreach (Action action in actions)
                Guard(action);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all)
                if (b.live && b.started)
                    Call(b, "Update");
            MonoBehaviour.RunInvokes();
            Coroutine.RunAll(false);
            Guard(Tick);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started)
                    Call(b, "LateUpdate");
            Coroutine.RunAll(true);
            DestroyDue();
        }

        // Runs frames of 1/30 s until `seconds` have passed (at least one frame).
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30f - 0.001f));
            for (int i = 0; i < frames; i++)
                Frame(1f / 30f);
        }

        // Queues an action for the start of the next frame (Android messages, ad SDK callbacks); any thread.
        public static void NextFrame(Action action)
        {
            lock (nextFrame)
                nextFrame.Add(action);
        }

        // A web request in flight; Frame waits for it before stepping (so game time stays deterministic).
        public static void TrackRequest(Task task)
        {
            lock (requests)
                requests.Add(task);
        }

        static void WaitForRequests()
        {
            Task[] pending;
            lock (requests)
                pending = requests.ToArray();
            if (pending.Length == 0)
                return;
            try
            {
                Task.WaitAll(pending, TimeSpan.FromSeconds(30));
            }
            catch (AggregateException)
            {
            }
            lock (requests)
                requests.RemoveAll(t => t.IsCompleted);
        }

        internal static void Doom(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void DestroyDue()
        {
            while (true)
            {
                var due = doomed.Where(d => d.Value <= Time.now).ToList();
                if (due.Count == 0)
                    return;
                doomed.RemoveAll(d => d.Value <= Time.now);
                foreach (var d in due)
                    DestroyNow(d.Key);
            }
        }

        // OnDisable and OnDestroy for every component of the object (and of all below a GameObject),
        // then the object is gone: compares equal to null and has left its parent.
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.dying || obj is Transform)
                return;
            obj.dying = true;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree().ToList();
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                    g.components.ForEach(c => c.dying = true);
                }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour b)
                            TearDown(b);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour b)
                            behaviours.Remove(b);
                    }
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    TearDown(b);
                    behaviours.Remove(b);
                }
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void TearDown(MonoBehaviour b)
        {
            b.CancelInvoke();
            Coroutine.StopAll(b);
            if (b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (b.awoken)
                Call(b, "OnDestroy");
        }

        // The method of that name and parameter count, public or not, declared by the script or its bases
        // below MonoBehaviour; null if there is none.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[key] = found;
            }
            return found;
        }

        // Calls a message such as Update on the script; as in Unity, an exception is logged and the frame goes on.
        internal static void Call(MonoBehaviour b, string name, bool required = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null)
            {
                if (required)
                    Console.Error.WriteLine("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            try
            {
                if (m.Invoke(b, null) is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
