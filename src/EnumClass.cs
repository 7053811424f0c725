/// <summary>
/// Groups shared enums for menus, growth states, tip and popup types, ad platforms and ad formats,
/// and holds no code of its own.
/// </summary>
public class EnumClass
{
    /// <summary>
    /// Members without explicit values number from 0 in declaration order, so inserting one shifts
    /// every later value.
    /// </summary>
    public enum MenuStatus
    {
        HOME,
        TASK,
        Friend,
        MYINFO,
    }

    /// <summary>
	/// 种植状态
	/// </summary>
	public enum GrowState
    {
        /// <summary>
        /// 普通蛋
        /// </summary>
        NORMALEGG,

        /// <summary>
        /// 金蛋
        /// </summary>
        GOLDEGG,
        /// <summary>
        /// 废品
        /// </summary>
        RUBBISH,
        /// <summary>
        /// 红包
        /// </summary>
        REDPACKET,
        /// <summary>
        /// 建造中
        /// </summary>
        SPACE,
    }

    public enum ManualAccelerateTipsType
    {
        NoInterface,       //没有界面
        RewardRedPacket,   //红包
        LayingProgress,    //下蛋进度条
        DontFrequentlyClick,    //不要频繁点击
        Interstitial,    //插屏广告
    }

    /// <summary>
    /// Values are explicit and non-sequential, and mytarget = 32 sits out of numeric order.
    /// Reordering members keeps their numbers, and gaps such as 4 have no name.
    /// </summary>
    public enum AdPlatfrom
    {
        topon = 0,
        facebook = 1,
        admob = 2,
        inmobi = 3,
        applovin = 5,
        mintegral = 6,
        mopub = 7,
        ylh = 8,
        chartboost = 9,
        tapjoy = 10,
        ironsource = 11,
        unityad = 12,
        vungle = 13,
        adcolony = 14,
        csj = 15,
        appnext = 21,
        baidu = 22,
        nend = 23,
        maio = 24,
        startapp = 25,
        kwad = 28,
        sigmob = 29,
        googleadmanger = 33,
        ogury = 36,
        fyber = 37,
        huawei = 39,
        helium = 40,
        kidoz = 45,
        gromore = 46,
        mytarget = 32,
        a4g = 48,
        mimeng = 49,
        pangle = 50,
        yky = 51
    }

    public enum AdType
    {
        NATIVE,
        REWARD_VIDEO,
        INTERSTITIAL,
        FULL_SCREEN_VIDEO,
        BANNER
    }

    /// <summary>
    /// 弹出类型
    /// </summary>
    public enum PopupType
    {
        /// <summary>
        /// 频繁弹出，；不需要下蛋
        /// </summary>
        FrequentlyClick,
        /// <summary>
        /// 红包
        /// </summary>
        RedPacket,
        /// <summary>
        /// 尚未解锁
        /// </summary>
        NoPage,
        Inster
    }
}
