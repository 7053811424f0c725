/*
 * Receives the ad SDK's interstitial callbacks and turns them into analytics reports and game
 * events. Show, click and close each send a generic report and then a new-user or old-user
 * variant, chosen by Constant.IsNewUser. The platform for these reports comes from the callback's
 * network firm id, and the slot comes from ADManager's adSlot. Show and click also post an
 * ad/adevent record and an SNCC report. Both show and close emit "--ad-close--" on the EventBus,
 * so listeners see one interstitial twice and must read is_complete, which is false at show and
 * true at close.
 */
using AnyThinkAds.Api;
using UnityEngine;

internal class InterstitalCallback : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdClick :" + placementId);
        // The platform label is resolved per callback from network_firm_id, so the same slot can
        // be reported under different networks on different impressions.
        MySentManager.GetInstance().reportAppLog("report_interstitial_click",
            AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                .ToString(), "inter",
            ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        // Every event is counted twice: once in the generic report above and once in exactly one
        // of the new-user or old-user reports. The two variant totals therefore add up to the
        // generic total.
        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_new_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_old_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }

        // The numeric argument 4 is passed in every interstitial ad/adevent call here, while the
        // rewarded listener passes 1 to the same endpoint.
        RequestUtils.JsonAdEvent("ad/adevent", 4, "click", callbackInfo);

        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id,
            EnumClass.AdType.INTERSTITIAL.ToString());
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdClose :" + placementId);
        
        // is_complete true marks the real end of the interstitial; the show handler sends the same
        // event name with false.
        JSONObject profitObj = new JSONObject();
        profitObj.AddField("adType", EnumClass.AdType.INTERSTITIAL.ToString());
        profitObj.AddField("is_complete", true);
        EventBus.GetInstance().Emit("--ad-close--", profitObj);
        MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss",
            AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                .ToString(), "inter",
            ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_new_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_old_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdEndPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" +
                  message);
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);
        // The load callback carries no ATCallbackInfo, so no firm id is available to resolve and
        // the literal "topon" is reported as the platform.
        MySentManager.GetInstance().reportAppLog("report_interstitial_loaded", "topon", "inter",
            ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        // A failed load is only logged; nothing here requests another load.
        Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdShow :" + placementId);
        JSONObject inter = new JSONObject();
        inter.AddField("adType", EnumClass.AdType.INTERSTITIAL.ToString());
        // is_complete false tells "--ad-close--" listeners that this event comes from the start of
        // the interstitial, not its end.
        inter.AddField("is_complete",   false);
        EventBus.GetInstance().Emit("--ad-close--", inter);
        
        
        // A new id from Constant.GetTransId is stored on ADManager at each impression, so every
        // shown interstitial gets its own trace id.
        ADManager.GetInstance().SetInstlTraceUUID(Constant.GetTransId());
        MySentManager.GetInstance().reportAppLog("report_interstitial_show",
            AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                .ToString(), "inter",
            ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_new_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_old_user",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id)
                    .ToString(), "inter",
                ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }

        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel + "当前ecpm：" + callbackInfo.adsource_price);
        RequestUtils.JsonAdEvent("ad/adevent", 4, "view", callbackInfo);
        // SNCCShow reports by network placement, and SNCCTopOnShow adds the ad unit id and this
        // impression's source price.
        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id,
            EnumClass.AdType.INTERSTITIAL.ToString());
        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.INTERSTITIAL.ToString(),
            callbackInfo.adunit_id,
            callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdStartPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
    }

    /// <summary>
    /// The per-source loading and bidding callbacks below take no action; the listener interface
    /// requires them.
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
