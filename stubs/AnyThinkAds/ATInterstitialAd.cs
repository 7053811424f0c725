// Stand-in for the AnyThink ad SDK's interstitial (no ads are shown): a show plays show, then close,
// on later frames.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATInterstitialAdListener : ATAdSourceListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
    }

    public class ATInterstitialAd
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();
        /// <summary>
        /// The firm id is fixed at 15 in this stub, while the AnyThink SDK reports the id of
        /// whichever network actually filled the ad.
        /// </summary>
        private const int FirmId = 15;
        private ATInterstitialAdListener listener;

        public void setListener(ATInterstitialAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// This stub ignores the extra settings, while the AnyThink SDK passes them on with the
        /// load request.
        /// </summary>
        public void loadInterstitialAd(string placementId, Dictionary<string, object> extra)
        {
            ATAdStore.Load(placementId, listener, p => ((ATInterstitialAdListener)p.listener).onInterstitialAdLoad(placementId));
        }

        public bool hasInterstitialAdReady(string placementId)
        {
            return ATAdStore.Get(placementId).ready;
        }

        public string checkAdStatus(string placementId)
        {
            return ATAdStore.Status(placementId, FirmId);
        }

        public void showInterstitialAd(string placementId)
        {
            ATInterstitialAdListener l = (ATInterstitialAdListener)ATAdStore.Get(placementId).listener;
            ATCallbackInfo info = ATAdStore.Show(placementId, "INTERSTITIAL", FirmId);
            if (info == null)
            {
                ATAdStore.Later(() => l?.onInterstitialAdFailedToShow(placementId));
                return;
            }
            ATAdStore.Later(
                () => l.onInterstitialAdShow(placementId, info),
                () =>
                {
                    HostLog.Write("anythink close INTERSTITIAL " + placementId);
                    l.onInterstitialAdClose(placementId, info);
                });
        }
    }
}
