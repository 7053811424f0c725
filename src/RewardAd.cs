/*
 * Loads and shows the rewarded video placement through the AnyThink SDK and reports its lifecycle.
 * loadRewardAd registers one shared listener, refreshes the placement id, attaches custom data,
 * the channel and user JSON, then requests a load. The SDK then calls ATCallbackListener, which
 * flags load success or failure on AdController's rewardAd and sends reports. showRewardAd shows
 * only an ad that is ready and otherwise starts a new load. The reward itself reaches the game as
 * an "--ad-close--" EventBus event from onReward, carrying the platform, the ecpm and is_complete
 * true.
 */
using System;
using System.Collections.Generic;
using AnyThinkAds.Api;
using UnityEngine;


public class RewardAd : AdLoaderBase, IPlatfromFeed
{
    /// <summary>
    /// Used by every SDK call in this class; it stays null until loadRewardAd assigns it, so
    /// checkAdStatus, AdvPlaIsRead and showRewardAd depend on an earlier load call.
    /// </summary>
    private string mPlacementId_RewardAd_all;
    /// <summary>
    /// Created and registered with ATRewardedVideo on the first load only; the null check stops
    /// later loads from registering another listener.
    /// </summary>
    private ATCallbackListener callbackListener;

    /// <summary>
    /// Parses the SDK's status JSON and builds ATCallbackInfo from its "adInfo" field; returns null
    /// when that field is absent.
    /// </summary>
    public ATCallbackInfo checkAdStatus()
    {
        ATCallbackInfo info = null;
        JSONObject json = new JSONObject(AnyThinkAds.Api.ATRewardedVideo.Instance.checkAdStatus(mPlacementId_RewardAd_all));
        if (json.HasField("adInfo"))
            info = new ATCallbackInfo(json["adInfo"]);
        return info;
    }

    /// <summary>
    /// Readiness comes only from hasAdReady; the status string is fetched just for the log.
    /// </summary>
    public bool AdvPlaIsRead()
    {
        bool isReady = AnyThinkAds.Api.ATRewardedVideo.Instance.hasAdReady(mPlacementId_RewardAd_all);
        Debug.Log("Developer isReady interstitial...." + isReady);
        string checkAdStatus = AnyThinkAds.Api.ATRewardedVideo.Instance.checkAdStatus(mPlacementId_RewardAd_all);
        Debug.Log("Developer checkAdStatus reward...." + checkAdStatus);
        return isReady;
    }

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.REWARD_VIDEO.ToString();
    }
    
    public void loadRewardAd()
    {
        if (callbackListener == null)
        {
            callbackListener = new ATCallbackListener();
            Debug.Log("Developer init video...." + "placementId:" + mPlacementId_RewardAd_all);
            AnyThinkAds.Api.ATRewardedVideo.Instance.setListener(callbackListener);  
        }

        // The placement id is re-read on every load, so a changed reward id from MySentManager
        // takes effect at the next load.
        mPlacementId_RewardAd_all = MySentManager.GetInstance().GetRewardId();
        // The reward ecpm group's local params are attached to the placement before loadVideoAd is
        // called.
        AnyThinkAds.Api.ATSDKAPI.setCustomDataForPlacementID(getLocalParams(RewardAdEcpmGroupMgr.getInstance()), mPlacementId_RewardAd_all);
        // setChannel is called only when the player's group is non-empty; otherwise no channel
        // call is made for this load.
        if (!Constant.IsNullStr(GameManager.GetInstance().GetGameData().playerInfo.group))
        {
            ATSDKAPI.setChannel(Constant.GetGroup(GameManager.GetInstance().GetGameData().playerInfo.group));
        }
        Dictionary<string, string> inforMap = new Dictionary<string, string>();
        // The player token is passed as UserId in the info map for the load.
        inforMap.Add("UserId", GameManager.GetInstance().GetGameData().playerInfo.token);

        // Each load gets a fresh trace id, and the same id is sent below as trans_uuid, linking
        // this request to ADManager.reward_trace_uuid.
        ADManager.GetInstance().SetRewardTraceUUID(Constant.GetTransId());
        JSONObject extraObj = new JSONObject();

        if (GameManager.GetInstance().GetGameData().data != null)
        {
            extraObj.AddField("appver", GameManager.GetInstance().GetGameData().data.version);
        }

        if (GameManager.GetInstance().GetGameData().playerInfo != null)
        {
            // An aid or group equal to "common_xxxxx" is sent as an empty string; any other value
            // is sent unchanged, for example group "g1" stays "g1".
            extraObj.AddField("aid",
                GameManager.GetInstance().GetGameData().playerInfo.aid == "common_xxxxx"
                    ? ""
                    : GameManager.GetInstance().GetGameData().playerInfo.aid);
            extraObj.AddField("group",
                GameManager.GetInstance().GetGameData().playerInfo.group == "common_xxxxx"
                    ? ""
                    : GameManager.GetInstance().GetGameData().playerInfo.group);
            extraObj.AddField("promotion", GameManager.GetInstance().GetGameData().playerInfo.promotion);
            extraObj.AddField("wechat_binded", GameManager.GetInstance().GetGameData().playerInfo.wechat_binded);
        }

        extraObj.AddField("trans_uuid", ADManager.GetInstance().reward_trace_uuid);
        
        // The extra fields travel as one JSON string under UserExtraData, alongside UserId.
        inforMap.Add("UserExtraData", extraObj.ToString());
        AnyThinkAds.Api.ATRewardedVideo.Instance.loadVideoAd(mPlacementId_RewardAd_all, inforMap);
        // The request report uses the literal platform "topon" because no network is known before
        // the load completes.
        MySentManager.GetInstance().reportAppLog("report_rewardad_start_request", "topon",
            "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
    }

    /// <summary>
    /// Shows a cached ad at once. When none is ready, it shows a loading toast, starts a new load
    /// and calls cbFail, so the caller has to retry after the load finishes.
    /// </summary>
    public void showRewardAd(Action<JSONObject> cbComplete = null, Action cbFail = null)
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("Developer show video....");
            // In debug mode only, the cached ad's platform, ecpm and segment level are shown as a
            // toast, such as "{platform}:ecpm=12.5,level=3"; the toast is skipped when the status
            // has no adInfo.
            if (MySentManager.GetInstance().IsDebug())
            {
                Debug.Log("RewardAd111 checkAdStatus111");
                var obj = checkAdStatus();
                if (obj != null)
                {
                    var tishi = $"{AdController.GetInstance().GetAdPlatfrom(obj.network_firm_id).ToString()}:ecpm={obj.adsource_price},level={obj.segment_id}";
                    GameCtrl.GetInstance().OpenToastUI(tishi, "");
                }
            }

            AnyThinkAds.Api.ATRewardedVideo.Instance.showAd(mPlacementId_RewardAd_all); 
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("加载视频中", "");
            loadRewardAd();
            cbFail?.Invoke();
        }
    }


    /// <summary>
    /// Receives rewarded video callbacks from the SDK and reaches the loader through
    /// AdController.GetInstance().rewardAd rather than through an outer instance.
    /// </summary>
    private class ATCallbackListener : ATRewardedVideoListener

    {
        
        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            AdController.GetInstance().rewardAd.setLoadSuccess(true);
            MySentManager.GetInstance().reportAppLog("report_rewardad_loaded", "topon", "rewardecpm",
                ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            // The first-ecpm upload runs only while firstEcpm is 0 and the player has a nonzero
            // fake_packet or total_packet. The price is cast to int, so 35.7 is sent and stored as
            // 35, and once stored, later loads skip this block. A price below 1 casts to 0, so the
            // block runs again on the next load.
            if (GameManager.GetInstance().GetGameData().data.firstEcpm == 0)
            {
                if (GameManager.GetInstance().GetGameData().data.fake_packet != 0 ||
                    GameManager.GetInstance().GetGameData().data.total_packet != 0)
                {
                    //广告加载成功回传
                    int price = (int) AdController.GetInstance().rewardAd.checkAdStatus().adsource_price;
                    RequestUtils.UserFirst("user/first", price,
                        (res) =>
                        {
                            GameManager.GetInstance().GetGameData().data.firstEcpm = price;
                        }, (errcode, err) =>
                        {
                            // A failed upload is only logged, which leaves firstEcpm at 0 so the
                            // next successful load tries again.
                            Debug.Log(err);
                        });
                }
            }
            
        }

        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            // Marks the load as failed on the shared loader; no reload is started here.
            AdController.GetInstance().rewardAd.setLoadSuccess(false);
            MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete", "topon",
                "rewardecpm",
                ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            // As with the other reports, the generic report is followed by exactly one new-user or
            // old-user variant.
            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_new_user", "topon",
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_old_user", "topon",
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }

        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_show",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(),
                "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_new_user",
                    AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(),
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_old_user",
                    AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(),
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }

            // The network placement of the ad that is playing is stored on ADManager through
            // SetSoltId.
            ADManager.GetInstance().SetSoltId(callbackInfo.network_placement_id);
            // The rewarded listener passes 1 to ad/adevent, where the interstitial listener passes
            // 4.
            RequestUtils.JsonAdEvent("ad/adevent", 1, "view", callbackInfo);
            MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id,
                EnumClass.AdType.REWARD_VIDEO.ToString());
            MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id,
                EnumClass.AdType.REWARD_VIDEO.ToString(), callbackInfo.adunit_id,
                callbackInfo.network_placement_id, callbackInfo.adsource_price);
        }

        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");

            // Play end only reports completion; the reward event is emitted separately in
            // onReward.
            MySentManager.GetInstance().reportAppLog("report_rewardad_complete", "topon",
                "rewardecpm",
                ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_new_user", "topon",
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_old_user", "topon",
                    "rewardecpm",
                    ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }

        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            // Close only logs; isReward is not read here, and the reward path runs through
            // onReward.
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
        }
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_click",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(),
                "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            RequestUtils.JsonAdEvent("ad/adevent", 1, "click", callbackInfo);
            MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id,
                EnumClass.AdType.REWARD_VIDEO.ToString());
        }

        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onReward------");
            JSONObject profitObj = new JSONObject();
            profitObj.AddField("ad_platform", "topon");
            profitObj.AddField("sub_ad_platform",
                AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString());
            // The source price is cast to float for the JSON field.
            profitObj.AddField("ecpm", (float) callbackInfo.adsource_price);
            profitObj.AddField("is_complete", true);
            profitObj.AddField("adType", EnumClass.AdType.REWARD_VIDEO.ToString());
            Debug.Log(profitObj);
            // Game code listening on "--ad-close--" receives this event, and is_complete true with
            // adType REWARD_VIDEO lets it tell this event apart from the interstitial show event,
            // which is sent with false.
            EventBus.GetInstance().Emit("--ad-close--", profitObj);
        }

        /// <summary>
        /// The per-source loading and bidding callbacks below take no action; the listener
        /// interface requires them.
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
}
