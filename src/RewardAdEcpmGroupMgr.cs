/*
 * Supplies the reward video ad type to EcpmGroupBase; RewardAd passes this single, lazily created
 * instance to getLocalParams when it loads.
 */
using AnyThinkAds.Api;
using UnityEngine;

public class RewardAdEcpmGroupMgr : EcpmGroupBase
{
    private static RewardAdEcpmGroupMgr instance;

    public static RewardAdEcpmGroupMgr getInstance()

    {
        if (instance == null)
        {
            instance = new RewardAdEcpmGroupMgr();
        }

        return instance;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.REWARD_VIDEO.ToString();
    }
}
