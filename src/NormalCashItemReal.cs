/*
 * Renders one withdrawal option with its amount and coin cost and switches the amount color and
 * foreground image between the selected and normal states. A parent passes in the data and click
 * handler through Init, drives selection through MaybeSelect and UnSelect, and gets the item's
 * data back through GetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalCashItemReal : MonoBehaviour
{
    public Image imgFgSelected;
    public Image imgFgNormal;
    public Text textMoney;
    public Text textCoin;
    public Button btnCash;

    public Color colorSelectedMoney;
    public Color colorNormalMoney;

    private CashItemInfo _cashItemInfo;
    private IOnClickCashItem _clickHandler;

    public void Init(CashItemInfo info, IOnClickCashItem clickHandler) {
        this._cashItemInfo = info;
        this._clickHandler = clickHandler;

        // The money value is shown unformatted with a 元 suffix, and the coin cost is shown with a
        // minus sign, e.g. money 0.3 and coin 300 give "0.3元" and "-300".
        this.textMoney.text = info.money + "元";
        this.textCoin.text = "-" + info.coin;
        this.ToNormal();
    }

    public CashItemInfo GetData() {
        return this._cashItemInfo;
    }

    /// <summary>
    /// Nothing changes while no item is stored. Otherwise the item shows as selected when the id is
    /// its own and as normal for any other id, which keeps a single item highlighted when a parent
    /// calls this on the whole list.
    /// </summary>
    public void MaybeSelect(int id) {
        if (_cashItemInfo == null) {
            return;
        } else if (_cashItemInfo.id == id) {
            this.ToSelected();
        } else {
            this.ToNormal();
        }
    }

    public void UnSelect() {
        this.ToNormal();
    }

    private void OnEnable() {
        // Clicks report the item stored at click time. OnDisable removes the listener again, so a
        // listener exists only while the object is enabled.
        this.btnCash.onClick.AddListener(() => {
            this._clickHandler?.OnClickNormalCashItem(this._cashItemInfo);
        });
    }

    private void OnDisable() {
        this.btnCash.onClick.RemoveAllListeners();
        // Drops the handler and item so a disabled slot keeps no reference to old data; Init must
        // refill it before use.
        this._clickHandler = null; 
        this._cashItemInfo = null;
    }

    private void ToSelected() {
        this.textMoney.color = colorSelectedMoney;
        this.imgFgSelected.gameObject.SetActive(true);
        this.imgFgNormal.gameObject.SetActive(false);
    }

    private void ToNormal() {
        this.textMoney.color = colorNormalMoney;
        this.imgFgSelected.gameObject.SetActive(false);
        this.imgFgNormal.gameObject.SetActive(true);
    }
}
