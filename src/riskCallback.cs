/*
 * Receives the ad SDK's risk verdict through a Java interface proxy. A flagged user gets the given
 * object shown and scaled game time frozen; otherwise the supplied action runs.
 */
using System;
using UnityEngine;

class riskCallback : AndroidJavaProxy
{
    GameObject yichang;
    Action action;
    public riskCallback(GameObject yichang, System.Action action) : base("com.sntech.ads.callback.RiskUserCallback")
    {
        this.yichang = yichang;
        this.action = action;
    }


    void callback(bool isRisk)
    {
        Debug.Log("是否是作弊的" + isRisk.ToString());
        if (isRisk)
        {
            yichang.SetActive(true);
            //通知被风控
            Time.timeScale = 0;
        }
        else
        {//未被风控
            action?.Invoke();

        }
    }
}
