/*
 * Holds the ad loaders and shows their ads for the game. The loaders report a finished ad as an
 * "--ad-close--" EventBus event; the callback handed to the matching Show call runs on it.
 */
using System;
using UnityEngine;

/// <summary>
/// A lazily made singleton; because the constructor is private, its EventBus listener is added
/// once, on the first GetInstance call.
/// </summary>
public class AdController
{
    private static AdController _instance;

    public RewardAd rewardAd;
    public InterAd interAd;
    public FlowAd flowAd;
    public FullScreenAd fullScreenAd;
    public BannerAd bannerAd;

    /// <summary>
    /// One pending callback per ad type, so a new Show call replaces one not yet run.
    /// </summary>
    private Action<JSONObject> _cbRewardComplete;
    private Action _cbInterClose;
    private Action<JSONObject> _cbFullScreenComplete;

    public static AdController GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AdController();
        }
        return _instance;
    }

    private AdController()
    {
        rewardAd = new RewardAd();
        interAd = new InterAd();
        flowAd = new FlowAd();
        fullScreenAd = new FullScreenAd();
        bannerAd = new BannerAd();
        EventBus.GetInstance().AddListener(EventDef.AD_CLOSE, OnAdClose);
    }

    private void OnAdClose(object obj)
    {
        JSONObject res = (JSONObject)obj;
        // 只处理看完的广告（插屏展示时也会发出 is_complete=false）
        if (!res.HasField("is_complete") || !res["is_complete"].b)
        {
            return;
        }
        // adType is compared with the enum member names as text, such as "REWARD_VIDEO".
        string adType = res["adType"].str;
        if (adType == EnumClass.AdType.REWARD_VIDEO.ToString())
        {
            Action<JSONObject> cb = _cbRewardComplete;
            // Cleared before the call, so a repeated close event does not run it twice, and a
            // callback that shows another ad keeps the callback that show registers.
            _cbRewardComplete = null;
            cb?.Invoke(res);
            // 预加载下一个激励视频
            rewardAd.loadRewardAd();
        }
        else if (adType == EnumClass.AdType.INTERSTITIAL.ToString())
        {
            Action cb = _cbInterClose;
            _cbInterClose = null;
            cb?.Invoke();
        }
        else if (adType == EnumClass.AdType.FULL_SCREEN_VIDEO.ToString())
        {
            Action<JSONObject> cb = _cbFullScreenComplete;
            _cbFullScreenComplete = null;
            cb?.Invoke(res);
        }
    }

    public void ShowRewardAd(Action<JSONObject> cbComplete, Action cbFail)
    {
        _cbRewardComplete = cbComplete;
        rewardAd.showRewardAd(cbComplete, cbFail);
    }

    public void ShowInterAd(Action cbClose)
    {
        _cbInterClose = cbClose;
        interAd.ShowInterAd();
    }

    public void ShowFullScreenAd(Action<JSONObject> cbComplete)
    {
        _cbFullScreenComplete = cbComplete;
        fullScreenAd.ShowFullScreenAd();
    }

    public void ShowFlowAd(int posVirtical)
    {
        flowAd.ShowFlowAd(posVirtical);
        // The flow ad and GameManager's close button are shown at the same vertical position;
        // CloseFlowAd removes them in the opposite order.
        GameManager.GetInstance().ShowFlowCloseBtn(posVirtical);
    }

    public void CloseFlowAd()
    {
        GameManager.GetInstance().HideFlowCloseBtn();
        flowAd.DestroyFlowAd();
    }

    /// <summary>
    /// network_firm_id 与 AdPlatfrom 的枚举值一一对应，未知的按 topon 处理
    /// </summary>
    public EnumClass.AdPlatfrom GetAdPlatfrom(int networkFirmId)
    {
        if (Enum.IsDefined(typeof(EnumClass.AdPlatfrom), networkFirmId))
        {
            return (EnumClass.AdPlatfrom)networkFirmId;
        }
        return EnumClass.AdPlatfrom.topon;
    }
}
