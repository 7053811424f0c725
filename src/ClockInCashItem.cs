/*
 * One selectable tile in the clock-in cash list. Init stores the option and the click handler,
 * shows the day count and the floored amount, and picks the disabled or normal look. Each state
 * keeps exactly one of the three background images active. A parent calls MaybeSelect on every
 * tile with the chosen id: the tile whose id matches becomes selected and the others return to
 * normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockInCashItem : MonoBehaviour, ICashItem
{
    public Image imgBgDisabled;                         // 禁用状态
    public Image imgBgSelected;                         // 选中状态
    public Image imgBgNormal;                           // 正常状态
    public Text textMoney;                              // 金额数量
    public Text textTitle;                              // 打卡天数标题 - 连续打卡天
    public Button btnCash;                              // 按钮
    public Color colorDisabledMoney;                    // 禁用金额颜色
    public Color colorSelectedMoney;                    // 选中金额颜色
    public Color colorNormalMoney;                      // 正常颜色
    private CashItemInfo _cashItemInfo;
    private IOnClickCashItem _clickHandler;

	public void Init(CashItemInfo info, IOnClickCashItem clickHandler)
    {
        this._cashItemInfo = info;
        this._clickHandler = clickHandler;
        this.textTitle.text = "连续打卡" + info.clockIndays + "天";
        this.textMoney.text = Constant.ToFixedFloor(info.money) + "元";

        // 刷新状态
        if (info.disabled)
        {
            this.ToDisbale();
        } else
        {
            this.ToNormal();
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <returns></returns>
    public CashItemInfo GetData()
    {
        return _cashItemInfo;
    }

    /// <summary>
    /// 是否选中某个选项
    /// </summary>
    /// <param name="id"></param>
    public void MaybeSelect(int id)
    {
        // Guards the gap after OnDisable cleared the data and before the next Init.
        if (_cashItemInfo == null)
        {
            return;
        }
        if (_cashItemInfo.id == id)
        {
            // 选中自身
            ToSelected();
        } else
        {
            ToNormal();
        }
    }

    /// <summary>
    /// 取消选择
    /// </summary>
    public void UnSelect()
    {
        ToNormal();
    }

    void OnEnable()
    {
        // The lambda reads the fields when clicked. After a disable clears the handler, clicks do
        // nothing until Init is called again.
        btnCash.onClick.AddListener(() =>
        {
            this._clickHandler?.OnClickClockInCashItem(this._cashItemInfo);
        });
    }

    void OnDisable()
    {
        // Clearing both references means a re-enabled tile must be initialised again before it
        // reacts.
        btnCash.onClick.RemoveAllListeners();
        _cashItemInfo = null;
        _clickHandler = null;
    }
    
    /// <summary>
    /// 转为选择状态
    /// </summary>
    private void ToSelected()
    {
        textMoney.color = colorSelectedMoney;
        imgBgDisabled.gameObject.SetActive(false);
        imgBgSelected.gameObject.SetActive(true);
        imgBgNormal.gameObject.SetActive(false);
    }


    /// <summary>
    /// 转为正常状态
    /// </summary>
    private void ToNormal()
    {
        textMoney.color = colorNormalMoney;
        imgBgDisabled.gameObject.SetActive(false);
        imgBgSelected.gameObject.SetActive(false);
        imgBgNormal.gameObject.SetActive(true);

    }

    /// <summary>
    /// 转为禁用
    /// </summary>
    private void ToDisbale()
    {
        textMoney.color = colorDisabledMoney;
        imgBgDisabled.gameObject.SetActive(true);
        imgBgSelected.gameObject.SetActive(false); ;
        imgBgNormal.gameObject.SetActive(false);
    }
}
