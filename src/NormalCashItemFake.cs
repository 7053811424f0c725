/*
 * Shows one withdrawal option with its money and coin cost, switches between selected, normal and
 * already-withdrawn looks, and passes button clicks to the handler given in Init. Init stores the
 * item and handler, renders the texts, applies the normal look, and may hide the whole object
 * based on the player's balance, level and the item's position in the list. A bus event keyed by
 * item id toggles the withdraw-count badge. OnDisable clears the stored item and handler, so Init
 * has to run again after the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalCashItemFake : MonoBehaviour
{
    public Image imgFgSelected;
    public Image imgFgNormal;
    public Image imgFgYetGet;
    public Text textMoney;
    public Text textCoin;
    public Button btnCash;
    public Image imgWithDrawCount;
    public Image imgIcon;

    public Color colorSelectedMoney;
    public Color colorNormalMoney;

    private CashItemInfo _cashItemInfo;
    private IOnClickCashItem _clickHandler;

    private void Start() {
        // Registered in Start and removed in OnDestroy, so the badge keeps reacting while this
        // object is inactive, as long as it still exists.
        EventBus.GetInstance().AddListener("--refresh-cash-item-state--", RefreshCashItemState);
    }

    private void OnDestroy() {
        EventBus.GetInstance().RemoveListener("--refresh-cash-item-state--", RefreshCashItemState);
    }

    /// <summary>
    /// The payload's id and cash fields are read through ToString with quotes stripped, so quoted
    /// and bare numbers both parse; a non-numeric value throws from int.Parse. Only the item whose
    /// id matches reacts, and its badge shows exactly when cash is nonzero.
    /// </summary>
    private void RefreshCashItemState(System.Object obj) {
        // 关联领取状态
        JSONObject data = (JSONObject)obj;
        if (_cashItemInfo != null && int.Parse(data["id"].ToString().Replace("\"", "")) == _cashItemInfo.id) {
            imgWithDrawCount.gameObject.SetActive(int.Parse(data["cash"].ToString().Replace("\"", "")) != 0);
        }
    }

    public void Init(CashItemInfo info, IOnClickCashItem clickHandler) {
        this._cashItemInfo = info;
        this._clickHandler = clickHandler;

        this.textMoney.text = info.money + "元";
        this.textCoin.text = "-"+ info.coin;
        this.ToNormal();

        // All three conditions must hold to hide the item. Example: with 10 money items and
        // fake_cashout_num 3, only ids above 7 can be hidden, and only when fake_packet is at
        // least the coin cost and lv reaches that id's pass level.
        if (GameManager.GetInstance().GetGameData().data.fake_packet >= info.coin &&
            GameManager.GetInstance().lv >= CashDataManager.GetInstance().GetPassLVByCashId(info.id) &&
            info.id > CashDataManager.GetInstance().GetMoneyItemCount() - GameManager.GetInstance().GetGameData().config.fake_cashout_num) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
    }

    public CashItemInfo GetData() {
        return this._cashItemInfo;
    }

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
        // OnDisable removes every listener, so enable and disable cycles never stack duplicate
        // click handlers. The click sends whatever item is stored at that moment, which is null
        // until Init runs.
        this.btnCash.onClick.AddListener(() => {
            this._clickHandler?.OnClickNormalCashItem(this._cashItemInfo);
        });
    }

    private void OnDisable() {
        this.btnCash.onClick.RemoveAllListeners();
        this._clickHandler = null;
        this._cashItemInfo = null;
    }

    private void ToSelected() {
        this.textMoney.color = colorSelectedMoney;
        this.imgFgSelected.gameObject.SetActive(true);
        this.imgFgNormal.gameObject.SetActive(false);
        this.imgFgYetGet.gameObject.SetActive(false);
    }

    private void ToNormal() {
        this.textMoney.color = colorNormalMoney;
        this.imgFgSelected.gameObject.SetActive(false);
        this.imgFgYetGet.gameObject.SetActive(false);
        this.imgFgNormal.gameObject.SetActive(true);
        // Ids at or below the player's withDraw count count as already taken: the badge hides and
        // the yet-get foreground replaces the normal one. Example: withDraw 2 gives ids 1 and 2
        // the yet-get look, while id 3 keeps the normal look with its badge shown. This line reads
        // _cashItemInfo, so it needs Init to have run.
        if (GameManager.GetInstance().GetGameData().data.withDraw >= _cashItemInfo.id) {
            this.imgWithDrawCount.gameObject.SetActive(false);
            UpdateStateMaterial();
        } else {
            this.imgWithDrawCount.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves exactly the yet-get foreground visible. ToNormal calls this after it has set up the
    /// normal look, so the yet-get look wins.
    /// </summary>
    private void UpdateStateMaterial() {
        this.imgFgSelected.gameObject.SetActive(false);
        this.imgFgNormal.gameObject.SetActive(false);
        this.imgFgYetGet.gameObject.SetActive(true);
    }
}
