// Stand-in for the AnyThink ad SDK (no ads are shown): what it keeps per placement. A load makes the
// placement ready on a later frame; a show uses the ad up and plays its callbacks one frame apart.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    internal class ATPlacement
    {
        public bool ready;
        public int loads;
        public object listener;
        public string userExtra = "";
        public Dictionary<string, string> custom = new Dictionary<string, string>();
    }

    internal static class ATAdStore
    {
        static readonly Dictionary<string, ATPlacement> placements = new Dictionary<string, ATPlacement>();
        public static readonly Dictionary<string, Dictionary<string, string>> customData = new Dictionary<string, Dictionary<string, string>>();
        public static string channel = "";

        public static ATPlacement Get(string placementId)
        {
            ATPlacement p;
            if (!placements.TryGetValue(placementId ?? "", out p))
                placements[placementId ?? ""] = p = new ATPlacement();
            return p;
        }

        // The listener set when a placement first loads answers that placement.
        public static void Load(string placementId, object listener, Action<ATPlacement> loaded)
        {
            ATPlacement p = Get(placementId);
            if (p.listener == null)
                p.listener = listener;
            Dictionary<string, string> custom;
            p.custom = customData.TryGetValue(placementId ?? "", out custom) ? new Dictionary<string, string>(custom) : new Dictionary<string, string>();
            EngineHost.NextFrame(() =>
            {
                p.ready = true;
                p.loads++;
                if (p.listener != null)
                    loaded(p);
            });
        }

        public static JSONObject Info(string placementId, ATPlacement p, int firmId)
        {
            // The custom data of the load comes back as custom_rule; its first number is the segment.
            int segment = 0;
            JSONObject custom = new JSONObject();
            foreach (KeyValuePair<string, string> pair in p.custom)
            {
                custom.AddField(pair.Key, pair.Value);
                if (segment == 0)
                    int.TryParse(pair.Value, out segment);
            }
            JSONObject info = new JSONObject();
            info.AddField("id", placementId + "_" + p.loads);
            info.AddField("network_firm_id", firmId);
            info.AddField("adsource_price", 30.5);
            info.AddField("segment_id", segment);
            info.AddField("network_placement_id", "net_" + placementId);
            info.AddField("adunit_id", placementId);
            info.AddField("sub_channel", "");
            info.AddField("channel", channel);
            info.AddField("custom_rule", custom);
            info.AddField("reward_custom_data", p.userExtra);
            return info;
        }

        public static string Status(string placementId, int firmId)
        {
            ATPlacement p = Get(placementId);
            JSONObject status = new JSONObject();
            status.AddField("isLoading", false);
            status.AddField("isReady", p.ready);
            if (p.loads > 0)
                status.AddField("adInfo", Info(placementId, p, firmId));
            return status.ToString();
        }

        // Uses the ad up and logs its show; null when none is ready.
        public static ATCallbackInfo Show(string placementId, string adType, int firmId)
        {
            ATPlacement p = Get(placementId);
            if (!p.ready)
                return null;
            p.ready = false;
            JSONObject info = Info(placementId, p, firmId);
            HostLog.Write("anythink show " + adType + " " + placementId + " ecpm=30.5 custom=" + info["custom_rule"]);
            return new ATCallbackInfo(info);
        }

        // Runs each step on its own later frame.
        public static void Later(params Action[] steps)
        {
            Later(steps, 0);
        }

        static void Later(Action[] steps, int index)
        {
            if (index < steps.Length)
                EngineHost.NextFrame(() =>
                {
                    steps[index]();
                    Later(steps, index + 1);
                });
        }
    }
}
