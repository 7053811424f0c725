/*
 * Drives a session from start-up to play: Awake creates the singleton, the managers and the
 * loading bar, then registers the player or opens the WX loading UI. From there control moves
 * through callbacks: WX login success leads to the bind request, WxBindSuccess stores the player
 * info and sends the login request, LoginSuccess fills player and game data, and InitData parses
 * the server config before CloseLoading finishes the bar and calls StartGame. Events from EventBus
 * carry state changes to the UI, and the shared gameData, energy, lv and isApprove fields are read
 * by every later step. StarList holds the board: it is first filled with background cells and then
 * overwritten by coloured stars, and the remaining methods handle popup timers, counters and
 * animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int MAX_ROW;
    public int MAX_COL;
    public Transform starGrid;
    public Transform bg;
    /// <summary>
    /// Row-major board grid of MAX_ROW by MAX_COL. Empty cells are null, which is how
    /// IsHaveSameColor, HaveStar and DestoryStar skip them.
    /// </summary>
    public Star[,] StarList;
    public GameObject redStarPrefab;
    public GameObject blueStarPrefab;
    public GameObject yellowStarPrefab;
    public GameObject purpleStarPrefab;
    public GameObject greenStarPrefab;
    public GameObject starBg;
    public GameObject userExp;

    /// <summary>
    /// Set in Awake before any manager is initialised, so code running from those Init calls can
    /// already reach GetInstance.
    /// </summary>
    private static GameManager instance;
    private MySentManager SentManager;

    [HideInInspector]
    public bool isApprove = false;
    [HideInInspector]
    public int score = 0;
    [HideInInspector]
    public int lv;

    [HideInInspector]
    public int energy = 0;

    [HideInInspector]
    public int main_show_count = 0;

    [HideInInspector]
    public bool receiveIsShowInter;

    /// <summary>
    /// Taken from the register response and replaced by the player-info token in WxBindSuccess,
    /// which also passes it on as the user id.
    /// </summary>
    public string token;
    public Button flowCloseBtn;

    private GameData gameData;

    public GameObject hand;

    public Text redMoneyText;
    public Text goldMoneyText;

    [HideInInspector]
    public bool isClickVideo = false;

    /// <summary>
    /// Seconds left on the countdown. DownTime lowers it once per second after StartDownTime, and
    /// it stops at zero or below.
    /// </summary>
    [HideInInspector]
    public int downTime = 0;

    private int windFallTimeInterval;

    public GameData GetGameData()
    {
        return this.gameData;
    }
    public static GameManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        // The array must exist before CreateStarBG fills it at the end of Awake. MAX_ROW and
        // MAX_COL must already be set on the component, since later changes do not resize it.
        StarList = new Star[MAX_ROW, MAX_COL];
        isApprove = false;
        receiveIsShowInter = true;

        gameData = new GameData();

        CashDataManager.GetInstance();
        AdController.GetInstance();

        SentManager = GameObject.Find("MySentManager").GetComponent<MySentManager>();
        SentManager.Init();

        transform.GetComponent<GameCtrl>().Init();
        if (isApprove)
        {
            energy = SharedPreUtils.GetInstance().getInt("cur_energy", 10);
        }

        if (SentManager.IsDebug())
        {
            Debug.unityLogger.logEnabled = true;
        }
        else
        {
            Debug.unityLogger.logEnabled = false;
        }

        // A stored value of "0" means no saved player, so registration runs first. Any other value
        // goes straight to the WX loading UI and waits for the login event.
        if (SharedPreUtils.GetInstance().getstring("cur_player_info") == "0")
        {
            RequestUtils.UserRegister("user/register", RegisterSuccess, (int code, string error) =>
           {
               GameCtrl.GetInstance().OpenToastUI(error);
           });
        }
        else
        {
            GameCtrl.GetInstance().OpenWXLoadingUI();
        }

        ADManager.GetInstance().SetAdSetting();

        // The event payload is a JSONObject whose "code" field is passed on to the bind request.
        // Binding is what starts WxBindSuccess and, after it, the login.
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, (object p) =>
        {
            Debug.Log("WX_LOGIN_SUCCESS");

            if (GameCtrl.GetInstance().wXLoadingUI.gameObject.activeSelf)
            {
                GameCtrl.GetInstance().CloseWXLoadingUI();
            }
            RequestUtils.UserWxBind("user/wxbind", ((JSONObject)p)["code"].ToString(), WxBindSuccess, (int code, string error) =>
             {
                 GameCtrl.GetInstance().OpenToastUI(error);
             });
        });

        // Cosmetic five-second progress from 0 to 1 while the requests run. CloseLoading later
        // takes over from whatever value this tween has reached.
        LeanTween.value(GameCtrl.GetInstance().loadingUI, 0f, 1f, 5f).setOnStart(() =>
        {
            GameCtrl.GetInstance().GetLoadingVersionText();
            AndroidJavaClass bridge = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
            // Asks the native bridge whether the user is a risk user, handing it userExp and an
            // empty action through riskCallback.
            bridge.CallStatic("IsRiskUser", new riskCallback(userExp, () => { }));
        }).setOnUpdate((float val) =>
        {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        });

        AddBtnListener();

        // 生成星星背景
        CreateStarBG();
        // 处理事件监听
        AddEvent();
    }

    private void AddEvent()
    {
        // Both handlers act only on flowCloseBtn: one hides it and brings it back after a 2-second
        // delay, the other cancels tweens on its object.
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        EventBus.GetInstance().AddListener("--kwad-close--", CloseKwadFlow);
    }

    private void KwadFlow(object obj)
    {
        flowCloseBtn.gameObject.SetActive(false);

        LeanTween.delayedCall(flowCloseBtn.gameObject, 2f, () =>
        {
            flowCloseBtn.gameObject.SetActive(true);
        });
    }

    private void CloseKwadFlow(object obj)
    {
        LeanTween.cancel(flowCloseBtn.gameObject);
    }

    private void RegisterSuccess(JSONObject obj)
    {
        // JSON strings print with their quotes, so the quotes are stripped to get the bare token.
        // The same Replace pattern appears on every string field below.
        token = obj["token"].ToString().Replace("\"", "");
        GameCtrl.GetInstance().OpenWXLoadingUI();
        MySentManager.GetInstance().SNCCRegister();
    }
    public void WxBindSuccess(JSONObject obj)
    {
        Debug.Log("WxBindSuccess");
        // Saved player info takes priority over the bind response. Only when nothing is saved
        // ("0") is the response stored and used, and it is ignored if null.
        if (SharedPreUtils.GetInstance().getstring("cur_player_info") !="0")
        {
            gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(new JSONObject(SharedPreUtils.GetInstance().getstring("cur_player_info")).ToString());
            Debug.Log("WxBindSuccess  getstring");
        }
        else
        {
            if (obj != null)
            {
                Debug.Log("WxBindSuccess  putstring");
                SharedPreUtils.GetInstance().putstring("cur_player_info", obj.ToString());
                gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(obj.ToString());
            }
        }

        EventBus.GetInstance().Emit("--refresh-head-icon--");
        // Needs playerInfo to be set by one of the branches above. Login, the user id and the
        // reward-ad preload all follow from it.
        token = gameData.playerInfo.token;
        RequestUtils.UserLogin("user/login", LoginSuccess, (int code, string error) =>
       {
           GameCtrl.GetInstance().OpenToastUI(error);
       });
        MySentManager.GetInstance().SNCCSetUserId(token);
        AdController.GetInstance().rewardAd.loadRewardAd();
    }
    private void LoginSuccess(JSONObject obj)
    {
        // Each string field falls back to a fixed value when missing or empty. create_time falls
        // back to the current timestamp instead.
        if (obj.HasField("group") && !Constant.IsNullStr(obj["group"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.group = obj["group"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.group = "common_xxxxx";
        }

        if (obj.HasField("aid") && !Constant.IsNullStr(obj["aid"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.aid = obj["aid"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.aid = "common_xxxxx";
        }

        if (obj.HasField("create_time") && !Constant.IsNullStr(obj["create_time"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.create_time = obj["create_time"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.create_time = Constant.GetTimeStamp().ToString();
        }

        // The flag is true only when the field text, without quotes, is exactly "true". Any other
        // value, or a missing field, gives false.
        if (obj.HasField("promotion") && !Constant.IsNullStr(obj["promotion"].ToString().Replace("\"", "")) && obj["promotion"].ToString().Replace("\"", "") == "true")
        {
            gameData.playerInfo.promotion = true;
        }
        else
        {
            gameData.playerInfo.promotion = false;
        }

        if (obj.HasField("wechat_binded") && !Constant.IsNullStr(obj["wechat_binded"].ToString().Replace("\"", "")) && obj["wechat_binded"].ToString().Replace("\"", "") == "true")
        {
            gameData.playerInfo.wechat_binded = true;
        }
        else
        {
            gameData.playerInfo.wechat_binded = false;
        }

        if (obj["game_data"].HasField("draw"))
        {
            gameData.data.withDraw = obj["game_data"]["draw"].ToInt();
        }
        if (obj["game_data"].HasField("firstEcpm"))
        {
            gameData.data.firstEcpm = obj["game_data"]["firstEcpm"].ToInt();
        }
        else
        {
            // When the server sends no firstEcpm, 10 is used.
            gameData.data.firstEcpm = 10;
        }
        // Energy is set only when the field exists. InitData receives the same presence check, so
        // a missing field falls back to config.energy_limit.
        if (obj["game_data"].HasField("energy"))
        {
            energy = obj["game_data"]["energy"].ToInt();
        }
        if (obj["game_data"].HasField("is_complete_guide"))
        {
            gameData.data.is_complete_guide = Convert.ToBoolean(obj["game_data"]["is_complete_guide"].ToInt());
        }
        // Only a level from the server emits --refresh-lv--. A missing field sets lv to 1 without
        // that event.
        if (obj["game_data"].HasField("lv"))
        {
            lv = obj["game_data"]["lv"].ToInt();
            EventBus.GetInstance().Emit("--refresh-lv--", lv);
        }
        else
        {
            lv = 1;
        }

        if (!gameData.data.is_complete_guide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);
        }

        gameData.data.ad_count = obj["reward_total_count"].ToInt();
        gameData.data.cur_ad_count = obj["reward_today_count"].ToInt();
        gameData.data.total_packet = obj["remain_packet"].ToInt();
        gameData.data.fake_packet = obj["remain_fake_packet"].ToInt();

        // isApprove is recomputed before the events below so their listeners read the new state.
        isApprove = Constant.IsApprove();
        EventBus.GetInstance().Emit("--refresh-money-count--");
        EventBus.GetInstance().Emit("--change-approve-state--");
        HideRedPacket();
        //若大于一天
        Debug.Log(Constant.IsSameDay());
        // Reports user/open at most once per day. last_login_time is written in "yyyy:MM:dd" form
        // only when the report succeeds, so a failed report is tried again on the next login.
        if (!Constant.IsSameDay())
        {
            RequestUtils.UserOpen("user/open", (JSONObject res) =>
            {
                Debug.Log("上报成功");
                SharedPreUtils.GetInstance().putstring("last_login_time", DateTime.Now.ToString("yyyy:MM:dd"));
            },
       (int code, string err) =>
        {
            Debug.Log("上报失败" + code);
        }
        );
        }
        InitData(obj["game_data"].HasField("energy"));

        MySentManager.GetInstance().SNCCLogin();
    }
    private void InitData(bool isHaveEnergyField)
    {
        
            // The success argument holds the server response. Its conf string has quoted arrays,
            // and stripping those quotes lets JsonUtility read them as real arrays.
            RequestUtils.GameGetConf("game/getConf", (JSONObject res) =>
               {
                   gameData.config = JsonUtility.FromJson<GameData.Config>(res["conf"].ToString().Replace("\"[", "[").Replace("]\"", "]"));
                   // These two limits replace whatever the server sent.
                   gameData.config.wheel_limit = 20;
                   gameData.config.red_max_limit = 969345;
                   if (!isHaveEnergyField)
                       energy = gameData.config.energy_limit;
                   // Entries are separated by '.' and fields by ','. Field 0 is a reward, either a
                   // number or a range "a-b", and the later fields are "state-weight" pairs. The
                   // lists below are appended to and never cleared.
                   string[] objList = res["finger_tap"].ToString().Replace("\"", "").Split('.');
                   for (int i = 0; i < objList.Length; i++)
                   {
                       ReceiveRewards data = new ReceiveRewards();
                       if (objList[i].Split(',')[0].Replace("\"", "").Contains("-"))
                       {
                           // Random.Range with ints excludes its upper bound, so the +1 makes the
                           // range inclusive. For example, "5-20" gives 5 to 20.
                           data.rewards = UnityEngine.Random.Range(int.Parse(objList[i].Split(',')[0].Replace("\"", "").Split('-')[0]), int.Parse(objList[i].Split(',')[0].Replace("\"", "").Split('-')[1]) + 1);
                       }
                       else
                       {
                           data.rewards = int.Parse(objList[i].Split(',')[0]);
                       }
                       if (objList[i].Split(',').Length > 2)
                       {
                           List<int> tempList = new List<int>();
                           tempList.Add(int.Parse(objList[i].Split(',')[1].Replace("\"", "").Split('-')[1]));
                           tempList.Add(int.Parse(objList[i].Split(',')[2].Replace("\"", "").Split('-')[1]));
                           // With two pairs, both weights go to Constant.GetIndex, and the index
                           // it returns, plus one, picks which pair's state is used.
                           int index = Constant.GetIndex(tempList);
                           data.acc_tips_state = int.Parse(objList[i].Split(',')[index + 1].Replace("\"", "").Split('-')[0]);
                       }
                       else
                       {
                           // With one pair, Range(0,100) gives 0 to 99, so a weight of 30 sets the
                           // state on 31 of 100 rolls. Otherwise acc_tips_state keeps its default.
                           if (UnityEngine.Random.Range(0, 100) <= int.Parse(objList[i].Split(',')[1].Replace("\"", "").Split('-')[1]))
                           {
                               data.acc_tips_state = int.Parse(objList[i].Split(',')[1].Replace("\"", "").Split('-')[0]);
                           }
                       }

                       gameData.finger_tap.Add(data);
                   }
                   AccelerateManager.GetInstance().InitPopupReward(true);

                   // Comma-separated "low-high" bounds. For example, "0-10,11-30" adds two Wheel
                   // entries, {0,10} and {11,30}.
                   string[] wheel_term = res["wheel_term"].ToString().Replace("\"", "").Split(',');
                   for (int i = 0; i < wheel_term.Length; i++)
                   {
                       GameData.Wheel wheel = new GameData.Wheel();
                       wheel.downValue = int.Parse(wheel_term[i].Split('-')[0]);
                       wheel.upValue = int.Parse(wheel_term[i].Split('-')[1]);
                       gameData.wheel_term.Add(wheel);
                   }

                   string[] ratio = res["ratio"].ToString().Replace("\"", "").Split(',');
                   for (int i = 0; i < ratio.Length; i++)
                   {
                       CashDataManager.GetInstance().ratio.Add(float.Parse(ratio[i]));
                   }

                   // CheckVersionUpdate prompts only when this URL is not empty, so it has to be
                   // set here before any version check.
                   CoerceUpdate.DownLoadApkUrl = res["ver_url"].ToString().Replace("\"", "");
                   CloseLoading();
                   EventBus.GetInstance().Emit("--reset-redpacket-time--");
                   EventBus.GetInstance().Emit("--refresh-energy--");
               }, (int errcode, string err) =>
               {
                   GameCtrl.GetInstance().OpenToastUI(err);
               });
        
    }
    private void EditorInitData()
    {
        // Offline version of the config loading, reading Resources text assets. Here finger_tap is
        // a JSON array of arrays, not a dotted string, and the reward and state rules are the same
        // as in InitData.
        JSONObject dataObj = new JSONObject(((TextAsset)Resources.Load("Data/config")).ToString().Replace("\"[", "[").Replace("]\"", "]"));
        gameData.config = JsonUtility.FromJson<GameData.Config>(dataObj.ToString());

        JSONObject fingerObj = new JSONObject(((TextAsset)(Resources.Load("Data/finger_tap"))).ToString().Replace("\"[", "[").Replace("]\"", "]"));


        for (int i = 0; i < fingerObj["finger_tap"].Count; i++)
        {
            ReceiveRewards data = new ReceiveRewards();
            if (fingerObj["finger_tap"][i][0].ToString().Replace("\"", "").Contains("-"))
            {
                data.rewards = UnityEngine.Random.Range(int.Parse(fingerObj["finger_tap"][i][0].ToString().Replace("\"", "").Split('-')[0]), int.Parse(fingerObj["finger_tap"][i][0].ToString().Replace("\"", "").Split('-')[1]) + 1);
            }
            else
            {
                data.rewards = fingerObj["finger_tap"][i][0].ToInt();
            }
            if (fingerObj["finger_tap"][i].list.Count > 2)
            {
                List<int> tempList = new List<int>();
                tempList.Add(int.Parse(fingerObj["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[1]));
                tempList.Add(int.Parse(fingerObj["finger_tap"][i][2].ToString().Replace("\"", "").Split('-')[1]));
                int index = Constant.GetIndex(tempList);
                data.acc_tips_state = int.Parse(fingerObj["finger_tap"][i][index + 1].ToString().Replace("\"", "").Split('-')[0]);
            }
            else
            {
                if (UnityEngine.Random.Range(0, 100) <= int.Parse(fingerObj["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[1]))
                {
                    data.acc_tips_state = int.Parse(fingerObj["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[0]);
                }
            }
            gameData.finger_tap.Add(data);
        }
        if (isApprove)
        {
            energy = 10;
        }

        SharedPreUtils.GetInstance().putstring("last_login_time", DateTime.Now.ToString("yyyy:MM:dd"));
    }

    public void CloseLoading()
    {
        Debug.Log("CloseLoading");
        LeanTween.cancel(GameCtrl.GetInstance().loadingUI);
        // Runs from the bar's current value to 1 over one second, then closes loading and starts
        // play. This makes StartGame the last step of the login chain.
        LeanTween.value(GameCtrl.GetInstance().loadingUI, GameCtrl.GetInstance().GetLoadingProgress(), 1f, 1f).setOnUpdate((float val) =>
        {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        }).setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseLoadingUI();
            StartGame();
        });
    }

    void StartGame()
    {
        // With no energy left, the pass UI opens with argument 3 and no level starts.
        if (energy == 0)
        {
            GameCtrl.GetInstance().OpenPassUI(3);
            EventBus.GetInstance().Emit("--show-contentobj--");
        }
        else
        {
            energy -= 1;
            // The spent energy is saved both locally and on the server before the level starts.
            SharedPreUtils.GetInstance().putInt("cur_energy", GetInstance().energy);
            EventBus.GetInstance().Emit("--refresh-energy--");

            JSONObject json = new JSONObject();
            json.AddField("energy", energy);

            RequestUtils.GamePatch("game/patchData", json);

            score = 0;

            GameCtrl.instance.mainUI.gameObject.SetActive(true);

            if (isApprove)
            {
                // In approve mode the level comes from local storage, and the guide is marked done
                // so the help flow is skipped.
                lv = SharedPreUtils.GetInstance().getInt("cur_lv", 1);
                gameData.data.is_complete_guide = true;
            }

            EventBus.GetInstance().Emit(EventDef.START_GAME, lv);

            if (!gameData.data.is_complete_guide)
            {
                HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);
                GameCtrl.GetInstance().CloseRedPacketUI();
            }
        }
    }

    private void AddBtnListener()
    {
        flowCloseBtn.onClick.AddListener(OnClickFlowCloseBtn);
    }

    public void ShowFlowCloseBtn(int value)
    {
        flowCloseBtn.gameObject.SetActive(true);
        // The button sits at x 515, and value raises it from the base y of -235.
        flowCloseBtn.transform.localPosition = new Vector3(515f, -235 + value);
    }

    public void HideFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
        LeanTween.cancel(flowCloseBtn.gameObject);
    }

    private void OnClickFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
        AdController.GetInstance().flowAd.DestroyFlowAd();
    }

    void CreateStarBG()
    {
        // Each background cell gets its grid coordinates before SetPos, so it can place itself.
        // StarList temporarily holds these background Stars.
        for (int i = 0; i < MAX_ROW; i++)
        {
            for (int j = 0; j < MAX_COL; j++)
            {
                GameObject clone = Instantiate(starBg, Vector3.zero, Quaternion.identity);
                clone.transform.SetParent(bg);
                clone.transform.localScale = Vector3.one;
                Star star = clone.GetComponent<Star>();
                star.row = i;
                star.col = j;
                star.SetPos();

                StarList[i, j] = star;
            }
        }
    }

    public void CreateStarList()
    {
        for (int i = 0; i < MAX_ROW; i++)
        {
            for (int j = 0; j < MAX_COL; j++)
            {
                // Replaces every slot with a new random star under starGrid, so the background
                // cells stay under bg but leave StarList.
                GameObject clone = Instantiate(GetRandomPrefab(), Vector3.zero, Quaternion.identity);
                clone.transform.SetParent(starGrid);
                clone.transform.localScale = Vector3.one;
                Star star = clone.GetComponent<Star>();
                star.row = i;
                star.col = j;
                star.SetPos();

                StarList[i, j] = star;
            }
        }
    }

    GameObject GetRandomPrefab()
    {
        // 生成颜色数量随机数
        int index = 0;
        // Random.Range excludes its upper bound. Levels up to 20 use red and blue, 21 to 100 add
        // yellow, and levels above 100 add purple.
        if (lv <= 20)
        {
            index = UnityEngine.Random.Range(0, 2);
        }
        else if (lv > 20 && lv <= 100)
        {
            index = UnityEngine.Random.Range(0, 3);
        }
        else
        {
            index = UnityEngine.Random.Range(0, 4);
        }

        GameObject prefab = redStarPrefab;
        if (index == 0)
        {
            prefab = redStarPrefab;
        }
        else if (index == 1)
        {
            prefab = blueStarPrefab;
        }
        else if (index == 2)
        {
            prefab = yellowStarPrefab;
        }
        else if (index == 3)
        {
            prefab = purpleStarPrefab;
        }
        else if (index == 4)
        {
            prefab = greenStarPrefab;
        }
        return prefab;
    }
    /// <summary>
    /// Returns true as soon as any star has a same-colour group of more than one from
    /// StarDataManager, meaning at least one move remains.
    /// </summary>
    public bool IsHaveSameColor()
    {
        for (int i = 0; i < StarList.GetLength(0); i++)
        {
            for (int j = 0; j < StarList.GetLength(1); j++)
            {
                if (StarList[i, j] != null)
                {
                    if (StarDataManager.GetInstance().getBlocksInSameColor(StarList[i, j]).Count > 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public int HaveStar()
    {
        int starCount = 0;
        for (int i = 0; i < StarList.GetLength(0); i++)
        {
            for (int j = 0; j < StarList.GetLength(1); j++)
            {
                if (StarList[i, j] != null)
                {
                    starCount++;
                }
            }
        }
        return starCount;
    }

    public void DestoryStars()
    {
        StartCoroutine("DestoryStar");
    }

    private IEnumerator DestoryStar()
    {
        for (int i = 0; i < StarList.GetLength(0); i++)
        {
            for (int j = 0; j < StarList.GetLength(1); j++)
            {
                if (StarList[i, j] != null)
                {
                    // The short pause before each Clear makes the stars disappear one after
                    // another instead of all at once.
                    yield return new WaitForSeconds(0.01f);
                    StarList[i, j].Clear();
                }
            }
        }

        yield return new WaitForSeconds(1);
        // After a one-second wait, any objects still under starGrid are destroyed. Destroy is
        // deferred to the end of the frame, so childCount and the indices stay stable inside the
        // loop.
        if (starGrid.childCount > 0)
        {
            yield return new WaitForSeconds(0.01f);
            for (int i = 0; i < starGrid.childCount; i++)
            {
                Destroy(starGrid.GetChild(i).gameObject);
            }
        }
    }

    void Start()
    {
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on during play.
        Screen.sleepTimeout = -1;
        GameCtrl.GetInstance().Init();
    }

    public void FingerShowOrHide(bool isShow)
    {
        if (isShow)
        {
            LeanTween.scale(hand, Vector3.one, 0.2f);
        }
        else
        {
            LeanTween.scale(hand, Vector3.zero, 0.2f);
            // The shrink takes 0.2 seconds. Afterwards any tween still on hand is cancelled and
            // the scale is forced to zero. The null check covers hand being destroyed in the
            // meantime.
            LeanTween.delayedCall(0.2f, () =>
            {
                if (hand != null)
                {
                    LeanTween.cancel(hand);
                    hand.transform.localScale = Vector3.zero;
                }
            });
        }
    }

    private void PlayFingerAnimation()
    {
        // Cancelling first stops repeated calls from stacking loops. Each cycle grows to 1.2 and
        // back over two seconds, then calls itself again.
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnimation();
            });
        });
    }

    public void CheckVersionUpdate(string list)
    {
        Debug.Log("服务器版本号：" + list + "  本地版本号：" + gameData.data.version);
        bool isUpdate = false;
        // Both the download URL and the server list must be present. The list names versions that
        // must update, so a local version of "1.0.2" with a list of "1.0.1,1.0.2" opens the
        // prompt.
        if (!Constant.IsNullStr(CoerceUpdate.DownLoadApkUrl)&& !Constant.IsNullStr(list))
        {
            string[] arr = list.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                if (gameData.data.version == arr[i])
                {
                    isUpdate = true;
                    break;
                }
            }
        }
        if (isUpdate)
        {
            GameCtrl.GetInstance().OpenVersionUpdateUI();
        }
    }

    public void SetDownTime(int interval)
    {
        this.downTime = interval;
    }

    public void StartDownTime()
    {
        // The first tick runs at once. With downTime 3, the ticks at 0, 1 and 2 seconds give 2, 1
        // and 0, and the countdown stops on the third.
        InvokeRepeating("DownTime", 0, 1f);
    }

    private void DownTime()
    {
        this.downTime--;

        if (downTime <= 0)
        {
            CancelInvoke("DownTime");
        }
    }

    public void SetWindFallTimeInterval(object obj = null)
    {
        // Only outside approve mode. Any pending popup is cancelled first, so only one is ever
        // scheduled, windfall_interval seconds from now.
        if (!isApprove)
        {
            windFallTimeInterval = GetGameData().config.windfall_interval;
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
            Invoke("ShowRedPacket", windFallTimeInterval);
        }
    }

    private void ShowRedPacket()
    {
        if (isCanShow())
        {
            GameCtrl.GetInstance().OpenRedPacketUI(2);
        }
        else
        {
            // When a blocking popup is open, the bonus popup waits a full interval and tries
            // again, instead of being dropped.
            SetWindFallTimeInterval();
        }
    }
    private bool isCanShow()
    {
        bool canShow = true;
        // Any one of these panels being open blocks the timed bonus popup.
        if (GameCtrl.GetInstance().luckyTurntableUI.activeSelf
            || GameCtrl.GetInstance().receiveCompleteUI.activeSelf
            || GameCtrl.GetInstance().redPacketUI.activeSelf
            || GameCtrl.GetInstance().withdrawUI.activeSelf
            || GameCtrl.GetInstance().accelerateTipsUI.activeSelf
            || GameCtrl.GetInstance().passUI.activeSelf)
        {
            canShow = false;
        }

        return canShow;
    }
    public void HideRedPacket()
    {
        // An open popup is closed and the timer restarts. With no popup open, only the pending
        // timer is cancelled.
        if (GameCtrl.GetInstance().redPacketUI.activeSelf)
        {
            GameCtrl.GetInstance().CloseRedPacketUI();
            SetWindFallTimeInterval();
        }
        else
        {
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
        }
    }

    public void PlayCoinNumTextJumpAnimation(int addNum, bool isRed = true, Action onComplete = null)
    {
        if (isRed)
        {
            // The stored count is expected to include addNum already. With fake_packet 150 and
            // addNum 50, the text counts from 100 up to 150.
            NumTextJumpAnimation(redMoneyText, gameData.data.fake_packet - addNum, addNum, onComplete);
        }
        else
        {
            NumTextJumpAnimation(goldMoneyText, gameData.data.total_packet - addNum, addNum, onComplete);
        }
    }

    public void NumTextJumpAnimation(Text tempText, decimal lastNum, decimal addNum, Action onComplete = null)
    {
        decimal endNum = addNum + lastNum;

        //添加文本翻页效果
        int jumpCount = (int)addNum;//翻页次数
        // At most ten bounces. The value tween always lasts one second, so each bounce takes
        // changeTime divided by jumpCount, which is 0.1 s for ten.
        if (jumpCount > 10)
            jumpCount = 10;
        float changeTime = 1f;//总时长
        string unitStr = "";
        // Cancelling tweens on the text first stops an earlier count from writing over this one.
        LeanTween.cancel(tempText.gameObject);

        LeanTween.value(tempText.gameObject, (float f) =>
        {
            tempText.text = ((int)f).ToString() + unitStr;
        }, (float)lastNum, (float)endNum, changeTime).setOnComplete(() =>
        {
            EventBus.GetInstance().Emit("--refresh-money-count--");
            if (onComplete != null)
                onComplete();
        });

        Vector3 temp = tempText.transform.localPosition;
        // The bounce always starts from a local y of 0 and, once finished, returns there with the
        // original x and z.
        temp.y = 0;
        LeanTween.moveLocalY(tempText.gameObject, temp.y + 8, changeTime / jumpCount).setRepeat(jumpCount).setOnComplete(() =>
        {
            tempText.transform.localPosition = temp;
        });
    }

    public void ShowInterAdByShowMainCount()
    {
        main_show_count++;

        // Checks for an interstitial only on even counts, that is on shows 2, 4, 6 and so on.
        if (main_show_count % 2 == 0)
        {
            GameCtrl.GetInstance().CheckShowInterAd();
        }
    }
}
