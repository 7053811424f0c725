/*
 * Static helper hub for the game: ad-count, new-user and wheel queries read player and config data
 * through GameManager's game data, and the rest converts and formats numbers, colours, timestamps
 * and durations. It also builds ids and event keys, validates strings, version numbers and Chinese
 * ID cards, and drives LeanTween fades, sways, countdowns and button pulses. Most timestamp
 * helpers work in Unix seconds and apply the local time zone when turning them into dates. Mutable
 * static state includes serverTSSub, which offsets GetServerTimeStamp, and keyL, which GetEventKay
 * advances on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Constant
{
    public enum ConnectMode
    {
        local = 0,
        onlien = 1
    }

    public enum TestMode
    {
        open = 0,
        close = 1
    }

    public enum AndroidPost
    {
        unity = 0,
        android = 1
    }

    //开关
    public static int APP_DEBUG = 2; // 2  终稿不要修改
    public static string[] PROP_NAMES = new string[2] { "xxx", "xx" };
    /// <summary>
    /// Picks the daily ad cap by player group: the group string common_xxxxx (the same test as
    /// IsCommon_xxxxx) uses config.common_ad_max, and any other group uses config.reward_ad_limit.
    /// playerInfo must already be loaded, because unlike IsNewUser this does not check it for null.
    /// </summary>
    public static int GetAdCount()
    {
        if (GameManager.GetInstance().GetGameData().playerInfo.group == "common_xxxxx")
        {
            return GameManager.GetInstance().GetGameData().config.common_ad_max;
        }
        else
        {
            return GameManager.GetInstance().GetGameData().config.reward_ad_limit;
        }
    }

    /// <summary>
    /// 获取是否为新用户、
    /// 
    /// </summary>
    /// <returns></returns>
    public static bool IsNewUser()
    {
        // New-user status is suppressed entirely while GameManager's isApprove flag is set, before
        // any player data is read.
        if (GameManager.GetInstance().isApprove)
        {
            return false;
        }
        // A null playerInfo counts as not new, which keeps the create_time read below from
        // failing.
        if (GameManager.GetInstance().GetGameData().playerInfo == null)
        {
            return false;
        }
        // create_time is a Unix-seconds string, and both it and the current seconds timestamp are
        // formatted as local year.month.day. A user is therefore new only on the same local
        // calendar day the account was created, however many hours have passed, and
        // Convert.ToInt64 throws if create_time is not numeric.
        if (unix2Str(Convert.ToInt64(GameManager.GetInstance().GetGameData().playerInfo.create_time), "yyyy.M.d") != unix2Str(GetTimeStamp(true), "yyyy.M.d"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取转盘是否在数值区间
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static int GetWheelIndex(int value)
    {
        // wheel_term is a list of inclusive downValue to upValue ranges scanned in order, and the
        // first range containing value wins, so overlapping ranges resolve to the earlier one.
        // Example: ranges 0–99 and 100–199 map 150 to 1.
        var list = GameManager.GetInstance().GetGameData().wheel_term;
        for (int i = 0; i < list.Count; i++)
        {
            if (value >= list[i].downValue && value <= list[i].upValue)
            {
                return i;
            }
        }
        // Falls back to 0 when no range contains value, the same index that a match on the first
        // range returns.
        return 0;
    }

    /// <summary>
    /// 今日还可转盘
    /// </summary>
    /// <returns></returns>
    public static int GetSurplusWheelCount()
    {
        // Daily wheel limit minus spins used; nothing clamps it, so a cur_wheel_count above
        // wheel_limit gives a negative count.
        return GameManager.GetInstance().GetGameData().config.wheel_limit - GameManager.GetInstance().GetGameData().data.cur_wheel_count;
    }

    /// <summary>
    /// 数字更改
    /// </summary>
    /// <returns></returns>
    public static string ChangeNum(int count)
    {
        // Integer division truncates before formatting: 25000 becomes "2元" and 9999 becomes "0元".
        return String.Format("{0}元", (count / 10000));
    }

    /// <summary>
    /// 是否为送审
    /// </summary>
    /// <returns></returns>
    public static bool IsApprove()
    {
        // Always false regardless of state; the approval flag consulted by IsNewUser and IsUpdate
        // is GameManager.isApprove.
        return false;
    }

    /// <summary>
    /// 是否当天 返回true
    /// </summary>
    /// <returns></returns>
    public static bool IsSameDay()
    {
        // A true result needs last_login_time to have been saved in exactly this yyyy:MM:dd
        // local-date form. A missing key reads as an empty string and gives false.
        var nowTime = System.DateTime.Now.ToString("yyyy:MM:dd");
        var localTime = PlayerPrefs.GetString("last_login_time");
        if (nowTime == localTime)
        {
            return true;
        }
        return false;
    }

    //游戏名
    public const string GAME_NAME = "多多爱消除";

    // conf相对URL
    public const string API_BASE_URL = "https://api.game.example/";
    public const string API_TEST_URL = "https://api.test.game.example/";

    // api相对URL
    //user
    public const string USERREGISTER = "user/register";
    public const string USERLOGIN = "user/login";
    //ad
    public const string ADREWARD = "ad/reward";
    public const string ADREWARDITEM = "ad/rewardItem";
    //pay
    public const string PAYAPPLY = "pay/apply";
    public const string PAYHISTORY = "pay/history";
    //event
    public const string ADEVENT = "ad/adevent";
    //wx
    public const string USERWXBIND = "user/wxbind";

    public const string GAMESIGN = "game/sign";
    public const string GAMEPATCH = "game/patchData";
    public const string GAMEGET = "game/getData";
    public const string GAMEGETCONF = "game/getConf";

    public const string PAYAPPLYFOR = "pay/applyfor";
    public const string ADPACKET = "ad/packet";
    public const string ADFPACKET = "ad/fpacket";
    public const string USERINIT = "user/init";
    public const string USEROPEN = "user/open";
    public const string USERFIRST = "user/first";
    public const string RANDOM_REWARD = "game/egg/randomreward";

    //广告场景 苹果审核版使用
    public const string PASS = "pass";
    public const string WINDFALL = "windfall";
    public const string SURPRISE = "surprise";
    public const string BUBBLE = "bubble";
    public const string LOGIN = "login";
    public const string ONLINEREWARD = "onlinereward";
    public const string TURNTABLE = "wheel";
    /// <summary>
    /// ADVideoIsSpecial treats only this scene value as special.
    /// </summary>
    public const string ADDENERGY = "addenergy";
    public const string TIP = "tip";
    public const string RECEIVE = "receive";
    public const string PASSINTER = "passinter";

    //路由
    public const string REDPACKET = "red_packet";

    //服务器模式切换
    public const TestMode TestModeState = TestMode.close;
    public const ConnectMode ConnectModeState = ConnectMode.onlien;
    public const AndroidPost AndroidPostState = AndroidPost.android;

    //获取获取 iPhone x 判断条件
    public const bool IS_HIGH = false;

    public const string ANDROIDCLASS = "com.talnetor.game.Unity.UnityBridge";
    //渠道区分
    public const string CN = "china";
    public const string US = "usa";

    // 动画抖动振幅
    private const float shakingV = 0.2f;

    // 动画抖动年龄（转动角度）
    private const float shakingAge = 25f;

    /// <summary>
    /// Running suffix for GetEventKay; it is static and never reset, so it grows for the life of
    /// the process.
    /// </summary>
    private static float keyL = 0f;

    public class RewardKey
    {
        public const string Gold = "gold";
        public const string Coin = "coin";
        public const string PaySign = "pay_sign";
    }

    // 条件类型
    public struct ConditionType
    {
        public const string ad = "ad";
        public const string adset = "adset";
        public const string special = "special";
        public const string share = "share";
    }

    // 奖励返回
    public enum RECEIVE_STATE { success = 0, fail = 1, close = 2 };

    #region 特殊渠道包标记

    /// <summary>
    /// 是否Bug模式
    /// </summary>
    /// <returns></returns>
    public static bool IsBug()
    {
        // With APP_DEBUG at its initial 2 this returns true, and any positive value counts as
        // debug.
        if (APP_DEBUG > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Scales by powers of 1000 using the magnitude, keeps the sign, rounds to decimalPlaces with
    /// decimal midpoint-to-even rounding and appends K, M, G or T. Anything from 1000^4 upward
    /// stays in T. Example: 1234567 is below 1000^3, so it becomes 1234567 / 1000^2 = 1.234567 and
    /// rounds to 1.23M; -1500 gives -1.5K.
    /// </summary>
    public static string ConvertToKMG(decimal data, int decimalPlaces = 2)
    {
        string unit = "";

        int thresh = 1000;

        // Math.Abs is used to calculate the size of the number allowing for minus as well
        if (Math.Abs(data) < thresh)
        {
            unit = "";
            return Math.Round(data, decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal)Math.Pow(thresh, 2))
        {
            unit = "K";
            return Math.Round(data / thresh, decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal)Math.Pow(thresh, 3))
        {
            unit = "M";
            return Math.Round(data / (decimal)Math.Pow(thresh, 2), decimalPlaces) + unit;
        }

        if (Math.Abs(data) < (decimal)Math.Pow(thresh, 4))
        {
            unit = "G";
            return Math.Round(data / (decimal)Math.Pow(thresh, 3), decimalPlaces) + unit;
        }
        unit = "T";
        return Math.Round(data / (decimal)Math.Pow(thresh, 4), decimalPlaces) + unit;
    }
    #endregion 特殊渠道包标记

    #region 常用tool

    /// <summary>
    /// 颜色转换
    /// </summary>
    /// <param name="hex"></param>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        // Accepts an optional 0x or # prefix and needs at least six hex digits, otherwise
        // Substring throws. Alpha defaults to 1 and is read from a fourth pair only when exactly
        // eight digits remain. Example: "#ff8800" gives r = 1, g = 136/255 ≈ 0.53, b = 0, a = 1.
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        float denominator = 255.0f;
        float a = 255.0f / denominator;
        float r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / denominator;
        float g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / denominator;
        float b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / denominator;
        if (hex.Length == 8) a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / denominator;
        return new Color(r, g, b, a);
    }

    public static DateTime TimeStampToDateTime(string timeStamp)
    {
        // Builds the epoch in the local time zone and then adds the seconds, so the returned
        // DateTime is local time. timeStamp must be in seconds, and non-numeric text makes
        // Double.Parse throw.
        DateTime startTime = System.TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), System.TimeZoneInfo.Local);
        return startTime.AddSeconds(Double.Parse(timeStamp));
    }

    /// <summary>
    /// Splits seconds into hours, minutes and whole seconds with truncation and drops the hour
    /// field when it is zero: 3725 gives "1:02:05", 125 gives "02:05", 45 gives "00:45". Fractions
    /// are cut, so 59.9 shows "00:59".
    /// </summary>
    public static string FormatTime(float s)
    {
        int h = (int)(s / 3600);    //时
        s -= h * 3600;              //减去的时
        int m = (int)(s / 60);      //分
        s -= m * 60;                //减去的分
        int se = (int)s;            //秒
        string strTime = "";
        if (h > 0)
        {
            strTime = h.ToString() + ":" + m.ToString("00") + ":" + se.ToString("00");
        }
        if (h == 0 && m > 0)
        {
            strTime = m.ToString("00") + ":" + se.ToString("00");
        }
        if (h == 0 && m == 0)
        {
            strTime = "00:" + se.ToString("00");
        }
        // Input of -1 or below truncates to a negative seconds part and returns an empty string,
        // while input between -1 and 0 still shows "00:00".
        if (se < 0)
        {
            return "";
        }
        return strTime;
    }

    /// <summary>
    /// Truncates group names to their first 10 characters; shorter names pass through unchanged,
    /// and a null group throws on Length.
    /// </summary>
    public static string GetGroup(string group)
    {
        if (group.Length > 10)
        {
            group = group.Substring(0, 10);
        }
        return group;
    }
    /// <summary>
    /// Same truncating split as FormatTime but always shows two-digit hours: 3725 gives "01:02:05"
    /// and 45 gives "00:00:45".
    /// </summary>
    public static string AccCDFormatTime(float s)
    {
        int h = (int)(s / 3600);    //时
        s -= h * 3600;              //减去的时
        int m = (int)(s / 60);      //分
        s -= m * 60;                //减去的分
        int se = (int)s;            //秒
        string strTime = "";

        strTime = h.ToString("00") + ":" + m.ToString("00") + ":" + se.ToString("00");

        if (se < 0)
        {
            return "";
        }
        return strTime;
    }

    /// <summary>
    /// Shows whole seconds as mm:ss without wrapping minutes into hours: 125 gives "02:05" and 3725
    /// gives "62:05". Negative input returns an empty string.
    /// </summary>
    public static string ForMatTime(int s)
    {
        int m = s / 60;  //分
        s -= m * 60;            //减去的分

        int se = s;        //秒
        string strTime = m.ToString("00") + ":" + se.ToString("00");

        if (se < 0)
        {
            return "";
        }
        return strTime;
    }

    /// <summary>
    /// 获取毫秒转为 度容量
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public static int FormatMass(float m)
    {
        // Divides by 1000 and rounds to the nearest int: 1499 gives 1 and 1600 gives 2.
        return Mathf.RoundToInt(m * 0.001f);
    }

    public static string GetTimeStampStr(bool bflag = false)
    {
        // The default of false means the query suffix carries milliseconds, unlike GetTimeStamp,
        // whose default is seconds.
        return "?v=" + GetTimeStamp(bflag);
    }

    /// <summary>
    /// Offset in seconds that GetServerTimeStamp adds to device time; it starts at 0, so server
    /// time equals device time until something assigns it.
    /// </summary>
    public static long serverTSSub = 0L;
    //获取服务器时间戳;
    public static long GetServerTimeStamp() => GetTimeStamp() + serverTSSub;

    /// <summary>
    /// Returns elapsed time since the Unix epoch: bflag true (the default) gives seconds and false
    /// gives milliseconds. The epoch value has unspecified kind and subtraction ignores kind, so
    /// UtcNow minus it is Unix time. Convert.ToInt64 rounds to the nearest integer instead of
    /// truncating, so 12.6 seconds yields 13.
    /// </summary>
    public static long GetTimeStamp(bool bflag = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        if (bflag)
        {
            return Convert.ToInt64(ts.TotalSeconds);
        }
        return Convert.ToInt64(ts.TotalMilliseconds);
    }

    /// <summary>
    /// 生成Trans_id 前 android_id  中间13位时间戳  后四位随机数
    /// </summary>
    /// <returns></returns>
    public static string GetTransId()
    {
        // Concatenates the Android id, the seconds timestamp from GetTimeStamp() and four random
        // digits with no separators, so the id's length depends on the Android id's length.
        return MySentManager.GetInstance().GetAndroidId() + GetTimeStamp() + RandomNum();
    }

    private static string RandomNum()
    {
        // Random.Range with int arguments excludes the upper bound, giving 0 to 9999. D4
        // zero-pads, so 7 becomes "0007" and the suffix is always four characters.
        return UnityEngine.Random.Range(0, 10000).ToString("D4");
    }

    /// <summary>
    /// 判断两个时间戳是否是一天
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="last"></param>
    /// <returns></returns>
    public static bool IsDiffDate(long cur, long last)
    {
        // Both values are seconds timestamps turned into local year-month-day strings. The result
        // is true when they fall on different local calendar days, not when they are 24 hours
        // apart.
        string curDate = GetFormatDate(cur.ToString());
        string lastDate = GetFormatDate(last.ToString());
        return !curDate.Equals(lastDate);
    }

    /// <summary>
    /// 获取格式化字符串
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static string GetFormatDate(string timeStamp)
    {
        // Month and day are not zero-padded, but the dashes keep each day's string distinct, which
        // is all IsDiffDate's equality test needs.
        DateTime targetTime = TimeStampToDateTime(timeStamp);
        int year = targetTime.Year;
        int month = targetTime.Month;
        int day = targetTime.Day;
        return year + "-" + month + "-" + day;
    }

    /// <summary>
    /// 获取毫秒和1位旋转弧度确保不重复
    /// </summary>
    /// <returns></returns>
    public static string GetEventKay()
    {
        // Milliseconds since the epoch are followed by keyL as text. keyL rises by a fixed step on
        // every call, so two calls in the same millisecond still give different keys: the first
        // call appends "57.29578" and the second about 114.59.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);

        keyL = keyL + 57.29578f;
        return Convert.ToInt64(ts.TotalMilliseconds) + keyL.ToString();
    }

    /// <summary>
    /// 判断url是否合格
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool IsURLStr(string s)
    {
        if (s.Contains("https://"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 判断字符串是否为空
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool IsNullStr(string s)
    {
        // Treats null, empty and the literal texts null, Null and NULL as empty. Other casings
        // such as nUll, and whitespace-only strings, count as non-empty.
        if (s == null || s.Equals("null") || s.Equals("Null") || s.Equals("NULL") || s.Equals(string.Empty) || string.IsNullOrEmpty(s))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 转为int
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static int BoolToInt(bool v)
    {
        if (v)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 转bool
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static bool IntToBool(int v)
    {
        // Only 1 maps to true; 0 and any other value, such as 2 or -1, give false.
        if (v == 0)
        {
            return false;
        }
        else if (v == 1)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 是否是数字
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static bool IsNumber(string message)
    {
        try
        {
            // Whether Convert.ToInt32 succeeds decides the result, so only values that fit in a
            // 32-bit int count: "1.5" and "3000000000" both give false.
            System.Convert.ToInt32(message);
            return true;
        }
        catch
        {
            return false;
        }
    }
    #endregion 常用tool

    #region 时间轴动画顶级方法

    /// <summary>
    /// 自动化倒计时
    /// </summary>
    /// <param name="obj">游戏对象</param>
    /// <param name="startTime">开始时间</param>
    /// <param name="callBack">自动化倒计时</param>
    /// <param name="isCountDown">是否倒计时</param>
    public static void CountDownTimer(GameObject obj, float startTime, Action<float> callBack, bool isCountDown = true)
    {
        // Rounds the start first so the reported values are whole numbers. Cancelling every
        // LeanTween on obj before starting lets a new timer replace an old one, but it also stops
        // any other tween running on that object.
        startTime = Mathf.Round(startTime);
        LeanTween.cancel(obj);
        if (isCountDown)
        {
            // When counting down, the callback gets the start value immediately and then once per
            // second through a repeating delayed call, and the captured startTime keeps decreasing
            // across ticks. Example: a start of 3 yields 3, 2, 1, 0, and the tick that sees 0
            // cancels the repeat after reporting it.
            callBack(startTime--);
            LeanTween.delayedCall(obj, 1f, () =>
            {
                if (startTime <= 0)
                {
                    LeanTween.cancel(obj);
                }
                callBack(startTime--);
            }).setRepeat(-1);
        }
        else
        {
            // When counting up, time starts at 0 and is reported once per second until it reaches
            // the start value. A start of 3 yields 0, 1, 2, 3, and the tick that sees 3 cancels
            // the repeat.
            int time = 0;
            callBack(time++);
            LeanTween.delayedCall(obj, 1f, () =>
            {
                if (time >= startTime)
                {
                    LeanTween.cancel(obj);
                }
                callBack(time++);
            }).setRepeat(-1);
        }
    }

    /// <summary>
    /// Adds a CanvasGroup to obj if it has none, then tweens its alpha from 0 to 1 over time with
    /// an ease-out-quart curve. The callback runs when the tween completes, and the LTDescr is
    /// returned so callers can chain further settings onto it.
    /// </summary>
    public static LTDescr FadeIn(GameObject obj, float time, Action callBack = null)
    {
        CanvasGroup cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
            cGroup = obj.AddComponent<CanvasGroup>();
        return LeanTween.value(obj, (float val) =>
        {
            cGroup.alpha = val;
        }, 0f, 1f, time).setEaseOutQuart().setOnComplete(() =>
        {
            if (callBack != null)
                callBack();
        });
    }

    /// <summary>
    /// Mirror of FadeIn, running alpha from 1 to 0. EffectsManager.PlayFlyEggOrCoin chains
    /// setEaseInOutSine onto the returned descriptor, which replaces this ease-out-quart curve.
    /// </summary>
    public static LTDescr FadeOut(GameObject obj, float time, Action callBack = null)
    {
        CanvasGroup cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
            cGroup = obj.AddComponent<CanvasGroup>();
        return LeanTween.value(obj, (float val) =>
        {
            cGroup.alpha = val;
        }, 1f, 0f, time).setEaseOutQuart().setOnComplete(() =>
        {
            if (callBack != null)
                callBack();
        });
    }

    // 开始摇摆动画
    public static void StartSwayAnimation(GameObject obj)
    {
        if (obj != null)
        {
            // Stopping first cancels every tween on obj and snaps its rotation back to identity,
            // so repeated calls restart the sway from upright instead of stacking rotations.
            StopSwayAnimation(obj);

            // Chains Z rotations: to -25 degrees in 0.1 s, then to +25 and back to -25 over
            // shakingV (0.2 s) each, then to 0 in 0.1 s, about 0.6 s in all. shakingV serves as a
            // duration here and shakingAge as the angle.
            obj.gameObject
                .LeanRotateZ(-shakingAge, 0.1f)
                .setOnComplete(() =>
                {
                    obj.gameObject
                        .LeanRotateZ(shakingAge, shakingV)
                        .setOnComplete(() =>
                        {
                            obj.gameObject
                                .LeanRotateZ(-shakingAge, shakingV)
                                .setOnComplete(() =>
                                {
                                    obj.gameObject.LeanRotateZ(0, 0.1f);
                                });
                        });
                });
        }
    }

    //结束摇摆动画
    public static void StopSwayAnimation(GameObject obj)
    {
        if (obj != null)
        {
            // Cancels all LeanTweens on the object, not only the sway, and sets world rotation to
            // identity, which differs from local identity when a parent is rotated.
            LeanTween.cancel(obj.gameObject);
            obj.gameObject.transform.rotation = Quaternion.identity;
        }
    }


    #endregion 时间轴动画顶级方法

    #region 没处理

    public static string ToFixedFloor(float num, int digits = 2)
    {
        // Floors to the given number of decimal places before formatting, so it never rounds up:
        // 3.456 with 2 digits gives "3.45". Negatives floor away from zero, so -1.234 gives
        // "-1.24".
        int digitNum = (int)Math.Pow(10, digits);
        double result = Math.Floor(num * digitNum) / digitNum;
        return result.ToString("F" + digits);
    }

    /// <summary>
    /// Converts Unix seconds to local time and formats it with fmt; IsNewUser uses it with
    /// yyyy.M.d, and Unix2Str below computes the same result.
    /// </summary>
    public static string unix2Str(long unixTimestamp, string fmt)
    {
        System.DateTime startTime = System.TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), System.TimeZoneInfo.Local);
        return startTime.AddSeconds(unixTimestamp).ToString(fmt);
    }

    public static decimal Pow(decimal n, decimal v)
    {

        // Uses repeated multiplication, treating v as a count: n = 2 with v = 3 gives 8, and v = 0
        // gives 1. Any v below 1 other than 0 runs no loop and returns n itself.
        decimal pow = n;
        if (v == 0)
        {
            return 1;
        }

        for (decimal i = 0; i < v - 1; i++)
        {
            pow = pow * n;
        }

        return pow;
    }

    //unix timestamp 转 字符串
    public static string Unix2Str(long unixTimestamp, string fmt)
    {
        System.DateTime startTime = System.TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), System.TimeZoneInfo.Local);

        return startTime.AddSeconds(unixTimestamp).ToString(fmt);
    }
    /// <summary>
    /// 随机奖励算法(暂时无用)
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int GetIndex(List<int> list)
    {
        // Makes a weighted random pick, with each entry acting as a weight and an index chosen
        // with probability weight / sum. Example: {1, 3, 6} gives a sum of 10 and ran in 1..10;
        // ran 1 selects 0, 2–4 select 1, and 5–10 select 2.
        int reward = 0;
        int sum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            sum += list[i];
        }
        int ran = UnityEngine.Random.Range(1, sum + 1);
        int temp = 0;
        for (int i = 0; i < list.Count; i++)
        {
            temp += list[i];
            if (ran <= temp)
            {
                reward = i;
                break;
            }
        }
        // Stays 0 when no running total reaches ran, as with an empty list.
        return reward;
    }
    // 无动画特效特殊
    public static void ButtonPlayAnimation(GameObject gameObject)
    {
        // Pulses to 1.1 times unit scale over 0.1 s, then returns to exactly Vector3.one, so an
        // object whose resting scale is not one ends at one.
        LeanTween.scale(gameObject, Vector3.one * 1.1f, 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, Vector3.one, 0.1f);
        });
    }
    #endregion 没处理
    #region 分渠道出售道具使用
    /// <summary>
    /// common池 xxx 使用方
    /// </summary>
    /// <returns></returns>
    public static bool IsCommon_xxx()
    {
        return false;
    }

    /// <summary>
    /// common池 xxxx 使用方
    /// </summary>
    /// <returns></returns>
    public static bool IsCommon_xxxxx()
    {
        // Uses the same group test as GetAdCount and needs playerInfo loaded, since a null
        // playerInfo throws here.
        if (GameManager.GetInstance().GetGameData().playerInfo.group == "common_xxxxx")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否为特殊广告
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static bool ADVideoIsSpecial(string pos)
    {
        // Quote characters are stripped first so a JSON-quoted scene name still matches, and only
        // ADDENERGY counts as special.
        pos = pos.Replace("\"", "");
        if (pos == ADDENERGY)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否更新
    /// </summary>
    /// <param name="versionName"></param>
    /// <param name="versionCode"></param>
    /// <returns></returns>
    public static bool IsUpdate(string versionName, string versionCode)
    {
        // Approval mode never reports an update.
        if (GameManager.GetInstance().isApprove)
        {
            return false;
        }
        // Local version info comes from MySentManager's request base JSON.
        JSONObject baseInfo = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
        // Compares the remote major and then minor number against the local version_name, and only
        // when both are equal compares versionCode with the local version_code. Example: remote
        // 1.3 over local 1.2 gives true, remote 1.2 with code 15 over local 1.2 with code 14 gives
        // true, and remote 1.1 over local 1.2 gives false without looking at codes. Segments past
        // the second are ignored, both names need at least two dot-separated parts, and quotes are
        // stripped before each int.Parse.
        if (!IsNullStr(versionName.Replace("\"", "")))
        {
            string baseName = baseInfo["version_name"].ToString();
            int baseCode = baseInfo["version_code"].ToInt();
            var remoteNameS = versionName.Split('.');
            var baseNameS = baseName.Split('.');
            int remote0 = int.Parse(remoteNameS[0].Replace("\"", ""));
            int remote1 = int.Parse(remoteNameS[1].Replace("\"", ""));
            int base0 = int.Parse(baseNameS[0].Replace("\"", ""));
            int base1 = int.Parse(baseNameS[1].Replace("\"", ""));
            if (remote0 > base0)
            {
                return true;
            }
            else if (remote0 == base0)
            {
                if (remote1 > base1)
                {
                    return true;
                }
                else if (remote1 == base1)
                {
                    if (int.Parse(versionCode) > baseCode)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 正则表达式检测中文
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static bool IsChineseCharacter(string input)
    {
        // The pattern is anchored at both ends, so every character must lie in U+4E00–U+9FA5, and
        // an empty string fails the + and returns false.
        string regexStr = "^[\\u4e00-\\u9fa5]+$";
        return IsMatch(input, regexStr, false, true);
    }

    /// <summary>
    /// 正则表达式
    /// </summary>
    /// <param name="inputStr">输入文字</param>
    /// <param name="patternStr">正则表达式内容</param>
    /// <param name="ifIgnoreCase">是否忽略大小写</param>
    /// <param name="ifValidateWhiteSpace">是否虽证空格，true为不允许空格</param>
    /// <returns>是否符合正则表达式</returns>
    public static bool IsMatch(string inputStr, string patternStr, bool ifIgnoreCase, bool ifValidateWhiteSpace)
    {
        // When ifValidateWhiteSpace is false, null or whitespace-only input returns false before
        // any regex runs. When it is true, whitespace input is judged by the pattern alone, and a
        // new Regex is constructed on every call.
        if (!ifValidateWhiteSpace && string.IsNullOrWhiteSpace(inputStr))
            return false;
        System.Text.RegularExpressions.Regex rgx = null;
        if (ifIgnoreCase)
            rgx = new System.Text.RegularExpressions.Regex(patternStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        else
            rgx = new System.Text.RegularExpressions.Regex(patternStr);

        return rgx.IsMatch(inputStr);
    }

    /// <summary>
    /// 中国15位身份证校验（仅数字）
    /// </summary>
    /// <param name="input">输入值</param>
    /// <returns>是否为15位的18位身份证</returns>
    public static bool IsIDCard15(string input)
    {
        // n.ToString() drops leading zeros, so a 15-digit string starting with 0 fails the length
        // test, as does non-numeric text.
        long n = 0;

        // 判断是否位15位纯数字
        if (!long.TryParse(input, out n) || n.ToString().Length != 15)
        {
            return false;
        }

        //省份判断
        if (!("11,12,13,14,15,21,22,23,31,32,33,34,35,36,37,41,42,43,44,45,46,50,51,52,53,54,61,62,63,64,65,71,81,82,91,".Contains(input.Remove(2) + ",")))
        {
            // Reached when the first two digits followed by a comma are not an entry in the
            // province list; appending the comma means only a whole two-digit entry can match.
            return false;
        }

        //生日判断
        DateTime d;
        // Characters 7–12 are a yymmdd birthday, reshaped to yy/mm/dd by the two inserts;
        // DateTime.TryParse reads that in the current culture, so which field orders are accepted
        // depends on the culture.
        if (!DateTime.TryParse(input.Substring(6, 6).Insert(4, "/").Insert(2, "/"), out d))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 中国18位身份证校验（仅数字，用末尾x替代0）
    /// </summary>
    /// <param name="input">输入值</param>
    /// <returns>是否为18位身份证</returns>
    public static bool IsIDCard18(string input)
    {
        // The first 17 characters must be digits with no leading zero, and the whole string must
        // parse once x or X is replaced by 0, which limits the last character to a digit or x.
        // IsIDCard calls this only for length 18, which keeps Remove(17) in range.
        long n = 0;
        if (!long.TryParse(input.Remove(17), out n) || n.ToString().Length != 17 || !long.TryParse(input.Replace('x', '0').Replace('X', '0'), out n))
        {
            return false;
        }

        //省份判断
        if (!("11,12,13,14,15,21,22,23,31,32,33,34,35,36,37,41,42,43,44,45,46,50,51,52,53,54,61,62,63,64,65,71,81,82,91,".Contains(input.Remove(2) + ",")))
        {
            // Uses the same whole-entry province test as IsIDCard15.
            return false;
        }
        //生日判断
        DateTime d;
        // Characters 7–14 are yyyymmdd, reshaped to yyyy/mm/dd for a culture-dependent
        // DateTime.TryParse.
        if (!DateTime.TryParse(input.Substring(6, 8).Insert(6, "/").Insert(4, "/"), out d))
        {
            return false;
        }
        //最后一位检验
        string[] checkCodes = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
        // The weighted sum of the first 17 digits, reduced mod 11, indexes checkCodes, and the
        // lowercased last character must equal that entry. Example: a sum of 167 leaves remainder
        // 2, so the last character must be x or X.
        string[] weights = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
        char[] digits = input.Remove(17).ToCharArray();
        int sum = 0;
        for (int i = 0; i < 17; i++)
        {
            sum += int.Parse(weights[i]) * int.Parse(digits[i].ToString());
        }
        int checkIndex;
        Math.DivRem(sum, 11, out checkIndex);
        if (checkCodes[checkIndex] != input.Substring(17, 1).ToLower())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 中国身份证校验（仅数字且区分15、18）
    /// </summary>
    /// <param name="input">输入值</param>
    /// <returns>是否为中国身份证格式</returns>
    public static bool IsIDCard(string input)
    {
        // Dispatches on an exact length of 18 or 15; any other length is rejected before the
        // helpers, which index characters by position, are called.
        if (input.Length == 18)
        {
            return IsIDCard18(input);
        }
        else if (input.Length == 15)
        {
            return IsIDCard15(input);
        }
        return false;
    }

    /// <summary>
    /// 获取TD的Device_id
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceId()
    {
        // Delegates to the TalkingDataGA SDK for its device id.
        return TalkingDataGA.GetDeviceId();
    }

    #endregion 分渠道出售道具使用
}
