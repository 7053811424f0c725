/*
 * Builds the low-tier withdrawal list from the data child of CashDataManager's cash data, filling
 * NormalCashItemLow components found under the list container with id, amount, gold cost and
 * description. The first item is selected on enable. Clicking a normal item moves the single
 * highlight to it and records it as the selected info, which GetSelectedCashItemInfo returns.
 * Clock-in clicks do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PadCashLow : MonoBehaviour, IOnClickCashItem
{
    public Text textTitleList1;
    public Text signInText;
    public Button btnCashRecord;

    public GameObject objNormalCashList;

    private readonly List<NormalCashItemLow> _listCashItem = new List<NormalCashItemLow>();

    private JSONObject _cashData;
    private CashItemInfo _selectedCashInfo;

    public CashItemInfo GetSelectedCashItemInfo()
    {
        return this._selectedCashInfo;
    }
    
    void OnEnable()
    {
        // Only active children are collected; the list is cleared on disable, so enabling again
        // does not duplicate entries.
        this._listCashItem.AddRange(this.objNormalCashList.GetComponentsInChildren<NormalCashItemLow>());

        this.btnCashRecord.onClick.AddListener(() => {
            GameCtrl.GetInstance().OpenWithdrawalsRecordUI();
        });

        // The data child is taken here before rendering, while PadCashHigh passes the whole
        // object.
        OnUpdateCashPad(CashDataManager.GetInstance().GetCashData()["data"]);

        ReLayout();
    }

    void OnDisable()
    {
        this._listCashItem.Clear();
        this.btnCashRecord.onClick.RemoveAllListeners();
        this._cashData = null;
        this._selectedCashInfo = null;
    }

    private void OnUpdateCashPad(System.Object obj)
    {
        this._cashData = (JSONObject)obj;
        this.textTitleList1.text = "常规提现";

        this.RenderNormalCashList(this._cashData["list"]);

        // Index 0 is the default selection, so at least one slot has to exist. If the list data is
        // empty, slot 0 is hidden and its GetData returns null, and .id then throws.
        this._listCashItem[0].MaybeSelect(this._listCashItem[0].GetData().id);
        this._selectedCashInfo = this._listCashItem[0].GetData();

        this.ReLayout();
    }

    /// <summary>
    /// The gold field becomes the item's coin cost, and slots beyond the entry count are hidden.
    /// Example: 3 slots and 1 entry fill slot 0 and hide slots 1 and 2.
    /// </summary>
    private void RenderNormalCashList(JSONObject data)
    {
        for (var i = 0; i < this._listCashItem.Count; i++)
        {
            if (i >= data.Count)
            {
                this._listCashItem[i].gameObject.SetActive(false);
            }
            else
            {
                CashItemInfo info = new CashItemInfo();
                JSONObject jo = data[i];
                info.id = (int)jo["id"].i;
                info.money = jo["amount"].f;
                info.coin = (int)jo["gold"].i;
                info.cashDesc = jo["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
                this._listCashItem[i].Init(info, this);
                this._listCashItem[i].gameObject.SetActive(true);
            }
        }
    }

    public void OnClickClockInCashItem(CashItemInfo info)
    {
    }

    public void OnClickNormalCashItem(CashItemInfo info)
    {
        // There is no balance check here, unlike PadCashHigh; any click becomes the selection.
        this._selectedCashInfo = info;

        this._listCashItem.ForEach(item => {
            item.MaybeSelect(info.id);
        });
        
        this.ReLayout();
    }

    /// <summary>
    /// The list is rebuilt before the panel so that the panel's ContentSizeFitter measures the
    /// updated list. The event then lets the listener for RELAYOUT_CASH_SV react to the new size.
    /// </summary>
    private void ReLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.objNormalCashList.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        EventBus.GetInstance().Emit(EventDef.RELAYOUT_CASH_SV, null);
    }
}
