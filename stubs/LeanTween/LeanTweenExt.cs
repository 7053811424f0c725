// Replacement for the LeanTween library: the extension calls the game makes on transforms and objects.
using UnityEngine;

public static class LeanTweenExt
{
    public static LTDescr LeanMoveLocal(this Transform transform, Vector3 to, float time)
    {
        return LeanTween.moveLocal(transform.gameObject, to, time);
    }

    public static LTDescr LeanMoveLocalY(this Transform transform, float to, float time)
    {
        return LeanTween.moveLocalY(transform.gameObject, to, time);
    }

    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time)
    {
        return LeanTween.scale(transform.gameObject, to, time);
    }

    public static LTDescr LeanRotateZ(this GameObject gameObject, float to, float time)
    {
        return LeanTween.rotateZ(gameObject, to, time);
    }

    public static LTDescr LeanRotateAroundLocal(this GameObject gameObject, Vector3 axis, float add, float time)
    {
        return LeanTween.rotateAroundLocal(gameObject, axis, add, time);
    }
}
