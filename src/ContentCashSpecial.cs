/*
 * Withdraw panel with two paths: a red path that spends fake_packet and a gold path that spends
 * total_packet. Both balances are shown by this panel's own UPDATE_USER_FAKE and UPDATE_USER_REAL
 * handlers. Refresh and each successful withdraw emit those events, so the labels follow every
 * balance change. The red path adds an order gate and a level gate. The gold path checks only the
 * balance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ContentCashSpecial : MonoBehaviour
{
    public GameObject objCashDesPad;
    public Button redCashBtn;
    public Button goldCashBtn;
    public Text textRed;
    public Text textGold;
    public Text textCashDes;

    void OnEnable()
    {
        // 监听事件
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_REAL, OnUpdateReal);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_FAKE, OnUpdateFake);
        // 获取提现数据
        JSONObject cashData = CashDataManager.GetInstance().GetCashData();
        OnLoadCashDataSuccess(cashData["data"]);
        redCashBtn.onClick.AddListener(OnClickedCashFake);
        goldCashBtn.onClick.AddListener(OnClickedCashReal);
        // 添加布局完成
        OnReLayoutSV(null);
    }

    /// <summary>
    /// The gates run in a fixed order: balance, then order, then level. The first one that fails
    /// shows a toast and stops.
    /// </summary>
    void OnClickedCashFake()
    {
        CashItemInfo info = this.GetComponent<PayCashSpecial>().GetSelectedCashItemFakeInfo();

        if (GameManager.GetInstance().GetGameData().data.fake_packet < info.coin)
        {
            GameCtrl.GetInstance().OpenToastUI("红包不足");
            return;
        }

        // Withdrawals must go in id order. After withDraw reaches 2, only the option with id 3 is
        // accepted.
        if (GameManager.GetInstance().GetGameData().data.withDraw+1!=info.id)
        {
            GameCtrl.GetInstance().OpenToastUI("请按次序提现，谢谢！！！");
            return;
        }

        if (GameManager.GetInstance().lv<CashDataManager.GetInstance().GetPassLVByCashId(info.id))
        {
            // The shortfall is threshold minus level. A threshold of 14 at level 10 reports 4.
            GameCtrl.GetInstance().OpenToastUI(string.Format("还需过{0}关才可提现",CashDataManager.GetInstance().GetPassLVByCashId(info.id)- GameManager.GetInstance().lv));
            return;
        }
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            MySentManager.GetInstance().ShowInsterAd(null, () =>
            {
                DoCashfake(info);
            });
        }
        else
        {
            DoCashfake(info);
        }
    }
    /// <summary>
    /// 请求后台申请提现红包
    /// </summary>
    /// <param name="info"></param>
    private void DoCashfake(CashItemInfo info)
    {
        // No option id is sent with this request. The id only reaches the server through the patch
        // call below.
        RequestUtils.PayApplyfor("pay/applyfor", (JSONObject res) => {

            GameCtrl.GetInstance().OpenToastUI("提现成功");

            // 请求补丁接口
            JSONObject param = new JSONObject();
            param.AddField("draw", info.id);
            RequestUtils.GamePatch("game/patchData", param, (JSONObject res1) => {
                // withDraw advances only after the patch succeeds. If the patch fails, the order
                // gate keeps expecting the same id.
                GameManager.GetInstance().GetGameData().data.withDraw = info.id;
                JSONObject data = new JSONObject();
                data.AddField("id", info.id);
                data.AddField("cash", 0);
                EventBus.GetInstance().Emit("--refresh-cash-item-state--", data);
            }, (int errcode, string err) => {
                GameCtrl.GetInstance().OpenToastUI(err);
            });

            // 更新红包钱数
            GameManager.GetInstance().GetGameData().data.fake_packet = res["remain_fake_packet"].ToInt();
            EventBus.GetInstance().Emit("--refresh-money-count--", null);
            EventBus.GetInstance().Emit(EventDef.UPDATE_USER_FAKE, GameManager.GetInstance().GetGameData().data.fake_packet);
            // 敏感接口数据上报
            MySentManager.GetInstance().SNCCWithdraw(GameManager.GetInstance().GetGameData().playerInfo.token, info.money);
        }, (int errcode, string err) => {
            GameCtrl.GetInstance().OpenTipUI(errcode, err);
        });
    }

    void OnDisable()
    {
        // 关闭监听事件
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_REAL, this.OnUpdateReal);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_FAKE, this.OnUpdateFake);
        redCashBtn.onClick.RemoveAllListeners();
        goldCashBtn.onClick.RemoveAllListeners();
    }

    private void OnUpdateReal(object param)
    {
        int gold = System.Convert.ToInt32(param);
        // 10000 units equal one yuan. 12345 shows as 12345 followed by 1.23 inside the size tag,
        // because F2 rounds 1.2345 to 1.23.
        this.textGold.text = string.Format("{0} <size=32>={1}元</size>", gold, (gold / 10000.0f).ToString("F2"));
    }

    private void OnUpdateFake(object param)
    {
        int red = System.Convert.ToInt32(param);
        this.textRed.text = string.Format("{0} <size=32>={1}元</size>", red, (red / 10000.0f).ToString("F2"));
    }

    private void OnLoadCashDataSuccess(object param)
    {
        base.StartCoroutine(Refresh((JSONObject)param));
    }

    IEnumerator Refresh(JSONObject jo)
    {
        Debug.Log(jo);
        yield return new WaitForEndOfFrame();

        textCashDes.text = jo["desc"].str.Replace("\\n", "<br>").Replace("\\<br>", "\n");

        // 发送 红包/元宝 数量
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_REAL, GameManager.GetInstance().GetGameData().data.total_packet);
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_FAKE, GameManager.GetInstance().GetGameData().data.fake_packet);

        // 添加布局完成
        OnReLayoutSV(null);
    }
    /// <summary>
    /// 请求后台提现红包
    /// </summary>
    void OnClickedCashReal()
    {
        CashItemInfo info = this.GetComponent<PayCashSpecial>().GetSelectedCashItemRealInfo();
        JSONObject jo= CashDataManager.GetInstance().GetCashData();
        // Only the gold balance is checked on this path: there is no order gate and no level gate.
        if (GameManager .GetInstance().GetGameData().data.total_packet < info.coin)
        {
            GameCtrl.GetInstance().OpenToastUI("元宝不足");
            return;
        }

        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            MySentManager.GetInstance().ShowInsterAd(null, () =>
            {
               DoCash(info);
            });
        }
        else
        {
           DoCash(info);
        }
    }

    private void DoCash(CashItemInfo info)
    {
        RequestUtils.PayApply("pay/apply", info.id, (JSONObject res) => {

            GameCtrl.GetInstance().OpenToastUI("提现成功");

            // 更新红包钱数
            GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
            EventBus.GetInstance().Emit("--refresh-money-count--", null);
            EventBus.GetInstance().Emit(EventDef.UPDATE_USER_REAL, GameManager.GetInstance().GetGameData().data.total_packet);
            // 敏感接口数据上报
            MySentManager.GetInstance().SNCCWithdraw(GameManager.GetInstance().GetGameData().playerInfo.token, info.money);
        }, (int errcode, string err) => {
            GameCtrl.GetInstance().OpenTipUI(errcode, err);
        });
    }

    /// <summary>
    /// 重新布局
    /// </summary>
    /// <param name="param"></param>
    private void OnReLayoutSV(object param)
    {
        Debug.Log("WithdrawUI: OnReLayoutSV");
        LeanTween.delayedCall(0.1f, () =>
        {
            // 强制刷新布局，否则Layout布局内部数据没有被初始化

            LayoutRebuilder.ForceRebuildLayoutImmediate(base.transform.GetComponent<RectTransform>());
            base.transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        });
    }

}
