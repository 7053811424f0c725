// Stand-in for the Unity engine's MonoBehaviour: lifecycle state, Invoke/InvokeRepeating by method name and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public long order;
        }

        static readonly List<Invocation> invocations = new List<Invocation>();
        static long lastOrder;

        // awoken: Awake called; live: OnEnable called and OnDisable not since; started: Start called.
        internal bool awoken;
        internal bool live;
        internal bool started;

        // Awake once the object is first active, then OnEnable/OnDisable as the object and enabled flag change.
        internal void Sync()
        {
            if (EngineHost.loading || EngineHost.quiet > 0 || destroyed || dying || !go.inScene)
                return;
            bool active = go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake");
                active = go.activeInHierarchy;
            }
            bool now = active && on && !destroyed && !dying;
            if (now != live)
            {
                live = now;
                EngineHost.Call(this, now ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy)
                Coroutine.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { owner = this, method = methodName, due = Time.now + time, rate = -1f, order = ++lastOrder });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeatRate of zero or less is kept here as a one-time call that RunInvokes removes
            // after it runs, whereas Unity throws for a repeat rate that small.
            invocations.Add(new Invocation { owner = this, method = methodName, due = Time.now + time, rate = repeatRate, order = ++lastOrder });
        }

        public void CancelInvoke()
        {
            invocations.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public bool IsInvoking()
        {
            return invocations.Any(i => ReferenceEquals(i.owner, this));
        }

        public bool IsInvoking(string methodName)
        {
            return invocations.Any(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        // Calls what is due by now, earliest first; a repeating call runs once for every period passed.
        // Calls scheduled while this runs wait for the next frame.
        internal static void RunInvokes()
        {
            long last = lastOrder;
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invocations)
                    if (i.order <= last && i.due <= Time.now && (next == null || i.due < next.due))
                        next = i;
                if (next == null)
                    return;
                if (next.rate > 0f)
                    next.due += next.rate;
                else
                    invocations.Remove(next);
                EngineHost.Call(next.owner, next.method, true);
            }
        }

        // Unity refuses a coroutine on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy || !go.inScene)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return new Coroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
                routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.StopAll(this, c => c.routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.StopAll(this, c => c.method == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
