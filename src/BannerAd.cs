/*
 * Shows and removes the banner ad: showBannerAd reads the banner placement id from MySentManager,
 * records a new trace id, then loads and shows that placement; removeBannerAd cleans the id kept
 * from the last show.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

public class BannerAd
{
    private string mPlacementId_BannerAd_all;

    public void showBannerAd()
    {
        mPlacementId_BannerAd_all = MySentManager.GetInstance().GetBannerId();
        ADManager.GetInstance().SetBannerTraceUUID(Constant.GetTransId());

        Dictionary<string, object> extra = new Dictionary<string, object>();
        ATBannerAd.Instance.loadBannerAd(mPlacementId_BannerAd_all, extra);
        Debug.Log("Developer show banner...." + mPlacementId_BannerAd_all);
        ATBannerAd.Instance.showBannerAd(mPlacementId_BannerAd_all);
    }

    public void removeBannerAd()
    {
        Debug.Log("Developer clean banner...." + mPlacementId_BannerAd_all);
        ATBannerAd.Instance.cleanBannerAd(mPlacementId_BannerAd_all);
    }
}
