// Stand-in for the AnyThink ad SDK's banner (no ads are shown): a loaded banner logs its show,
// hide and close.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public class ATBannerAd
    {
        public static readonly ATBannerAd Instance = new ATBannerAd();
        private readonly HashSet<string> loaded = new HashSet<string>();

        public void loadBannerAd(string placementId, Dictionary<string, object> extra)
        {
            loaded.Add(placementId ?? "");
        }

        public void showBannerAd(string placementId, string position = "bottom")
        {
            if (loaded.Contains(placementId ?? ""))
                HostLog.Write("anythink show BANNER " + placementId + " " + position);
        }

        public void hideBannerAd(string placementId)
        {
            HostLog.Write("anythink hide BANNER " + placementId);
        }

        public void cleanBannerAd(string placementId)
        {
            if (loaded.Remove(placementId ?? ""))
                HostLog.Write("anythink close BANNER " + placementId);
        }
    }
}
