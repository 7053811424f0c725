/*
 * Loads and shows TopOn interstitials for the inter slot. Loading registers one
 * InterstitalCallback on the shared ATInterstitialAd.Instance and attaches custom data from
 * getLocalParams to the placement before loading. Showing falls back to loading when no ad is
 * ready.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class InterAd : AdLoaderBase, IPlatfromFeed
{
    private string mPlacementId_Interad_all;

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }
    protected override string getAdType()
    {
        return EnumClass.AdType.INTERSTITIAL.ToString();
    }
    public bool AdvPlaIsRead()
    {

        bool isReady = ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_Interad_all);
        Debug.Log("Developer isReady interstitial...." + isReady + " " + mPlacementId_Interad_all);
        // The status is only logged; readiness is decided by hasInterstitialAdReady alone.
        var adStatus = ATInterstitialAd.Instance.checkAdStatus(mPlacementId_Interad_all);
        Debug.Log("Developer checkAdStatus interstitial...." + adStatus + " " + mPlacementId_Interad_all);

        return isReady;
    }
    public void LoadInterAd()
    {
        Debug.Log("AD111加载Inter");
        if (AdvPlaIsRead())
        {
            return;
        }
       
        if (callback == null)
        {
            callback = new InterstitalCallback();

            ATInterstitialAd.Instance.setListener(callback);
        }
        mPlacementId_Interad_all = MySentManager.GetInstance().GetInterId();

        Dictionary<string, object> localMap = new Dictionary<string, object>();
        // Set on the placement before loadInterstitialAd is called.
        ATSDKAPI.setCustomDataForPlacementID(getLocalParams(InterAdEcpmGroupMgr.getInstance()), mPlacementId_Interad_all);
        localMap.Add("UseRewardedVideoAsInterstitial", "0");
        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_Interad_all, localMap);

        MySentManager.GetInstance().reportAppLog("report_interstitial_request", "topon", "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }
    public void ShowInterAd()
    {
        if (AdvPlaIsRead())
        {
            
            Debug.Log("显示插屏 "+ mPlacementId_Interad_all);

            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_Interad_all);
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            LoadInterAd();
        }
    }
    private InterstitalCallback callback;
}
