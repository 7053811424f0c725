// Replacement for the LeanTween library: one running tween (or delayed call) and the setters the game
// chains on it. LeanTween steps it once a frame by Time.deltaTime.
using System;
using UnityEngine;

public class LTDescr
{
    internal GameObject gameObject;
    internal bool hasObject;
    internal float time;
    internal float from;
    internal float to = 1f;
    // Takes the start value of what the tween changes, just before the first step.
    internal Action begin;
    // Sets what the tween changes for a value between from and to.
    internal Action<float> set;
    // A delayed call's action, run at the end of every turn.
    internal Action onLoop;
    internal bool done;

    float passed;
    int loops = 1;
    bool started;
    Func<float, float> ease = t => t;
    Action onStart;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // The number of turns; -1 repeats for ever.
    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    public LTDescr setEaseInOutQuad()
    {
        ease = t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        return this;
    }

    public LTDescr setEaseOutQuart()
    {
        ease = t => 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
        return this;
    }

    public LTDescr setEaseInOutSine()
    {
        ease = t => (1f - (float)Math.Cos(Math.PI * t)) / 2f;
        return this;
    }

    internal void Step(float deltaTime)
    {
        if (hasObject && gameObject == null)
        {
            done = true;
            return;
        }
        if (!started)
        {
            started = true;
            if (onStart != null)
                onStart();
            if (done)
                return;
            if (begin != null)
                begin();
        }
        passed += deltaTime;
        while (passed >= time)
        {
            Set(to);
            if (!done && onLoop != null)
                onLoop();
            if (done)
                return;
            if (loops > 0 && --loops == 0)
            {
                done = true;
                if (onComplete != null)
                    onComplete();
                return;
            }
            passed -= time;
            if (time <= 0f)
                return;
        }
        Set(from + (to - from) * ease(passed / time));
    }

    void Set(float value)
    {
        if (set != null)
            set(value);
        if (!done && onUpdate != null)
            onUpdate(value);
    }
}
