/*
 * Implements IATDownloadClient but does nothing: setListener drops the listener and only logs.
 */
using UnityEngine;

namespace AnyThinkAds
{
    internal class UnityDownloadClient : AnyThinkAds.Common.IATDownloadClient
    {
        public void setListener(Api.ATDownloadAdListener listener)
        {
            Debug.Log("Must run on Android platform");
        }
    }
}
