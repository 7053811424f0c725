/*
 * Panel for the lower cash tier. It refreshes from the data node of the local payInfo data and
 * re-runs that refresh whenever LOAD_CASH_DATA_SUCCESS fires. Refresh publishes the gold count and
 * the exchange rate for other pads to display. A withdraw checks login and balance, may show a
 * full-screen ad, and then applies through RequestUtils. A successful apply updates total_packet
 * and re-fires LOAD_CASH_DATA_SUCCESS, which this panel itself listens to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ContentCashLow : MonoBehaviour
{
    public GameObject objUserInfoPad;       // 用户信息面板
    public GameObject objCashPad;           // 金额面板
    public GameObject objCashDescPad;       // 描述信息面板
    public Button btnCash;                  // 提现按钮
    public Text textCashDesc;               // 分享的文本描述

    void OnEnable()
    {
        // 监听事件
        EventBus.GetInstance().AddListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);
        // 获取提现数据
        JSONObject cashData = CashDataManager.GetInstance().GetCashData();
        // Unlike ContentCashHigh, only the data node is passed, so desc, gold and exchange_rate
        // are read directly from it.
        OnLoadCashDataSuccess(cashData["data"]);
        btnCash.onClick.AddListener(OnClickedCash);
        // 添加布局完成
        OnReLayoutSV(null);
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);
        btnCash.onClick.RemoveAllListeners();
    }

    private void OnLoadCashDataSuccess(object param)
    {
        base.StartCoroutine(Refresh((JSONObject)param));
    }

    IEnumerator Refresh(JSONObject jo)
    {
        yield return new WaitForEndOfFrame();
        textCashDesc.text = jo["desc"].str.Replace("\\n", "<br>").Replace("\\<br>", "\n");
        // 发送元宝数和兑换比例
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_COIN, jo["gold"].i);
        EventBus.GetInstance().Emit(EventDef.UPDATE_MONEY_EXCHANGE_RATE, jo["exchange_rate"].i);
        // 添加布局完成
        OnReLayoutSV(null);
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

    private void OnClickedCash()
    {
        if (!MySentManager.GetInstance().IsLogin())
        {
            Debug.Log("OnClickedCash: 需要先登录.");
            MySentManager.GetInstance().LoginWX();
            return;
        }
        // 金额类型
        CashItemInfo info = this.objCashPad.GetComponent<PadCashLow>().GetSelectedCashItemInfo();

        // The balance is read from the top-level amount field of the freshly loaded data, not from
        // the data node.
        if (CashDataManager.GetInstance().GetCashData()["amount"].f < info.money)
        {
            GameCtrl.GetInstance().OpenToastUI("红包不足");
            return;
        }
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            // DoCash is passed as the second callback, so the apply request waits until the ad has
            // been handled.
            MySentManager.GetInstance().ShowFullVideoAd(null, () =>
            {
                DoCash(info);
            }, null);
        }
        else
        {
            DoCash(info);
        }

    }

    private void DoCash(CashItemInfo info)
    {
        // 发送提现申请
        RequestUtils.PayApply("pay/apply", info.id, (JSONObject res) => {

            GameCtrl.GetInstance().OpenToastUI("提现成功");

            // 更新红包钱数
            GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();

            EventBus.GetInstance().Emit("--refresh-money-count--", null);
            // 更新时钟打卡信息
            EventBus.GetInstance().Emit(EventDef.LOAD_CASH_DATA_SUCCESS, CashDataManager.GetInstance().GetCashData()["data"]);
        }, (int errcode, string err) => {
            GameCtrl.GetInstance().OpenTipUI(errcode, err);
        });
    }

}
