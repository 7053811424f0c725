/*
 * The guide mask: ShowHelp moves the mask's opening (hollow) over the target, so only the target
 * shows through.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Guide : MonoBehaviour
{
    public RectTransform hollow;

    public void ShowHelp(int step, Image target, Action onShow)
    {
        Debug.Log("------------------Guide ShowHelp step " + step);
        RectTransform targetRect = target.GetComponent<RectTransform>();
        hollow.position = targetRect.position;
        hollow.sizeDelta = targetRect.sizeDelta;
        onShow?.Invoke();
    }
}
