/*
 * Runs the lucky wheel. OnEnable shows remaining spins as wheel_limit minus cur_wheel_count and
 * sets up the ads. The lottery button checks that spins are left, sets _isRunning and plays a
 * rewarded video tagged wheel. On success, DoLottery stores the wheel slot for the reward as pos
 * and StartRun spins onto it. After the spin it opens the receive dialog, counts and saves the
 * spin, and clears _isRunning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurntableUI : MonoBehaviour
{
    public Button btnBack;
    public Button startTurnBackBtn;
    public Text surplusCountText;

    public GameObject turntableitem;

    JSONObject _turntableData;
    public GameObject chooseImg;

    bool _isRunning;
    void OnEnable()
    {
        chooseImg.SetActive(false);
        surplusCountText.text = (GameManager.GetInstance().GetGameData().config.wheel_limit - GameManager.GetInstance().GetGameData().data.cur_wheel_count).ToString();

        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            GameCtrl.GetInstance().CheckShowInsterAD("wheel", () =>
            {
                AdController.GetInstance().bannerAd.showBannerAd();
            });
        }
        else
        {
            AdController.GetInstance().bannerAd.showBannerAd();
            AdController.GetInstance().interAd.LoadInterAd();
        }
    }

    void OnDisable()
    {
        AdController.GetInstance().bannerAd.removeBannerAd();
    }
    // Use this for initialization
    void Start()
    {
        btnBack.onClick.AddListener(OnClickBackBtn);
        startTurnBackBtn.onClick.AddListener(OnClickLotteryBtn);
    }

    void OnLoadTurntableDataSuccess(System.Object param)
    {

    }

    void OnClickBackBtn()
    {
        if (_isRunning)
        {
            return;
        }
        GameCtrl.GetInstance().CloseLuckyTurntableUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    void OnClickLotteryBtn()
    {
        Constant.ButtonPlayAnimation(startTurnBackBtn.gameObject);
        if (Constant.GetSurplusWheelCount() <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("转盘次数已用完！！！");
            return;
        }
        // _isRunning stays set from the start of the video until the spin finishes or the video
        // fails, blocking the back button and repeat taps.
        if (!_isRunning)
        {
            _isRunning = true;

            JSONObject data = new JSONObject();
            data.AddField("pos", "wheel");

            MySentManager.GetInstance().ADVideo(data, DoLottery, () =>
            {
                _isRunning = false;
            });
        }
    }


    void DoLottery(JSONObject json)
    {
        json.AddField("pos", Constant.GetWheelIndex(json["reward"].ToInt()));
        StartRun(json);
    }

    public void StartRun(JSONObject res = null)
    {
        this.chooseImg.SetActive(false);
        // res must be non-null and hold pos, reward and fake_packet.
        int pos = res["pos"].ToInt();
        float angle = this.turntableitem.transform.localRotation.eulerAngles.z % 360;
        // angle is the turn that brings z back to 0; for example, z 90 gives 270.
        angle = angle > 0 ? 360 - angle : 0 - angle;
        // Adds seven reverse full turns (2520 degrees) plus 60 degrees per slot. For example, z 90
        // and pos 2 rotate by 270 - 2520 + 120 = -2130, ending at z 120.
        turntableitem.LeanRotateAroundLocal(Vector3.forward, angle - 2520 + 60 * pos, 4f).setEaseInOutQuad().setOnComplete(() =>
        {
            LeanTween.delayedCall(turntableitem, 0.2f, () =>
            {
                this.chooseImg.SetActive(true);
                GameCtrl.GetInstance().OpenReceiveUI(res["reward"].ToString(), res["fake_packet"].ToString(), true, null, true);
                GameManager.GetInstance().GetGameData().data.cur_wheel_count++;
                SharedPreUtils.GetInstance().putInt("cur_wheel_count", GameManager.GetInstance().GetGameData().data.cur_wheel_count);
                this.surplusCountText.text = (GameManager.GetInstance().GetGameData().config.wheel_limit - GameManager.GetInstance().GetGameData().data.cur_wheel_count).ToString();
                _isRunning = false;
            });
        });
    }
}
