// Stand-in for the Android host's Java class com.talnetor.game.Unity.UnityBridge: device fields,
// placement ids and settings answered plainly, reports logged to the host log, and postMessage
// actions answered on the next frame through UnityPlayer.UnitySendMessage (no WX sign-in service:
// loginWx hands back a fresh login code).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using com.unity3d.player;

namespace com.talnetor.game.Unity
{
    public class UnityBridge
    {
        public static string getRequestBody()
        {
            JSONObject body = new JSONObject();
            body.AddField("version_name", "1.0.0");
            body.AddField("version_code", 1);
            body.AddField("imei", "860000000000001");
            body.AddField("imei1", "860000000000002");
            body.AddField("oaid", "0aid0000-0000-0000-0000-000000000001");
            body.AddField("os_version", "11");
            body.AddField("brand", "standin");
            body.AddField("mac", "02:00:00:00:00:00");
            return body.ToString();
        }

        public static string getAndroidId() { return "a0b1c2d3e4f50617"; }
        public static string getWxAppId() { return "wx0000000000000001"; }
        public static string getUrl() { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? ""; }
        public static string getUpdateTime() { return "20240101"; }
        public static string getRewardId() { return "reward_placement"; }
        public static string getInterId() { return "inter_placement"; }
        public static string getFlowId() { return "flow_placement"; }
        public static string getFullVideoId() { return "full_placement"; }
        public static string getBannerId() { return "banner_placement"; }
        public static bool isDeBug() { return Environment.GetEnvironmentVariable("GAME_DEBUG") == "1"; }
        public static bool isEncypte() { return false; }
        public static bool isAdPermission() { return true; }
        public static bool isActiveAppAdPermission() { return true; }
        public static string isRedConfig(string data) { return "0"; }

        // isEncypte answers false, so the game sends plain text and these are not reached.
        public static string getencrypteMsgBody(string str) { return str; }
        public static string getdecrypteMsgBody(string str) { return str; }

        // {"action_name", "handler", "params_data"?} -> {"handler": key, "data": {...}} to MySentManager.OnMessageReceive.
        public static void postMessage(string message)
        {
            JSONObject msg = new JSONObject(message);
            string action = msg["action_name"].str;
            HostLog.Write("android postMessage " + message);
            JSONObject data = new JSONObject();
            if (action == "loginWx")
                data.AddField("code", "wxcode_" + Guid.NewGuid().ToString("N"));
            Answer(msg["handler"], data);
        }

        public static void taskJump(string message)
        {
            HostLog.Write("android taskJump " + message);
            Answer(new JSONObject(message)["handler"], new JSONObject());
        }

        static void Answer(JSONObject handler, JSONObject data)
        {
            // Calls made without a handler key get no answer.
            if (handler == null || string.IsNullOrEmpty(handler.str))
                return;
            JSONObject reply = new JSONObject();
            reply.AddField("handler", handler.str);
            reply.AddField("data", data);
            UnityPlayer.UnitySendMessage("MySentManager", "OnMessageReceive", reply.ToString());
        }

        public static void IsRiskUser(AndroidJavaProxy callback)
        {
            bool risk = Environment.GetEnvironmentVariable("GAME_RISK_USER") == "1";
            HostLog.Write("android IsRiskUser " + risk);
            EngineHost.NextFrame(() => callback.Invoke("callback", new object[] { risk }));
        }

        public static void installAPK(AndroidJavaObject activity, string path)
        {
            HostLog.Write("android installAPK " + path + (File.Exists(path) ? "" : " (missing)"));
        }

        public static void SNCCShow(string mAdid, int adtypeid, string type) { Log("SNCCShow", mAdid, adtypeid, type); }
        public static void SNCCClick(string mAdid, int adtypeid, string type) { Log("SNCCClick", mAdid, adtypeid, type); }
        public static void SNCCTopOnShow(int adtypeid, string type, string placementId, string mAdId, double ecpm) { Log("SNCCTopOnShow", adtypeid, type, placementId, mAdId, ecpm); }
        public static void SNCCWithdraw(string id, float amount, string orderId) { Log("SNCCWithdraw", id, amount, orderId); }
        public static void SNCCSetUserId(string userId) { Log("SNCCSetUserId", userId); }
        public static void SNCCRegister() { Log("SNCCRegister"); }
        public static void SNCCLogin() { Log("SNCCLogin"); }
        public static void noticeCloseSplash() { Log("noticeCloseSplash"); }
        public static void requestActivePersmission(string pos) { Log("requestActivePersmission", pos); }
        public static void setMaxLevel(int level) { Log("setMaxLevel", level); }
        public static void appExit() { Log("appExit"); }

        static void Log(string name, params object[] args)
        {
            HostLog.Write("android " + name + (args.Length > 0 ? " " + string.Join(" ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) : ""));
        }
    }
}
