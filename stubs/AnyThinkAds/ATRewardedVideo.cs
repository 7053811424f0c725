// Stand-in for the AnyThink ad SDK's rewarded video (no ads are shown): a show plays start, end and
// reward, then close, on later frames.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATRewardedVideoListener : ATAdSourceListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();
        private const int FirmId = 15;
        private ATRewardedVideoListener listener;

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            string userExtra;
            // This stub reads only UserExtraData from extra, while the AnyThink SDK also takes
            // other keys such as the user id.
            ATAdStore.Get(placementId).userExtra = extra != null && extra.TryGetValue("UserExtraData", out userExtra) ? userExtra : "";
            ATAdStore.Load(placementId, listener, p => ((ATRewardedVideoListener)p.listener).onRewardedVideoAdLoaded(placementId));
        }

        public bool hasAdReady(string placementId)
        {
            return ATAdStore.Get(placementId).ready;
        }

        public string checkAdStatus(string placementId)
        {
            return ATAdStore.Status(placementId, FirmId);
        }

        public void showAd(string placementId)
        {
            ATRewardedVideoListener l = (ATRewardedVideoListener)ATAdStore.Get(placementId).listener;
            ATCallbackInfo info = ATAdStore.Show(placementId, "REWARD_VIDEO", FirmId);
            if (info == null)
            {
                ATAdStore.Later(() => l?.onRewardedVideoAdPlayFail(placementId, "-1", "no ad ready"));
                return;
            }
            ATAdStore.Later(
                () => l.onRewardedVideoAdPlayStart(placementId, info),
                () =>
                {
                    l.onRewardedVideoAdPlayEnd(placementId, info);
                    HostLog.Write("anythink reward REWARD_VIDEO " + placementId);
                    l.onReward(placementId, info);
                },
                () =>
                {
                    HostLog.Write("anythink close REWARD_VIDEO " + placementId);
                    // isReward is always true in this stub, since the reward step always runs
                    // first, while the AnyThink SDK passes false when the video closes before the
                    // reward is earned.
                    l.onRewardedVideoAdPlayClosed(placementId, true, info);
                });
        }
    }
}
