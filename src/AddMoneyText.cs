/*
 * Sets the money icon once at Start. With isApprove set, it shows moneySps[1] at native size;
 * otherwise it shows moneySps[0] at 1.5 times its sprite rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddMoneyText : MonoBehaviour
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
            // For example, a 40x40 sprite rect gives a 60x60 icon.
            moneyIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width * 1.5f, moneySps[0].rect.height * 1.5f);
        }
    }
}
