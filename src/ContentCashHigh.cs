/*
 * Panel for the higher cash tier. On enable it subscribes to LOAD_CASH_DATA_SUCCESS and refreshes
 * at once from the local payInfo data. Refresh waits until the end of the frame, sets the
 * description, forwards the pay node through UPDATE_CLOCK_IN_INFO to the clock-in pad, and
 * schedules a relayout. The cash button sends a user who is not logged in to login first, then
 * takes the selected option from PadCashHigh.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ContentCashHigh : MonoBehaviour
{
    public GameObject objUserInfoPad;       // 用户信息面板
    public GameObject objClockInPad;        // 打卡面板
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
        // The whole parsed object is passed here, not its data node, so Refresh reads jo["pay"].
        OnLoadCashDataSuccess(cashData);
        btnCash.onClick.AddListener(OnClickedCash);

        // 强制刷新布局，否则Layout布局内部数据没有被初始化
        LayoutRebuilder.ForceRebuildLayoutImmediate(base.transform.GetComponent<RectTransform>());
        base.transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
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
        // Text chars x,\,\,n: the first Replace turns the \n pair into <br>, giving x\<br>, and
        // the second turns \<br> into a real line break. A single backslash-n therefore becomes
        // <br>, while a doubled backslash before n becomes a newline.
        textCashDesc.text = jo["pay"]["desc"].str.Replace("\\n", "<br>").Replace("\\<br>", "\n");
        EventBus.GetInstance().Emit(EventDef.UPDATE_CLOCK_IN_INFO, jo["pay"]);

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
        // The 0.1 s delay lets the pads fill in their content before the description pad and the
        // root container are resized.
        LeanTween.delayedCall(0.1f, () =>
        {
            // 内部数据没有被初始化，需要手动强制刷新
            this.objCashDescPad.GetComponent<ContentSizeFitter>().SetLayoutVertical();
            // 强制刷新布局，否则Layout布局内部数据没有被初始化
            LayoutRebuilder.ForceRebuildLayoutImmediate(base.transform.GetComponent<RectTransform>());
            base.transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        });
    }

    private void OnClickedCash()
    {
        Debug.Log("OnClickedCash");
        if (!MySentManager.GetInstance().IsLogin())
        {
            MySentManager.GetInstance().LoginWX();
            return;
        }
        CashItemInfo cashInfo = this.objCashPad.GetComponent<PadCashHigh>().GetSelectedCashItemInfo();
        DoCash(cashInfo);
    }

    private void DoCash(CashItemInfo info)
    {
        Debug.Log("DoCash: " + info.ToString());

        // 发送提现申请
        JSONObject param = new JSONObject();
        param.AddField("id", info.id);
    }

}
