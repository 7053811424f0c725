/*
 * Runs the main game screen: it shows money, energy, level, score and combo feedback, and drives
 * the bubble rewards, the online-reward cooldown and the tap-to-fill receive bar. Start wires the
 * buttons, caches the game data and starts two one-second repeating timers, while OnEnable and
 * OnDisable add and remove event-bus handlers so other code can push changes by event name. A
 * level begins through InitMidData, which refreshes the labels and has GameManager build the star
 * list; RefreshScore adds to the score as stars are cleared; when nothing more can be cleared,
 * NoObjEliminate adds an end bonus and hands off to Pass, which either advances the level or sets
 * up a retry. Most visible steps branch on GameManager.isApprove, which hides the money UI and
 * switches Pass to a short banner-then-restart path. Each energy change is written to
 * SharedPreUtils, announced by event and patched to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class MainUI : MonoBehaviour
{
    #region 按钮声明
    public GameObject topLabs;
    public GameObject withdrawObj;
    public Image headIcon;
    public Text redMoneyText;
    public Button redCashOutBtn;
    public Text goldMoneyText;
    public Button goldCashOutBtn;
    public Text energyText;
    public Button addEnergyBtn;
    public Text timeText;
    /// <summary>
    /// Seconds left until the next automatic energy point; TimeDown lowers it once a second and
    /// sets it back to 300 after granting the point.
    /// </summary>
    private int time = 300;
    public GameObject downObj;
    public Text curLvText;
    public Scrollbar curLvScroll;
    public Text targetScoreText;
    public Text curScoreText;
    public Text currentSelectTips;
    public Image comboImage;
    public GameObject midLabs;
    public Text midLevelLab;
    public Text midTargetLab;

    public GameObject endReward;
    public Text endLeaveLab;
    public Text endLeaveNumLab;
    public Text rewardLab;
    public Text rewardNumLab;

    public GameObject contentObj;
    public Button continuePassBtn;

    public Image passImg;
    public Sprite[] passSps;

    public Text lvScoreText;
    public Button turntableBtn;
    public Button taskBtn;
    public Button onlineRewardBtn;
    public Image onLineRewardIntervalMask;
    /// <summary>
    /// Seconds left in the online-reward cooldown; it is set from config.online_interval after a
    /// rewarded video and counted down by RefreshOnLineIntervalTime.
    /// </summary>
    private int onLineRewardIntervalTime;
    public Text onlineRewardIntervalText;
    public Button redMethodBtn;
    public Button clickToReceiveBtn;

    public GameObject hand;

    /// <summary>
    /// Countdown before the hint hand reappears: SetTimeDown sets it to 60 and StartTimeDown lowers
    /// it each second. Because it starts at 0, the hand shows on the first tick once finger_tap
    /// data is present.
    /// </summary>
    private int downtime = 0;

    public GameObject accelerateEnergyPos;

    public GameObject energyFlyObj;

    public Scrollbar receiveScroll;
    public GameObject bubbleParent;
    /// <summary>
    /// Slot i in this array is driven by entry i of bubbleList, so the two lists are matched by
    /// index.
    /// </summary>
    public RandomRewardBtn[] bubbleArr;

    /// <summary>
    /// Assigned in Start, which Unity runs after OnEnable, so the event handlers that read it rely
    /// on Start having already run.
    /// </summary>
    private GameData gameData;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        // Called before anything else so the money-related objects are hidden from the first frame
        // when isApprove is set.
        ChangeApproveState();
        //红包提现按钮添加监听
        redCashOutBtn.onClick.AddListener(OnClickRedCashOutBtn);
        //金币提现按钮添加监听
        goldCashOutBtn.onClick.AddListener(OnClickGoldCashOutBtn);
        //转盘
        turntableBtn.onClick.AddListener(OnClickTurntableBtn);
        //任务
        taskBtn.onClick.AddListener(OnClickTaskBtn);
        //在线红包
        onlineRewardBtn.onClick.AddListener(OnClickOnlineRewardBtn);
        redMethodBtn.onClick.AddListener(OnClickRedMethodBtn);
        //点击收集
        clickToReceiveBtn.onClick.AddListener(OnClickToReceiveBtn);
        //能量补充
        addEnergyBtn.onClick.AddListener(OnClickEnergyBtn);
        //下一关
        continuePassBtn.onClick.AddListener(OnClickContinuePassBtn);

        gameData = GameManager.GetInstance().GetGameData();
        BubblePlayAnimation();
        PlayFingerAnim();
        // Both timers fire right away and then every second of scaled time: StartTimeDown controls
        // the hint hand, and TimeDown handles energy regeneration, the receive-bar decay and the
        // daily report.
        InvokeRepeating("StartTimeDown", 0, 1);
        InvokeRepeating("TimeDown", 0, 1);
        RefreshEnergy();
    }

    //点击下一关按钮
    private void OnClickContinuePassBtn()
    {
        //首先消耗掉 1 个能量
        if (GameManager.GetInstance().energy > 0)
        {
            // Energy is spent only when it is above zero. It is then saved locally, announced so
            // RefreshEnergy redraws its text, and sent to the server with no callbacks, and after
            // that the current level is rebuilt.
            GameManager.GetInstance().energy -= 1;
            SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
            EventBus.GetInstance().Emit("--refresh-energy--", null);
            JSONObject jsonObjec = new JSONObject();
            jsonObjec.AddField("energy", GameManager.GetInstance().energy);
            RequestUtils.GamePatch("game/patchData", jsonObjec, null, null);
            //生成新的一关
            InitMidData(GameManager.GetInstance().lv);
            //隐藏掉通关弹窗
            contentObj.SetActive(false);
        }
        else
        {
            //能量不足时打开能量不足弹窗
            GameCtrl.GetInstance().OpenPassUI(3);
        }
    }

    /// <summary>
    /// Each handler added here has a matching RemoveListener in OnDisable, so a disabled screen
    /// gets no events. Any new subscription needs the same pairing.
    /// </summary>
    private void OnEnable()
    {
        //添加分数改变事件监听
        EventBus.GetInstance().AddListener("--refresh-score--", RefreshScore);
        //添加关卡数改变事件监听
        EventBus.GetInstance().AddListener("--refresh-lv--", InitLevelData);
        //添加开始游戏事件监听
        EventBus.GetInstance().AddListener(EventDef.START_GAME, InitMidData);
        //添加无物体可消除情况监听
        EventBus.GetInstance().AddListener("--no-obj-eliminate--", NoObjEliminate);
        //红包重新隐藏并且时间重置事件
        EventBus.GetInstance().AddListener("--reset-redpacket-time--", SetBubble);
        //刷新评语状态
        EventBus.GetInstance().AddListener("--refresh-des-state--", RefreshDesState);
        //刷新钱数
        EventBus.GetInstance().AddListener("--refresh-money-count--", RefreshMoneyCount);
        //刷新头像
        EventBus.GetInstance().AddListener("--refresh-head-icon--", RefreshHeadIcon);
        //切换形象认定状态
        EventBus.GetInstance().AddListener("--change-approve-state--", ChangeApproveState);
        //刷新能量数量
        EventBus.GetInstance().AddListener("--refresh-energy--", RefreshEnergy);
        //显示内容UI界面
        EventBus.GetInstance().AddListener("--show-contentobj--", ShowContentObj);
    }

    //显示content_obj
    private void ShowContentObj(object obj)
    {
        contentObj.SetActive(true);
    }


    //刷新头像
    private void RefreshHeadIcon(object obj)
    {
        // The avatar loads asynchronously. headIcon is checked again inside the callback because
        // the callback can run after the screen has gone.
        MySentManager.GetInstance().LoadImageByURL(GameManager.GetInstance().GetGameData().playerInfo.avatar, (sp) =>
        {
            if (sp != null && headIcon != null)
            {
                headIcon.sprite = sp;
            }
        });
    }

    //刷新钱数
    private void RefreshMoneyCount(object obj)
    {
        // fake_packet is shown divided by 10000 with two decimals, e.g. 12345 becomes 1.2345 and
        // is shown as "1.23元".
        redMoneyText.text = string.Format("{0}元", (gameData.data.fake_packet / 10000f).ToString("F2"));
        goldMoneyText.text = gameData.data.total_packet.ToString();
    }

    //刷新评语
    //UI上显示combo次数，屏幕上显示打击感标语
    private void RefreshDesState(object obj)
    {
        // The event payload must be a boxed int that indexes combos; a different type or an index
        // out of range throws here.
        int curState = (int)obj;
        comboImage.sprite = combos[curState];
        // Cancels any fade that is still running, so the reset to full opacity below is not
        // overwritten by the old tween.
        if (LeanTween.isTweening(comboImage.gameObject))
        {
            LeanTween.cancel(comboImage.gameObject);
        }
        comboImage.color = new Color32(255, 255, 255, 255);
        // Fades the combo image to fully transparent over 2 seconds, so each new combo event
        // flashes it and lets it fade out again.
        LeanTween.alpha(comboImage.rectTransform, 0f, 2f);

    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--reset-redpacket-time--", SetBubble);
        EventBus.GetInstance().RemoveListener("--refresh-lv--", InitLevelData);
        EventBus.GetInstance().RemoveListener("--refresh-score--", RefreshScore);
        EventBus.GetInstance().RemoveListener(EventDef.START_GAME, InitMidData);
        EventBus.GetInstance().RemoveListener("--no-obj-eliminate--", NoObjEliminate);
        EventBus.GetInstance().RemoveListener("--refresh-des-state--", RefreshDesState);
        EventBus.GetInstance().RemoveListener("--refresh-money-count--", RefreshMoneyCount);
        EventBus.GetInstance().RemoveListener("--refresh-head-icon--", RefreshHeadIcon);
        EventBus.GetInstance().RemoveListener("--change-approve-state--", ChangeApproveState);
        EventBus.GetInstance().RemoveListener("--refresh-energy--", RefreshEnergy);
        EventBus.GetInstance().RemoveListener("--show-contentobj--", ShowContentObj);
    }

    //手指动画
    private void PlayFingerAnim()
    {
        // The two completion callbacks call this method again, making an endless loop: 1 second up
        // to 1.2x scale, then 1 second back. The cancel keeps repeated calls from stacking extra
        // loops.
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnim();
            });
        });
    }

    //点击红包提现按钮
    private void OnClickRedCashOutBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
    }

    //点击金币提现按钮
    private void OnClickGoldCashOutBtn()
    {
        // Does the same as the red cash-out button: both open the same withdraw UI.
        GameCtrl.GetInstance().OpenWithdrawUI();
    }

    //点击转盘按钮
    private void OnClickTurntableBtn()
    {
        GameCtrl.GetInstance().OpenLuckyTurntableUI();
    }

    //点击任务按钮
    private void OnClickTaskBtn()
    {
        Debug.Log("点击任务按钮");
    }

    //点击红包秘籍按钮
    private void OnClickRedMethodBtn()
    {
        Debug.Log("点击红包秘籍按钮");
    }

    public void ChangeApproveState(object ob =null)
    {
        // Only hides objects. When isApprove is false nothing changes and the objects keep
        // whatever state they have in the scene.
        if (GameManager.GetInstance().isApprove)
        {
            //红包相关隐藏
            //气泡隐藏
            bubbleParent.SetActive(false);
            //金币提现隐藏
            withdrawObj.SetActive(false);
            //默认提现目标提示隐藏
            downObj.SetActive(false);
        }
    }

    //点击去领取按钮
    private void OnClickToReceiveBtn()
    {
        //播放领取动画
        Vector3 accePos = accelerateEnergyPos.GetComponent<Transform>().position;
        EffectsManager.GetInstance().PlayEnergyReleaseAni(accePos);
        //显示进度条
        receiveScroll.gameObject.SetActive(true);
        // Cancels the previous hide timer, so the bar stays visible for 5 seconds after the latest
        // tap rather than the first one.
        LeanTween.cancel(receiveScroll.gameObject);
        LeanTween.delayedCall(receiveScroll.gameObject, 5f, () =>
        {
            receiveScroll.gameObject.SetActive(false);
        });
        // 播放缩放动画
        LeanTween.scale(clickToReceiveBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() => {
            LeanTween.scale(clickToReceiveBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() => {
            });
        });
        // Each tap adds one to the shared counter. The bar fill is counter /
        // egg_energy_click_times, e.g. 3 taps out of 10 gives 0.3; the multiplication by 1.0f
        // avoids integer division.
        AccelerateManager.GetInstance().manual_add_energy_value += 1;
        receiveScroll.size = AccelerateManager.GetInstance().manual_add_energy_value * 1.0f / GameManager.GetInstance().GetGameData().config.egg_energy_click_times;
        // The mid-fill reward fires when the counter equals the preset manual_random_value.
        // isGetReceiveReward blocks it from firing again until the bar fills and the flag is
        // cleared.
        if (AccelerateManager.GetInstance().manual_add_energy_value == AccelerateManager.GetInstance().manual_random_value && !AccelerateManager.GetInstance().isGetReceiveReward)
        {
            AccelerateManager.GetInstance().isGetReceiveReward = true;
            int acc_tips_state = 0;
            if (AccelerateManager.GetInstance().CurReceoveRewards != null)
            {
                acc_tips_state = AccelerateManager.GetInstance().CurReceoveRewards.acc_tips_state;
            }
            // State 3 only shows an interstitial ad and returns, so the fill check and SetTimeDown
            // below are skipped for this tap.
            if (acc_tips_state == 3)
            {
                //自动获取红包并播放插屏广告
                MySentManager.GetInstance().ShowInsterAd("");
                return;
            }
            else if (acc_tips_state == 2)
            {//不弹窗
                // State 2 credits the reward with no popup: it plays the fly and counter effects
                // and asks the server to add the amount. The server's remain_packet replaces
                // total_packet, and on error the message appears as a toast.
                int getRed = AccelerateManager.GetInstance().CurReceoveRewards.rewards;
                //播放流星飞行动画
                EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, false, () =>
                {
                    //主界面总钱数增加动画
                    GameManager.GetInstance().PlayCoinNumTextJumpAnimation(getRed, false, () => { });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(getRed, false);
                });
                //自动领钱
                RequestUtils.AdPacket("ad/packet", getRed, (json) =>
                {
                    Debug.Log("添加成功!");
                    GameManager.GetInstance().GetGameData().data.total_packet = json["remain_packet"].ToInt();
                }, (errcode, err) =>
                {
                    GameCtrl.GetInstance().OpenToastUI(err);
                });
            }
            else
            {
                // Any other state opens the tips popup with the current reward object.
                GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurReceoveRewards);
            }
        }
        //当领取完成后
        if (receiveScroll.size == 1)
        {//播放领取动画，动态写代码、//进图清称为0，//重新随机一次，弹出能量界面
            receiveScroll.size = 0;
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            // At full fill the reward is credited only for states other than 1 and 2; state 2 was
            // already credited at the random point. When there is no reward object, nothing is
            // credited.
            if (AccelerateManager.GetInstance().CurReceoveRewards != null && AccelerateManager.GetInstance().CurReceoveRewards.acc_tips_state != 1
                && AccelerateManager.GetInstance().CurReceoveRewards.acc_tips_state != 2)
            {
                int getRed = AccelerateManager.GetInstance().CurReceoveRewards.rewards;
                //播放流星飞行动画
                EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, false, () =>
                {
                    //主界面总钱数增加动画
                    GameManager.GetInstance().PlayCoinNumTextJumpAnimation(getRed, false, () => { });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(getRed, false);
                });
                //自动领钱
                RequestUtils.AdPacket("ad/packet", getRed, (json) =>
                {
                    Debug.Log("添加成功!");
                    GameManager.GetInstance().GetGameData().data.total_packet = json["remain_packet"].ToInt();
                }, (errcode, err) =>
                {
                    GameCtrl.GetInstance().OpenToastUI(err);
                });
            }
            // Finishing a fill clears the one-shot flag, counts and saves the completed fill
            // (StartTimeDown reads this count to stop the hint hand), and asks AccelerateManager
            // to set up the next reward.
            AccelerateManager.GetInstance().isGetReceiveReward = false;
            GameManager.GetInstance().GetGameData().data.cur_receive_count++;
            SharedPreUtils.GetInstance().putInt("cur_receive_count", GameManager.GetInstance().GetGameData().data.cur_receive_count);
            AccelerateManager.GetInstance().InitPopupReward(false);
        }
        // Every tap, including those that fill the bar, hides the hint hand and restarts its
        // 60-second wait.
        SetTimeDown();
    }

    //开始计时器倒计时
    private void StartTimeDown()
    {
        // Runs only once config and finger_tap have loaded. When the number of completed fills is
        // greater than the finger_tap count, the hand stays hidden.
        if (GameManager.GetInstance().GetGameData().config != null && GameManager.GetInstance().GetGameData().finger_tap != null && GameManager.GetInstance().GetGameData().finger_tap.Count > 0)
        {
            if (GameManager.GetInstance().GetGameData().data.cur_receive_count > GameManager.GetInstance().GetGameData().finger_tap.Count)
            {
                hand.SetActive(false);
                return;
            }
            // downtime keeps going below zero, so the hand stays shown until the next tap resets
            // the wait.
            downtime--;
            if (downtime <= 0)
            {
                hand.SetActive(true);
            }
        }
    }

    //设置计时器倒计时
    private void SetTimeDown()
    {
        downtime = 60;
        hand.SetActive(false);
    }

    //无物体可消除时的回调
    private void NoObjEliminate(object obj)
    {
        //获取剩余星星数，没有就清空
        int leaveStarNum = GameManager.GetInstance().HaveStar();
        // Bonus is 2000 - 20 * n * n for n stars left: 0 gives 2000, 5 gives 1500, 9 gives 380.
        // With 10 or more stars the bonus is 0.
        int getsorce = 0;
        if (leaveStarNum < 10)
        {
            endLeaveLab.text = "剩余";
            endLeaveNumLab.text = leaveStarNum.ToString();
            getsorce = 2000 - leaveStarNum * 20 * leaveStarNum;
            rewardLab.text = "奖励";
            rewardNumLab.text = getsorce.ToString();
        }
        else
        {
            endLeaveLab.text = "剩余";
            endLeaveNumLab.text = leaveStarNum.ToString();
            getsorce = 0;
            rewardLab.text = "奖励";
            rewardNumLab.text = getsorce.ToString();
        }
        //播放过关动画
        LeanTween.cancel(endReward);
        // The banner moves to x 0 over 1 second, then moves to x -1080 over another second, then
        // its anchored position is set to x 1080 so it starts from the right next time.
        LeanTween.moveX(endReward, 0, 1).setOnComplete(() => {
            LeanTween.moveX(endReward, -1080, 1).setOnComplete(() => {
                endReward.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080, 0);
            });
            // Once the banner arrives, the clear sound plays, the remaining stars are removed and
            // the score text counts up by the bonus.
            AudioCtrl.GetInstance().PlayClearAudio();
            GameManager.GetInstance().DestoryStars();
            JumpTextNum(curScoreText, int.Parse(curScoreText.text), getsorce, () =>
            {
                // The score is read back from the text, which holds the summed value when the
                // count-up finishes; this relies on the text being a plain integer.
                GameManager.GetInstance().score = int.Parse(curScoreText.text);
                // Reaching the current level's target raises lv by one, saves it and patches it to
                // the server before Pass(true) runs. Otherwise the level stays the same and
                // Pass(false) runs.
                if (GameManager.GetInstance().score >= LevelDataMgr.GetInstance().GetLevelScore(GameManager.GetInstance().lv))
                {
                    GameManager.GetInstance().lv += 1;
                    SharedPreUtils.GetInstance().putInt("cur_lv", GameManager.GetInstance().lv);
                    //再来一关生成新的地图
                    lvScoreText.text = string.Format("获得{0}分", GameManager.GetInstance().score);
                    JSONObject jsonObject = new JSONObject();
                    jsonObject.AddField("lv", GameManager.GetInstance().lv);
                    RequestUtils.GamePatch("game/patchData", jsonObject, (res) =>
                    {
                        Debug.Log("设置成功");
                    }, (errcode, err) =>
                    {
                        Debug.Log("设置失败");
                    });
                    Pass(true);
                    AudioCtrl.GetInstance().PlayWinAudio();
                }
                else
                {//再来一关，保持当前关卡
                    Debug.Log("重新开始本关卡");
                    lvScoreText.text = string.Format("获得{0}分", GameManager.GetInstance().score);
                    Pass(false);
                }
            });
        });
    }

    //成功通关，true表示通关成功，false表示本局未通过
    //前提条件，促使后再奖励红包基础上额外奖励红包
    private void Pass(bool ispass)
    {
        // With isApprove set, a banner shows passSps[0] for a pass or passSps[1] for a fail.
        // Energy is spent and the score is reset, and once the banner has slid through,
        // InitMidData rebuilds at the current lv, which is either the next level or the same one.
        if (GameManager.GetInstance().isApprove)
        {
            if (ispass)
            {
                passImg.sprite = passSps[0];
            }
            else
            {
                passImg.sprite = passSps[1];
            }
            passImg.SetNativeSize();
            // Energy is lowered only when above zero, but the value is saved and the refresh event
            // sent either way.
            if (GameManager.GetInstance().energy > 0)
                GameManager.GetInstance().energy -= 1;
            SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
            EventBus.GetInstance().Emit("--refresh-energy--", null);
            GameManager.GetInstance().score = 0;
            LeanTween.cancel(passImg.gameObject);
            LeanTween.moveX(passImg.gameObject, 0, 1).setOnComplete(() =>
            {
                LeanTween.moveX(passImg.gameObject, -1080, 1).setOnComplete(() =>
                {
                    passImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080, 0);
                    InitMidData(GameManager.GetInstance().lv);
                });
            });
        }
        else
        {
            if (ispass)
            {
                int curFakePacket = GameManager.GetInstance().GetGameData().data.fake_packet;
                // A pass below red_max_limit opens the receive UI with red_reward in the second
                // argument; at or above the limit it passes gold_reward in the first. In both
                // cases, closing it opens pass UI type 1.
                if (curFakePacket < GameManager.GetInstance().GetGameData().config.red_max_limit)
                {
                    GameCtrl.GetInstance().OpenReceiveUI("0", GameManager.GetInstance().GetGameData().config.red_reward.ToString(), false, () =>
                    {
                        GameCtrl.GetInstance().OpenPassUI(1);
                    }, true);
                }
                else
                {
                    GameCtrl.GetInstance().OpenReceiveUI(GameManager.GetInstance().GetGameData().config.gold_reward.ToString(), "0", false, () =>
                    {
                        GameCtrl.GetInstance().OpenPassUI(1);
                    }, true);
                }
            }
            else
            {
                //本局未通过，分数清零，显示继续按钮重玩本关
                GameManager.GetInstance().score = 0;
                // A fail clears the score and shows contentObj, whose continue button spends one
                // energy and rebuilds the current level.
                contentObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Combo sprites, indexed by the int passed with the refresh-des-state event.
    /// </summary>
    public Sprite[] combos;

    //刷新分数
    private void RefreshScore(object count)
    {
        // count is a boxed int of stars cleared at once; the gain is (10 + (n - 2) * 5) * n, e.g.
        // 2 gives 20, 5 gives 125, 10 gives 500.
        int addscore = (10 + ((int)count - 2) * 5) * ((int)count);
        GameManager.GetInstance().score += addscore;
        curScoreText.text = GameManager.GetInstance().score.ToString();
        if (GameManager.GetInstance().isApprove)
        {
            currentSelectTips.text = string.Format("{0} 星星 {1}", count, addscore);
            currentSelectTips.gameObject.SetActive(true);
            if (LeanTween.isTweening(currentSelectTips.gameObject))
            {
                LeanTween.cancel(currentSelectTips.gameObject);
            }
            currentSelectTips.color = new Color32(255, 255, 255, 255);
            LeanTween.alphaText(currentSelectTips.rectTransform, 0f, 1);
        }
        // The progress bar tweens over 1 second to score divided by LevelDataMgr.maxLvScore, not
        // by the current level's target.
        LeanTween.value(curLvScroll.gameObject, curLvScroll.size, (float)Convert.ToDouble(GameManager.GetInstance().score) / LevelDataMgr.GetInstance().maxLvScore, 1f).setOnUpdate((float val) =>
        {
            curLvScroll.size = val;
        });
    }


    //文本数字滚动变化
    private void JumpTextNum(Text text, int curNum, int addNum, Action action)
    {
        // Tweens a float from curNum to curNum + addNum over 1 second and writes its truncated
        // integer into the text. The callback runs at the end even when addNum is 0, still after a
        // full second.
        int getNum = addNum + curNum;
        float totalTime = 1.0f;
        LeanTween.cancel(text.gameObject);
        LeanTween.value(text.gameObject, (float f) => { text.text = ((int)f).ToString(); },
            curNum, getNum, totalTime).setOnComplete(() => { if (action != null) action(); });
    }

    //刷新关卡
    public void InitLevelData(object lv)
    {
        curLvText.text = string.Format("第{0}关", lv);
        // lv must be a boxed int for this cast; InitMidData passes one.
        targetScoreText.text = LevelDataMgr.GetInstance().GetLevelScore((int)lv).ToString();
        curScoreText.text = GameManager.GetInstance().score.ToString();
        if (GameManager.GetInstance().isApprove)
        {
            currentSelectTips.gameObject.SetActive(false);
        }
        else
        {
            // Levels left is target level - lv + 1, e.g. target 5 and current 3 gives "3关".
            currentSelectTips.text = string.Format("再过<color=#ffdd00>{0}关</color>即可提现<color=#ffdd00>{1}元</color>", CashDataManager.GetInstance().GetTargetLv() - GameManager.GetInstance().lv + 1, CashDataManager.GetInstance().GetMoneyAmount());
        }
    }


    /// <summary>
    /// 刷新lv
    /// </summary>
    /// <param name="lv"></param>
    public void InitMidData(object lv)
    {
        InitLevelData((int)lv);
        // Level 1 builds stars right away with no intro. Other levels play the intro first, so
        // their stars appear about 2 seconds later.
        if ((int)lv == 1)
        {
            curLvScroll.size = 0;
            GameManager.GetInstance().CreateStarList();
        }
        else
        {
            midLevelLab.text = string.Format("关卡{0}", lv.ToString());
            midTargetLab.text = string.Format("目标:{0}", LevelDataMgr.GetInstance().GetLevelScore((int)lv));
            curLvScroll.size = 0;
            // The intro label moves to x 0, fades out, then has its anchored position set back to
            // 1080 and its opacity restored instantly so it can play again; only then is the star
            // list created.
            LeanTween.moveX(midLabs, 0, 1).setOnComplete(() => {
                LeanTween.alpha(midLabs, 0, 1).setOnComplete(() => {
                    midLabs.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080, 0);
                    LeanTween.alpha(midLabs, 1, 0);
                    GameManager.GetInstance().CreateStarList();
                });
            });
        }
    }

    //按钮监听方法
    private void OnClickPauseBtn()
    {
        // Time.timeScale is global, so this pauses scaled time for every component, including the
        // InvokeRepeating timers started in Start.
        Time.timeScale = 0.0f;
    }


    /// <summary>
    /// Pending bubble countdowns; entry i controls when bubbleArr[i] becomes visible.
    /// </summary>
    private List<GameData.Bubble> bubbleList = new List<GameData.Bubble>();

    //设置红包时间以及红包隐藏，bubble开始倒计时，更新bubble列表
    private void SetBubble(object obj = null)
    {
        // Clears the old list and stops the old ticker before rebuilding, so only one
        // RefreshBubbleTime keeps repeating.
        bubbleList.Clear();
        CancelInvoke("RefreshBubbleTime");
        int index = 0;
        // Slot count is the smaller of bubbleArr.Length and the config entries left, e.g. 2 slots,
        // 10 entries and 9 used gives 1. If more entries are used than exist, the count is
        // negative and the loop adds nothing.
        if (gameData.config.bubbles.Count > gameData.data.cur_bubble_count + bubbleArr.Length)
        {
            index = bubbleArr.Length;
        }
        else
        {
            index = gameData.config.bubbles.Count - gameData.data.cur_bubble_count;
        }
        for (int i = 0; i < index; i++)
        {
            if (gameData.data.cur_bubble_count >= gameData.config.bubbles.Count)
                break;
            GameData.Bubble bubble = new GameData.Bubble();
            bubble.index = i;
            // Slot i takes its delay from config.bubbles at cur_bubble_count + i, so the slots
            // read consecutive config entries.
            bubble.downtime = gameData.config.bubbles[gameData.data.cur_bubble_count + i];
            bubbleList.Add(bubble);
        }
        InvokeRepeating("RefreshBubbleTime", 0f, 1f);
    }

    //设置表现层bubble时间，隐藏掉目标按钮
    public void SetBubbleTime(RandomRewardBtn obj)
    {
        // Matches the clicked bubble by reference, and expects bubbleList to have an entry at the
        // same index.
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (obj == bubbleArr[i])
            {
                // While enough config entries remain, the slot gets the delay at cur_bubble_count
                // + 2. Otherwise its delay is set to int.MaxValue, which in practice keeps it
                // hidden, and the finger hint is hidden.
                if (gameData.config.bubbles.Count >= gameData.data.cur_bubble_count + bubbleArr.Length)
                {
                    bubbleList[i].downtime = gameData.config.bubbles[gameData.data.cur_bubble_count + 2];
                }
                else
                {
                    bubbleList[i].downtime = int.MaxValue;
                    GameManager.GetInstance().FingerShowOrHide(false);
                }
            }
        }
    }

    //刷新红包时间
    private void RefreshBubbleTime()
    {
        // Countdowns run only while at least one bubble is hidden; once all are shown, the timers
        // stop moving.
        if (!IsAllShowBubble())
        {
            if (gameData.config.bubbles.Count >= gameData.data.cur_bubble_count)
            {
                for (int i = 0; i < bubbleList.Count; i++)
                {
                    bubbleList[i].downtime--;
                    // The delay keeps dropping below zero, and a bubble is shown only when
                    // isApprove is false.
                    if (bubbleList[i].downtime <= 0 && !GameManager.GetInstance().isApprove)
                    {
                        bubbleArr[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    private void BubblePlayAnimation()
    {
        // Every 2.5 seconds, repeating forever, one random bubble gets a sway animation; it can be
        // one that is currently hidden.
        LeanTween.delayedCall(gameObject, 2.5f, () =>
        {
            if (bubbleArr.Length != 0)
            {
                Constant.StartSwayAnimation(bubbleArr[UnityEngine.Random.Range(0, bubbleArr.Length)].gameObject);
            }
        }).setRepeat(-1);
    }


    //获取目前显示红包的下标
    public int GetShowBubbleRedPacketIndex()
    {
        // Returns the first active bubble's index, or bubbleArr.Length when none is active, so
        // callers must check for that value.
        int curIndex = bubbleArr.Length;
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (bubbleArr[i].gameObject.activeSelf)
            {
                curIndex = i;
                break;
            }
        }
        return curIndex;
    }

    //是否全部显示红包了
    private bool IsAllShowBubble()
    {
        // Returns true for an empty array, which stops RefreshBubbleTime from counting down.
        bool isAll = true;
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (!bubbleArr[i].gameObject.activeSelf)
            {
                isAll = false;
                break;
            }
        }
        return isAll;
    }

    //在线时长奖励按钮点击
    private void OnClickOnlineRewardBtn()
    {
        //处理，次数上限无法领取
        if (gameData.data.cur_online_count >= gameData.config.online_max_limit)
        {
            GameCtrl.GetInstance().OpenToastUI("在线奖励今日已领取完毕！");
            return;
        }
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("pos", "onlinereward");
        MySentManager.GetInstance().ADVideo(jsonObject, OnLineRewardVideoSuccess, () =>
        {
            Debug.Log("在线奖励广告播放未完成");
        });
    }

    private void OnLineRewardVideoSuccess(JSONObject json)
    {
        //播放在线红包领取动画
        GameCtrl.GetInstance().OpenReceiveUI(json["reward"].ToString(), json["fake_packet"].ToString(), true, null, true);
        onLineRewardIntervalMask.gameObject.SetActive(true);
        onLineRewardIntervalTime = gameData.config.online_interval;
        InvokeRepeating("RefreshOnLineIntervalTime", 0f, 1f);
        gameData.data.cur_online_count++;
        SharedPreUtils.GetInstance().putInt("cur_online_count", gameData.data.cur_online_count);
    }

    //在线红包遮罩刷新
    private void RefreshOnLineIntervalTime()
    {
        onLineRewardIntervalTime--;
        // The mask fill is remaining / online_interval, e.g. 45 of 60 gives 0.75. The first tick
        // runs right away, so the display starts at interval - 1 and the mask hides when it
        // reaches 0.
        onLineRewardIntervalMask.fillAmount = onLineRewardIntervalTime * 1.0f / gameData.config.online_interval;
        onlineRewardIntervalText.text = Constant.FormatTime(onLineRewardIntervalTime);
        if (onLineRewardIntervalTime <= 0)
        {
            onLineRewardIntervalMask.gameObject.SetActive(false);
            CancelInvoke("RefreshOnLineIntervalTime");
        }
    }

    public void OnClickEnergyBtn()
    {
        GameCtrl.GetInstance().OpenPassUI(3);
    }

    private void RefreshEnergy(object obj = null)
    {
        if (GameManager.GetInstance().GetGameData() != null && GameManager.GetInstance().GetGameData().config != null)
        {
            // The "energy/limit" text is updated only once config is loaded.
            energyText.text = string.Format("{0}/{1}", GameManager.GetInstance().energy, GameManager.GetInstance().GetGameData().config.energy_limit);
        }
        if (!GameManager.GetInstance().isApprove)
        {
            currentSelectTips.text = string.Format("再过<color=#ffdd00>{0}关</color>即可提现<color=#ffdd00>{1}元</color>", CashDataManager.GetInstance().GetTargetLv() - GameManager.GetInstance().lv + 1, CashDataManager.GetInstance().GetMoneyAmount());
        }
    }

    private void IsHaveEnergy(int energy)
    {
        // Opens the energy popup only when energy is exactly 0.
        if (energy == 0)
        {
            GameCtrl.GetInstance().OpenPassUI(3);
        }
    }

    //时间倒计时
    private void TimeDown()
    {
        // Every 300 ticks one energy is added and capped at energy_limit. It is then saved,
        // announced and patched, and the timer restarts even when energy was already full.
        time--;
        if (time <= 0)
        {//每过五分钟能量自动加一
            GameManager.GetInstance().energy += 1;
            if (GameManager.GetInstance().energy > GameManager.GetInstance().GetGameData().config.energy_limit)
            {
                GameManager.GetInstance().energy = GameManager.GetInstance().GetGameData().config.energy_limit;
            }
            time = 300;
            SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
            EventBus.GetInstance().Emit("--refresh-energy--", null);
            JSONObject jsonObjec = new JSONObject();
            jsonObjec.AddField("energy", GameManager.GetInstance().energy);
            RequestUtils.GamePatch("game/patchData", jsonObjec, null, null);
        }
        timeText.text = Constant.ForMatTime(time);
        //手动加速中，加速随机值递减
        if (AccelerateManager.GetInstance().manual_add_energy_value > 0)
        {
            // The receive counter loses one point per second, shrinking the bar, so taps have to
            // outpace this decay to fill it.
            AccelerateManager.GetInstance().manual_add_energy_value -= 1;
            receiveScroll.size = AccelerateManager.GetInstance().manual_add_energy_value * 1.0f / GameManager.GetInstance().GetGameData().config.egg_energy_click_times;
        }
        //每日上报次数
        if (!Constant.IsSameDay() && SharedPreUtils.GetInstance().getstring("cur_player_info") != "0")
        {
            RequestUtils.UserOpen("user/open", (res) =>
            {
                Debug.Log("上报成功");
                SharedPreUtils.GetInstance().putstring("last_login_time", DateTime.Now.ToString("yyyy:MM:dd"));
            }, (code, err) =>
            {
                Debug.Log("上报失败" + code);
            });
        }

    }
}
