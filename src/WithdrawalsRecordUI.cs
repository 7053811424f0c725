/*
 * Shows the payout history. Enabling the screen requests page 1 and creates one record row per
 * entry, and later pages are requested in a chain. Disabling it removes the close listener,
 * destroys every row and drops the replies still on their way. Request errors appear as a toast.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawalsRecordUI : MonoBehaviour
{
    public Button btnClose;
    public GameObject objRecordListSV;
    public GameObject objRecordList;
    public GameObject prefabRecordItem;
    // Raised on each close, so that a reply to an earlier opening adds no rows.
    private int _closedTimes;

    private void OnEnable()
    {
        // Reset to visible on each open, because an empty first page hides it.
        objRecordListSV.gameObject.SetActive(true);
        btnClose.onClick.AddListener(() => { GameCtrl.GetInstance().CloseWithdrawalsRecordUI(); });

        LoadCashRecord(1);
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveAllListeners();
        _closedTimes++;
        ClearList();
    }

    private void LoadCashRecord(int page)
    {
        int closedTimes = _closedTimes;
        RequestUtils.PayHistory("pay/history", page, (res) =>
        {
            if (closedTimes != _closedTimes)
                return;
            RenderCashRecordItems(res, page);
            // The next page is requested only when this page returned more than 100 entries. Each
            // request starts after the previous reply, so rows are appended in page order.
            if (res.Count > 100)
                LoadCashRecord(page + 1);
        }, (errCode, err) => { GameCtrl.GetInstance().OpenToastUI(err, ""); });
    }

    private void RenderCashRecordItems(JSONObject data, int page)
    {
        Debug.Log("RenderCashRecordItems, page: " + page);
        if (data != null && !data.IsNull && data.Count > 0)
        {
            for (var i = 0; i < data.Count; i++)
            {
                var item = Instantiate(prefabRecordItem, objRecordList.transform);
                item.GetComponent<CashRecordItem>().Init(data[i]);
            }
        }

        // Only an empty first page hides the list; an empty later page keeps the rows already
        // shown.
        if (page == 1 && (data == null || data.IsNull || data.Count <= 0))
            objRecordListSV.gameObject.SetActive(false);

        objRecordList.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }

    private void ClearList()
    {
        // Destroy takes effect at the end of the frame, so childCount stays constant during the
        // loop and every child is visited.
        for (var i = 0; i < objRecordList.transform.childCount; i++)
        {
            Destroy(objRecordList.transform.GetChild(i).gameObject);
        }
    }
}
