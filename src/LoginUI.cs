/*
 * Login screen: the login button shows the main UI, loads the saved level (default 1) into
 * GameManager, broadcasts START_GAME with it and hides itself, while exit quits.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoginUI : MonoBehaviour {
    public Button    loginBtn;
    public Button    exitBtn;

    void Start () {
        loginBtn.onClick.AddListener(OnClickLoginBtn);
        exitBtn.onClick.AddListener(OnClickExitBtn);
    }

    void OnClickExitBtn () {
        Application.Quit();
    }

    void OnClickLoginBtn () {        
        GameCtrl.instance.mainUI.SetActive(true);
        GameManager.GetInstance().lv = SharedPreUtils.GetInstance().getInt("cur_lv", 1);
        EventBus.GetInstance().Emit(EventDef.START_GAME, GameManager.GetInstance().lv);
        this.gameObject.SetActive(false);
    }
}
