// Replacement for the LeanTween library: the static tween calls the game makes. Tweens run on the
// engine's frame clock (EngineHost.Tick), each advanced by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    /// <summary>
    /// The library keeps a fixed pool of tween slots, sized when it starts up, and logs an error
    /// once they run out. This list grows without limit and drops each tween on the frame after it
    /// is marked done.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        EngineHost.Tick += Update;
    }

    static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (!tween.done)
                tween.Step(Time.deltaTime);
        tweens.RemoveAll(tween => tween.done);
    }

    internal static LTDescr Add(GameObject gameObject, float time)
    {
        var tween = new LTDescr { gameObject = gameObject, hasObject = (object)gameObject != null, time = time };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = Add(gameObject, time);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        // The callback always gets null here. The library passes the value given by
        // setOnCompleteParam, and this stub has no setter for it.
        return delayedCall(null, delayTime, () => callback(null));
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr tween = Add(gameObject, delayTime);
        tween.onLoop = callback;
        return tween;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.localScale;
        tween.set = v => gameObject.transform.localScale = from + (to - from) * v;
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.position;
        tween.set = v => gameObject.transform.position = from + (to - from) * v;
        return tween;
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.position.x;
        tween.set = v =>
        {
            Vector3 position = gameObject.transform.position;
            position.x = from + (to - from) * v;
            gameObject.transform.position = position;
        };
        return tween;
    }

    internal static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.localPosition;
        tween.set = v => gameObject.transform.localPosition = from + (to - from) * v;
        return tween;
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.localPosition.y;
        tween.set = v =>
        {
            Vector3 position = gameObject.transform.localPosition;
            position.y = from + (to - from) * v;
            gameObject.transform.localPosition = position;
        };
        return tween;
    }

    // The alpha of the object's CanvasGroup if it has one, else of the Images and Texts on it and its children.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        CanvasGroup group = null;
        Image[] images = null;
        Text[] texts = null;
        float from = 1f;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () =>
        {
            group = gameObject.GetComponent<CanvasGroup>();
            if (group != null)
            {
                from = group.alpha;
                return;
            }
            images = gameObject.GetComponentsInChildren<Image>();
            texts = gameObject.GetComponentsInChildren<Text>();
            if (images.Length > 0)
                from = images[0].color.a;
            else if (texts.Length > 0)
                from = texts[0].color.a;
        };
        tween.set = v =>
        {
            float a = from + (to - from) * v;
            if (group != null)
            {
                group.alpha = a;
                return;
            }
            foreach (Image image in images)
                image.color = WithAlpha(image.color, a);
            foreach (Text text in texts)
                text.color = WithAlpha(text.color, a);
        };
        return tween;
    }

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        return alpha(rectTransform.gameObject, to, time);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        Text text = null;
        float from = 1f;
        LTDescr tween = Add(rectTransform.gameObject, time);
        tween.begin = () =>
        {
            text = rectTransform.GetComponent<Text>();
            from = text.color.a;
        };
        tween.set = v => text.color = WithAlpha(text.color, from + (to - from) * v);
        return tween;
    }

    static Color WithAlpha(Color color, float a)
    {
        color.a = a;
        return color;
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.rotation.eulerAngles;
        tween.set = v => gameObject.transform.rotation = Quaternion.Euler(from + (to - from) * v);
        return tween;
    }

    internal static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.localRotation.eulerAngles;
        tween.set = v => gameObject.transform.localRotation = Quaternion.Euler(from.x, from.y, from.z + (to - from.z) * v);
        return tween;
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.rotation;
        tween.set = v => gameObject.transform.rotation = Quaternion.AngleAxis(add * v, axis) * from;
        return tween;
    }

    internal static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        LTDescr tween = Add(gameObject, time);
        tween.begin = () => from = gameObject.transform.localRotation;
        tween.set = v => gameObject.transform.localRotation = from * Quaternion.AngleAxis(add * v, axis);
        return tween;
    }

    // Stops every tween and delayed call on the object; none of them completes.
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens)
            if (tween.hasObject && (object)tween.gameObject == gameObject)
                tween.done = true;
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(tween => !tween.done && tween.hasObject && (object)tween.gameObject == gameObject);
    }
}
