/*
 * Shows a toast with optional title and content. Three seconds after each enable, it fades the
 * CanvasGroup alpha from 1 to 0 over 0.4 seconds, then asks GameCtrl to close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastUI : MonoBehaviour
{

    public int titleMaxWidth;

    public int contentMaxWidth;

    public Text textTitle;

    public Text textContent;

    public GameObject toast;

    public void Init(string msg, string title = "")
    {
        SetText(ref textTitle, title, ref titleMaxWidth);
        SetText(ref textContent, msg, ref contentMaxWidth);

        // Rebuilding the container after both texts makes it fit their new sizes.
        LayoutRebuilder.ForceRebuildLayoutImmediate(toast.GetComponent<RectTransform>());
    }

    void OnEnable()
    {
        Invoke("DoClose", 3f);
    }

    /// <summary>
    /// Sizes the text to its preferred width but caps it at maxWidth, wrapping with free height;
    /// for example, preferred 520 with max 400 becomes width 400.
    /// </summary>
    void SetText(ref Text textCtrl, string textStr, ref int maxWidth)
    {
        // An empty string hides the control, so Init with no title shows only the content.
        if (textStr != "")
        {
            textCtrl.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            textCtrl.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            textCtrl.text = textStr;
            if (textCtrl.preferredWidth > maxWidth)
            {
                textCtrl.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                textCtrl.GetComponent<RectTransform>().sizeDelta = new Vector2(maxWidth, 0);
            }
            textCtrl.gameObject.SetActive(true);
        }
        else
        {
            textCtrl.gameObject.SetActive(false);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(textCtrl.rectTransform);
    }

    void DoClose()
    {
        LeanTween.value(toast, (val) =>
        {
            toast.GetComponent<CanvasGroup>().alpha = val;
        }, 1, 0, 0.4f).setEaseOutQuart().setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseToastUI(toast);
        });
    }
}
