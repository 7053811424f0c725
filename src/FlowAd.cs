/*
 * Loads and shows TopOn native feed ads and reports each stage to MySentManager. LoadFlowAd
 * registers one ATNativeCallbackListener on the shared ATNativeAd.Instance, fetches the placement
 * id and starts a load. ShowFlowAd renders a ready ad in a box along the bottom of the screen, or
 * starts a load instead when none is ready. DestroyFlowAd removes the view built by the last
 * ShowFlowAd. The listener turns impressions and clicks into app logs, ad/adevent requests and
 * SNCC reports, and raises EventBus events.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class FlowAd : AdLoaderBase, IPlatfromFeed
{
    /// <summary>
    /// Set on each load from MySentManager.GetFlowId. Readiness, rendering and cleanup all use it,
    /// and it stays null until the first LoadFlowAd.
    /// </summary>
    private string mPlacementId_FlowAd_all;

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    public bool AdvPlaIsRead()
    {
        return ATNativeAd.Instance.hasAdReady(mPlacementId_FlowAd_all);
    }

    public void LoadFlowAd()
    {
        // The ready check uses the id from the previous load, so an ad that is already loaded is
        // not fetched twice.
        if (AdvPlaIsRead())
        {
            return;
        }
        Debug.Log("AD111加载信息流");
        // The listener is created and registered once, and later loads reuse it.
        if (callbackListener == null)
        {
            callbackListener = new ATNativeCallbackListener();
            ATNativeAd.Instance.setListener(callbackListener);
        }
        mPlacementId_FlowAd_all = MySentManager.GetInstance().GetFlowId();

        Dictionary<string, object> serverExtra = new Dictionary<string, object>();
        // Requests creatives sized to the full screen width and 140 pixels high.
        ATSize nativeAdLoadSize = new ATSize(Screen.width, 140);
        serverExtra.Add(ATNativeAdLoadingExtra.kATNativeAdLoadingExtraNativeAdSizeStruct, nativeAdLoadSize);
        serverExtra.Add("AdaptiveHeight", "1");
        ATNativeAd.Instance.loadNativeAd(mPlacementId_FlowAd_all, serverExtra);

        // Logged when the request starts; the outcome arrives later through onAdLoaded or
        // onAdLoadFail.
        MySentManager.GetInstance().reportAppLog("report_flowad_request", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
    }

    public void ShowFlowAd(int posVirtical = 0)
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("信息流的 位置  是  :" + posVirtical);
            Debug.Log("Developer show native....");
            ATNativeConfig adConfig = new ATNativeConfig();

            string adTitleBgColor = "#ffffff";
            string adTitleTextColor = "#000000";
            int width = Screen.width;
            int height = Screen.height;

            int selfRenderWidth = Screen.width;
            // The parent box spans the full width and 38% of the screen height. Example: on a
            // 2000-pixel-high screen it is 760 high at y 1240 for posVirtical 0. For posVirtical
            // 100 it moves up to 2000 - 760 - 100 + 20 = 1160.
            int selfRenderHeight = (int)(Screen.height * 0.38f);
            // Always 0, since the box is as wide as the screen.
            int selfRenderX = Screen.width - selfRenderWidth;
            int selfRenderY;
            if (posVirtical == 0)
            {
                selfRenderY = height - selfRenderHeight;
            }
            else
            {
                selfRenderHeight = (int)(Screen.height * 0.38f);
                selfRenderY = height - selfRenderHeight - posVirtical + 20;

            }
            int fontsize = 20;
            adConfig.parentProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, selfRenderWidth, selfRenderHeight, adTitleBgColor, adTitleTextColor, fontsize);

            selfRenderX = 0;
            selfRenderY = 0;
            // Child item coordinates start again from 0, and their sizes are fractions of the
            // parent box.
            int itemWidth = Screen.width / 10;
            int itemHeight = selfRenderHeight / 10;
            fontsize = 20;
            adConfig.adLogoProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, adTitleBgColor, adTitleTextColor, fontsize);

            //注意：按钮默认背景色为AppLovins的绿色，若不想做修改，请保持默认值
            selfRenderX = 0;
            // With a 760-high box, the call-to-action button starts at 570 and is 190 high,
            // filling the bottom quarter.
            selfRenderY = (int)(selfRenderHeight / 1.3333334f);
            itemWidth = selfRenderWidth;
            itemHeight = (int)(selfRenderHeight / 4f);
            fontsize = 20;
            adConfig.ctaButtonProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, "#ff21bcab", "#ffffff", fontsize);

            selfRenderX = (int)(selfRenderWidth / 5f);
            selfRenderY = (int)(selfRenderHeight / 2f);
            // The description and main image start a fifth of the width in and are about 78% wide.
            // The main image below is about 48% of the box height.
            itemWidth = (int)(selfRenderWidth / 1.2857143f);
            itemHeight = (int)(selfRenderHeight / 4.285714f);
            fontsize = 15;
            adConfig.descProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, adTitleBgColor, "#777777", fontsize);

            selfRenderX = (int)(selfRenderWidth / 5f);
            selfRenderY = 0;
            itemWidth = (int)(selfRenderWidth / 1.2857143f);
            itemHeight = (int)(selfRenderHeight / 2.0689654f);
            fontsize = 20;
            adConfig.mainImageProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, adTitleBgColor, adTitleTextColor, fontsize);

            selfRenderX = 0;
            selfRenderY = (int)(selfRenderHeight / 6f);
            itemWidth = (int)(selfRenderWidth / 5f);
            itemHeight = (int)(selfRenderHeight / 4f);
            fontsize = 20;
            adConfig.appIconProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, adTitleBgColor, adTitleTextColor, fontsize);

            selfRenderX = 0;
            selfRenderY = (int)(selfRenderHeight / 3f);
            itemWidth = (int)(selfRenderWidth / 5f);
            itemHeight = (int)(selfRenderHeight / 4f);
            fontsize = 17;
            adConfig.titleProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, adTitleBgColor, adTitleTextColor, fontsize);

            //dislikebutton
            selfRenderX = Screen.width-75;
            selfRenderY = 0;
            itemWidth = 75;
            itemHeight = 75;
            // A 75-pixel square at the top right with a fully transparent background. Its font
            // size carries over the 17 set for the title.
            adConfig.dislikeButtonProperty = new ATNativeItemProperty(selfRenderX, selfRenderY, itemWidth, itemHeight, "#00000000", adTitleTextColor, fontsize,true);

            // Kept in a field so DestroyFlowAd cleans up this same view.
            anyThinkNativeAdView = new ATNativeAdView(adConfig);

            Dictionary<string, string> localMap = new Dictionary<string, string>();
            localMap.Add("AdaptiveHeight", "1");
            localMap.Add("Position", "Bottom");

            Debug.Log("Developer renderAdToScene--->");
            ATNativeAd.Instance.renderAdToScene(mPlacementId_FlowAd_all, anyThinkNativeAdView);
        }
        else
        {
            // Nothing is shown on this call; a later ShowFlowAd is needed once the load finishes.
            LoadFlowAd();
        }
    }

    private ATNativeCallbackListener callbackListener;
    private ATNativeAdView anyThinkNativeAdView;

    public void DestroyFlowAd()
    {
        Debug.Log("Developer cleanView native....");
        // Uses the view from the last ShowFlowAd. --kwad-close-- is raised either way.
        ATNativeAd.Instance.cleanAdView(mPlacementId_FlowAd_all, anyThinkNativeAdView);

        EventBus.GetInstance().Emit("--kwad-close--", null);
    }
}

/// <summary>
/// Receives the native ad events registered in LoadFlowAd. Loads, impressions and clicks are
/// reported, and the other events are only logged or ignored.
/// </summary>
internal class ATNativeCallbackListener : ATNativeAdListener
{

    public void onAdLoaded(string placementId)
    {
        Debug.Log("Topon--------信息流加载成功------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_load", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
    }

    public void onAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Topon--------信息流加载失败------:" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流展示成功------:" + placementId);
        // A new trace id is set for each impression.
        ADManager.GetInstance().SetFlowTraceUUID(Constant.GetTransId());
        // Compares the mediated network's firm id with the kwad enum value, so --kwad-flow-- fires
        // only for that network.
        if(callbackInfo.network_firm_id == (int)EnumClass.AdPlatfrom.kwad)
        {
            EventBus.GetInstance().Emit("--kwad-flow--", null);
        }
        
        MySentManager.GetInstance().reportAppLog("report_flowad_show", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");

        //广告加载完成--关闭界面通知
        JSONObject result = new JSONObject();
        result.AddField("adType", EnumClass.AdType.NATIVE.ToString());
        // Listeners of --ad-close-- tell ad kinds apart by the adType field. Interstitial closes
        // send the same event with FULL_SCREEN_VIDEO.
        EventBus.GetInstance().Emit("--ad-close--", result);

        // Code 6 marks native events in ad/adevent, while the full-screen slot uses 5.
        RequestUtils.JsonAdEvent("ad/adevent", 6, "view", callbackInfo);
        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString());
        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString(), callbackInfo.adunit_id,callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onAdClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流被点击------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_click", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
        RequestUtils.JsonAdEvent("ad/adevent", 6, "click", callbackInfo);
        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString());
    }


    public void onAdVideoStart(string placementId)
    {
        Debug.Log("Topon--------信息流开始播放------:" + placementId);
    }

    public void onAdVideoEnd(string placementId)
    {
        Debug.Log("Topon--------信息流播放结束------:" + placementId);
    }

    public void onAdVideoProgress(string placementId, int progress)
    {
        Debug.Log("Developer onAdVideoProgress------:" + placementId);
    }


    public void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流关闭按钮被点击------:" + placementId);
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
