/*
 * Logs a fixed line when ad SDK initialisation succeeds or fails.
 */
using AnyThinkAds.Api;
using UnityEngine;

public class SDKResult : ATSDKInitListener
{
    public void initFail(string message)
    {
        Debug.Log("初始化失败！");
    }

    public void initSuccess()
    {
        Debug.Log("初始化成功！");
    }
}
