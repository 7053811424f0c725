/*
 * Builds the high-tier withdrawal panel from CashDataManager's cash data: a clock-in list filled
 * from pay.ordered and a normal list filled from pay.opened, both using item components already
 * placed under two containers. The panel is the click handler for every item, so a click comes
 * back here, moves the single selection across both lists and records the selected info. For
 * normal items it also shows an extra pad describing the choice, with stage and ad-count
 * placeholders filled in. Every change ends in ReLayout, which forces layout and emits
 * RELAYOUT_CASH_SV.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PadCashHigh : MonoBehaviour, IOnClickCashItem
{
    public Text textTitleList1;
    public Text textTitleList2;

    public Text textNormalCashDesc;
    public Button btnCashRecord;

    public GameObject objClockInCashList;

    /// <summary>
    /// Filled on enable and cleared on disable, so re-enabling the panel does not add the same
    /// slots twice.
    /// </summary>
    private List<ClockInCashItem> _listClockInCashItem = new List<ClockInCashItem>();

    public GameObject objNormalCashList;

    public GameObject objNormalCashExtPad;
    
    void OnEnable()
    {
        // GetComponentsInChildren without includeInactive returns only active children, in
        // hierarchy order. Slots hidden by an earlier render stay inactive after the panel is
        // disabled, so they are left out on the next enable.
        this._listClockInCashItem.AddRange(this.objClockInCashList.GetComponentsInChildren<ClockInCashItem>());
        this._listNormalCashItem.AddRange(this.objNormalCashList.GetComponentsInChildren<NormalCashItemHigh>());

        this.btnCashRecord.onClick.AddListener(() => {
            GameCtrl.GetInstance().OpenWithdrawalsRecordUI();
        });
        
        // Unlike PadCashLow, the whole cash data object is passed here, without taking its data
        // child.
        OnUpdateCashPad(CashDataManager.GetInstance().GetCashData());
        ReLayout();
    }

    void OnDisable()
    {
        this._listClockInCashItem.Clear();
        this._listNormalCashItem.Clear();
        this.btnCashRecord.onClick.RemoveAllListeners();
        this._cashData = null;
        this._selectedCashInfo = null;
    }

    /// <summary>
    /// Same lifetime rule as _listClockInCashItem: filled on enable and cleared on disable.
    /// </summary>
    private List<NormalCashItemHigh> _listNormalCashItem = new List<NormalCashItemHigh>();

    private JSONObject _cashData;
    private CashItemInfo _selectedCashInfo;

    public CashItemInfo GetSelectedCashItemInfo()
    {
        return this._selectedCashInfo;
    }

    /// <summary>
    /// The first clock-in slot becomes the default selection and _selectedCashInfo, so at least one
    /// clock-in slot has to be collected and filled. The extra pad is hidden because the default
    /// selection is a clock-in item.
    /// </summary>
    private void OnUpdateCashPad(System.Object obj)
    {
        Debug.Log("OnUpdateCashPad");
        this._cashData = (JSONObject)obj;
        this.textTitleList1.text = this._cashData["pay"]["ordered_title"].str;
        this.textTitleList2.text = this._cashData["pay"]["opened_title"].str;
        
        this.RenderClockInCashList(this._cashData["pay"]["ordered"]);
        this.RenderNormalCashList(this._cashData["pay"]["opened"]);
        
        this._listClockInCashItem[0].MaybeSelect(this._listClockInCashItem[0].GetData().id);
        this._selectedCashInfo = this._listClockInCashItem[0].GetComponent<ClockInCashItem>().GetData();

        this.objNormalCashExtPad.gameObject.SetActive(false);

        this.ReLayout();
    }

    /// <summary>
    /// Data and slots are matched by index. Example: 4 slots and 2 entries fill slots 0 and 1 and
    /// hide slots 2 and 3; entries beyond the slot count are ignored.
    /// </summary>
    private void RenderClockInCashList(JSONObject data)
    {
        for (var i = 0; i < this._listClockInCashItem.Count; i++)
        {
            if (i >= data.Count)
            {
                this._listClockInCashItem[i].gameObject.SetActive(false);
            }
            else
            {
                this._listClockInCashItem[i].gameObject.SetActive(true);

                CashItemInfo info = new CashItemInfo();
                info.id = (int)data[i]["id"].i;
                info.cashMode = data[i]["mode"].str;
                info.money = data[i]["amount"].f;
                info.clockIndays = (int)data[i]["pay_sign"].i;
                info.weigh = (int)data[i]["weigh"].i;
                // Literal backslash-n sequences become <br>, and then every <br> becomes a
                // newline, so both encodings end up as real line breaks. Example: "a\\nb<br>c"
                // becomes "a", "b" and "c" on separate lines.
                info.cashDesc = data[i]["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");

                this._listClockInCashItem[i].GetComponent<ClockInCashItem>().Init(info, this);
            }
        }
    }

    private void RenderNormalCashList(JSONObject data)
    {
        for (var i = 0; i < this._listNormalCashItem.Count; i++)
        {
            if (i >= data.Count)
            {
                this._listNormalCashItem[i].gameObject.SetActive(false);
            }
            else
            {
                CashItemInfo info = new CashItemInfo();
                info.id = (int)data[i]["id"].i;
                info.cashMode = data[i]["mode"].str;
                info.money = data[i]["amount"].f;
                info.clockIndays = (int)data[i]["pay_sign"].i;
                info.weigh = (int)data[i]["weigh"].i;
                info.cashDesc = data[i]["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");

                // Init runs before activation. An inactive slot therefore has its data stored
                // before OnEnable adds its click listener.
                this._listNormalCashItem[i].Init(info, this);
                this._listNormalCashItem[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Choosing a clock-in item clears every normal item's highlight and hides the extra pad, so
    /// only one item across both lists looks selected.
    /// </summary>
    public void OnClickClockInCashItem(CashItemInfo info)
    {
        Debug.Log("OnClickClockInCashItem, info: " + info.ToString());

        this._selectedCashInfo = info;

        this._listClockInCashItem.ForEach(item => {
            item.MaybeSelect(info.id);
        });

        this._listNormalCashItem.ForEach(item => {
            item.UnSelect();
        });

        this.objNormalCashExtPad.gameObject.SetActive(false);
        this.ReLayout();
    }

    public void OnClickNormalCashItem(CashItemInfo info)
    {
        Debug.Log("OnClickNormalCashItem, info: " + info.ToString());
        // If my.amount is smaller than the item's money, a toast shows the pay.cash_not_enough
        // text and the selection is left unchanged. Example: amount 0.5 against money 1 is
        // rejected.
        if (this._cashData["my"]["amount"].f < info.money)
        {
            GameCtrl.GetInstance().OpenToastUI(this._cashData["pay"]["cash_not_enough"].str, "");
            return;
        }
        
        this._selectedCashInfo = info;

        this._listClockInCashItem.ForEach(item => {
            item.UnSelect();
        });

        this._listNormalCashItem.ForEach(item => {
            item.MaybeSelect(info.id);
        });

        // The REPLEASEME_STAGE and REPLEASEME_AD tokens in the description are replaced with the
        // player's my.stage and my.ad_count strings before display.
        string cashDesc = info.cashDesc.Replace("REPLEASEME_STAGE", this._cashData["my"]["stage"].str);
        cashDesc = cashDesc.Replace("REPLEASEME_AD", this._cashData["my"]["ad_count"].str);

        this.textNormalCashDesc.text = cashDesc;
        this.objNormalCashExtPad.gameObject.SetActive(true);

        this.ReLayout();
    }

    /// <summary>
    /// Layout is rebuilt from the inside out: both lists and the description text first, then the
    /// extra pad and its ContentSizeFitter, then the panel itself. This way each outer size is
    /// computed from children that are already updated. The event at the end lets the listener for
    /// RELAYOUT_CASH_SV react to the new size.
    /// </summary>
    private void ReLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(objClockInCashList.GetComponent<RectTransform>());

        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashList.GetComponent<RectTransform>());
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNormalCashDesc.rectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashExtPad.GetComponent<RectTransform>());
        objNormalCashExtPad.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        objNormalCashExtPad.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        EventBus.GetInstance().Emit(EventDef.RELAYOUT_CASH_SV, null);
    }
}
