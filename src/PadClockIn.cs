/*
 * Shows sign-in progress from UPDATE_CLOCK_IN_INFO events: consecutive days, a progress bar of
 * watched ads against required ads, and a text with the videos still needed today. The listener
 * exists only while the object is enabled. Each event rebinds the video button so that a click
 * requests an ad video and, on success, emits REFRESH_ALL_UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PadClockIn : MonoBehaviour
{
    public Text textClockInInfo;
    public Text textProgressValueClockIn;
    public Text textClockInDesc;
    public Slider progressBarClockIn;

    public Button btnAddVideoTimes;

    public GameObject objPadLeft;
    public GameObject objPadRight;

    public int iWidthExpand;
    public int iWidthFold;

    private JSONObject _clockInData;
    
    void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.UPDATE_CLOCK_IN_INFO, OnUpdateClockInInfo);
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_CLOCK_IN_INFO, OnUpdateClockInInfo);
        this.btnAddVideoTimes.onClick.RemoveAllListeners();
        this._clockInData = null;
    }

    private void OnUpdateClockInInfo(System.Object obj)
    {
        Debug.Log("OnUpdateClockInInfo, data: " + obj.ToString());
        JSONObject jsonObject = (JSONObject)obj;
        // All later reads, including GetSubVideoTimes, use the pay_sign node stored here.
        _clockInData = jsonObject["pay_sign"];
        textClockInInfo.text = "已连续打卡：" + _clockInData["signed"].ToString() +"天";
        // The int is divided by a float, so the result is a fraction. Example: sign_ad 2 and
        // required_ad 5 give 0.4. A required_ad of 0 gives a float division by zero rather than an
        // exception.
        progressBarClockIn.value = int.Parse(_clockInData["sign_ad"].ToString()) / float.Parse(_clockInData["required_ad"].ToString());
        textProgressValueClockIn.text = _clockInData["sign_ad"].ToString() + "/" + _clockInData["required_ad"].ToString();

        // Zero or negative counts as done, which also covers more ads watched than required.
        int leftTimes = GetSubVideoTimes();
        if(leftTimes <= 0)
        {
            textClockInDesc.text = "今日打卡已完成";
        }
        else
        {
            textClockInDesc.text = "今日打卡：观看任意位置视频" + leftTimes +"次可达成";
        }

        SetBtnVideoHandler(jsonObject);
    }
    
    private void SetBtnVideoHandler(JSONObject jo) {
        // Clearing before adding keeps exactly one click listener, however many events arrive.
        this.btnAddVideoTimes.onClick.RemoveAllListeners();
        this.btnAddVideoTimes.onClick.AddListener(() => {
            Debug.Log("OnClickedAddTimes");
            JSONObject extra = new JSONObject();

            // The failure callback is empty, so a failed video request changes no UI.
            MySentManager.GetInstance().ADVideo(extra, (JSONObject res) => {
                EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI, null);
            }, () => {

            });
        });
    }

    private int GetSubVideoTimes()
    {
        // Required minus watched. Example: 5 required and 2 watched leave 3.
        return int.Parse(_clockInData["required_ad"].ToString()) - int.Parse(_clockInData["sign_ad"].ToString());
    }

    /// <summary>
    /// Showing the right pad narrows the left pad to iWidthFold, and hiding it widens the left pad
    /// to iWidthExpand, keeping the height. Both rects are then rebuilt at once.
    /// </summary>
    private void SetLayout(bool isShowClockInVideoBtn)
    {
        objPadRight.gameObject.SetActive(isShowClockInVideoBtn);

        var oldSize = objPadLeft.GetComponent<RectTransform>().sizeDelta;
        objPadLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(isShowClockInVideoBtn ? iWidthFold : iWidthExpand, oldSize.y);
        LayoutRebuilder.ForceRebuildLayoutImmediate(objPadLeft.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
