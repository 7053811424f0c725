/*
 * Lazily creates one analytics wrapper. The wrapper starts the TalkingData session and forwards
 * custom events, but only while GameManager's isApprove flag is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class TDManager
{
    /// <summary>
    /// Public, so other code can replace or clear it; GetInstance builds a new wrapper only while
    /// this is null.
    /// </summary>
    public static TDManager instance;
    public int isParttakeHighReward = 0;//是否有领取高额奖励
    public int isParttakeTurntable = 0;//参与转盘转动
    public int isParttakeBubble = 0;//是否领取泡泡红包
    public int isParttakeGoldEgg = 0;//是否领取黄金红包
    public int isParttakeNormalEgg = 0;//是否领取普通红包
    public int isParttakeSurpurse = 0;//是否领取超级钱包
    public int isParttakeManualAcc = 0;//手动加速——加速
    public int isParttakeStealEgg = 0;//是否打过地鼠
    public int isParttakeAddFriend = 0;//是否有组队
    public string yesterDay = "null";

    public static TDManager GetInstance()
    {
        if (instance == null)
        {
            instance = new TDManager();
        }
        return instance;
    }

    public TDManager()
    {
        // The session start is skipped when isApprove is set, but the anonymous device profile
        // below is set either way.
        if (!GameManager.GetInstance().isApprove)
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", GameManager.GetInstance().GetGameData().playerInfo.group);
        TDGAProfile.SetProfile(TalkingDataGA.GetDeviceId()).SetProfileType(ProfileType.ANONYMOUS);
    }

    //自定义事件
    public void OnEvent(string eventId,JSONObject json)
    {
        // The JSON is converted before the isApprove check, so this runs even when nothing is
        // sent.
        var dic = json.ToDictionar();
        if (!GameManager.GetInstance().isApprove)
            TalkingDataGA.OnEvent(eventId, dic);//自定义事件
    }
}
