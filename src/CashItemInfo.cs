/*
 * Serializable record for one cash-out option, filled per item and read by the cash tiles and
 * content panels; cashMode is compared against the three MODE constants, and disabled switches a
 * tile to its disabled look.
 */
using System;
using UnityEngine;

[Serializable]
public class CashItemInfo
{
    public static readonly string MODE_OPEN = "open";                   // 红包支付
    public static readonly string MODE_ORDER = "order";                 // 微信实物支付
    public static readonly string MODE_ORDEROPEN = "order_open";        // 微信支付红包

    public int id;
    public string cashMode;                                             // 兑现模式（实物，红包，)
    public float money;
    public int coin;
    public int clockIndays;                                             // 打卡天数
    public int weigh;                                                   // 优先级
    public bool isreal;                                                 // 是否实物
    public string cashDesc;
    public bool disabled;

    public CashItemInfo()
    {

    }
}
