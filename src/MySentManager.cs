/*
 * Connects Unity script code to the Android host through static calls on one Java bridge class,
 * and to the game server through HTTP POST coroutines. Asynchronous work, whether a native action
 * or a server request, is tracked by registering a success/failure pair under a generated key in a
 * shared dictionary. The reply is later wrapped as a JSON message carrying that key and routed
 * through OnMessageReceive, which picks the callback and usually drops the entry. Ad display,
 * analytics and server posts are skipped while GameManager's isApprove flag is set. Init must run
 * before GetInstance returns anything but null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class MySentManager : MonoBehaviour
{
	/// <summary>
	/// Set only by Init. Nothing creates it lazily, so a caller that reaches GetInstance first gets
	/// null.
	/// </summary>
	private static MySentManager _instance = null;
	/// <summary>
	/// Static, so pending callbacks are shared by every instance. Each key maps to exactly one
	/// Handler, and an entry stays until a reply for its key arrives, or forever when autoRemove is
	/// false.
	/// </summary>
	private static readonly Dictionary<string, Handler> _eventDictionary = new Dictionary<string, Handler>();
	/// <summary>
	/// RequestInstallPersmission and TaskJump send this as their handler key without registering a
	/// new Handler, so replies to those calls reach whatever entry holds this key.
	/// </summary>
	private string _strNativeTaskSuccessHandlerKey;
	public static MySentManager GetInstance(){
		return _instance;
	}

	public void Init(){
		_instance = this;
		// Gives the object a fixed name, whatever it was called in the scene, so it can be located
		// by that name.
		gameObject.name = "MySentManager";
	}

	/// <summary>
	/// Dispatches one reply. ags[0] must be a JSON string shaped like {"handler": key, "data": ...}
	/// or {"handler": key, "error": "text"}, which is what SendPost builds. An unknown key throws,
	/// and so does a second reply for a key that was already auto-removed.
	/// </summary>
	public void OnMessageReceive(params object[] ags)
	{
		JSONObject data = new JSONObject((string)ags [0]);
		var handlerKey = data["handler"].str;
		Debug.Log("SendPost 11success, response: "+data["data"]);
		if (_eventDictionary.TryGetValue(handlerKey, out var eventHandler)) {
			// The presence of "error" decides the branch even if "data" is also present. For
			// example, {"handler":"k","error":"[500]"} calls only the failure callback, with
			// "[500]".
			if (!data.HasField ("error")) {
				eventHandler.Invoke (data ["data"]);
			} else {
				eventHandler.ErrorInvoke (data ["error"].str);
			}

			// Removal happens after the callback runs, so a callback that throws leaves the entry
			// in place.
			if (eventHandler.autoRemove) { 
				_eventDictionary.Remove (handlerKey);
			}
		} else {
			throw new Exception("SentManager-------msg has no corresponding handler.");
		}
	}

	// 添加消息Handler，每处理完一次消息，将会从字典中移除消息Handler
	public string AddMessageHandler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
	{
		// Dictionary.Add throws on a repeated key, so GetEventKay has to return a key that is not
		// currently pending.
		var eventKey = Constant.GetEventKay();
		var eventHandler = new Handler(cbSuccess, cbFail, autoRemove);
		_eventDictionary.Add(eventKey, eventHandler);
		return eventKey;
	}

	/**
	 * android函数调用
	 */
	public string GetReqBaseBean(){
		// Returns the native base request body as a JSON string. reportAppLog starts from it and
		// overwrites some of its fields.
		return new AndroidJavaObject("com.talnetor.game.Unity.UnityBridge").CallStatic<string>("getRequestBody");
	}

	public string GetAndroidId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getAndroidId");
	}

	//调用显示广告
	public void SNCCShow(string mAdid,int adtypeid,string type){
		Debug.Log("X1 SNCCShow");
		new AndroidJavaObject("com.talnetor.game.Unity.UnityBridge").CallStatic("SNCCShow",mAdid,adtypeid,type);
	}
	//调用点击广告
	public void SNCCClick(string mAdid,int adtypeid,string type){
		Debug.Log("X1 SNCCClick");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCClick",mAdid,adtypeid,type);
	}
	//调用显示广告
	public void SNCCTopOnShow(int adtypeid,string type,string placementId,string mAdId,double ecpm){
		Debug.Log("X1 SNCCTopOnShow");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCTopOnShow",adtypeid,type,placementId,mAdId,ecpm);
	}
	//设置提现
	public void SNCCWithdraw(string id,float amount,string orderId = ""){
		Debug.Log("X1 SNCCWithdraw");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCWithdraw",id,amount,orderId);
	}
	//设置SetUserId
	public void SNCCSetUserId(string userId){
		Debug.Log("X1 SNCCSetUserId");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCSetUserId",userId);
	}
	//设置SNCCRegister
	public void SNCCRegister(){
		Debug.Log("X1 SNCCRegister");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCRegister");
	}
	//设置SNCCLogin
	public void SNCCLogin(){
		Debug.Log("X1 SNCCLogin");
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("SNCCLogin");
	}

	//获取插屏ID
	public string GetInterId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getInterId");
	}
	//获取Banner ID
	public string GetBannerId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getBannerId");
	}
	//获取信息流ID
	public string GetFlowId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getFlowId");
	}
	//获取激励视频ID
	public string GetRewardId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getRewardId");
	}
	//获取全屏视频ID
	public string GetFullVideoId(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getFullVideoId");
	}
	//获取更新时间
	public string GetUpdateTime(){
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string>("getUpdateTime");
	}

	// action_name
	/**
	 * cbSuccess 带回调的参数， cbFail 错误回调
	 */
	public void CallAndroidNativeAsyncFunc(string actionName, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, JSONObject data = null)
	{
		// Registers an auto-removed Handler first, then posts {"action_name", "handler", optional
		// "params_data"} to the native postMessage. The key travels with the message so the reply
		// can be matched back in OnMessageReceive.
		var handler = AddMessageHandler(cbSuccess, cbFail, true);
		var JDataBean = new JSONObject();
		JDataBean.AddField("action_name", actionName);
		JDataBean.AddField("handler", handler);
		// With null data, the params_data field is left out entirely rather than sent empty.
		if (data != null) {
			JDataBean.AddField ("params_data", data);
		}

		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("postMessage", JDataBean.ToString());
	}

	//获取激励视频ecpm
	public double GetNextVideoEcpm() {
		// When the reward ad is ready, its adsource_price is returned. Otherwise a load is started
		// and 10 is returned at once, so the caller never waits for the load.
		if (AdController.GetInstance().rewardAd.AdvPlaIsRead ()){
			Debug.Log("RewardAd111 GetNextVideoEcpm "+AdController.GetInstance().rewardAd.checkAdStatus().adsource_price);
			return AdController.GetInstance().rewardAd.checkAdStatus().adsource_price;
		}		
		AdController.GetInstance().rewardAd.loadRewardAd();
		return 10;
	}

	// ---------------------------------------------------------------------原生API
	// 观看激励广告
	public void ADVideo (JSONObject data, Action<JSONObject> cbComplete = null, Action cbFail = null)
	{
		// Only a completed view has effects: the counters rise, the windfall interval is reset and
		// a reward request is posted. An incomplete view only logs, so neither cbComplete nor
		// cbFail runs. cbFail is also handed to ShowRewardAd for its own failure path.
		AdController.GetInstance ().ShowRewardAd (delegate (JSONObject res) {
			if (res["is_complete"].b) {
				GameManager.GetInstance().isClickVideo = false;
				GameManager.GetInstance().GetGameData().data.cur_ad_count++;

				GameManager.GetInstance().GetGameData().data.ad_count++;

				GameManager.GetInstance().SetWindFallTimeInterval(null);
				var JDataBean = new JSONObject();
				// A missing "pos" is reported as "pos_unknown", and a missing sub-platform as
				// "topon".
				JDataBean.AddField("pos_type", data.HasField("pos")?data["pos"].str:"pos_unknown");
				// trace_id is slot_id and reward_trace_uuid joined with no separator, so "s1" and
				// "ab" give "s1ab".
				JDataBean.AddField("trace_id", ADManager.GetInstance().slot_id + ADManager.GetInstance().reward_trace_uuid);
				JDataBean.AddField("platform", res.HasField("sub_ad_platform")?res["sub_ad_platform"].str:"topon");
				JDataBean.AddField("slotid", ADManager.GetInstance().slot_id);
				// The ecpm is truncated toward zero, so 35.8 becomes 35. The same truncation
				// applies to firstEcpm below.
				JDataBean.AddField("ecpm", (int)res["ecpm"].ToFloat());
				Debug.Log("ad/" + JDataBean["pos_type"]);

				// The pos picks the endpoint: ordinary positions claim through ad/reward, and
				// positions that Constant.ADVideoIsSpecial accepts go to ad/rewardItem. Either
				// way, cbComplete receives only the "data" member of the server reply.
				if (!Constant.ADVideoIsSpecial(JDataBean["pos_type"].str)){
					PostRequest("ad/reward", JDataBean, delegate (JSONObject json) {
						cbComplete?.Invoke(json ["data"]);
					}, delegate (string err) {
						cbFail?.Invoke();
					});
					// ad_count was incremented above, so this holds only on the first completed
					// reward view. Its ecpm is sent to game/patchData and also kept locally as
					// firstEcpm.
					if (GameManager.GetInstance().GetGameData().data.ad_count == 1) {
						JSONObject patchData = new JSONObject();
						patchData.AddField("firstEcpm", (int)res["ecpm"].ToFloat());
						RequestUtils.GamePatch("game/patchData", patchData, null, null);
						GameManager.GetInstance().GetGameData().data.firstEcpm = (int)res["ecpm"].ToFloat();
					}
				} else {
					Debug.Log("ad/rewardItem");
					PostRequest("ad/rewardItem", JDataBean, delegate (JSONObject json) {
						cbComplete?.Invoke(json ["data"]);
					}, delegate (string err) {
						cbFail?.Invoke();
					});		
				}

				
			} else {
				Debug.Log("视频广告未看完");
			}
		}, cbFail);
	}

	// 观看全屏视频广告（不算激励视频）
	public void ShowFullVideoAd (JSONObject data, Action cbComplete = null, Action<string> cbFail = null)
	{
		// The completion flag in the ad result picks which callback runs. Unlike ADVideo, nothing
		// is counted or posted.
		AdController.GetInstance ().ShowFullScreenAd (delegate (JSONObject res) {
			Debug.Log(res.ToString());

			if (res["is_complete"].b) {
				Debug.Log("全屏视频广告已看完(不是激励视频)");
				cbComplete?.Invoke();
			} else {
				Debug.Log("全屏视频广告未看完");
				cbFail?.Invoke("全屏视频广告未看完");
			}
		});
	}

	/// <summary>
	/// Sends an analytics event named pos, and sends nothing until playerInfo exists. While
	/// isApprove is set, the event carries an empty object. Otherwise it carries the native base
	/// body with group, page, plan, channel and td_device_id replaced by current values.
	/// </summary>
	public void reportAppLog(string pos, string channel, string adtype, string slot_id,string page)
    {
		if (GameManager.GetInstance().GetGameData().playerInfo==null)
        {
			return;
        }
		JSONObject jsonObject;
		
		if (! GameManager.GetInstance().isApprove)
        {
			jsonObject = new JSONObject(GetReqBaseBean());
			// Each field is removed before it is added again, so the event carries one current
			// value instead of the base body's.
			if (jsonObject.HasField("group"))
			{
				jsonObject.RemoveField("group");
			}
			if (GameManager.GetInstance().GetGameData().playerInfo!=null)
            {
				jsonObject.AddField("group",GameManager.GetInstance().GetGameData().playerInfo.group);
			}
			
			if (jsonObject.HasField("page"))
			{
				jsonObject.RemoveField("page");			
			}
			jsonObject.AddField("page", page);
			if(jsonObject.HasField("plan"))
			{
				jsonObject.RemoveField("plan");
			}
			if (GameManager.GetInstance().GetGameData().playerInfo != null)
			{
				jsonObject.AddField("plan", GameManager.GetInstance().GetGameData().playerInfo.aid);
			}
			if (jsonObject.HasField("channel"))
			{
				jsonObject.RemoveField("channel");
			}
			if (GameManager.GetInstance().GetGameData().playerInfo!=null)
            {
				// channel is filled from playerInfo.group, the same value used for group.
				jsonObject.AddField("channel", GameManager.GetInstance().GetGameData().playerInfo.group);
			}
			if (jsonObject.HasField("td_device_id"))
			{
				jsonObject.RemoveField("td_device_id");
			}
			// The TalkingData device id is read fresh for every event.
			jsonObject.AddField("td_device_id", TalkingDataGA.GetDeviceId());
		} else
        {
			jsonObject = new JSONObject();
		}
		
		
		TDManager.GetInstance().OnEvent (pos, jsonObject);
	}

	/// <summary>
	/// Unlike CallAndroidNativeAsyncFunc, no new Handler is registered here; the message reuses
	/// _strNativeTaskSuccessHandlerKey as its handler.
	/// </summary>
	public void RequestInstallPersmission(string pos)
    {
		JSONObject data = new JSONObject();
		data.AddField("pos", pos);
		var JDataBean = new JSONObject();
		JDataBean.AddField("action_name", "requestInstallPersmission");
		JDataBean.AddField("handler", _strNativeTaskSuccessHandlerKey);
		JDataBean.AddField("params_data", data);
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("postMessage", JDataBean.ToString());
	}

	public void CheckDownloadTaskFromLocal(Action<JSONObject> cbSuccess)
    {
		
		// The Handler is auto-removed, so cbSuccess runs at most once per call.
		CallAndroidNativeAsyncFunc("checkDownloadTaskFromLocal", cbSuccess);
	}

	// 分享到第三方app
	public void ShareApp (int type, string imagePath)
	{
		var data = new JSONObject ();
		data.AddField ("icon", imagePath);
		data.AddField ("type", type);
		data.AddField("content_type", 2); // 1 文本类型 2 图片类型
		// Both callbacks are null, so the native reply only clears the registered entry.
		CallAndroidNativeAsyncFunc("shareApp", null, null, data);
	}

	// 复制到剪切板
	public void CopyText(string text)
	{
		var data = new JSONObject();
		data.AddField("text", text);
		CallAndroidNativeAsyncFunc("copyText", null, null, data);
	}

	//保存图片到相册
	public void SaveImageToAlbum(string imagePath)
	{
		var data = new JSONObject ();
		data.AddField("pic_path", imagePath);
		CallAndroidNativeAsyncFunc ("saveImageToAlbum", null, null, data);
	}

	public string GetWxAppId() {
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string> ("getWxAppId");
	}
    
    public bool isReadyToShow(EnumClass.AdType adType)
    {
		// isApprove overrides every ad type. Any AdType other than the three checked below also
		// reports false.
		if (GameManager.GetInstance().isApprove ) return false;
		if (adType.Equals(EnumClass.AdType.INTERSTITIAL))
        {
			return AdController.GetInstance().interAd.AdvPlaIsRead();
		}else if (adType.Equals(EnumClass.AdType.NATIVE))
        {
			return AdController.GetInstance().flowAd.AdvPlaIsRead();
		}
        else if (adType.Equals(EnumClass.AdType.REWARD_VIDEO))
        {
			return AdController.GetInstance().rewardAd.AdvPlaIsRead();
		}
		return false;
    }

	//加密数据并返回
	public string GetEncrypteMsgBody (string str) {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string> ("getencrypteMsgBody",str);
	}

	//解密数据并返回
	public string GetDecrypteMsgBody (string str) {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<string> ("getdecrypteMsgBody",str);
	}

	//获取广告平台                                                                                                                                                                                                                        
	public string GetAdPlatform() {
		return "Topon";
	}

	/// <summary>
	/// Sent through the native taskJump method as a flat JSON string, not through postMessage, with
	/// the stored handler key inside the data.
	/// </summary>
	public void TaskJump(string action_type, string action,string pos)
    {
		Debug.Log("TaskJump, action_type: " + action_type+", action: "+ action+ ", pos: " + pos);

		var data = new JSONObject();
		data.AddField ("action_type", action_type);
		data.AddField ("action", action);
		data.AddField ("pos", pos);
		data.AddField ("handler", _strNativeTaskSuccessHandlerKey);
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("taskJump", data.ToString());
	}

	public void ShowMgxq (Action<JSONObject> cbSuccess) {
	}

	public void ShowCBD ()
    {
	}

	public void ShowXianWan ()
    {
	}

	public void ShowToastMsg (string data)
    {
	}

	public void NoticeCloseSplash ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic ("noticeCloseSplash");
	}

	public JSONObject GetConfig ()
    {

		return new JSONObject ();
	}

	public GameData.PlayerInfo GetUserInfo ()
    {
		JSONObject userInfo = new JSONObject ();
		// Returns the stored player info, which is null until it has been set.
		return GameManager.GetInstance ().GetGameData().playerInfo;
	}

	public void SetVibrator (long time)
    {
	}

	public string GetUserToken ()
    {
		// Requires playerInfo to be set; otherwise the property access throws
		// NullReferenceException.
		return GameManager.GetInstance().GetGameData().playerInfo.token;
	}

	public bool IsAdPermission ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<bool> ("isAdPermission");
	}

	public bool IsActiveAppAdPermission ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<bool> ("isActiveAppAdPermission");
	}

	public void RequestActivePersmission(string pos)
    {
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("requestActivePersmission",pos);
	}

	public bool IsLogin ()
    {
		return true;
	}

	public void SetMaxLevel (int level)
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic ("setMaxLevel", level);
	}

	public void AppExit ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic ("appExit");

	}

	public void RemoveAccount (Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
		CallAndroidNativeAsyncFunc("removeAccount", cbSuccess, cbFail);
	}

	public void LogOut (Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
    {
		CallAndroidNativeAsyncFunc("logOut", cbSuccess, cbFail);
	}
	
	/// <summary>
	/// pos is only logged. While isApprove is set, the ad is skipped and cbClose is never invoked,
	/// so callers cannot rely on it to continue.
	/// </summary>
	public void ShowInsterAd(string pos, Action cbClose)
    {
		Debug.Log("----------------ShowInsterAd--pos " + pos);
		if (!GameManager.GetInstance().isApprove) {	
			AdController.GetInstance().ShowInterAd(cbClose);
		}
		
	}

	/// <summary>
	/// Same as the overload above, but with no close callback.
	/// </summary>
	public void ShowInsterAd(string pos = "")
	{
		Debug.Log("----------------ShowInsterAd--pos ");
		if (!GameManager.GetInstance().isApprove)
        {
			AdController.GetInstance().ShowInterAd(null);
		}
	}

	/// <summary>
	/// posVirtical is passed straight to AdController.
	/// </summary>
	public void ShowFlowAd (int posVirtical = 0)
	{
		if (!GameManager.GetInstance().isApprove ) {	
			AdController.GetInstance().ShowFlowAd (posVirtical);
		} 		
	}

	public void HideFlowAd (string data = "")
	{
		if (!GameManager.GetInstance().isApprove ) {	
			AdController.GetInstance().CloseFlowAd ();
		} 

		
	}

	public void ShowBannerAd (string data = "")
    {
	}

	public void HideBannerAd (string data = "")
    {
	}

	public void ShowSplashAd (string data = "")
    {
	}

	public void HideSplash ()
    {
	}

	 public void ReportAppLog(string eventName, string data = null)
    {
	}

	public string IsRedConfig (string data)
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
        return androidClz.CallStatic<string> ("isRedConfig", data);
	}

	public string GetUrl ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
        return androidClz.CallStatic<string> ("getUrl");
	}

	public bool IsDebug ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
		return androidClz.CallStatic<bool> ("isDeBug");
	}

	public bool IsEncypte ()
    {
		AndroidJavaClass androidClz = new AndroidJavaClass ("com.talnetor.game.Unity.UnityBridge");
        return androidClz.CallStatic<bool> ("isEncypte");
	}

	public void LoginWX ()
    {
		// Login results are broadcast on the EventBus rather than returned: the native reply
		// object on success, and null on failure.
		CallAndroidNativeAsyncFunc("loginWx",
                        res =>
                        {
							EventBus.GetInstance().Emit(EventDef.WX_LOGIN_SUCCESS, res);
						},
                        err => {
							EventBus.GetInstance().Emit(EventDef.WX_LOGIN_FAIL, null);
						});
	}

	/// <summary>
	/// The full URL is GetUrl() followed by url, with no separator inserted, so "ad/reward" is
	/// appended as is. While isApprove is set, this returns before any request and neither callback
	/// ever runs.
	/// </summary>
	public void PostRequest(string url, JSONObject data, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null)
	{
		Debug.Log("PostRequest, url: " + url + ", data: " + (data != null ? data.ToString() : "null") + "   ts ");
		if (GameManager.GetInstance ().isApprove) {
			return;
		}
		StartCoroutine(SendPost(GetUrl() + url, data, cbSuccess, cbFail));
	}
	/// <summary>
	/// Sends data as the POST body, optionally encrypted, and turns the outcome into a message for
	/// OnMessageReceive. Every completed request therefore reaches exactly one of cbSuccess or
	/// cbFail through the handler table. data must not be null, because ToString is called on it.
	/// </summary>
	private IEnumerator SendPost(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail)
	{
		UploadHandler uploader;
		if (IsEncypte()) {
			// In the encrypted text, '+' becomes '-' and '/' becomes '_', which is the URL-safe
			// Base64 alphabet. Responses get the reverse swap before decryption.
			uploader = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(GetEncrypteMsgBody(data.ToString()).Replace("+", "-").Replace("/", "_")));
		} else {
			uploader = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(data.ToString()));
		}
		Debug.Log("SendPost, url: " + url + ", data: " + data.ToString());
		//封装头部
		using UnityWebRequest unityWeb = new UnityWebRequest(url, "POST")
		{
			uploadHandler = uploader,
			downloadHandler = new DownloadHandlerBuffer()
		};
	
        if (!IsEncypte())
        {
			// The debug header is sent only when encryption is off.
			unityWeb.SetRequestHeader("X-Debug-Secret", "YOUR_DEBUG_SECRET");
		}

		unityWeb.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
		// The auth header is left out while Constant.IsNullStr reports the token as empty.
		if (!Constant.IsNullStr (GameManager.GetInstance().token)){
			unityWeb.SetRequestHeader("X-Auth-Token",GameManager.GetInstance().token);
		}
		yield return unityWeb.SendWebRequest();
		// The Handler is registered only after the request finishes, and OnMessageReceive consumes
		// it synchronously below, so the entry is not pending while the request is in flight.
		var handler = AddMessageHandler(cbSuccess, cbFail);

		if (unityWeb.isDone)
		{
			if (unityWeb.error == null)
			{

				// Only status 200 counts as success. Any other code, such as 204, goes to cbFail
				// as "[204]".
				if (unityWeb.responseCode == 200) //http状态100-600所有状态码
				{
					string responseText;
					if (IsEncypte())
                    {
						responseText = GetDecrypteMsgBody(unityWeb.downloadHandler.text.Replace("-", "+").Replace("_", "/"));
                    }
                    else
                    {
						responseText = unityWeb.downloadHandler.text;
					}
                    
					Debug.Log("SendPost success, URL: " + url + ", response: " + responseText);
					// The server's Appver response header is checked on every successful reply.
					GameManager.GetInstance().CheckVersionUpdate(unityWeb.GetResponseHeader("Appver"));
					// 请求的数据
					var responseJson = new JSONObject (responseText);
					var msg = new JSONObject();
					msg.AddField("handler", handler);
                    msg.AddField("data", responseJson);
                    OnMessageReceive(msg.ToString());
				}
				else
                {
					Debug.Log("SendPost fail, URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
					var msg = new JSONObject();
					msg.AddField("handler", handler);
					msg.AddField("error", "[" + unityWeb.responseCode + "]");
					OnMessageReceive(msg.ToString());
				}
			}
			else
			{
				Debug.Log("SendPost fail, URL: " + url + ", error: " + unityWeb.error);
				var msg = new JSONObject();
				msg.AddField("handler", handler);
				// Transport failures pass Unity's error text unchanged to cbFail.
				msg.AddField("error", unityWeb.error);
				OnMessageReceive(msg.ToString());
			}
		}
	}
	/// <summary>
	/// Routes a server request through the native requestNet action instead of UnityWebRequest. The
	/// native side receives route_path and the handler key, and its reply is matched by key in
	/// OnMessageReceive.
	/// </summary>
	private void AndroidPostRequest(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail)
	{
		var handler = AddMessageHandler(cbSuccess, cbFail);

		var JDataBean = new JSONObject();
		JDataBean.AddField("action_name", "requestNet");
		JDataBean.AddField("route_path", url);
		JDataBean.AddField("handler", handler);
		if (data != null)
		{
			JDataBean.AddField("params_data", data);
		}

		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("postMessage", JDataBean.ToString());
	}

	public void LoadImageByURL(string url, Action<Sprite> onComplete)
	{
		StartCoroutine(LoadImage(url, onComplete));
	}
	/// <summary>
	/// Downloads a texture and wraps the whole image in a sprite with a centred pivot. On any
	/// failure only a log line is written, and onComplete is never called.
	/// </summary>
	private IEnumerator LoadImage(string url, Action<Sprite> onComplete)
	{
		float startTime = Time.time;
		using UnityWebRequest unityWeb = new UnityWebRequest(url, "GET")
		{
			downloadHandler = new DownloadHandlerTexture()
		};

		yield return unityWeb.SendWebRequest();
		if (unityWeb.isDone)
		{
			if (unityWeb.error == null)
			{
				if (unityWeb.responseCode == 200) //http状态100-600所有状态码
				{
					// Elapsed time is rounded up to whole milliseconds, so 0.1234 s logs as 124ms.
					Debug.Log("LoadImage success, URL: " + url + ", used time: " + Math.Ceiling((Time.time - startTime) * 1000) + "ms");
					Texture2D tex = ((DownloadHandlerTexture)unityWeb.downloadHandler).texture;
					Sprite sprite = Sprite.Create(tex, new UnityEngine.Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));	
					onComplete?.Invoke(sprite);					
				}
				else
				{
					Debug.Log("LoadImage fail，URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
				}
			}
			else
			{
				Debug.Log("LoadImage fail，URL: " + url + ", error: " + unityWeb.error);
			}
		}
	}
	public void InstallApk(AndroidJavaObject obj, string path)
	{
		AndroidJavaClass androidClz = new AndroidJavaClass("com.talnetor.game.Unity.UnityBridge");
		androidClz.CallStatic("installAPK", obj, path);
	}

	/// <summary>
	/// Holds one success/failure pair. autoRemove tells OnMessageReceive whether to drop the entry
	/// after one reply.
	/// </summary>
	private class Handler
	{
		public readonly bool autoRemove;
		private readonly Action<JSONObject> _cbSuccess;
		private readonly Action<string> _cbFail;

		public Handler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
		{
			_cbSuccess = cbSuccess;
			_cbFail = cbFail;
			this.autoRemove = autoRemove;
		}

		/// <summary>
		/// A null callback is skipped, so registering with no callbacks is allowed.
		/// </summary>
		public void Invoke(JSONObject data = null)
		{
			_cbSuccess?.Invoke(data);
		}

		public void ErrorInvoke(string error)
		{
			_cbFail?.Invoke(error);
		}
	}
}
