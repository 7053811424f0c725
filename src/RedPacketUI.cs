/*
 * Shows a red packet offer whose kind is set by InitData's index, from 1 to 6; the index also
 * picks the title sprite at index-1 and the get-button sprite. For index 6 the get button calls
 * user/init and opens the receive dialog with the remaining amounts from the response. For the
 * other indices it plays a rewarded video tagged by a pos string, and VideoRedPacketSuccess opens
 * the receive dialog. Each of these paths, and giving up, closes this dialog and resets the
 * windfall interval.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketUI : MonoBehaviour
{
    public Button giveupBtn;

    public Button getBtn;

    public Sprite[] titleSpriteArr;

    public Sprite[] raidersSpriteArr;

    public Sprite[] GetSpriteArr;

    public Image titleImg;

    public Image methodImage;

    int _index;

    Action _action;
    void Start()
    {
        giveupBtn.onClick.AddListener(OnClickGiveUpBtn);
        getBtn.onClick.AddListener(OnClickGetBtn);
    }
    void OnEnable()
    {
        // The get button ignores taps for the first 0.6 seconds after the dialog appears.
        getBtn.GetComponent<Image>().raycastTarget = false;
        GameCtrl.GetInstance().CheckShowInsterAD("red_packet", () =>
        {
            MySentManager.GetInstance().ShowFlowAd();
        });
        methodImage.gameObject.SetActive(false);
        LeanTween.delayedCall(0.6f, (object res) =>
        {
            getBtn.GetComponent<Image>().raycastTarget = true;
        });
        giveupBtn.gameObject.SetActive(false);
    }

    int openRedPacketUICount;

    void OnClickGetBtn()
    {
        JSONObject data = new JSONObject();
        // Indices other than 6 play a rewarded video; index 4 matches no branch and sends an empty
        // data object.
        if (_index != 6)
        {
            if (_index == 1)
            {
                data.AddField("pos", "login");
            }
            else if (_index == 2)
            {
                data.AddField("pos", "windfall");
            }
            else if (_index == 3)
            {
                data.AddField("pos", "bubble");
            }
            else if (_index == 5)
            {
                data.AddField("pos", "pass");
            }

            // The failure callback is empty, so a failed video leaves this dialog open.
            MySentManager.GetInstance().ADVideo(data, VideoRedPacketSuccess, () =>
             {

             });
        }
        else
        {
            // Sends the reward ad's adsource_price with the init request, or 0 when there is no ad
            // or no status, and stores the same value as firstEcpm on success.
            RequestUtils.UserInit("user/init", AdController.GetInstance().rewardAd!=null && AdController.GetInstance().rewardAd.checkAdStatus() != null ? (int)AdController.GetInstance().rewardAd.checkAdStatus().adsource_price : 0, (JSONObject res) =>
            {
                GameManager.GetInstance().GetGameData().data.firstEcpm = AdController.GetInstance().rewardAd != null && AdController.GetInstance().rewardAd.checkAdStatus() != null ? (int)AdController.GetInstance().rewardAd.checkAdStatus().adsource_price : 0;
                GameCtrl.GetInstance().OpenReceiveUI(res["remain_packet"].ToString(), res["remain_fake_packet"].ToString(), true, null, true);
                GameCtrl.GetInstance().CloseRedPacketUI();
                GameManager.GetInstance().SetWindFallTimeInterval();
            }, (int errCode, string err) =>
            {
                Debug.Log("初始化失败");
                GameCtrl.GetInstance().OpenToastUI(err);
            });
        }

        // Hides the flow ad at once, without waiting for the video or request result.
        MySentManager.GetInstance().HideFlowAd();
    }

    public void InitData(int index, Action action)
    {
        _action = action;
        this._index = index;

        // index must be between 1 and titleSpriteArr.Length, or this throws
        // IndexOutOfRangeException.
        titleImg.sprite = this.titleSpriteArr[index - 1];
        giveupBtn.gameObject.SetActive(false);

        if (index == 6)
        {
            getBtn.GetComponent<Image>().sprite = GetSpriteArr[0];
        }
        else
        {
            getBtn.GetComponent<Image>().sprite = GetSpriteArr[1];
        }

        if (_index != 6)
        {
            // The give-up button appears 1.8 seconds later, and only for video offers.
            LeanTween.delayedCall(1.8f, (object res) =>
            {
                giveupBtn.gameObject.SetActive(true);
            });
        }

    }

    void VideoRedPacketSuccess(JSONObject json)
    {
        if (_index == 1)
        {
            GameManager.GetInstance().GetGameData().data.is_get_login_reward = true;
            // Convert.ToInt32(true) stores 1 for the login flag.
            SharedPreUtils.GetInstance().putInt("is_get_login_reward", System.Convert.ToInt32(GameManager.GetInstance().GetGameData().data.is_get_login_reward));
        }
        // _action goes to the receive dialog, which runs it on confirm.
        GameCtrl.GetInstance().OpenReceiveUI(json["reward"].ToString(), json["fake_packet"].ToString(), true, _action, true);
        GameCtrl.GetInstance().CloseRedPacketUI();
        GameManager.GetInstance().SetWindFallTimeInterval();
    }

    void OnClickGiveUpBtn()
    {
        GameCtrl.GetInstance().CloseRedPacketUI();
        GameManager.GetInstance().SetWindFallTimeInterval();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
        MySentManager.GetInstance().HideFlowAd();
    }

}
