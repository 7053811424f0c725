/*
 * Reward popup that shows a random gold amount of 5 to 9, since the int Random.Range excludes its
 * upper bound. It disables the claim button on open and enables it after ads have had time to
 * show. Claiming opens the receive screen with that amount and closes this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindFallUI : MonoBehaviour
{
    public Text goldText;
    public Button getBtn;

    private int goldNum;
    // Start is called before the first frame update
    void Start()
    {
        getBtn.onClick.AddListener(OnClickGetBtn);
        // Start runs once, so the same amount is kept when the popup is opened again.
        goldNum = Random.Range(5, 10);
        goldText.text = goldNum.ToString();
    }

    void OnEnable()
    {
        getBtn.interactable = false;
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        // When an interstitial is ready, this method does not re-enable the button. It stays off
        // until a --kwad-flow-- event enables it after 2 s.
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            GameCtrl.GetInstance().CheckShowInsterAD("receive");
        }
        else
        {
            Debug.Log("ReceiveCompleteUI  OnEnable  ShowFlowAd");
            LeanTween.delayedCall(1f, () =>
            {
                MySentManager.GetInstance().ShowFlowAd(100);
                getBtn.interactable = true;
            });
            AdController.GetInstance().interAd.LoadInterAd();
        }
        
    }


    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }

    /// <summary>
    /// Each --kwad-flow-- event disables the button and enables it again after 2 s.
    /// </summary>
    private void KwadFlow(object obj)
    {
        getBtn.interactable = false;
        LeanTween.delayedCall(2f, () =>
        {
            getBtn.interactable = true;
        });
    }
    void OnClickGetBtn()
    {
        GameCtrl.GetInstance().OpenReceiveUI(goldNum.ToString(), "0",false,null,true);
        GameCtrl.GetInstance().CloseWindFullUI();
        // Hides the flow ad shown from OnEnable so it does not stay on screen after the popup
        // closes.
        MySentManager.GetInstance().HideFlowAd("");
    }
}
