/*
 * Gives the interstitial ad type to the shared EcpmGroupBase logic through a single instance that
 * is created on the first getInstance call.
 */
using AnyThinkAds.Api;
using UnityEngine;

public class InterAdEcpmGroupMgr : EcpmGroupBase
{
    private static InterAdEcpmGroupMgr instance;

    public static InterAdEcpmGroupMgr getInstance()

    {
        if (instance == null)
        {
            instance = new InterAdEcpmGroupMgr();
        }

        return instance;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.INTERSTITIAL.ToString();
    }
}
