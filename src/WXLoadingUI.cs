/*
 * Start screen that gates login on the agreement toggle. If the stored "cur_player_info" value is
 * not "0", Start hides the button, closes the screen and calls WxBindSuccess at once. Otherwise
 * the button, once the toggle is on, closes the screen and either closes loading or calls LoginWX.
 * The two text buttons open the agreement and policy screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class WXLoadingUI : MonoBehaviour
{
    public Button wxBtn;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn;
    public Toggle toggle;
    public Sprite[] sprite;

    void Start()
    {
        Debug.Log("wxLoadingui start");

        if (SharedPreUtils.GetInstance().getstring("cur_player_info") != "0") //公众号处理
        {
            Debug.Log("wxLoadingui start  UNITY_ANDROID");
            wxBtn.gameObject.SetActive(false);
            GameCtrl.GetInstance().CloseWXLoadingUI();
            GameManager.GetInstance().WxBindSuccess(null);
        }

        wxBtn.onClick.AddListener(() =>
        {
            // With the toggle off, a toast is shown and nothing else happens.
            if (!toggle.isOn)
            {
                GameCtrl.GetInstance().OpenToastUI("请先同意隐私政策和用户协议", "");
                return;
            }

            GameCtrl.GetInstance().CloseWXLoadingUI();
            // Either isApprove or a stored player info value other than "0" skips LoginWX and only
            // closes loading.
            if (GameManager.GetInstance().isApprove)
                GameManager.GetInstance().CloseLoading();
            else if (SharedPreUtils.GetInstance().getstring("cur_player_info") != "0") //公众号处理
                GameManager.GetInstance().CloseLoading();
            else
                MySentManager.GetInstance().LoginWX();
        });

        userAgreementBtn.onClick.AddListener(delegate { GameCtrl.GetInstance().OpenUserAgreementUI(); });
        privacyPolicyBtn.onClick.AddListener(() => { GameCtrl.GetInstance().OpenPrivacyPolicyUI(); });
    }
}
