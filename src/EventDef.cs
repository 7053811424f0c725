/*
 * Holds the string keys that name events; a sender and its listeners meet only by using the same
 * field, as GameCtrl does when it passes PLAY_INSTER_AD to EventBus.AddListener. The class keeps
 * no state and has no methods. Two fields with equal text would reach the same listeners, so a new
 * key needs text of its own.
 */
using UnityEngine;

public class EventDef
{
    /// <summary>
    /// These keys are static readonly, so their text is read at run time and cannot serve as a case
    /// label in a switch; the const keys from H5_CALLBACK_REFRESHALLUI on can.
    /// </summary>
    public static readonly string WX_LOGIN_SUCCESS = "--wx-login-success--";
    public static readonly string WX_LOGIN_FAIL = "--wx-login-fail--";
    public static readonly string UPDATE_USER_WX_INFO = "--update-user-wx-info--";
    public static readonly string UPDATE_USER_COIN = "--update-user-coin--";
    public static readonly string UPDATE_USER_REAL = "--update-user-real--";
    public static readonly string UPDATE_USER_FAKE = "--update-user-fake--";
    public static readonly string UPDATE_MONEY_EXCHANGE_RATE = "--update-money-exchange-rate--";
    public static readonly string UPDATE_CLOCK_IN_INFO = "--update-clock-in-info--";

    public static readonly string REFRESH_ALL_UI = "--refresh-all-ui--";
    public static readonly string RELAYOUT_CASH_SV = "--relayout-cash-scrollview--";
    public static readonly string REFRESH_TASK_DATA = "--refresh-task-data--";
    /// <summary>
    /// A LOAD_..._SUCCESS key pairs with the REFRESH_... key above it by name only; nothing in this
    /// class links them.
    /// </summary>
    public static readonly string LOAD_TASK_DATA_SUCCESS = "--load-task-data-success--";

    public static readonly string REFRESH_CASH_DATA = "--refresh-cash-data--";
    public static readonly string LOAD_CASH_DATA_SUCCESS = "--load-cash-data-success--";

    public static readonly string REFRESH_FRIEND_DATA = "--refresh-friend-data--";

    public static readonly string REFRESH_STEALEGG_DATA = "--refresh-stealegg-data--";

    public static readonly string REFRESH_TURNTABLE_DATA = "--refresh-turntable-data--";
    public static readonly string LOAD_TURNTABLE_DATA_SUCCESS = "--load-turntable-data-success--";

    public static readonly string NATIVE_TASK_SUCCESS = "--native-task-success--";
    public static readonly string NATIVE_TASK_FAIL = "--native-task-fail--";

    /// <summary>
    /// Unlike its neighbours this value has no surrounding dashes, so code must use the field
    /// rather than retyping the text.
    /// </summary>
    public static readonly string PLAY_INSTER_AD = "play-inster-ad";

    public static readonly string START_GAME = "--start-game--";

    public static readonly string RENDER_USER_COIN = "--render-user-coin--";
    public static readonly string RENDER_USER_MONEY = "--render-user-money--";
    public static readonly string RENDER_MONEY_EXCHANGE_RATE = "--render-money-exchange-rate--";
    public static readonly string RENDER_CLOCK_IN_INFO = "--render-clock-in-info--";
    public static readonly string RENDER_CASH_PAD = "--render-cash-pad--";

    public static readonly string LOAD_INVITE_DATA_SUCCESS = "--load-invite-data-success--";

    /// <summary>
    /// From here on the keys are const: the text is copied into each caller at compile time, so
    /// changing one needs every assembly that uses it rebuilt.
    /// </summary>
    public const string H5_CALLBACK_REFRESHALLUI = "--h5-callback-refreshallui--";

    public const string CHECK_HAS_OPEN_2LEVEL_UI = "--check-has-open-2level-ui--";
    public const string REFRESH_LAY_EGG_STATE = "--refresh-lay-egg-state--";
   

    public const string NOTICE_IS_PLAY = "--notice-is-play--";

    public const string REFRESH_MONEY_COUNT = "--refresh-money-count--";

    public const string REFRESH_HEAD_ICON = "--refresh-head-icon--";

    public const string RESET_REDPACKET_TIME = "--reset-redpacket-time--";

    public const string REFRESH_AGE_IMG = "--refresh-age-img--";

    public const string AD_CLOSE = "--ad-close--";

    public const string REWARD_LOAD_SUCCESS = "--reward-load-success--";
    public const string REWARD_LOAD_FAIL = "--reward-load-fail--";

    public const string REFRESH_SCORE = "--refresh-score--";
    public const string REFRESH_LV = "--refresh-lv--";

    public const string NO_OBJ_ELIMINATE = "--no-obj-eliminate--";

    public const string REFRESH_DES_STATE = "--refresh-des-state--";
    public const string REFRESH_CASH_ITEM_STATE = "--refresh-cash-item-state--";

    public const string CHANGE_APPROVE_STATE = "--change-approve-state--";

    public const string REFRESH_ENERGY = "--refresh-energy--";

    public const string KWAD_FLOW = "--kwad-flow--";
    public const string KWAD_CLOSE = "--kwad-close--";
    public const string SHOW_CONTENTOBJ = "--show-contentobj--";
}
