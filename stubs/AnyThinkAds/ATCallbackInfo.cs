// Stand-in for the AnyThink ad SDK's callback info (no ads are shown): the fields of the ad that
// loaded or played, read from the JSON the stand-in builds for it.
namespace AnyThinkAds.Api
{
    public class ATCallbackInfo
    {
        public string id;
        public int network_firm_id;
        public double adsource_price;
        public int segment_id;
        public string network_placement_id;
        public string adunit_id;
        public string sub_channel;
        public string channel;
        public string custom_rule;
        public string reward_custom_data;

        public ATCallbackInfo(JSONObject json)
        {
            id = json["id"].str;
            network_firm_id = json["network_firm_id"].ToInt();
            adsource_price = json["adsource_price"].ToFloat();
            segment_id = json["segment_id"].ToInt();
            network_placement_id = json["network_placement_id"].str;
            adunit_id = json["adunit_id"].str;
            sub_channel = json["sub_channel"].str;
            channel = json["channel"].str;
            custom_rule = json["custom_rule"].ToString();
            reward_custom_data = json["reward_custom_data"].str;
        }
    }

    // The per-source loading and bidding callbacks every ad listener has.
    public interface ATAdSourceListener
    {
        void startLoadingADSource(string placementId, ATCallbackInfo callbackInfo);
        void finishLoadingADSource(string placementId, ATCallbackInfo callbackInfo);
        void failToLoadADSource(string placementId, ATCallbackInfo callbackInfo, string code, string message);
        void startBiddingADSource(string placementId, ATCallbackInfo callbackInfo);
        void finishBiddingADSource(string placementId, ATCallbackInfo callbackInfo);
        void failBiddingADSource(string placementId, ATCallbackInfo callbackInfo, string code, string message);
    }

    // Download ads are not shown, so nothing is ever reported to this listener.
    public interface ATDownloadAdListener
    {
    }
}

namespace AnyThinkAds.Common
{
    public interface IATDownloadClient
    {
        void setListener(AnyThinkAds.Api.ATDownloadAdListener listener);
    }
}
