/*
 * Fills one row of the cash-out record list from a JSON entry: the formatted time, the amount with
 * two decimals, and the status text, all tinted by a status-based colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashRecordItem : MonoBehaviour
{
    public Text textRecordTime;                 // 记录的时间
    public Text textRecordNum;                  // 记录的文本内容
    public Text textRecordStatus;               // 记录的状态(已完成，审核中...)
    public Color colorNormalText;               // 正常的文本颜色
    public Color colorRedText;                  // 红色文本颜色

    public void Init(JSONObject itemData)
    {
        textRecordTime.text = Constant.unix2Str(itemData["time"].i, "MM/dd HH:mm:ss");
        textRecordNum.text = itemData["amount"].ToFloat().ToString("F2") + "元";
        textRecordStatus.text = itemData["desc"].str;

        Color recordColor = GetTextColor((int)itemData["status"].i);
        textRecordTime.color = recordColor;
        textRecordNum.color = recordColor;
        textRecordStatus.color = recordColor;

        // 富文本排版(强制刷新)
        textRecordTime.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        textRecordNum.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        textRecordStatus.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    /// <summary>
    /// Statuses 1 to 3 use the normal colour. Every other value, including codes not listed here,
    /// falls through to red.
    /// </summary>
    private Color GetTextColor(int status)
    {
        switch (status)
        {
            // 已完成的状态
            case 1:
            case 2:
            case 3:
                return this.colorNormalText;
            // 审核中...
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            default:
                return this.colorRedText;
        }        
    }
}
