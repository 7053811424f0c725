/*
 * Manages the panels under the scene's Canvas: Init finds each by child name, records most in a
 * list, and stores this component as the shared instance, so Init must run before any Open or
 * Close call, GetInstance or static Handlers method. Open and Close methods toggle a panel's
 * active flag, some also starting or hiding ads through MySentManager or flipping a GameManager
 * flag. A delayed interstitial keeps its position and callback in fields until ShowInsterAd runs.
 * Handlers is a string-keyed callback registry stored in eventDictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    [HideInInspector]
    public GameObject canvas;

    [HideInInspector]
    public GameObject mainUI;

    [HideInInspector]
    public GameObject withdrawUI;

    [HideInInspector]
    public GameObject taskUI;

    [HideInInspector]
    public GameObject howToPlayUI;

    [HideInInspector]
    public GameObject withdrawalsRecordUI;

    [HideInInspector]
    public GameObject receiveCompleteUI;

    [HideInInspector]
    public GameObject wXLoadingUI;

    [HideInInspector]
    public GameObject userAgreementUI;

    [HideInInspector]
    public GameObject privacyPolicyUI;

    [HideInInspector]
    public GameObject luckyTurntableUI;

    [HideInInspector]
    public GameObject loadingUI;

    [HideInInspector]
    public GameObject redPacketUI;

    [HideInInspector]
    public GameObject accelerateTipsUI;

    [HideInInspector]
    public GameObject clockInUI;

    [HideInInspector]
    public GameObject guideMask;

    [HideInInspector]
    public GameObject versionUpdateUI;

    [HideInInspector]
    public GameObject certificationUI;

    [HideInInspector]
    public GameObject passUI;

    [HideInInspector]
    public GameObject windFallUI;

    [HideInInspector]
    public GameObject tipUI;

    public GameObject toastUIPrf;

    /// <summary>
    /// Panels that count as open for HasOpenSomeUI; Init fills it and never adds mainUI, so the
    /// main screen alone never counts.
    /// </summary>
    List<GameObject> someUIList = new List<GameObject>();


    public static GameCtrl instance;
    public static GameCtrl GetInstance()
    {
        return instance;
    }


    public Dictionary<string, Handlers> eventDictionary = new Dictionary<string, Handlers>();

    public void Init()
    {
        instance = this;
        // GameObject.Find only finds active objects, so Canvas must be active; transform.Find also
        // finds inactive children, which lets hidden panels be found. A missing name makes
        // .gameObject throw and stops Init partway.
        canvas = GameObject.Find("Canvas").gameObject;
        mainUI = canvas.transform.Find("MainUI").gameObject;
        guideMask = canvas.transform.Find("GuideMask").gameObject;
        someUIList.Add(guideMask);
        withdrawUI = canvas.transform.Find("WithdrawUI").gameObject;
        someUIList.Add(withdrawUI);
        loadingUI = canvas.transform.Find("LoadingUI").gameObject;
        someUIList.Add(loadingUI);
        luckyTurntableUI = canvas.transform.Find("TurntableUI").gameObject;
        someUIList.Add(luckyTurntableUI);
        certificationUI = canvas.transform.Find("CertificationUI").gameObject;
        someUIList.Add(certificationUI);
        wXLoadingUI = canvas.transform.Find("WXLoadingUI").gameObject;
        someUIList.Add(wXLoadingUI);
        redPacketUI = canvas.transform.Find("RedPacketUI").gameObject;
        someUIList.Add(redPacketUI);
        versionUpdateUI = canvas.transform.Find("UpdateVersionUI").gameObject;
        someUIList.Add(versionUpdateUI);
        receiveCompleteUI = canvas.transform.Find("ReceiveCompleteUI").gameObject;
        someUIList.Add(receiveCompleteUI);
        passUI = canvas.transform.Find("PassUI").gameObject;
        someUIList.Add(passUI);
        accelerateTipsUI = canvas.transform.Find("AccelerateTipsUI").gameObject;
        someUIList.Add(accelerateTipsUI);
        privacyPolicyUI = canvas.transform.Find("PrivacyPolicyUI").gameObject;
        someUIList.Add(privacyPolicyUI);
        userAgreementUI = canvas.transform.Find("UserAgreementUI").gameObject;
        someUIList.Add(userAgreementUI);
        withdrawalsRecordUI = canvas.transform.Find("WithdrawalsRecordUI").gameObject;
        someUIList.Add(withdrawalsRecordUI);
        windFallUI = canvas.transform.Find("WindFallUI").gameObject;
        someUIList.Add(windFallUI);

        tipUI = canvas.transform.Find("TipUI").gameObject;
        someUIList.Add(tipUI);
    }

    public void CheckShowInterAd()
    {
        // Shows a plain interstitial 0.6 seconds later via LeanTween; it keeps no position or
        // callback, and HideInsterAd does not cancel it.
        LeanTween.delayedCall(0.6f,()=>MySentManager.GetInstance().ShowInsterAd());
    }

    public void CheckShowInsterAD(string pos = null, Action action = null)
    {
        Debug.Log("passUI CheckShowInsterAD" + pos);
        // pos and action are shared fields: a second call before the delay ends overwrites them,
        // and each pending Invoke then uses the latest pair.
        this.pos = pos;
        this.action = action;
        // Invoke finds the method by name, so renaming ShowInsterAd breaks the delay without a
        // compile error; the wait is random, between 0.2 and 0.5 seconds.
        Invoke("ShowInsterAd", UnityEngine.Random.Range(0.2f,0.5f));
    }

    string pos;
    Action action;
    public void ShowInsterAd()
    {
        Debug.Log("passUI ShowInsterAd" + pos);
        // Without a position the ad gets no callback, so action is never invoked on this path.
        if (string.IsNullOrEmpty(pos))
        {
            MySentManager.GetInstance().ShowInsterAd();
        }
        else
        {
            // After the ad, action runs first, then three panels are checked independently; each
            // active one gets its own ShowFlowAd(100) and its button or position restored, so two
            // open panels mean two ShowFlowAd calls.
            MySentManager.GetInstance().ShowInsterAd(pos,()=> {
                if (action != null)
                {
                    action.Invoke();
                }


                if (receiveCompleteUI.activeSelf)
                {
                    Debug.Log("receiveCompleteUI  OnEnable  ShowFlowAd");
                    MySentManager.GetInstance().ShowFlowAd(100);
                    receiveCompleteUI.GetComponent<ReceiveCompleteUI>().sureBtn.interactable = true;
                }

                if (passUI.activeSelf)
                {
                    Debug.Log("passUI passUI");
                    MySentManager.GetInstance().ShowFlowAd(100);
                    passUI.GetComponent<PassUI>().MovePos(false);
                }

                if (windFallUI.activeSelf)
                {
                    MySentManager.GetInstance().ShowFlowAd(100);
                    windFallUI.GetComponent<WindFallUI>().getBtn.interactable = true;
                }
            });
        }
    }

    public void HideInsterAd()
    {
        // Cancels only delays started by CheckShowInsterAD; pos and action keep their last values.
        if (IsInvoking("ShowInsterAd"))
        {
            CancelInvoke("ShowInsterAd");
        }
    }

    public static void CheckAddListenerInsterAD(JSONObject data, string pos)
    {
        // Registers the PLAY_INSTER_AD listener only when show_instl exists and is true; false
        // adds nothing and logs nothing. The lambda captures pos, so each registration shows the
        // ad for its own position.
        if (data.HasField("show_instl"))
        {
            if (data["show_instl"].b)
            {
                EventBus.GetInstance().AddListener(EventDef.PLAY_INSTER_AD, (object res) => {
                    MySentManager.GetInstance().ShowInsterAd(pos);
                });
            }
        }
        else
        {
            Debug.Log("---------------CheckAddListenerInsterAD---no show_instl ");
        }
    }

    public bool HasOpenSomeUI()
    {
        // Uses activeSelf, so a panel counts by its own flag even under an inactive parent; an
        // empty list, as before Init, gives false.
        foreach (var obj in someUIList)
        {
            if (obj.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    public void OpenMainUI()
    {
        mainUI.SetActive(true);
    }
    public void CloseMainUI()
    {
        mainUI.SetActive(false);
    }

    private void StartShowMenuMove()
    {
        isMenuMove = true;
    }
    private void StopShowMenuMove()
    {
        isMenuMove = false;
    }

    public void OpenCerificationUI()
    {
        certificationUI.SetActive(true);
    }
    public void CloseCerificationUI()
    {
        certificationUI.SetActive(false);
    }

    public void OpenAccelerateTipsUI(ReceiveRewards info)
    {
        if (info != null)
        {
            // acc_tips_state 4 shows only an interstitial and returns before the panel or InitUI;
            // 0 does nothing. Any other value, e.g. 1, opens the panel, shows flow ad 0, then runs
            // InitUI.
            if (info.acc_tips_state == 4)
            {
                MySentManager.GetInstance().ShowInsterAd();
                return;
            }
            if (info.acc_tips_state == 0)
            {
                return;
            }
            accelerateTipsUI.gameObject.SetActive(true);
            MySentManager.GetInstance().ShowFlowAd(0);
        }
        else
        {
            // A null info still opens the panel and calls InitUI(null), but shows no flow ad.
            accelerateTipsUI.gameObject.SetActive(true);
        }
        accelerateTipsUI.GetComponent<AccelerateTipsUI>().InitUI(info);
    }
    public void CloseAccelerateTipsUI()
    {
        accelerateTipsUI.gameObject.SetActive(false);
        MySentManager.GetInstance().HideFlowAd();
    }

    public void OpenVersionUpdateUI()
    {
        versionUpdateUI.SetActive(true);
    }
    public void CloseVersionUpdateUI()
    {
        versionUpdateUI.SetActive(false);
    }

    public void OpenClockInUI()
    {
        clockInUI.SetActive(true);
    }
    public void CloseClockInUI()
    {
        clockInUI.SetActive(false);
    }
    /// <summary>
    /// 打开红包页面
    /// </summary>
    public void OpenRedPacketUI(int index, Action action = null)
    {
        // The panel is activated before InitData, so any OnEnable on it runs before the index and
        // action arrive; OpenReceiveUI uses the opposite order.
        redPacketUI.SetActive(true);
        redPacketUI.GetComponent<RedPacketUI>().InitData(index,action);
    }
    public void CloseRedPacketUI()
    {
        redPacketUI.gameObject.SetActive(false);
    }

    public void OpenWindFullUI()
    {
        windFallUI.gameObject.SetActive(true);
        // receiveIsShowInter stays false while this panel is open; CloseWindFullUI sets it back to
        // true.
        GameManager.GetInstance().receiveIsShowInter = false;
    }
    public void CloseWindFullUI()
    {
        windFallUI.gameObject.SetActive(false);
        GameManager.GetInstance().receiveIsShowInter = true;
    }

    public void OpenLoadingUI()
    {
        loadingUI.SetActive(true);
    }
    public void CloseLoadingUI()
    {
        loadingUI.SetActive(false);

        // Red packet 1 opens only if all four hold: login reward not yet taken, user not new,
        // approve flag off, rewarded video ready. Any failure just leaves the loading panel
        // closed.
        if (!GameManager.GetInstance().GetGameData().data.is_get_login_reward && 
            !Constant.IsNewUser() &&
            !GameManager.GetInstance().isApprove &&
            MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.REWARD_VIDEO))
        {
            OpenRedPacketUI(1);
        }
    }
    public float GetLoadingProgress()
    {
        // Progress is the size of the first Scrollbar found in the loading panel, which Unity
        // keeps between 0 and 1.
        return loadingUI.transform.GetComponentInChildren<Scrollbar>().size;
    }
    public void SetLoadingProgress(float p)
    {
        loadingUI.transform.GetComponentInChildren<Scrollbar>().size = p ;
    }
    public void GetLoadingVersionText()
    {
        // Writes rather than returns the text. Quotes are stripped because ToString of a JSON
        // string keeps them: version_name "1.2" with version_code 7 gives "version 1.2.7-" then
        // the update time.
        loadingUI.transform.Find("versionText").GetComponent<Text>().text = string.Format("version {0}-{1}",
            new JSONObject(MySentManager.GetInstance().GetReqBaseBean())
            ["version_name"].ToString().Replace("\"", "") + "." + new JSONObject(MySentManager.GetInstance().GetReqBaseBean())["version_code"].ToString().Replace("\"", "")
            , MySentManager.GetInstance().GetUpdateTime());
    }

    public void OpenLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(true);
    }
    public void CloseLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(false);
    }
    public void OpenPassUI(int index)
    {
        passUI.SetActive(true);
        passUI.GetComponent<PassUI>().Init(index);
    }
    public void ClosePassUI()
    {
        passUI.SetActive(false);
        MySentManager.GetInstance().HideFlowAd();
    }

    private float moveTime = 0.3f;

    private float screenWidth = 1080f;

    private bool isMenuMove = false;

    private GameObject laseToastUI;
    public void OpenToastUI(string msg,string title="")
    {
        // Only one toast lives at a time: the previous one is destroyed at once, not at frame end,
        // so it never overlaps the new one. After CloseToastUI destroys a toast, Unity's null
        // check makes laseToastUI equal null and this branch is skipped.
        if (laseToastUI != null)
        {
            DestroyImmediate(laseToastUI);
        }
        laseToastUI = Instantiate(toastUIPrf, canvas.transform);
        laseToastUI.GetComponent<ToastUI>().Init(msg, title);
    }
    public void CloseToastUI(GameObject obj)
    {
        // Destroy takes effect at frame end and acts on whatever object is passed, not only the
        // latest toast.
        Destroy(obj);
    }

    public void OpenReceiveUI(string priceText, string fake, bool isWatchVideo = false, Action action = null, bool isSpecial = true)
    {
        // Init runs before SetActive, so its values are in place when OnEnable fires.
        receiveCompleteUI.GetComponent<ReceiveCompleteUI>().Init(priceText, fake, isWatchVideo, action, isSpecial);
        Debug.Log("receiveCompleteUI" + true);
        receiveCompleteUI.SetActive(true);
    }
    public void CloseReceiveUI()
    {
        // Also hides the flow ad and cancels a pending delayed interstitial, so an ad scheduled
        // for this panel does not appear after it closes.
        receiveCompleteUI.SetActive(false);
        MySentManager.GetInstance().HideFlowAd();
        HideInsterAd();
    }

    public void OpenUserAgreementUI()
    {
        userAgreementUI.SetActive(true);
    }
    public void CloseUserAgreementUI()
    {
        userAgreementUI.SetActive(false);
    }

    public void OpenPrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(true);
    }
    public void ClosePrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(false);
    }

    public void OpenWXLoadingUI()
    {
        wXLoadingUI.SetActive(true);
    }
    public void CloseWXLoadingUI()
    {
        wXLoadingUI.SetActive(false);
    }

    public void OpenHowToPlayUI()
    {
        howToPlayUI.SetActive(true);
    }
    public void CloseHowToPlayUI()
    {
        howToPlayUI.SetActive(false);
    }

    public void OpenWithdrawUI()
    {
        withdrawUI.SetActive(true);
    }
    public void CloseWithdrawUI()
    {
        withdrawUI.SetActive(false);
    }

    public void OpenWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(true);
    }
    public void CloseWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(false);
    }

    public void OpenTipUI(int code, string msg)
    {
        tipUI.SetActive(true);
        tipUI.GetComponent<TipUI>().InitUI(code, msg);
    }
    public void CloseTipUI()
    {
        tipUI.SetActive(false);
    }

    /// <summary>
    /// One registry entry: success and fail callbacks plus optional JSON data, with type copied
    /// from its "type" field when present.
    /// </summary>
    public class Handlers
    {
        private string key;
        public JSONObject data;
        public string type;
        public Action<string> successCallback = null;
        public Action<string> failCallback = null;
        public void Invoke(string data)
        {
            // Null callbacks are skipped, so an entry added with only a success callback ignores
            // ErrorInvoke.
            if (successCallback != null)
            {
                successCallback(data);
            }
        }
        public void ErrorInvoke(string error)
        {
            if (failCallback != null)
            {
                failCallback(error);
            }
        }

        /// <summary>
        /// One-shot dispatch returning false for an absent key. The callback runs before removal,
        /// so if it calls AddStaticListener with the same key, that call is ignored and the entry
        /// is removed anyway.
        /// </summary>
        public static bool InvokeKeyAndRemove(string key, string data = null)
        {
            Handlers handler;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out handler))
            {
                handler.Invoke(data);
                GameCtrl.GetInstance().eventDictionary.Remove(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires without removing, so the entry can fire again; an absent key does nothing.
        /// </summary>
        public static void InvokeKey(string key, string data = null)
        {
            Handlers handler;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out handler))
            {
                handler.Invoke(data);
            }
        }

        public static void RemoveListener(string key)
        {
            GameCtrl.GetInstance().eventDictionary.Remove(key);
        }

        public static void AddStaticListener(string tempKey, Action<string> successCb, Action<string> failCb = null, JSONObject data = null)
        {
            Handlers handler;
            // The first registration for a key wins: a later call with that key is ignored
            // silently and keeps the old callbacks, so callers must RemoveListener first to
            // replace them.
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(tempKey, out handler))
            {
                return;
            }
            else
            {
                handler = new Handlers();
                if (data != null)
                {
                    handler.data = data;

                    if (data.HasField("type"))
                    {
                        handler.type = data["type"].str;
                    }
                }
                handler.key = tempKey;
                handler.successCallback = successCb;
                handler.failCallback = failCb;
                GameCtrl.GetInstance().eventDictionary.Add(tempKey, handler);
            }
        }
    }
}
