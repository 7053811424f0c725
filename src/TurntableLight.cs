/*
 * Swaps this object's Image sprite by number, in enumLightColor order: 0 white, 1 yellow, 2 red.
 * Any other number leaves the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableLight : MonoBehaviour
{
    public enum enumLightColor
    {
        w,//白光（暗）
        y,//黄光
        r//红光
    }


    public Sprite lightWS;

    public Sprite lightYS;

    public Sprite lightRS;

    public void ShowColor(int n)
    {
        Image img = transform.GetComponent<Image>();
        switch ((enumLightColor)n)
        {
            case enumLightColor.w:
                img.sprite = lightWS;
                break;
            case enumLightColor.y:
                img.sprite = lightYS;
                break;
            case enumLightColor.r:
                img.sprite = lightRS;
                break;
        }
    }
}
