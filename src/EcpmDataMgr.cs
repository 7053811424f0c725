/*
 * Reads the ecpm layer configuration of each ad type from Resources Data/ecpmConfig.
 */
using UnityEngine;

public class EcpmDataMgr
{
    private static EcpmDataMgr _instance;

    public string rewardJson;
    public string instlJson;
    public string flowJson;

    public static EcpmDataMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EcpmDataMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The config is read once, on first access to instance, and the reward, instl and flow
    /// sections are each kept as JSON text through ToString.
    /// </summary>
    private EcpmDataMgr()
    {
        JSONObject config = new JSONObject(Resources.Load<TextAsset>("Data/ecpmConfig").text);
        rewardJson = config["reward"].ToString();
        instlJson = config["instl"].ToString();
        flowJson = config["flow"].ToString();
    }
}
