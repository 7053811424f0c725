/*
 * Base of the ad loaders: the ad type, the load state and the custom data of a load, which carries
 * the ecpm layer the ad type's EcpmGroupBase picks for the player's level.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdLoaderBase
{
    private bool isLoadSuccess;

    protected virtual string getAdType()
    {
        return "";
    }

    public void setLoadSuccess(bool success)
    {
        isLoadSuccess = success;
    }

    protected Dictionary<string, string> getLocalParams(EcpmGroupBase ecpmGroup)
    {
        // 跨天重置请求次数，再记一次请求
        ecpmGroup.checkDiffDate();
        ecpmGroup.updateRequestNum();
        int groupName = ecpmGroup.getStartEcpmGroupName(GameManager.GetInstance().lv);
        Debug.Log("ecpm group:" + groupName + "|" + getAdType());

        Dictionary<string, string> localParams = new Dictionary<string, string>();
        localParams.Add("ecpm_group", groupName.ToString());
        return localParams;
    }
}
