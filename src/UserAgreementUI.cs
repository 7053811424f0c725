/*
 * On enable, adds a close listener and loads the agreement text asset with its {gamename}
 * placeholder filled in. OnDisable removes all listeners, so repeated enables do not stack them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAgreementUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;

    void OnEnable()
    {
        closeBtns.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseUserAgreementUI();
        });

        infoText.text = Resources.Load<TextAsset>("Data/userAgreement").text.Replace("{gamename}", "多多爱消除");
    }

    void OnDisable()
    {
        closeBtns.onClick.RemoveAllListeners();
    }
}
