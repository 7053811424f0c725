/*
 * Drives the cashout tier panel, which has two fixed sets of tier slots, a real list and a fake
 * list, filled from the cash data each time the panel is enabled. The real list always starts with
 * its first slot selected. The fake list's selection follows the saved withDraw count, so the
 * first unclaimed tier is highlighted and its level condition is shown. Item clicks arrive through
 * IOnClickCashItem, and an event bus message re-runs the fake-tier refresh. Every change ends in
 * ReLayout, which rebuilds the layouts and tells the scroll view to lay itself out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayCashSpecial : MonoBehaviour, IOnClickCashItem
{
    /// <summary>
    /// Filled from existing child components in OnEnable and emptied in OnDisable, so the lists
    /// only ever hold the scene's own slots; data never creates new slots.
    /// </summary>
    private readonly List<NormalCashItemReal> _listCashItemReal = new List<NormalCashItemReal>();
    private readonly List<NormalCashItemFake> _listCashItemFake = new List<NormalCashItemFake>();
    public GameObject withdrawConditionObj;
    public Text withdrawConditionText;
    public Text withdrawConditionScrollText;
    public Scrollbar withdrawConditionScroll;
    public Text unconditionalText;
    public Button btnCashRecord;
    public GameObject objNormalCashListReal;
    public GameObject objNormalCashListFake;

    private JSONObject _cashData;
    private CashItemInfo _selectedCashRealInfo;
    private CashItemInfo _selectedCashFakeInfo;

    /// <summary>
    /// Return the last chosen tiers, or null after the panel is disabled; the real tier is set on
    /// every enable, the fake one only while an unclaimed fake tier exists.
    /// </summary>
    public CashItemInfo GetSelectedCashItemRealInfo() => _selectedCashRealInfo;
    public CashItemInfo GetSelectedCashItemFakeInfo() => _selectedCashFakeInfo;

    private void Start()
    {
        // Registered once in Start for the component's lifetime; the event payload goes into the
        // handler's unused object parameter.
        EventBus.GetInstance().AddListener("--refresh-cash-item-state--", UpdateFakeWithdrawItem);
    }

    private void OnDestroy()
    {
        EventBus.GetInstance().RemoveListener("--refresh-cash-item-state--", UpdateFakeWithdrawItem);
    }

    private void OnEnable()
    {
        // The slot lists must be filled before OnUpdateCashPad, which indexes them directly.
        _listCashItemReal.AddRange(objNormalCashListReal.GetComponentsInChildren<NormalCashItemReal>(true));
        _listCashItemFake.AddRange(objNormalCashListFake.GetComponentsInChildren<NormalCashItemFake>(true));
        // Added on every enable and removed in OnDisable, so clicks never trigger the record
        // screen twice.
        btnCashRecord.onClick.AddListener(() => { GameCtrl.GetInstance().OpenWithdrawalsRecordUI(); });
        OnUpdateCashPad(CashDataManager.GetInstance().GetCashData()["data"]);
        ReLayout();
    }

    private void OnDisable()
    {
        _listCashItemReal.Clear();
        _listCashItemFake.Clear();
        btnCashRecord.onClick.RemoveAllListeners();
        _cashData = null;
        _selectedCashRealInfo = null;
        _selectedCashFakeInfo = null;
    }

    private void OnUpdateCashPad(object obj)
    {
        // Expects the "data" node of the cash data, holding the "pay_item" and "pay_fake_item"
        // arrays.
        _cashData = (JSONObject)obj;
        RenderNormalCashRealList(_cashData["pay_item"]);
        RenderNormalCashFakeList(_cashData["pay_fake_item"]);
        // Preselects the first real tier, so at least one real slot must exist and receive data.
        _listCashItemReal[0].MaybeSelect(_listCashItemReal[0].GetData().id);
        _selectedCashRealInfo = _listCashItemReal[0].GetData();
        UpdateFakeWithdrawItem();
        ReLayout();
    }

    private void RenderNormalCashRealList(JSONObject data)
    {
        for (var i = 0; i < _listCashItemReal.Count; i++)
        {
            // Slots past the data count are hidden, and data past the slot count is ignored; for
            // example, 6 slots and 4 tiers leave slots 4 and 5 hidden.
            if (i >= data.Count)
                _listCashItemReal[i].gameObject.SetActive(false);
            else
            {
                var item = new CashItemInfo();
                var curData = data[i];
                item.id = (int)curData["id"].i;
                item.money = curData["amount"].f;
                item.coin = (int)curData["packet"].i;
                // A literal backslash-n first becomes <br>, then every <br> becomes a real
                // newline, so both markers display as line breaks.
                item.cashDesc = curData["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
                item.isreal = true;
                _listCashItemReal[i].Init(item, this);
                _listCashItemReal[i].gameObject.SetActive(true);
            }
        }
    }

    public void RenderNormalCashFakeList(JSONObject data)
    {
        for (var i = 0; i < _listCashItemFake.Count; i++)
        {
            if (i >= data.Count)
                _listCashItemFake[i].gameObject.SetActive(false);
            else
            {
                var item = new CashItemInfo();
                var curData = data[i];
                item.id = (int)curData["id"].i;
                item.money = curData["amount"].f;
                item.coin = (int)curData["packet"].i;
                item.cashDesc = curData["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
                item.isreal = false;
                _listCashItemFake[i].gameObject.SetActive(true);
                _listCashItemFake[i].Init(item, this);
            }
        }
    }

    // IOnClickCashItem
    public void OnClickClockInCashItem(CashItemInfo info)
    {
    }

    public void OnClickNormalCashItem(CashItemInfo info)
    {
        // A fake tier whose id is at or below the saved withDraw count counts as already claimed
        // and is refused with a toast; with withDraw 2, tiers 1 and 2 are refused. Real tiers are
        // never refused here.
        if (!info.isreal && GameManager.GetInstance().GetGameData().data.withDraw >= info.id)
        {
            GameCtrl.GetInstance().OpenToastUI("该档位已提现,请换档位提现!!!", "");
            return;
        }

        if (info.isreal)
        {
            _selectedCashRealInfo = info;
            // Every slot receives the chosen id so the whole list can update its selection
            // display.
            _listCashItemReal.ForEach(item => { item.MaybeSelect(info.id); });
        }
        else
        {
            _selectedCashFakeInfo = info;
            _listCashItemFake.ForEach(item => { item.MaybeSelect(info.id); });
            UpdateWithdrawCondition(info);
        }

        ReLayout();
    }

    /// <summary>
    /// 更新提现条件UI
    /// </summary>
    /// <param name="info"></param>
    private void UpdateWithdrawCondition(CashItemInfo info)
    {
        withdrawConditionObj.SetActive(true);
        // The tier whose id equals GetMoneyItemCount shows an unconditional message with its
        // amount and no progress bar.
        if (_selectedCashFakeInfo.id == CashDataManager.GetInstance().GetMoneyItemCount())
        {
            withdrawConditionText.gameObject.SetActive(false);
            withdrawConditionScroll.gameObject.SetActive(false);
            withdrawConditionScrollText.gameObject.SetActive(false);
            unconditionalText.gameObject.SetActive(true);

            unconditionalText.text = string.Format("无任何条件，余额满{0}就可提现！", info.money);

            return;
        }

        // Only the next tier to claim, whose id is withDraw + 1, gets a level progress bar; with
        // withDraw 2 that is tier 3, and every other tier shows a generic message.
        if (_selectedCashFakeInfo.id - 1 != GameManager.GetInstance().GetGameData().data.withDraw)
        {
            withdrawConditionText.gameObject.SetActive(false);
            withdrawConditionScroll.gameObject.SetActive(false);
            withdrawConditionScrollText.gameObject.SetActive(false);
            unconditionalText.gameObject.SetActive(true);
            unconditionalText.text = "达到过关条件即可提现";

            return;
        }

        withdrawConditionText.gameObject.SetActive(true);
        withdrawConditionScroll.gameObject.SetActive(true);
        withdrawConditionScrollText.gameObject.SetActive(true);
        withdrawConditionText.text = string.Format("提现条件:累计通过{0}关", CashDataManager.GetInstance().GetPassLVByCashId(_selectedCashFakeInfo.id));
        withdrawConditionScrollText.text = string.Format("{0}/{1}", GameManager.GetInstance().lv, CashDataManager.GetInstance().GetPassLVByCashId(_selectedCashFakeInfo.id));
        // Bar size is the current level over the required levels, so level 15 of 30 gives 0.5; the
        // double conversion keeps the division fractional.
        withdrawConditionScroll.size = (float)Convert.ToDouble(GameManager.GetInstance().lv) / CashDataManager.GetInstance().GetPassLVByCashId(_selectedCashFakeInfo.id);
        unconditionalText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="obj"></param>
    private void UpdateFakeWithdrawItem(object obj = null)
    {
        // withDraw serves as an index into the fake slots: with withDraw 2 and 5 active slots,
        // slot 2 is selected. Once withDraw reaches the active count, every tier is treated as
        // claimed and the condition block is hidden.
        if (GameManager.GetInstance().GetGameData().data.withDraw < GetActiveNum())
        {
            _selectedCashFakeInfo = _listCashItemFake[GameManager.GetInstance().GetGameData().data.withDraw].GetData();

            // Slots without data are skipped by incrementing the saved withDraw count itself, not
            // a local index.
            while (_selectedCashFakeInfo == null)
            {
                GameManager.GetInstance().GetGameData().data.withDraw++;
                _selectedCashFakeInfo = _listCashItemFake[GameManager.GetInstance().GetGameData().data.withDraw].GetData();
            }

            _listCashItemFake.ForEach(item => { item.MaybeSelect(_selectedCashFakeInfo.id); });
            UpdateWithdrawCondition(_selectedCashFakeInfo);
        }
        else
            withdrawConditionObj.SetActive(false);

        ReLayout();
    }

    /// <summary>
    /// 获得活动下的个数
    /// </summary>
    /// <returns></returns>
    private int GetActiveNum()
    {
        // Counts the active slots, which are the ones RenderNormalCashFakeList gave data.
        var activeCount = 0;
        for (int i = 0; i < _listCashItemFake.Count; i++)
        {
            if (_listCashItemFake[i].gameObject.activeSelf)
                activeCount++;
        }
        return activeCount;
    }

    private void ReLayout()
    {
        // The child lists are rebuilt before this panel so that the panel measures their updated
        // sizes. The ContentSizeFitter then resizes the panel, and the event lets the enclosing
        // scroll view lay itself out again.
        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashListReal.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashListFake.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        EventBus.GetInstance().Emit(EventDef.RELAYOUT_CASH_SV, null);
    }
}
