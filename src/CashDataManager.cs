/*
 * Lazy singleton that reads the payInfo text resource and derives cash-out tier data from its
 * data.pay_fake_item entries. GetPassLVByCashId turns each tier's packet value and the ratio list
 * into a cumulative level threshold. GetTargetLv compares those thresholds with the player's
 * level, returns the matching threshold and stores that tier's zero-based position in index.
 * GetMoneyAmount reads index, so GetTargetLv must run first for the amount to match the current
 * tier.
 */
using System.Collections.Generic;
using UnityEngine;

public class CashDataManager
{
    private static CashDataManager _instance;
    private JSONObject _cashData;
    private int index;
    public static CashDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CashDataManager();
        }
        return _instance;
    }

    public JSONObject GetCashData()
    {
        // Loads and parses the resource again on every call, so each caller gets a separate
        // JSONObject.
        return new JSONObject(Resources.Load<TextAsset>("Data/payInfo").text);
    }
    public float GetMoneyAmount()
    {
        var table = GetCashData()["data"]["pay_fake_item"];
        for (int i=0;i<table.Count;i++)
        {
            if (index + 1 == table[i]["id"].i)
            {
                return table[i]["amount"].f;
            }
        }
        return 0;
    }
    public int GetMoneyItemCount()
    {
        return GetCashData()["data"]["pay_fake_item"].Count;
    }

    /// <summary>
    /// With thresholds 5, 12 and 20 for ids 1 to 3: level 3 returns 5 with index 0, level 10
    /// returns 12 with index 1, and level 25 reaches the last-item branch and returns 20 with index
    /// 2. With no items, 0 is returned and index is left unchanged.
    /// </summary>
    public int GetTargetLv()
    {
        int passLv = 0;
        for(int i=0;i< GetMoneyItemCount();i++)
        {
            if (i == 0)
            {
                if (GameManager.GetInstance().lv <= GetPassLVByCashId(1))
                {
                    passLv = GetPassLVByCashId(1);
                    index = 0;
                    return passLv;
                }
            }
            else
            {
                if (GameManager.GetInstance().lv <= GetPassLVByCashId(i + 1) && GameManager.GetInstance().lv > GetPassLVByCashId(i))
                {
                    passLv = GetPassLVByCashId(i + 1);
                    index = i;
                    return passLv;
                }
                else if (i == GetMoneyItemCount() - 1)
                {
                    if (GameManager.GetInstance().lv > GetPassLVByCashId(i + 1) && GameManager.GetInstance().lv >= GetPassLVByCashId(i))
                    {
                        passLv = GetPassLVByCashId(i + 1);
                        index = GetMoneyItemCount() - 1;
                        return passLv;
                    }
                }
            }
        }
        return passLv;
    }

    /// <summary>
    /// Starts at 5 and, for each id from 2 upward, adds the ceiling of (packet / (firstEcpm*10)) /
    /// ratio[id-2] * 3. A zero ratio returns the running sum. An empty ratio list gives 5.
    /// Otherwise ratio needs at least id-1 entries.
    /// </summary>
    public int GetPassLVByCashId(int id)
    {
        int passLv = 5;
        if (id == 1)
        {
            return passLv;
        }
        else
        {
            if (ratio.Count > 0)
            {
                int lv_n = 0;
                for (int i = 2; i <= id; ++i)
                {
                    if (ratio[i - 2] == 0)
                    {
                        return passLv;
                    }
                    lv_n = Mathf.CeilToInt(((GetItemPacketById(i) / (GameManager.GetInstance().GetGameData().data.firstEcpm * 10)) / ratio[i-2]) * 3);
                    passLv +=lv_n;
                }
                Debug.Log(string.Format("第{0}个档位 对应关卡{1} 累计关卡{2}", id,lv_n,passLv));
            }
            return passLv;
        }
    }

    private int GetItemPacketById(int id)
    {
        var table = GetCashData()["data"]["pay_fake_item"];
        for (int i = 0; i < table.Count; i++)
        {
            if (id ==table[i]["id"].i)
            {
                return (int)table[i]["packet"].i;
            }
        }
        return 0;
    }

    public List<float> ratio = new List<float>();
}
