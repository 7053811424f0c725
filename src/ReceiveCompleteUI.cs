/*
 * Shows a reward dialog. Init stores a real amount (price), a fake amount (fakePrice), a video
 * flag and a callback, then lays out the labels. OnEnable locks the confirm button, and either
 * shows an interstitial or, after one second, shows a flow ad, unlocks the button and raises the
 * dialog. Confirming credits both amounts, through server requests or locally, plays the fly and
 * number effects, runs the callback and closes the dialog. The "--kwad-flow--" listener lives only
 * while the dialog is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReceiveCompleteUI : MonoBehaviour
{
    public Image imgTitle;
    public GameObject objReceiveInfo;
    public Text textReceiveNum;
    public Button sureBtn;
    public GameObject goldBullionObj;
    public Text goldBullionText;
    public Image content;
    public Image fg;

    int price;
    int fakePrice;
    public GameObject dlg;
    bool isWatchVideo;

    /// <summary>
    /// Runs on confirm, after crediting has started but before the dialog closes.
    /// </summary>
    Action _aciton;

    // Use this for initialization
    void Start()
    {
        sureBtn.onClick.AddListener(OnClickSureBtn);
        // Until Start runs, normalPos and targetPos are both zero, so a MovePos call made earlier
        // places the dialog at the origin.
        this.targetPos = new Vector2(0, 373);
        this.normalPos = new Vector2(0, -100);

    }
    void OnEnable()
    {
        sureBtn.interactable = false;
        // Added on each enable and removed in OnDisable, so only one handler is attached while the
        // dialog is visible.
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);

        // This branch shows the interstitial but does not unlock the confirm button or move the
        // dialog itself.
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL) && GameManager.GetInstance().receiveIsShowInter)
        {
            GameCtrl.GetInstance().CheckShowInsterAD("receive");
        }
        else
        {
            // After one second the flow ad is shown, the button is unlocked and the dialog moves
            // up to targetPos (0, 373).
            LeanTween.delayedCall(1f, () =>
            {
                MySentManager.GetInstance().ShowFlowAd(100);
                sureBtn.interactable = true;
                this.MovePos(false);
            });
            AdController.GetInstance().interAd.LoadInterAd();
        }


    }
    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }
    private void KwadFlow(object obj)
    {
        // Each flow event locks the confirm button for two seconds; overlapping events each
        // schedule their own unlock.
        sureBtn.interactable = false;
        LeanTween.delayedCall(2f, () =>
        {
            sureBtn.interactable = true;
        });
    }

    //点击确定
    void OnClickSureBtn()
    {
        // Without a video, each non-zero amount is credited by its own server request. The success
        // callback overwrites the local total with the server's remaining value.
        if (!isWatchVideo)
        {
            if (price != 0)
            {
                RequestUtils.AdPacket("ad/packet", price, (JSONObject res) =>
                {
                    Debug.Log("添加红包成功!");
                    GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
                    EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, false, () =>
                    {
                        GameManager.GetInstance().PlayCoinNumTextJumpAnimation(price, false, () => { });
                        EffectsManager.GetInstance().PlayAddCoinTextEffect(price, false);
                    });
                }, (int errcode, string err) =>
                {
                    GameCtrl.GetInstance().OpenToastUI(err);
                });
            }

            if (fakePrice != 0)
            {
                RequestUtils.AdFPacket("ad/fpacket", fakePrice, (JSONObject res) =>
                {
                    Debug.Log("添加假红包成功!");
                    GameManager.GetInstance().GetGameData().data.fake_packet = res["remain_fake_packet"].ToInt();
                    EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () =>
                    {
                        GameManager.GetInstance().PlayCoinNumTextJumpAnimation(fakePrice, true, () => { });
                        EffectsManager.GetInstance().PlayAddCoinTextEffect(fakePrice, true);
                    });
                }, (int errcode, string err) =>
                {
                    GameCtrl.GetInstance().OpenToastUI(err);
                });
            }
        }
        else
        {
            // With a video, both amounts are added to the local totals and no request is sent.
            GameManager.GetInstance().GetGameData().data.total_packet += price;
            GameManager.GetInstance().GetGameData().data.fake_packet += fakePrice;

            EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () =>
            {
                GameManager.GetInstance().PlayCoinNumTextJumpAnimation(fakePrice, true, () => { });
                EffectsManager.GetInstance().PlayAddCoinTextEffect(fakePrice, true);
            });

            EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, false, () =>
            {
                GameManager.GetInstance().PlayCoinNumTextJumpAnimation(price, false, () => { });
                EffectsManager.GetInstance().PlayAddCoinTextEffect(price, false);
            });
        }

        // The callback and the close do not wait for the requests above to answer.
        if (_aciton != null)
            _aciton();

        GameCtrl.GetInstance().CloseReceiveUI();
        if (isWatchVideo)
            GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    public void Init(string priceText, string fake, bool isVideo, System.Action action, bool isSpecial)
    {
        Debug.Log("初始化Receive");
        this.isWatchVideo = isVideo;
        // int.Parse throws FormatException on non-numeric text, before any label is set.
        this.price = int.Parse(priceText);
        this._aciton = action;
        this.fakePrice = int.Parse(fake);
        // SpecialSet runs first, so the active states chosen by RedAndGoldSetPos take effect.
        SpecialSet(isSpecial);
        if (!GameManager.GetInstance().receiveIsShowInter)
        {
            this.MovePos(true);
        }
        RedAndGoldSetPos(int.Parse(priceText), int.Parse(fake));
    }

    void SpecialSet(bool isSpecial)
    {
        if (isSpecial)
        {
            goldBullionObj.SetActive(true);
            goldBullionText.text = "x " + price;
            textReceiveNum.text = "x " + fakePrice;
        }
        else
        {
            goldBullionObj.SetActive(false);
            textReceiveNum.text = "x " + price;
        }
    }

    /// <summary>
    /// For example, gold 0 and red 50 shows only the receive info, centred at y -265; with both
    /// non-zero they stack at -195 and -343. When both are zero there is nothing to show, and the
    /// dialog closes at once.
    /// </summary>
    void RedAndGoldSetPos(int gold, int red)
    {
        if (gold != 0 && red != 0)
        {
            objReceiveInfo.SetActive(true);
            goldBullionObj.SetActive(true);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(253f, -195f);
            goldBullionObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(253f, -343f);

        }
        else if (gold == 0 && red != 0)
        {
            objReceiveInfo.SetActive(true);
            goldBullionObj.SetActive(false);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(253f, -265f);
        }
        else if (gold != 0 && red == 0)
        {
            objReceiveInfo.SetActive(false);
            goldBullionObj.SetActive(true);
            goldBullionObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(253f, -265f);
        }
        else GameCtrl.GetInstance().CloseReceiveUI();
    }

    private Vector2 normalPos, targetPos;
    public void MovePos(bool isOpen)
    {
        // true puts the dialog at the lower normalPos; false puts it at the higher targetPos.
        if (isOpen)
        {
            this.dlg.GetComponent<RectTransform>().anchoredPosition = normalPos;

        }
        else
        {

            this.dlg.GetComponent<RectTransform>().anchoredPosition = targetPos;
        }
    }

}
