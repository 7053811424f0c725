/*
 * The rules the jobs rest on: Constant's formatting and checks, the daily resets, the cash tiers'
 * level conditions, the ecpm layers, the speed-up reward and its finger hint, run in the signed-in
 * game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the loaded game through its shared singletons, so any test that changes game
/// data, prefs or config saves the old values first and puts them back in a finally block.
/// </summary>
public class RuleTests
{
    static GameManager Gm => GameManager.GetInstance();
    static SharedPreUtils Prefs => SharedPreUtils.GetInstance();
    /// <summary>
    /// The colon-separated pattern is the one the tests write into last_login_time, and IsSameDay
    /// is expected to read it as today.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy:MM:dd");

    public RuleTests()
    {
        // xUnit builds a new instance for every test, so World.Load runs before each one.
        World.Load();
    }

    [Fact]
    public void TimesFormatAsClockText()
    {
        // FormatTime shows hours only when there are any: 3725 s is 1 h 2 min 5 s, giving
        // "1:02:05", while 65 s gives "01:05"; the fraction of 5.7 is dropped and a negative time
        // gives an empty string.
        Assert.Equal("1:02:05", Constant.FormatTime(3725));
        Assert.Equal("01:05", Constant.FormatTime(65));
        Assert.Equal("00:05", Constant.FormatTime(5.7f));
        Assert.Equal("", Constant.FormatTime(-5));
        // ForMatTime never shows hours, so 3661 s comes out as 61 minutes and 1 second, "61:01".
        Assert.Equal("05:00", Constant.ForMatTime(300));
        Assert.Equal("61:01", Constant.ForMatTime(3661));
        Assert.Equal("", Constant.ForMatTime(-1));
    }

    [Fact]
    public void NullWordsAndEmptyCountAsNull()
    {
        // The word null matches in any letter case, while "0" and "nil" are ordinary text.
        foreach (string s in new[] { null, "", "null", "Null", "NULL" })
            Assert.True(Constant.IsNullStr(s), s);
        foreach (string s in new[] { "0", "nil", "a" })
            Assert.False(Constant.IsNullStr(s), s);
    }

    [Fact]
    public void HexColoursReadWithOrWithoutAlpha()
    {
        // With six digits alpha is 1, and the middle pair 0x80 = 128 becomes 128/255; the "0x"
        // prefix is read as well, and an eighth-digit pair 0x80 becomes alpha.
        Color c = Constant.HexToColor("#FF8000");
        Assert.Equal(new[] { 1f, 128 / 255f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a });
        c = Constant.HexToColor("0x00FF0080");
        Assert.Equal(new[] { 0f, 1f, 0f, 128 / 255f }, new[] { c.r, c.g, c.b, c.a });
    }

    [Fact]
    public void WheelSectorIsTheTermHoldingTheReward()
    {
        // terms is the live list in the game data, so it is copied before being cleared and
        // refilled in finally.
        var terms = Gm.GetGameData().wheel_term;
        var saved = new List<GameData.Wheel>(terms);
        try
        {
            terms.Clear();
            terms.Add(new GameData.Wheel { downValue = 0, upValue = 10 });
            terms.Add(new GameData.Wheel { downValue = 11, upValue = 30 });
            terms.Add(new GameData.Wheel { downValue = 31, upValue = 60 });
            // 20 falls in 11..30, the second term, so index 1 is returned; 5 lies in the first
            // term, 0..10.
            Assert.Equal(1, Constant.GetWheelIndex(20));
            Assert.Equal(2, Constant.GetWheelIndex(45));
            Assert.Equal(0, Constant.GetWheelIndex(5));
            // Outside every term the first sector is used.
            Assert.Equal(0, Constant.GetWheelIndex(1000));
        }
        finally
        {
            terms.Clear();
            terms.AddRange(saved);
        }
    }

    [Fact]
    public void DailyCountsResetOnANewDayOnly()
    {
        try
        {
            // A stamp from yesterday makes IsSameDay false, and building a GameData.Data then
            // zeroes the daily counts both in the new object and in prefs, so the read-back gives
            // 0 rather than the -1 default.
            Prefs.putstring("last_login_time", DateTime.Now.AddDays(-1).ToString("yyyy:MM:dd"));
            Assert.False(Constant.IsSameDay());
            Prefs.putInt("cur_wheel_count", 3);
            Prefs.putInt("cur_online_count", 2);
            Prefs.putInt("is_get_login_reward", 1);
            var data = new GameData.Data();
            Assert.Equal(0, data.cur_wheel_count);
            Assert.Equal(0, data.cur_online_count);
            Assert.False(data.is_get_login_reward);
            Assert.Equal(0, Prefs.getInt("cur_wheel_count", -1));

            // With today's stamp the stored counts load unchanged.
            Prefs.putstring("last_login_time", Today);
            Assert.True(Constant.IsSameDay());
            Prefs.putInt("cur_wheel_count", 3);
            Prefs.putInt("is_get_login_reward", 1);
            data = new GameData.Data();
            Assert.Equal(3, data.cur_wheel_count);
            Assert.True(data.is_get_login_reward);
        }
        finally
        {
            // Today's stamp is written back so that later tests which build Data do not reset
            // their counts.
            Prefs.putstring("last_login_time", Today);
        }
    }

    [Fact]
    public void CashTiersNeedLevelsByRatioAndEcpm()
    {
        var cash = CashDataManager.GetInstance();
        // The ratios are copied into a new list, because the live list is cleared below.
        var saved = (new List<float>(cash.ratio), Gm.GetGameData().data.firstEcpm, Gm.lv);
        try
        {
            cash.ratio.Clear();
            // Without ratios every tier needs the first tier's five levels.
            Assert.Equal(5, cash.GetPassLVByCashId(3));
            cash.ratio.AddRange(new[] { 10f, 10f, 0f, 10f });
            Gm.GetGameData().data.firstEcpm = 10;
            // Tier 2 (5000 packets) adds 5000 / (10 * 10) / 10 * 3 = 15 levels, tier 3 (10000) adds 30.
            Assert.Equal(5, cash.GetPassLVByCashId(1));
            Assert.Equal(20, cash.GetPassLVByCashId(2));
            Assert.Equal(50, cash.GetPassLVByCashId(3));
            // A zero ratio stops the sum at the tiers before it.
            Assert.Equal(50, cash.GetPassLVByCashId(5));

            // At level 1 the target is tier 1's 5 levels and 0.3 is paid; at level 6, past those
            // five, the target becomes tier 2's 20 levels and 0.5.
            Gm.lv = 1;
            Assert.Equal(5, cash.GetTargetLv());
            Assert.Equal(0.3f, cash.GetMoneyAmount());
            Gm.lv = 6;
            Assert.Equal(20, cash.GetTargetLv());
            Assert.Equal(0.5f, cash.GetMoneyAmount());
        }
        finally
        {
            cash.ratio.Clear();
            cash.ratio.AddRange(saved.Item1);
            Gm.GetGameData().data.firstEcpm = saved.Item2;
            Gm.lv = saved.Item3;
        }
    }

    /// <summary>
    /// This minimal subclass supplies only the ad type, and the tests below key its request counter
    /// as request_ad_num_REWARD_VIDEO.
    /// </summary>
    class RewardLayers : EcpmGroupBase
    {
        protected override string getAdType() => "REWARD_VIDEO";
    }

    const string Layers = "{\"start_ecpm\":[1,3,9],\"levels\":[{\"level\":[300,200,100]},{\"level\":[900,800,700,600]}]," +
        "\"up_layers\":[{\"up_layer\":[{\"layer\":[2,1]},{\"layer\":[10,2]}]}],\"down_layer\":[1,2],\"step_times\":[{\"step_time\":[300,1]}]}";

    /// <summary>
    /// This swaps the reward layer JSON in for the run of body and restores it even when an
    /// assertion throws.
    /// </summary>
    static void WithLayers(Action body)
    {
        string saved = EcpmDataMgr.instance.rewardJson;
        EcpmDataMgr.instance.rewardJson = Layers;
        try
        {
            body();
        }
        finally
        {
            EcpmDataMgr.instance.rewardJson = saved;
        }
    }

    [Fact]
    public void StartLayerFollowsTheLevel() => WithLayers(() =>
    {
        var layers = new RewardLayers();
        // Levels 0 and 1 both start on 300, the first entry of the first list, and level 2 starts
        // on 700, in the second list.
        Assert.Equal(300, layers.getStartEcpmGroupName(0));
        Assert.Equal(300, layers.getStartEcpmGroupName(1));
        Assert.Equal(700, layers.getStartEcpmGroupName(2));
        // Past the configured levels the last one holds, and a start past the layers takes the last layer.
        Assert.Equal(600, layers.getStartEcpmGroupName(7));
    });

    [Fact]
    public void LayersJumpUpByRequestCountAndDownByLevel() => WithLayers(() =>
    {
        var layers = new RewardLayers();
        // With 0 requests, 100 moves up one layer to 200; with 5 it moves two layers to 300; with
        // 50, 600 at level 2 moves two layers to 800.
        Prefs.putInt("request_ad_num_REWARD_VIDEO", 0);
        Assert.Equal(200, layers.nextUpEcpmGroupName(1, 100));
        Prefs.putInt("request_ad_num_REWARD_VIDEO", 5);
        Assert.Equal(300, layers.nextUpEcpmGroupName(1, 100));
        Prefs.putInt("request_ad_num_REWARD_VIDEO", 50);
        Assert.Equal(800, layers.nextUpEcpmGroupName(2, 600));
        // An ecpm between layers counts as the layer above it.
        Assert.Equal(1, layers.getRealEcpmIndexForLevel(1, 150));
        // Going down moves one layer at level 1 (200 to 100) and two at level 2 (800 to 600), and
        // 100, already the bottom layer, stays at 100.
        Assert.Equal(100, layers.nextDownEcpmGroupName(1, 200));
        Assert.Equal(600, layers.nextDownEcpmGroupName(2, 800));
        Assert.Equal(100, layers.nextDownEcpmGroupName(1, 100));
    });

    [Fact]
    public void LayerRequestCountsResetOnANewDay()
    {
        var layers = new RewardLayers();
        // Noon of the previous local day gives a stamp that is clearly one calendar day back.
        long yesterday = new DateTimeOffset(DateTime.Today.AddDays(-1).AddHours(12)).ToUnixTimeSeconds();
        Prefs.putstring("diff_day_key", yesterday.ToString());
        Prefs.putInt("request_ad_num_REWARD_VIDEO", 5);
        Prefs.putInt("request_ad_num_INTERSTITIAL", 3);
        // The new-day check clears the counters of every ad type, INTERSTITIAL included; after one
        // updateRequestNum a second check on the same day keeps the count of 1.
        layers.checkDiffDate();
        Assert.Equal(0, layers.getRequestNum());
        Assert.Equal(0, Prefs.getInt("request_ad_num_INTERSTITIAL", -1));
        layers.updateRequestNum();
        layers.checkDiffDate();
        Assert.Equal(1, layers.getRequestNum());
    }

    [Fact]
    public void FingerHintComesBackAMinuteAfterATap()
    {
        // Tapping the receive button hides the finger, and 61 s of engine time, just past a
        // minute, shows it again.
        MainUI main = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
        World.Do("click Canvas/MainUI/clickToReceiveBtn");
        Assert.False(main.hand.activeSelf);
        EngineHost.Run(61f);
        Assert.True(main.hand.activeSelf);
    }

    [Fact]
    public void SpeedUpTapsNeededFollowTheCurrentReward()
    {
        var game = Gm.GetGameData();
        var acc = AccelerateManager.GetInstance();
        // The finally block restores these values and runs InitPopupReward again, so the manager's
        // state matches the restored data.
        var saved = (game.finger_tap, game.data.cur_receive_count, game.config.egg_energy_click_times);
        try
        {
            game.config.egg_energy_click_times = 10;
            game.finger_tap = new List<ReceiveRewards>
            {
                new ReceiveRewards { acc_tips_state = 2, rewards = 100 },
                new ReceiveRewards { acc_tips_state = 1, rewards = 50 },
            };
            // cur_receive_count indexes finger_tap: index 0 picks the first reward, whose
            // acc_tips_state of 2 resets the tap count to the full egg_energy_click_times of 10.
            game.data.cur_receive_count = 0;
            acc.manual_random_value = 7;
            acc.InitPopupReward(true);
            Assert.Same(game.finger_tap[0], acc.CurReceoveRewards);
            Assert.Equal(10, acc.manual_random_value);

            // At login any other reward keeps the count drawn before.
            game.data.cur_receive_count = 1;
            acc.manual_random_value = 7;
            acc.InitPopupReward(true);
            Assert.Same(game.finger_tap[1], acc.CurReceoveRewards);
            Assert.Equal(7, acc.manual_random_value);

            // Index 2 is past the end of the list, so there is no current reward and the full
            // count of 10 applies.
            game.data.cur_receive_count = 2;
            acc.InitPopupReward(true);
            Assert.Null(acc.CurReceoveRewards);
            Assert.Equal(10, acc.manual_random_value);

            // After a payout the taps start again and the count is drawn below the full count.
            game.data.cur_receive_count = 1;
            // Twenty repeats sample the draw, which stays within 2..9 against a full count of 10,
            // and the added energy goes back to 0 each time.
            for (int i = 0; i < 20; i++)
            {
                acc.manual_add_energy_value = 4;
                acc.InitPopupReward(false);
                Assert.Equal(0, acc.manual_add_energy_value);
                Assert.InRange(acc.manual_random_value, 2, 9);
            }
            // After a payout on the first reward (state 2) the count is the full 10 again, not a
            // draw.
            game.data.cur_receive_count = 0;
            acc.InitPopupReward(false);
            Assert.Equal(10, acc.manual_random_value);
        }
        finally
        {
            (game.finger_tap, game.data.cur_receive_count, game.config.egg_energy_click_times) = saved;
            acc.InitPopupReward(false);
        }
    }
}
