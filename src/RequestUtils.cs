/*
 * Wraps every backend call in one POST helper that sorts replies into success and failure
 * callbacks, then adds one thin builder per endpoint. Each builder only assembles a JSONObject
 * body and hands it to Request together with the caller's url. Register and login fill device
 * fields from the base bean that MySentManager supplies, and ad-event reporting takes trace ids
 * from ADManager. Callbacks are optional, and any of them may be left null.
 */
using UnityEngine;

public class RequestUtils
{
    /// <summary>
    /// The private constructor keeps the class from being instantiated; every member is static.
    /// </summary>
    private RequestUtils() { }

    /// <summary>
    /// Classifies each reply in one place. A null or JSON-null reply and a transport error both
    /// reach cbFail with -1, so callers can tell them apart only by the message. A reply whose code
    /// equals 200000 passes only its "data" field to cbSuccess. Any other code passes that code and
    /// the "msg" text to cbFail.
    /// </summary>
    public static void Request(string uri, JSONObject d = null, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        MySentManager.GetInstance().PostRequest(uri, d, (res) =>
        {
            if (res == null || res.IsNull)
            {//服务器错误
                if (cbFail != null) cbFail(-1, "服务器错误");
                return;
            }
            else if (res["code"].i == 200000)
            {
                if (cbSuccess != null) cbSuccess(res["data"]);
            }
            else
            {
                // The code is cast from the JSON number to int, so cbFail always receives the
                // server's own code for business errors.
                if (cbFail != null) cbFail((int)res["code"].i, res["msg"].str);
            }
        }, (err) =>
        {
            if (cbFail != null) cbFail(-1, err);
        });
    }

    /// <summary>
    /// 注册
    /// </summary>
    public static void UserRegister(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // The base bean arrives as a JSON string and is parsed here. Each device field below is
        // sent as an empty string when the bean lacks it.
        JSONObject baseBean = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
        d.AddField("appcode", MySentManager.GetInstance().GetWxAppId());
        // Joins version name and code with a dot: version_name "1.2" and version_code 5 give
        // "1.2.5". The Replace strips the quotes that ToString keeps on JSON string values.
        d.AddField("appver", baseBean.HasField("version_name") ? baseBean["version_name"].ToString().Replace("\"", "") + "." + baseBean["version_code"] : "");
        d.AddField("imei", baseBean.HasField("imei") ? baseBean["imei"].ToString().Replace("\"", "") : "");
        d.AddField("imei2", baseBean.HasField("imei1") ? baseBean["imei1"].ToString().Replace("\"", "") : "");
        d.AddField("oaid", baseBean.HasField("oaid") ? baseBean["oaid"].ToString().Replace("\"", "") : "");
        d.AddField("idfa", "");
        // The os value is fixed at 1, and idfa is always sent empty.
        d.AddField("os", 1);
        d.AddField("osv", baseBean.HasField("os_version") ? baseBean["os_version"].ToString().Replace("\"", "") : "");
        d.AddField("td_device_id", Constant.GetDeviceId());
        d.AddField("brand", baseBean.HasField("brand") ? baseBean["brand"].ToString().Replace("\"", "") : "");
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 登录
    /// </summary>
    public static void UserLogin(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        JSONObject baseBean = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
        // Unlike register, login also stores the version name on the shared game data. It also
        // sends "mac" and sends no "appcode".
        GameManager.GetInstance().GetGameData().data.version = baseBean["version_name"].ToString().Replace("\"", "");
        d.AddField("appver", baseBean.HasField("version_name") ? baseBean["version_name"].ToString().Replace("\"", "") + "." + baseBean["version_code"] : "");
        d.AddField("imei", baseBean.HasField("imei") ? baseBean["imei"].ToString().Replace("\"", "") : "");
        d.AddField("imei2", baseBean.HasField("imei1") ? baseBean["imei1"].ToString().Replace("\"", "") : "");
        d.AddField("mac", baseBean.HasField("mac") ? baseBean["mac"].ToString().Replace("\"", "") : "");
        d.AddField("oaid", baseBean.HasField("oaid") ? baseBean["oaid"].ToString().Replace("\"", "") : "");
        d.AddField("idfa", "");
        d.AddField("os", 1);
        d.AddField("osv", baseBean.HasField("os_version") ? baseBean["os_version"].ToString().Replace("\"", "") : "");
        d.AddField("td_device_id", Constant.GetDeviceId());
        d.AddField("brand", baseBean.HasField("brand") ? baseBean["brand"].ToString().Replace("\"", "") : "");
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 奖励
    /// </summary>
    public static void AdReward(string url, JSONObject data, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        Request(url, data, cbSuccess, cbFail);
    }
    /// <summary>
    /// 充值
    /// </summary>
    public static void PayApply(string url, int itemId, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        d.AddField("item_id", itemId);
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 充值历史
    /// </summary>
    public static void PayHistory(string url, int page, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        d.AddField("page", page);
        // Page size is fixed at 100, so only the page number varies between calls.
        d.AddField("size", 100);
        Request(url, d, cbSuccess, cbFail);
    }

    /// <summary>
    /// 广告事件
    /// </summary>
    public static void AdEvent(string url, JSONObject data, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        Request(url, data, cbSuccess, cbFail);
    }

    //广告事件上报
    public static void JsonAdEvent(string url, int ad_type, string evt_type, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        // Dumps the whole callback info to the log before the report is built.
        Debug.Log(PackDLL.Data.ConvertData.PackReflectionEntity<AnyThinkAds.Api.ATCallbackInfo>.GetEntityToString(callbackInfo));
        Debug.Log("trace_id    " + callbackInfo.reward_custom_data);
        Debug.Log("id  " + callbackInfo.id);
        JSONObject json = new JSONObject();
        // Picks the trace id that ADManager holds for this ad type. Only types 1, 2, 4, 5 and 6
        // have one; any other type sends the event with no trace_id field.
        if (ad_type == 1)
        {
            json.AddField("trace_id", ADManager.GetInstance().reward_trace_uuid);
        }
        else if (ad_type == 2)
        {
            json.AddField("trace_id", ADManager.GetInstance().banner_trace_uuid);
        }
        else if (ad_type == 4)
        {
            json.AddField("trace_id", ADManager.GetInstance().instl_trace_uuid);
        }
        else if (ad_type == 5)
        {
            json.AddField("trace_id", ADManager.GetInstance().full_trace_uuid);
        }
        else if (ad_type == 6)
        {
            json.AddField("trace_id", ADManager.GetInstance().flow_trace_uuid);
        }
        json.AddField("evt_type", evt_type);
        json.AddField("ad_type", ad_type);
        // Maps the SDK's network firm id to the backend's platform value through AdController, and
        // sends it as a string.
        json.AddField("platform", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString());
        json.AddField("slotid", callbackInfo.network_placement_id);
        // The price is truncated to an int, so an ecpm of 12.7 is reported as 12.
        json.AddField("ecpm", (int)callbackInfo.adsource_price);
        // Both outcomes are only logged; a failed report is neither retried nor surfaced.
        AdEvent(url, json, (JSONObject res) =>
        {
            Debug.Log(string.Format("AD111 event 广告类型{0}  事件类型{1} 唯一ID{2} 事件成功", ad_type, evt_type, json["trace_id"].ToString()));
        }, (int code, string str) =>
        {
            Debug.Log(string.Format("AD111 event {0}  {1} 唯一ID{2} 事件失败", ad_type, evt_type, json["trace_id"].ToString()));
        });

    }
    /// <summary>
    /// 绑定
    /// </summary>
    public static void UserWxBind(string url, string code, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // Quotes are stripped from the code, since it may arrive as a JSON-quoted string.
        d.AddField("code", code.Replace("\"", ""));
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 签到
    /// </summary>
    public static void GameSign(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // Sends an empty object; the url alone identifies the check-in.
        Request(url, d, cbSuccess, cbFail);
    }

    /// <summary>
    /// 游戏配置更新
    /// </summary>
    public static void GamePatch(string url, JSONObject data, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // The settings to update are nested under "set" rather than sent at the top level.
        d.AddField("set", data);
        Request(url, d, cbSuccess, cbFail);
    }


    /// <summary>
    /// 获取游戏配置
    /// </summary>
    public static void GameGet(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // GameGetConf sends the same body, so only the url separates the two requests.
        d.AddField("loadall", true);
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 获取展示配置
    /// </summary>
    public static void GameGetConf(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        d.AddField("loadall", true);
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 提现
    /// </summary>
    public static void PayApplyfor(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        Request(url, d, cbSuccess, cbFail);
    }

    /// <summary>
    /// 广告开关
    /// </summary>
    public static void AdPacket(string url, int packet, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // AdFPacket builds an identical body; the two differ only in the url they are given.
        d.AddField("packet", packet);
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 广告次数
    /// </summary>
    public static void AdFPacket(string url, int packet, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        d.AddField("packet", packet);
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 初始化事件上报
    /// </summary>
    public static void UserInit(string url, int ecpm, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        // UserFirst sends the same single ecpm field to its own url.
        d.AddField("ecpm", ecpm);
        Request(url, d, cbSuccess, cbFail);
    }
        /// <summary>
    /// 初始化事件上报
    /// </summary>
    public static void UserOpen(string url, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        Request(url, d, cbSuccess, cbFail);
    }
    /// <summary>
    /// 初始化首次安装上报
    /// </summary>
    public static void UserFirst(string url, int ecpm, System.Action<JSONObject> cbSuccess = null, System.Action<int, string> cbFail = null)
    {
        JSONObject d = new JSONObject();
        d.AddField("ecpm", ecpm);
        Request(url, d, cbSuccess, cbFail);
    }

}
