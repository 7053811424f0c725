/*
 * Picks the icon the same way as AddMoneyText, once at Start, so later changes to isApprove don't
 * update it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgIcon : MonoBehaviour
{
    public Image moneyIcon;
    public Sprite[] moneySps;
    // Start is called before the first frame update
    void Start()
    {
        SetMoneyImg();
    }

    void SetMoneyImg()
    {
        if (GameManager.GetInstance().isApprove)
        {
            moneyIcon.sprite = moneySps[1];
            moneyIcon.SetNativeSize();
        }
        else
        {
            moneyIcon.sprite = moneySps[0];
            // The size is the sprite rect times 1.5; for example, 20x30 becomes 30x45.
            moneyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width * 1.5f, moneySps[0].rect.height * 1.5f);
        }
    }
}
