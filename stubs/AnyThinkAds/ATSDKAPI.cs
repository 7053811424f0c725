// Stand-in for the AnyThink ad SDK's setup calls (no ads are shown): init answers on a later frame,
// the channel and per-placement custom data are kept and come back in the ads' callback info.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public class ATSDKAPI
    {
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener = null)
        {
            HostLog.Write("anythink init " + appId);
            if (listener != null)
                EngineHost.NextFrame(listener.initSuccess);
        }

        public static void setChannel(string channel)
        {
            ATAdStore.channel = channel;
        }

        public static void setCustomDataForPlacementID(Dictionary<string, string> customData, string placementID)
        {
            ATAdStore.customData[placementID ?? ""] = new Dictionary<string, string>(customData);
        }
    }
}
