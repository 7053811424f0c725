/*
 * Initialises the ad SDK and keeps the slot ids and trace ids that the ad reports read.
 */
using AnyThinkAds.Api;
using UnityEngine;

/// <summary>
/// Created lazily by GetInstance. adSlot exists from the start, but its ids stay null until
/// SetAdSetting runs.
/// </summary>
public class ADManager
{
    private static ADManager _instance;

    public AdSlot adSlot = new AdSlot();

    public string slot_id;
    public string reward_trace_uuid;
    public string banner_trace_uuid;
    public string instl_trace_uuid;
    public string full_trace_uuid;
    public string flow_trace_uuid;

    public static ADManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ADManager();
        }
        return _instance;
    }

    public void SetAdSetting()
    {
        // Initialises the SDK with the app id and key, then copies four slot ids from
        // MySentManager into adSlot; the banner id is not among them.
        ATSDKAPI.initSDK(UnionAdConfigs.app_id, UnionAdConfigs.app_key, new SDKResult());

        adSlot.reward_slot_id = MySentManager.GetInstance().GetRewardId();
        adSlot.inter_slot_id = MySentManager.GetInstance().GetInterId();
        adSlot.flow_slot_id = MySentManager.GetInstance().GetFlowId();
        adSlot.full_slot_id = MySentManager.GetInstance().GetFullVideoId();
    }

    public void SetSoltId(string id)
    {
        slot_id = id;
    }

    /// <summary>
    /// Each setter here overwrites its field, so the latest trace id wins.
    /// </summary>
    public void SetRewardTraceUUID(string uuid)
    {
        reward_trace_uuid = uuid;
    }

    public void SetBannerTraceUUID(string uuid)
    {
        banner_trace_uuid = uuid;
    }

    public void SetInstlTraceUUID(string uuid)
    {
        instl_trace_uuid = uuid;
    }

    public void SetFullTraceUUID(string uuid)
    {
        full_trace_uuid = uuid;
    }

    public void SetFlowTraceUUID(string uuid)
    {
        flow_trace_uuid = uuid;
    }

    /// <summary>
    /// Plain holder for the four slot ids that SetAdSetting fills.
    /// </summary>
    public class AdSlot
    {
        public string reward_slot_id;
        public string inter_slot_id;
        public string flow_slot_id;
        public string full_slot_id;
    }
}
