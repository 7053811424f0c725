// Stand-in for the Unity engine's coroutines: Coroutine, the yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A coroutine waits until it is done.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            get { return true; }
        }

        public virtual float progress
        {
            get { return 1f; }
        }
    }

    // Yielded like a nested routine: waits frame by frame while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        // The routine and the nested routines it yielded, innermost on top.
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double until;
        int frame;
        bool done;

        // Runs at once up to the first yield.
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner;
            this.routine = routine;
            this.method = method;
            stack.Push(routine);
            running.Add(this);
            Step();
        }

        void Step()
        {
            while (!done && stack.Count > 0)
            {
                bool more;
                try
                {
                    more = stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                frame = Time.frameCount;
                if (y is WaitForSeconds w)
                    until = Time.now + w.seconds;
                return;
            }
            Stop();
        }

        // Anything but WaitForEndOfFrame resumes in a later frame than the one it was yielded in.
        bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || frame == Time.frameCount)
                return false;
            if (wait is WaitForSeconds)
                return Time.now >= until;
            if (wait is AsyncOperation op)
                return op.isDone;
            if (wait is Coroutine c)
                return c.done;
            return true;
        }

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        // Steps every coroutine whose wait is over: the ones after Update, or the WaitForEndOfFrame ones.
        internal static void RunAll(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.Ready(endOfFrame))
                    c.Step();
        }

        internal static void StopAll(MonoBehaviour owner, Func<Coroutine, bool> match = null)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && (match == null || match(c)))
                    c.Stop();
        }
    }
}
