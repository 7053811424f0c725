/*
 * Shows the player's login state, nickname, avatar, coin count and exchange-rate text, with
 * updates arriving through EventBus listeners that exist only while the object is enabled. A
 * logged-in player gets their stored info and the login button hides. Otherwise the login prompt
 * and default avatar show, and the button asks MySentManager to start the Wx login. A failed login
 * shows a toast, and avatar images load through a callback by URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class PadUserInfo : MonoBehaviour
{
    public Text textLoginTitle;
    public Text textUserName;
    public Text textCoin;
    public Text textMoney;
    public Text textMoneyDesc;
    public Image imgAvatar;
    public Button btnLoginWx;
    public GameObject objCoinInfo;
    public Sprite spDefaultAvatar;

    void OnEnable()
    {
        ResetUserInfo();

        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_WX_INFO, OnUpdateUserWxInfo);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_COIN, OnUpdateCoin);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_FAIL, OnLoginFail);
        btnLoginWx.onClick.AddListener(() =>{
            Debug.Log("OnClickedLoginWX");
            MySentManager.GetInstance().LoginWX();
        });
        // OnLoginSuccess only calls ResetUserInfo, so the view is reset a second time here.
        OnLoginSuccess(null);
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_WX_INFO, OnUpdateUserWxInfo);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_COIN, OnUpdateCoin);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
        EventBus.GetInstance().RemoveListener(EventDef.WX_LOGIN_FAIL, OnLoginFail);
        btnLoginWx.onClick.RemoveAllListeners();
    }

    private void OnUpdateUserWxInfo(System.Object param)
    {
        GameData.PlayerInfo playerInfo = (GameData.PlayerInfo)param;
        SetUserInfo(playerInfo);
    }

    private void OnUpdateMoney(System.Object param)
    {
        var fMoney = (float)param;
        // "{0:F}" formats fixed-point with the culture's default number of decimal digits, e.g.
        // 3.14159 becomes "≈3.14元" under common cultures.
        textMoney.text = "≈" + string.Format("{0:F}",fMoney) + "元";
    }

    private void OnUpdateCoin(System.Object param)
    {
        // Convert.ToInt32 accepts boxed numbers or numeric strings; a double is rounded to the
        // nearest integer, with ties going to the even one.
        var coin = System.Convert.ToInt32(param);
        textCoin.text = coin.ToString();
        // The coin group is rebuilt and its ContentSizeFitter reapplied horizontally, so the
        // group's width fits the new digit count.
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.objCoinInfo.GetComponent<RectTransform>());
        this.objCoinInfo.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void OnUpdateMoneyExchangeRate(System.Object param)
    {
        var exchangeRate = System.Convert.ToInt32(param);
        // Example: a rate of 10000 gives "10000红包=1元".
        this.textMoneyDesc.text =  exchangeRate + "红包=1元";
    }

    private void OnLoginSuccess(System.Object param)
    {
        ResetUserInfo();
    }

    private void OnLoginFail(System.Object param)
    {
        GameCtrl.GetInstance().OpenToastUI("登录失败", "");
    }

    private void ResetUserInfo()
    {
        Debug.Log("ResetUserInfo");

        // The logged-in branch hides the login prompt and shows the nickname; the other branch
        // does the reverse and falls back to the default avatar.
        if (MySentManager.GetInstance().IsLogin()) {
            Debug.Log("UserInfo");
            GameData.PlayerInfo playerInfo = MySentManager.GetInstance().GetUserInfo();

            SetUserInfo(playerInfo);

            btnLoginWx.gameObject.SetActive(false);
            textLoginTitle.gameObject.SetActive(false);
            textUserName.gameObject.SetActive(true);
        } else {
            this.btnLoginWx.gameObject.SetActive(true);
            this.textLoginTitle.text = "登录微信获取头像";
            this.textLoginTitle.gameObject.SetActive(true);
            this.textUserName.gameObject.SetActive(false);
            this.imgAvatar.sprite = this.spDefaultAvatar;
        }
    }
    
    /// <summary>
    /// A null player leaves every field unchanged. A null nickname keeps the previous name text,
    /// while a null avatar resets the image to the default sprite.
    /// </summary>
    private void SetUserInfo(GameData.PlayerInfo playerInfo)
    {
        if (playerInfo == null)
        {
            return;
        }

        if (playerInfo.nickname != null)
        {
            textUserName.text = playerInfo.nickname;
        }

        if (playerInfo.avatar != null)
        {
            MySentManager.GetInstance().LoadImageByURL(playerInfo.avatar, (Sprite s) =>
            {
                // The sprite arrives in a callback, possibly after this object is destroyed.
                // Unity's overloaded null check then treats imgAvatar as null, and a null sprite
                // keeps the current image.
                if (s != null && this.imgAvatar != null)
                {
                    this.imgAvatar.sprite = s;
                }
            });
        }
        else
        {
            this.imgAvatar.sprite = this.spDefaultAvatar;
        }
    }
}
