/*
 * Root of the withdraw screen. On Android it shows the record button only when the is_setting
 * config value is nonzero, and it wires the back button. It also shows an interstitial 0.6 s after
 * opening. Listeners are added on every enable and all are removed on disable, so reopening does
 * not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashUI : MonoBehaviour
{
    // 记录按钮
    public Button btnSettings;
    // 返回按钮
    public Button backBtn;
    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JSONObject config = MySentManager.GetInstance().GetConfig();
            if (!config.IsNull)
            {
                bool isSetting = (int.Parse(config["is_setting"].ToString()) != 0) ? true : false;
                // 隐藏记录按钮
                btnSettings.gameObject.SetActive(isSetting);
                if (isSetting)
                {
                    // 添加按钮事件
                    btnSettings.onClick.AddListener(() =>
                    {
                    });
                }

            }
        }
        backBtn.onClick.AddListener(OnClickBackBtn);

        // 加载插屏广告
        LeanTween.delayedCall(0.6f, () =>
        {
            MySentManager.GetInstance().ShowInsterAd("");
        });
    }

    // 点击返回按钮
    void OnClickBackBtn()
    {
        // Closes this screen first, then lets GameManager decide from its own count whether to
        // show an interstitial.
        GameCtrl.GetInstance().CloseWithdrawUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    void OnDisable()
    {
        btnSettings.onClick.RemoveAllListeners();
        backBtn.onClick.RemoveAllListeners();
    }
}
