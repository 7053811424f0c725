/*
 * Privacy policy viewer: on each enable it hooks the close button and loads Resources
 * Data/privacyPolicy, replacing {gamename} with a fixed title.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;

    private void OnEnable()
    {
        closeBtns.onClick.AddListener(()=> {
            GameCtrl.GetInstance().ClosePrivacyPolicyUI();
        });
        infoText.text = Resources.Load<TextAsset>("Data/privacyPolicy").text.Replace("{gamename}", "多多爱消除");
    }
    private void OnDisable()
    {
        // Clears the listener added in OnEnable so that re-enabling doesn't stack close handlers.
        closeBtns.onClick.RemoveAllListeners();
    }
}
