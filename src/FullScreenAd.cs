/*
 * Loads and shows TopOn interstitial ads for the full-screen video slot and reports their
 * lifecycle. LoadFullScreenAd registers one FullVideoCallBack on the shared
 * ATInterstitialAd.Instance, sets a new trace id, and loads the placement from
 * MySentManager.GetFullVideoId. ShowFullScreenAd shows a ready ad or starts a load. The callback
 * reports shows, clicks and closes, split into new and old users, and raises --ad-close-- when the
 * ad closes. InterAd registers its own listener on the same ATInterstitialAd.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using AnyThinkAds.Api;

public class FullScreenAd : AdLoaderBase, IPlatfromFeed
{
    private string mPlacementId_FullScreenAd_all;

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    public bool AdvPlaIsRead()
    {
        // Checks the id from the last load; before any load it is still null.
        return ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_FullScreenAd_all);
    }
    public void LoadFullScreenAd()
    {
        if (AdvPlaIsRead())
        {
            return;
        }
        if (callback == null)
        {
            callback = new FullVideoCallBack();
            ATInterstitialAd.Instance.setListener(callback);
        }
        mPlacementId_FullScreenAd_all = MySentManager.GetInstance().GetFullVideoId();

        Dictionary<string, object> localMap = new Dictionary<string, object>();
        localMap.Add("UseRewardedVideoAsInterstitial", "0");
        // The trace id is renewed for each load here, whereas FlowAd renews its id for each
        // impression.
        ADManager.GetInstance().SetFullTraceUUID(Constant.GetTransId());
        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_FullScreenAd_all, localMap);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_start_request", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
    }
    public void ShowFullScreenAd()
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("显示插屏,预加载插屏");

            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_FullScreenAd_all);
            
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            // Nothing is shown on this call; showing must be requested again after the load.
            LoadFullScreenAd();
        }
    }
    private FullVideoCallBack callback;
}

internal class FullVideoCallBack : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClick :" + placementId);
        // The platform name comes from the mediated network's firm id through AdController, while
        // the load reports use the fixed name topon.
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_click", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        RequestUtils.JsonAdEvent("ad/adevent", 5, "click", callbackInfo);
        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClose :" + placementId);

        // Every close is sent with adType FULL_SCREEN_VIDEO and is_complete true for listeners of
        // --ad-close--.
        JSONObject result = new JSONObject();
        result.AddField("adType", EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());
        result.AddField("is_complete", true);
        EventBus.GetInstance().Emit("--ad-close--", result);

        MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        // Each close is reported twice: once overall, and once under the new-user or old-user name
        // chosen by Constant.IsNewUser.
        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdEndPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdLoad :" + placementId);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_loaded", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onFullVideoAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdShow :" + placementId);
        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel+ "当前ecpm："+callbackInfo.adsource_price);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_show", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        // Code 5 marks this slot's events in ad/adevent.
        RequestUtils.JsonAdEvent("ad/adevent", 5, "view", callbackInfo);
        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id,callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());

        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString(),callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdStartPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToShow :" + placementId);
    }


    /// <summary>
    /// Per-source loading and bidding events are ignored.
    /// </summary>
    public void startLoadingADSource(string placementId, ATCallbackInfo callbackInfo)
    {
    }

    public void finishLoadingADSource(string placementId, ATCallbackInfo callbackInfo)
    {
    }

    public void failToLoadADSource(string placementId, ATCallbackInfo callbackInfo, string code, string message)
    {
    }

    public void startBiddingADSource(string placementId, ATCallbackInfo callbackInfo)
    {
    }

    public void finishBiddingADSource(string placementId, ATCallbackInfo callbackInfo)
    {
    }

    public void failBiddingADSource(string placementId, ATCallbackInfo callbackInfo, string code, string message)
    {
    }
}
