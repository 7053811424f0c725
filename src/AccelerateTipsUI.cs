/*
 * Popup shown after a manual speed-up. InitUI chooses between a reward view and a plain tip view
 * from the given ReceiveRewards, and the claim button plays a fly-in coin effect while posting the
 * amount to the server. While enabled, it listens for an event that briefly locks both buttons.
 * Both button handlers close the popup through GameCtrl first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateTipsUI : MonoBehaviour
{
    public UnityEngine.UI.Image titleImg;          
    public UnityEngine.UI.Image tipsTypeImg;
    public UnityEngine.UI.Text tipsTypeValueText;
    public UnityEngine.UI.Button sureGetBtn;
    public UnityEngine.UI.Button sureBtn;
    public UnityEngine.Sprite titleGetRedPacketSp;
    public UnityEngine.Sprite titleLayingProgressSp;
    public UnityEngine.Sprite contentGetRedPacketSp;
    public UnityEngine.Sprite contentLayingProgressSp;
    [HideInInspector]
    public EnumClass.ManualAccelerateTipsType manualAcceletateTipsType;
    public GameObject redOrProObj;//红包或者进度条父物体
    public GameObject tipObj;//加速父物体
    public Sprite[] contentSp;
    /// <summary>
    /// Counts InitUI calls; when there is no reward, it makes the tip sprite alternate between
    /// contentSp[1] and contentSp[0].
    /// </summary>
    private int count;
    public UnityEngine.UI.Image contentImg;


    ReceiveRewards popupReward;
    int value;
    void Start()
    {
        sureGetBtn.onClick.AddListener(OnClickSureGetBtn);
        sureBtn.onClick.AddListener(OnClickSureBtn);
    }
    /// <summary>
    /// Uses the popupReward stored by the last InitUI. The local coin effect shows that amount at
    /// once, and only total_packet is taken from the server's reply.
    /// </summary>
    void OnClickSureGetBtn()
    {
        GameCtrl.GetInstance().CloseAccelerateTipsUI();

        EffectsManager.GetInstance().PlayFlyEggOrCoin(this.transform.position, false, () => {
            GameManager.GetInstance().PlayCoinNumTextJumpAnimation(popupReward.rewards, false, () => { });
            EffectsManager.GetInstance().PlayAddCoinTextEffect(popupReward.rewards, false, null);
        });
        
        RequestUtils.AdPacket("ad/packet", popupReward.rewards, (JSONObject res) => {
            Debug.Log("添加成功!");
            // The server's remaining packet count overwrites the local total.
            GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
        }, (errcode, err) => {
             GameCtrl.GetInstance().OpenToastUI(err, "");
        });
    }

    void AddEnergySuccess() {
        GameCtrl.GetInstance().CloseAccelerateTipsUI();
    }


    public void ResetManualAccelerateTipsType() {
        manualAcceletateTipsType = EnumClass.ManualAccelerateTipsType.NoInterface;
    }

    void OnClickSureBtn()
    {
        //直接关闭
        GameCtrl.GetInstance().CloseAccelerateTipsUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    void OnEnable()
    {
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
    }

    /// <summary>
    /// Both buttons are disabled for 2 seconds so taps in that window are ignored. The delayed call
    /// still runs if the popup closes in the meantime.
    /// </summary>
    void KwadFlow(object obj)
    {
        sureBtn.interactable = false;
        sureGetBtn.interactable = false;
        LeanTween.delayedCall(2, () => {
            sureBtn.interactable = true;
            sureGetBtn.interactable = true;
        });
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }

    /// <summary>
    /// Must run before a claim, because the claim handler reads popupReward. State 1 shows the
    /// amount; state 0 shows the tip view and switches to contentSp[1] only while rewards remain.
    /// Any other state leaves both views as they were.
    /// </summary>
    public void InitUI(ReceiveRewards popupReward){
        this.popupReward = popupReward;
        count++;
        if (popupReward != null)
        {
            if (popupReward.acc_tips_state == 1)
            {
                redOrProObj.SetActive(true);
                tipObj.SetActive(false);
                tipsTypeValueText.text = popupReward.rewards.ToString();
            }
            else if(popupReward.acc_tips_state == 0)
            {
                tipObj.SetActive(true);
                redOrProObj.SetActive(false);
                if(GameManager.GetInstance().GetGameData().data.cur_receive_count < GameManager.GetInstance().GetGameData().finger_tap.Count){
                    contentImg.sprite = contentSp[1];
                }
            }
        }
        else
        {
            tipObj.SetActive(true);
            redOrProObj.SetActive(false);
            // count is incremented first, so the first call shows contentSp[1] and the second
            // shows contentSp[0].
            contentImg.sprite = contentSp[(count) % 2];
        }
        // The flow ad is requested on every call, whatever the reward.
        MySentManager.GetInstance().ShowFlowAd(0);
    }
}
