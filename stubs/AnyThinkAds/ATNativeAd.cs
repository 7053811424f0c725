// Stand-in for the AnyThink ad SDK's native (flow) ad and its layout types (no ads are shown): a
// render of a ready ad reports its impression on a later frame; cleaning the view closes it.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATNativeAdListener : ATAdSourceListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
        void onAdClicked(string placementId, ATCallbackInfo callbackInfo);
        void onAdVideoStart(string placementId);
        void onAdVideoEnd(string placementId);
        void onAdVideoProgress(string placementId, int progress);
        void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATSize
    {
        public int width;
        public int height;

        public ATSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ATNativeAdLoadingExtra
    {
        public const string kATNativeAdLoadingExtraNativeAdSizeStruct = "native_ad_size_struct";
    }

    public class ATNativeItemProperty
    {
        public int x, y, width, height;
        public string backgroundColor, textColor;
        public int textSize;
        public bool customClick;

        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize, bool customClick = false)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.backgroundColor = backgroundColor;
            this.textColor = textColor;
            this.textSize = textSize;
            this.customClick = customClick;
        }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty, adLogoProperty, ctaButtonProperty, descProperty,
            mainImageProperty, appIconProperty, titleProperty, dislikeButtonProperty;
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;
        internal bool shown;

        public ATNativeAdView(ATNativeConfig config)
        {
            this.config = config;
        }
    }

    public class ATNativeAd
    {
        public static readonly ATNativeAd Instance = new ATNativeAd();
        /// <summary>
        /// The firm id is fixed at 28 in this stub, while the AnyThink SDK reports the network that
        /// filled the ad.
        /// </summary>
        private const int FirmId = 28;
        private ATNativeAdListener listener;

        public void setListener(ATNativeAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// This stub ignores extra, including the native size entry keyed by
        /// kATNativeAdLoadingExtraNativeAdSizeStruct, while the AnyThink SDK uses that size for the
        /// loaded ad.
        /// </summary>
        public void loadNativeAd(string placementId, Dictionary<string, object> extra)
        {
            ATAdStore.Load(placementId, listener, p => ((ATNativeAdListener)p.listener).onAdLoaded(placementId));
        }

        public bool hasAdReady(string placementId)
        {
            return ATAdStore.Get(placementId).ready;
        }

        public string checkAdStatus(string placementId)
        {
            return ATAdStore.Status(placementId, FirmId);
        }

        /// <summary>
        /// This stub never reads the view's config, so nothing is laid out, while the AnyThink SDK
        /// places the ad on screen by the config's item properties.
        /// </summary>
        public void renderAdToScene(string placementId, ATNativeAdView view)
        {
            ATNativeAdListener l = (ATNativeAdListener)ATAdStore.Get(placementId).listener;
            ATCallbackInfo info = ATAdStore.Show(placementId, "NATIVE", FirmId);
            if (info == null)
                return;
            view.shown = true;
            ATAdStore.Later(() => l.onAdImpressed(placementId, info));
        }

        public void cleanAdView(string placementId, ATNativeAdView view)
        {
            if (view == null || !view.shown)
                return;
            view.shown = false;
            HostLog.Write("anythink close NATIVE " + placementId);
        }
    }
}
