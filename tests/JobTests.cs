/*
 * One test for each job of the design, played through the start as a new player would: typed
 * commands in, the screen `show` prints out, and what the game server stand-in recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The sign-in lines tick the agreement toggle, press the sign-in button, then wait 8 so the
    /// login calls can finish before the next command.
    /// </summary>
    static readonly string[] SignIn = Game.SignIn;

    // The same-colour group around (r, c) on a printed board.
    static List<(int, int)> Group(string[] board, int r, int c)
    {
        // The list is both the result and the work queue: the start cell goes in first, and each
        // pass looks at the four neighbours of the cell at index i.
        var group = new List<(int, int)> { (r, c) };
        // group.Count is read again on every pass, so cells added during the loop are visited too.
        // The fill ends when nothing new follows the last cell. Example: (0,0)=R, (0,1)=R, (0,2)=B
        // gives [(0,0),(0,1)].
        for (int i = 0; i < group.Count; i++)
            foreach (var (dr, dc) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
            {
                var (nr, nc) = (group[i].Item1 + dr, group[i].Item2 + dc);
                // A neighbour joins only if it lies on the fixed 10×10 board, has the start cell's
                // letter and is not yet listed. The Contains check stops duplicates, which would
                // otherwise make the loop run forever.
                if (nr >= 0 && nr < 10 && nc >= 0 && nc < 10 && board[nr][nc] == board[r][c] && !group.Contains((nr, nc)))
                    group.Add((nr, nc));
            }
        // Starting on an empty cell still floods across neighbouring dots, but that result is
        // dropped here. A '.' cell therefore reports size 0, so callers never choose empty space
        // as a group.
        return board[r][c] == '.' ? new List<(int, int)>() : group;
    }

    /// <summary>
    /// Row-major order: index 37 becomes (3, 7). Reversed, the walk starts at (9, 9) and goes
    /// leftwards along the bottom row first.
    /// </summary>
    static IEnumerable<(int, int)> Cells() => Enumerable.Range(0, 100).Select(i => (i / 10, i % 10));

    /// <summary>
    /// Counts every non-dot character, which is the number of stars left on a printed board.
    /// </summary>
    static int Stars(string[] board) => board.Sum(row => row.Count(ch => ch != '.'));

    // A text `show` printed, by its path.
    static string Text(string shown, string path) =>
        Regex.Match(shown, "^text Canvas/" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;

    /// <summary>
    /// The first line of `show` output is taken as the list of open panels, so panel checks search
    /// that one line only.
    /// </summary>
    static string Panels(string shown) => shown.Split('\n')[0];

    // Saved player data of today (the start keeps PlayerPrefs in the data folder).
    static string Saved(string ints) =>
        "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{\"last_login_time\":\"" + DateTime.Now.ToString("yyyy:MM:dd") + "\"}}";

    // Posts to the server stand-in as the signed-in player, behind the game's back.
    static void AsPlayer(Server server, string path, string body)
    {
        // A fresh client per call, so the token header added below belongs to this call only.
        using var http = new HttpClient();
        lock (server.Requests)
            http.DefaultRequestHeaders.Add("X-Auth-Token", server.Requests.Last(r => r.Token != null).Token);
        Assert.Contains("\"code\":200000", http.PostAsync(server.Url + path, new StringContent(body)).Result.Content.ReadAsStringAsync().Result);
    }

    /// <summary>
    /// Signing in through the button, then again from the saved player on a server restarted from
    /// its file.
    /// </summary>
    [Fact]
    public void Job01_SignIn()
    {
        // One folder holds both the server's file and the saved player, so both carry over to the
        // second start.
        string dir = Game.Dir();
        var server = new Server(0, Path.Combine(dir, "server.json"));
        using (var s = new Session(server, dir))
        {
            // Before sign-in, only the loading panel is open.
            Assert.Contains("WXLoadingUI", Panels(s.Show()));
            s.Send("click Canvas/WXLoadingUI/wxBtn");
            Assert.Contains("toast: 请先同意隐私政策和用户协议", s.Show());
            // The sign-in lines and show go in one Send, so the output is read once, up to the
            // marker.
            string shown = Game.Shown(s.Send(SignIn.Append("show").ToArray()));
            Assert.DoesNotContain("WXLoadingUI", Panels(shown));
            Assert.Contains("MainUI", Panels(shown));
            Assert.Equal("第1关", Text(shown, "MainUI/curLvText"));
            // Energy is ten before play, and entering level 1 spends one.
            Assert.Equal("9/10", Text(shown, "MainUI/energyText"));
            // A new board has every cell filled with R or B, ten to a row.
            Assert.All(Game.Board(shown), row => Assert.Matches("^[RB]{10}$", row));
        }
        string[] paths;
        lock (server.Requests)
            paths = server.Requests.Select(r => r.Path).ToArray();
        // Where drops the other paths but keeps their order. This checks that the four sign-in
        // calls each came once and in this order.
        Assert.Equal(new[] { "user/register", "user/wxbind", "user/login", "game/getConf" }, paths.Where(p => p.StartsWith("user/register") || p.StartsWith("user/wxbind") || p.StartsWith("user/login") || p.StartsWith("game/getConf")));
        // The first server is disposed before a second one is built on the same file.
        server.Dispose();

        // The saved player signs in again without the button, on a server restarted from its file,
        // and keeps the energy the first start left (the start spends one more).
        using var restarted = new Server(0, Path.Combine(dir, "server.json"));
        // There are no sign-in lines here, only the wait, so the saved player has to sign in by
        // itself.
        string again = Game.Shown(Game.Run(restarted, dir, "wait 8", "show"));
        Assert.DoesNotContain("WXLoadingUI", Panels(again));
        // The 9 left by the first start, minus one for the new level, gives 8/10.
        Assert.Equal("8/10", Text(again, "MainUI/energyText"));
        Assert.All(Game.Board(again), row => Assert.Matches("^[RB]{10}$", row));
        // One login and no register: the saved account is reused.
        Assert.Single(Game.Posts(restarted, "user/login"));
        Assert.Empty(Game.Posts(restarted, "user/register"));
    }

    /// <summary>
    /// The agreement and policy panels open from the loading screen and close again.
    /// </summary>
    [Fact]
    public void Job02_AgreementAndPolicy()
    {
        using var server = new Server();
        using var s = new Session(server);
        string shown = Game.Shown(s.Send("click Canvas/WXLoadingUI/userAgreementBtn", "show"));
        Assert.Contains("UserAgreementUI", Panels(shown));
        Assert.Contains("多多爱消除", Text(shown, "UserAgreementUI/content/infoText"));
        // The game-name placeholder must be filled in everywhere on screen, not only in the text
        // checked above.
        Assert.DoesNotContain("{gamename}", shown);
        // Closing the agreement and opening the policy go in one Send; only the final show is
        // checked.
        shown = Game.Shown(s.Send("click Canvas/UserAgreementUI/closeBtns", "click Canvas/WXLoadingUI/privacyPolicyBtn", "show"));
        Assert.DoesNotContain("UserAgreementUI", Panels(shown));
        Assert.Contains("多多爱消除", Text(shown, "PrivacyPolicyUI/content/infoText"));
        shown = Game.Shown(s.Send("click Canvas/PrivacyPolicyUI/closeBtns", "show"));
        Assert.DoesNotContain("PrivacyPolicyUI", Panels(shown));
        // With both panels closed and no sign-in, the loading panel is still up.
        Assert.Contains("WXLoadingUI", Panels(shown));
    }

    /// <summary>
    /// Tapping a group clears it, scores it, and the remaining stars fall and close up to the left.
    /// </summary>
    [Fact]
    public void Job03_ClearingStars()
    {
        using var server = new Server();
        using var s = new Session(server);
        string[] board = Game.Board(Game.Shown(s.Send(SignIn.Append("show").ToArray())));
        // A group in the bottom rows, with stars above it to fall.
        var (r, c) = Cells().Reverse().First(p => Group(board, p.Item1, p.Item2).Count >= 2);
        // n is the group size on the printed board before the tap, so Group's idea of a group must
        // match the game's for the checks below.
        int n = Group(board, r, c).Count;

        // The `wait 1` lets the clear and the fall finish before show prints the board.
        string shown = Game.Shown(s.Send($"tap {r} {c}", "wait 1", "show"));
        string[] after = Game.Board(shown);
        // Level 1 starts at score 0, and a group of n scores (10 + (n − 2) × 5) × n. So 2 stars
        // give 20, 3 give 45 and 5 give 125.
        Assert.Equal(((10 + (n - 2) * 5) * n).ToString(), Text(shown, "MainUI/curScoreText"));
        // Exactly the tapped group leaves; no other star is cleared.
        Assert.Equal(Stars(board) - n, Stars(after));
        // Stars rest on the bottom and columns close up to the left.
        foreach (int col in Enumerable.Range(0, 10))
            Assert.Matches("^\\.*[^.]*$", new string(after.Select(row => row[col]).ToArray()));
        // The bottom row has no gap before a star, so empty columns have moved to the right end.
        Assert.Matches("^[^.]*\\.*$", after[9]);

        // A lone star clears nothing.
        var lone = Cells().Where(p => Group(after, p.Item1, p.Item2).Count == 1).ToList();
        // A board with no lone star skips this part.
        if (lone.Count > 0)
        {
            // Taps the first lone star in row-major order.
            string again = Game.Shown(s.Send($"tap {lone[0].Item1} {lone[0].Item2}", "wait 1", "show"));
            // Both the board and the score must be unchanged.
            Assert.Equal(after, Game.Board(again));
            Assert.Equal(Text(shown, "MainUI/curScoreText"), Text(again, "MainUI/curScoreText"));
        }
    }

    /// <summary>
    /// Clears level 1 greedily, then follows the reward, pass and next-level panels into level 2.
    /// </summary>
    [Fact]
    public void Job04_LevelEnd()
    {
        using var server = new Server();
        using var s = new Session(server);
        string[] board = Game.Board(Game.Shown(s.Send(SignIn.Append("show").ToArray())));
        string shown = "";
        // At most 100 taps. Each tap removes at least two of the 100 cells, so the break ends the
        // loop well before that bound.
        for (int taps = 0; taps < 100; taps++)
        {
            // Greedy choice of the largest group. OrderByDescending is stable, so ties go to the
            // group found first in row-major order, and best[0] is the cell that was scanned.
            var best = Cells().Select(p => Group(board, p.Item1, p.Item2)).OrderByDescending(g => g.Count).First();
            // When no group of two is left, the level is over as far as the test can see.
            if (best.Count < 2)
                break;
            shown = Game.Shown(s.Send($"tap {best[0].Item1} {best[0].Item2}", "wait 0.6", "show"));
            // If show printed no board, it is treated as all dots. Every Group is then empty, and
            // the next pass breaks.
            board = shown.Contains("board:") ? Game.Board(shown) : new string[10].Select(_ => "..........").ToArray();
        }
        // `wait 5` gives the end of the level time to bring up its reward panel.
        shown = Game.Shown(s.Send("wait 5", "show"));
        Assert.Contains("ReceiveCompleteUI", Panels(shown));
        // Passing level 1 patches lv to 2 on the server.
        Assert.Contains("{\"set\":{\"lv\":2}}", Game.Posts(server, "game/patchData"));

        // Confirming the reward leads to the pass panel.
        shown = Game.Shown(s.Send("click Canvas/ReceiveCompleteUI/sureBtn", "wait 4", "show"));
        Assert.Contains("PassUI", Panels(shown));
        shown = Game.Shown(s.Send("click Canvas/PassUI/passPanel/nextLvBtn", "wait 3", "show"));
        Assert.Equal("第2关", Text(shown, "MainUI/curLvText"));
        // Level 2 spends one more energy: 9 − 1 = 8.
        Assert.Equal("8/10", Text(shown, "MainUI/energyText"));
        Assert.All(Game.Board(shown), row => Assert.Matches("^[RB]{10}$", row));
        // Reaching level 2 also opens a red packet panel.
        Assert.Contains("RedPacketUI", Panels(shown));
    }

    /// <summary>
    /// Energy gained from the add button is capped, and one point comes back over five minutes.
    /// </summary>
    [Fact]
    public void Job05_Energy()
    {
        using var server = new Server();
        string dir = Game.Dir();
        // A braced using, so this session quits before the second start reads the same folder.
        using (var s = new Session(server, dir))
        {
            Assert.Equal("9/10", Text(Game.Shown(s.Send(SignIn.Append("show").ToArray())), "MainUI/energyText"));
            // The add button opens a not-enough-energy panel inside PassUI.
            string shown = Game.Shown(s.Send("click Canvas/MainUI/addEnergyBtn", "wait 1.5", "show"));
            Assert.Contains("notEnergyPanel", shown);
            // getNowBtn offers the +5 shown.
            shown = Game.Shown(s.Send("click Canvas/PassUI/notEnergyPanel/getNowBtn", "wait 2", "show"));
            Assert.Equal("+5", Text(shown, "PassUI/energyPanel/energyAddText"));
            shown = Game.Shown(s.Send("wait 1", "click Canvas/PassUI/energyPanel/receiveBtn", "show"));
            Assert.DoesNotContain("PassUI", Panels(shown));
            // 9 + 5 shows as 10/10, so energy is capped at ten.
            Assert.Equal("10/10", Text(shown, "MainUI/energyText"));
            // The grant is exactly one ad/rewardItem post.
            Assert.Single(Game.Posts(server, "ad/rewardItem"));
        }
        // The next start spends one; five minutes bring it back.
        string again = Game.Run(server, dir, "wait 8", "show", "wait 300", "show");
        // Everything before the `wait 300` command is the first show, and Text finds its energy
        // line there.
        Assert.Equal("9/10", Text(again.Split("> wait 300")[0], "MainUI/energyText"));
        // Game.Shown takes the last show, taken after 300 seconds: one energy has come back.
        Assert.Equal("10/10", Text(Game.Shown(again), "MainUI/energyText"));
    }

    [Fact]
    public void Job05_ZeroEnergy()
    {
        using var server = new Server();
        string dir = Game.Dir();
        // The first run only signs in, so the server has a player whose token AsPlayer can reuse.
        Game.Run(server, dir, SignIn);
        // Energy is set to zero on the server, bypassing the game.
        AsPlayer(server, "game/patchData", "{\"set\":{\"energy\":0}}");
        // The second start signs in by itself and loads the zero.
        string shown = Game.Shown(Game.Run(server, dir, "wait 8", "show"));
        // With no energy, PassUI opens with its get-energy button instead of a level.
        Assert.Contains("PassUI", Panels(shown));
        Assert.Contains("button Canvas/PassUI/notEnergyPanel/getNowBtn", shown);
        Assert.Equal("0/10", Text(shown, "MainUI/energyText"));
        // No level starts: the board stays empty.
        Assert.All(Game.Board(shown), row => Assert.Equal("..........", row));
    }

    [Fact]
    public void Job06_RedPacketPopups()
    {
        using var server = new Server();
        using var s = new Session(server);
        // By `wait 11` the bubbles are up; Job09 finds none right after sign-in.
        s.Send(SignIn.Append("wait 11").ToArray());
        // A bubble's red packet, given up, closes; the windfall one comes after its interval.
        string shown = Game.Shown(s.Send("click Canvas/MainUI/bubbleParent/bubble0", "wait 2", "click Canvas/RedPacketUI/giveupBtn", "wait 1", "show"));
        // Giving up closes the packet panel without a reward post.
        Assert.DoesNotContain("RedPacketUI", Panels(shown));
        // After 61 more seconds, the windfall packet opens by itself.
        shown = Game.Shown(s.Send("wait 61", "show"));
        Assert.Contains("RedPacketUI", Panels(shown));
        shown = Game.Shown(s.Send("click Canvas/RedPacketUI/getBtn", "wait 4", "show"));
        Assert.Contains("ReceiveCompleteUI", Panels(shown));
        // Single: the bubble packet that was given up posted no reward; only the windfall did.
        string reward = Game.Posts(server, "ad/reward").Single();
        Assert.Contains("\"pos_type\":\"windfall\"", reward);
        shown = Game.Shown(s.Send("click Canvas/ReceiveCompleteUI/sureBtn", "wait 3", "show"));
        // Taking the windfall gives 300 gold and 0.06元 of red money.
        Assert.Equal("300", Text(shown, "MainUI/withdrawObj/goldMoneyText"));
        Assert.Equal("0.06元", Text(shown, "MainUI/redMoneyText"));
    }

    [Fact]
    public void Job07_LuckyWheel()
    {
        using var server = new Server();
        string dir = Game.Dir();
        // Eighteen spins are saved as already used today.
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), Saved("\"cur_wheel_count\":18"));
        using var s = new Session(server, dir);
        s.Send(SignIn);
        string shown = Game.Shown(s.Send("click Canvas/MainUI/turntableBtn", "wait 1", "show"));
        // 18 used with 2 left means twenty spins a day.
        Assert.Equal("2", Text(shown, "TurntableUI/surplusCountText"));
        // `wait 9` covers the wheel's spin and the reward panel after it.
        shown = Game.Shown(s.Send("click Canvas/TurntableUI/startTurnBackBtn", "wait 9", "show"));
        Assert.Contains("ReceiveCompleteUI", Panels(shown));
        Assert.Equal("1", Text(shown, "TurntableUI/surplusCountText"));
        Assert.Contains("\"pos_type\":\"wheel\"", Game.Posts(server, "ad/reward").Single());
        // A second spin, then a third press with no spins left.
        shown = Game.Shown(s.Send("click Canvas/ReceiveCompleteUI/sureBtn", "wait 2",
            "click Canvas/TurntableUI/startTurnBackBtn", "wait 9", "click Canvas/ReceiveCompleteUI/sureBtn", "wait 2",
            "click Canvas/TurntableUI/startTurnBackBtn", "show"));
        Assert.Equal("0", Text(shown, "TurntableUI/surplusCountText"));
        // The third press only raises a toast and spins nothing, so there are just two reward
        // posts.
        Assert.Contains("toast: 转盘次数已用完！！！", shown);
        Assert.Equal(2, Game.Posts(server, "ad/reward").Length);
    }

    [Fact]
    public void Job08_OnlineReward()
    {
        using var server = new Server();
        string dir = Game.Dir();
        // Nine online rewards are saved as already taken today.
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), Saved("\"cur_online_count\":9"));
        using var s = new Session(server, dir);
        s.Send(SignIn);
        // This press is the tenth claim.
        string shown = Game.Shown(s.Send("click Canvas/MainUI/onlineRewardBtn", "wait 4", "show"));
        Assert.Contains("ReceiveCompleteUI", Panels(shown));
        Assert.Contains("\"pos_type\":\"onlinereward\"", Game.Posts(server, "ad/reward").Single());
        // After the four-second wait, the countdown to the next claim shows fifty-odd seconds.
        Assert.Matches("^00:5[0-9]$", Text(shown, "MainUI/onLineRewardIntervalMask/onlineRewardIntervalText"));
        // Pressing once more after the tenth claim gives the toast instead of a reward, so the
        // post count stays at one.
        shown = Game.Shown(s.Send("click Canvas/ReceiveCompleteUI/sureBtn", "wait 2", "click Canvas/MainUI/onlineRewardBtn", "show"));
        Assert.Contains("toast: 在线奖励今日已领取完毕！", shown);
        Assert.Single(Game.Posts(server, "ad/reward"));
    }

    [Fact]
    public void Job09_BubblesAndWindfall()
    {
        using var server = new Server();
        using var s = new Session(server);
        s.Send(SignIn);
        // Right after sign-in, no bubble is shown yet.
        Assert.DoesNotContain("bubble0", s.Show());
        // Within eleven seconds, bubble0 appears as a button.
        Assert.Contains("button Canvas/MainUI/bubbleParent/bubble0", Game.Shown(s.Send("wait 11", "show")));
        // bubble0 is collected through its red packet, and the reward is confirmed.
        s.Send("click Canvas/MainUI/bubbleParent/bubble0", "wait 1", "click Canvas/RedPacketUI/getBtn", "wait 4",
            "click Canvas/ReceiveCompleteUI/sureBtn", "wait 2");
        Assert.Contains("\"pos_type\":\"bubble\"", Game.Posts(server, "ad/reward").Single());
        string shown = s.Show();
        // The collected bubble is hidden, and its windfall panel follows.
        Assert.DoesNotContain("bubble0", shown);
        Assert.Contains("WindFallUI", Panels(shown));
        // The windfall amount is read off the panel because it is not fixed.
        string gold = Text(shown, "WindFallUI/goldText");
        shown = Game.Shown(s.Send("wait 3", "click Canvas/WindFallUI/getBtn", "wait 4", "click Canvas/ReceiveCompleteUI/sureBtn", "wait 3", "show"));
        // The packet post carries exactly the amount the panel showed.
        Assert.Equal("{\"packet\":" + gold + "}", Game.Posts(server, "ad/packet").Single());
        // 300 from the bubble's packet plus the windfall: for example, 300 + 50 = 350.
        Assert.Equal((300 + int.Parse(gold)).ToString(), Text(shown, "MainUI/withdrawObj/goldMoneyText"));

        // With only the last configured bubbles left (240, 300, 360 s), a collected one stays hidden
        // and the next one shows in its own place.
        string dir = Game.Dir();
        // Seven bubbles are saved as taken, leaving only the last configured ones.
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), Saved("\"cur_bubble_count\":7"));
        using var last = new Session(server, dir);
        // `wait 240` reaches the 240 s bubble, which takes the bubble0 slot.
        last.Send(SignIn.Append("wait 240").ToArray());
        // 240 + 1 + 4 + 52 = 297 seconds pass after the sign-in lines, which end with their own
        // `wait 8`.
        last.Send("click Canvas/MainUI/bubbleParent/bubble0", "wait 1", "click Canvas/RedPacketUI/getBtn", "wait 4",
            "click Canvas/ReceiveCompleteUI/sureBtn", "wait 52");
        shown = last.Show();
        Assert.DoesNotContain("bubble0", shown);
        // The next bubble appears as bubble1, in its own slot.
        Assert.Contains("button Canvas/MainUI/bubbleParent/bubble1", shown);
    }

    [Fact]
    public void Job10_SpeedUpTaps()
    {
        using var server = new Server();
        using var s = new Session(server);
        s.Send(SignIn);
        // Each press of this button adds to the speed-up bar.
        string tap = "click Canvas/MainUI/clickToReceiveBtn";
        // Taps fill the bar (a second's countdown takes one back).
        Assert.Matches("bar Canvas/MainUI/receiveScroll: 0.[345]0", Game.Shown(s.Send(Enumerable.Repeat(tap, 5).Append("show").ToArray())));
        // A partly filled bar pays nothing.
        Assert.Empty(Game.Posts(server, "ad/packet"));
        // The first reward (100, state 2) is paid at once when the bar fills.
        string shown = Game.Shown(s.Send(Enumerable.Repeat(tap, 10).Append("wait 2").Append("show").ToArray()));
        // Fifteen taps in all fill the bar even with the countdown, and the one fill pays 100
        // exactly once.
        Assert.Equal("{\"packet\":100}", Game.Posts(server, "ad/packet").Single());
        // Gold starts at 0 in this session, so it now shows exactly 100.
        Assert.Equal("100", Text(shown, "MainUI/withdrawObj/goldMoneyText"));
    }

    // Guide over, its red packet, and seven wheel spins: 1000 + 7 * 300 gold.
    static readonly string[] EarnGold = new[] { "tap 5 5", "wait 1", "click Canvas/HelpUI/helpInfoGroup/helpInfoGroupBgBtn", "wait 1",
            "click Canvas/RedPacketUI/getBtn", "wait 4", "click Canvas/ReceiveCompleteUI/sureBtn", "wait 2", "click Canvas/MainUI/turntableBtn", "wait 1" }
        .Concat(Enumerable.Repeat(new[] { "click Canvas/TurntableUI/startTurnBackBtn", "wait 9", "click Canvas/ReceiveCompleteUI/sureBtn", "wait 2" }, 7).SelectMany(x => x))
        .Append("click Canvas/TurntableUI/btnBack").Append("wait 2").ToArray();

    [Fact]
    public void Job11_Withdraw()
    {
        using var server = new Server();
        using var s = new Session(server);
        s.Send(SignIn);
        // The red cash button pressed with nothing earned yet.
        string shown = Game.Shown(s.Send("click Canvas/MainUI/redCashOutBtn", "wait 1", "click Canvas/WithdrawUI/ContentCashSpecial/redCashBtn", "show"));
        Assert.Contains("WithdrawUI", Panels(shown));
        Assert.Equal("0.3元", Text(shown, "WithdrawUI/ContentCashSpecial/objNormalCashListFake/item0/textMoney"));
        // Tier costs are printed with a minus sign; item3 costs 200000.
        Assert.Equal("-200000", Text(shown, "WithdrawUI/ContentCashSpecial/objNormalCashListReal/item3/textCoin"));
        // With no red money, a toast refuses the withdrawal.
        Assert.Contains("toast: 红包不足", shown);

        // After EarnGold the player has 1000 + 7 × 300 = 3100 gold.
        s.Send(new[] { "click Canvas/WithdrawUI/backBtn", "wait 1" }.Concat(EarnGold).ToArray());
        shown = Game.Shown(s.Send("click Canvas/MainUI/redCashOutBtn", "wait 1", "click Canvas/WithdrawUI/ContentCashSpecial/redCashBtn", "show"));
        // The red-money withdrawal is refused on the level count, with no request sent.
        Assert.Contains("toast: 还需过4关才可提现", shown);
        Assert.Empty(Game.Posts(server, "pay/applyfor"));

        // Gold tier 1, which 3100 gold can afford.
        shown = Game.Shown(s.Send("click Canvas/WithdrawUI/ContentCashSpecial/goldCashBtn", "wait 2", "show"));
        Assert.Contains("toast: 提现成功", shown);
        Assert.Equal("{\"item_id\":1}", Game.Posts(server, "pay/apply").Single());
        // 3100 − 100 = 3000 is tier 1's gold cost.
        Assert.Equal("100", Text(shown, "MainUI/withdrawObj/goldMoneyText"));
    }

    [Fact]
    public void Job11_ServerRefusal()
    {
        using var server = new Server();
        string dir = Game.Dir();
        // The first run only signs in, creating the player and a token.
        Game.Run(server, dir, SignIn);
        // The server is given 3000 gold directly, and the next start loads it.
        AsPlayer(server, "ad/packet", "{\"packet\":3000}");
        using var s = new Session(server, dir);
        // On this start, sign-in happens by itself during the wait.
        s.Send("wait 8");
        // The gold goes out behind the game's back, so the server refuses the tier the game thinks it can afford.
        AsPlayer(server, "pay/apply", "{\"item_id\":1}");
        string shown = Game.Shown(s.Send("click Canvas/MainUI/redCashOutBtn", "wait 1", "click Canvas/WithdrawUI/ContentCashSpecial/goldCashBtn", "wait 2", "show"));
        // Gold stays at the game's own 3000; the refusal changes nothing on the game's side.
        Assert.Equal("3000", Text(shown, "MainUI/withdrawObj/goldMoneyText"));
        Assert.Contains("TipUI", Panels(shown));
        Assert.Equal("元宝不足", Text(shown, "TipUI/tipText"));
        // One post came from AsPlayer and one from the game.
        Assert.Equal(2, Game.Posts(server, "pay/apply").Length);
        // knowBtn dismisses the tip.
        Assert.DoesNotContain("TipUI", Panels(Game.Shown(s.Send("click Canvas/TipUI/knowBtn", "show"))));
    }

    [Fact]
    public void Job12_WithdrawalRecords()
    {
        using var server = new Server();
        using var s = new Session(server);
        s.Send(SignIn);
        // Opens the record list before any withdrawal.
        string shown = Game.Shown(s.Send("click Canvas/MainUI/redCashOutBtn", "wait 1", "click Canvas/WithdrawUI/ContentCashSpecial/btnCashRecord", "wait 1", "show"));
        Assert.Contains("WithdrawalsRecordUI", Panels(shown));
        // The history request asks for page 1 with 100 entries.
        Assert.Equal("{\"page\":1,\"size\":100}", Game.Posts(server, "pay/history").Single());
        // With no records, the list view is not printed at all.
        Assert.DoesNotContain("objRecordListSV", shown);

        // Back to the main screen, earn gold, withdraw tier 1, then open the records again.
        shown = Game.Shown(s.Send(new[] { "click Canvas/WithdrawalsRecordUI/btnClose", "click Canvas/WithdrawUI/backBtn", "wait 1" }
            .Concat(EarnGold).Concat(new[] { "click Canvas/MainUI/redCashOutBtn", "wait 1", "click Canvas/WithdrawUI/ContentCashSpecial/goldCashBtn",
                "wait 2", "click Canvas/WithdrawUI/ContentCashSpecial/btnCashRecord", "wait 1", "show" }).ToArray()));
        // The parentheses are escaped because the cloned item's name contains "(Clone)" literally.
        // 0.30元 is tier 1's 0.3元.
        Assert.Matches("text Canvas/WithdrawalsRecordUI/objRecordListSV/objRecordList/RecordItem\\(Clone\\)/textRecordNum: 0.30元", shown);
        Assert.Contains("textRecordStatus: 提现成功", shown);
    }

    [Fact]
    public void Job13_Guide()
    {
        using var server = new Server();
        using var s = new Session(server);
        string shown = Game.Shown(s.Send(SignIn.Append("show").ToArray()));
        // The first guide panel appears at sign-in.
        Assert.Contains("helpInfoPanel0", Panels(shown));
        shown = Game.Shown(s.Send("click Canvas/HelpUI/helpInfoGroup/helpInfoGroupBgBtn", "show"));
        Assert.Contains("helpInfoPanel1", Panels(shown));
        // Panel 1 comes with the mask, which stays until the guide ends.
        Assert.Contains("GuideMask", Panels(shown));
        // Tapping (5, 5) is the guided move and brings up panel 2.
        shown = Game.Shown(s.Send("tap 5 5", "wait 1", "show"));
        Assert.Contains("helpInfoPanel2", Panels(shown));
        // The guide is marked complete on the server after that tap.
        Assert.Contains("{\"set\":{\"is_complete_guide\":1}}", Game.Posts(server, "game/patchData"));
        shown = Game.Shown(s.Send("click Canvas/HelpUI/helpInfoGroup/helpInfoGroupBgBtn", "wait 1", "show"));
        Assert.DoesNotContain("GuideMask", Panels(shown));
        // When the guide ends, the mask goes and the guide's red packet opens.
        Assert.Contains("RedPacketUI", Panels(shown));
        shown = Game.Shown(s.Send("click Canvas/RedPacketUI/getBtn", "wait 4", "show"));
        // Taking this packet posts user/init exactly once.
        Assert.Single(Game.Posts(server, "user/init"));
        Assert.Equal("x 2000", Text(shown, "ReceiveCompleteUI/objReceiveInfo/textReceiveNum"));
        shown = Game.Shown(s.Send("click Canvas/ReceiveCompleteUI/sureBtn", "wait 3", "show"));
        Assert.Equal("1000", Text(shown, "MainUI/withdrawObj/goldMoneyText"));
        // Confirming leaves 1000 gold and 0.20元 of red money.
        Assert.Equal("0.20元", Text(shown, "MainUI/redMoneyText"));
    }

    [Fact]
    public void Job14_VersionUpdate()
    {
        using var server = new Server();
        // The server stand-in runs here, so its setting is this process's.
        Environment.SetEnvironmentVariable("GAME_UPDATE_VERSIONS", "0.9.0,1.0.0");
        // finally clears the variable, so later tests, which run one at a time, start with no
        // update offer.
        try
        {
            using var s = new Session(server);
            string shown = Game.Shown(s.Send(SignIn.Append("show").ToArray()));
            // The update panel opens at sign-in.
            Assert.Contains("UpdateVersionUI", Panels(shown));
            shown = Game.Shown(s.Send("click Canvas/UpdateVersionUI/checkUpObj/downLoadBtn", "wait 2", "show"));
            Assert.Matches("^[0-9]+%$", Text(shown, "UpdateVersionUI/upObj/pro"));
            // Exactly one file is saved in the download folder.
            string apk = Directory.GetFiles(Path.Combine(s.Dir, "DownLoadApk")).Single();
            // 13 × 2048 = 26624 bytes is the size the download must have.
            Assert.Equal(13 * 2048, new FileInfo(apk).Length);
            // The install request is logged with the saved file's path.
            Assert.Contains("android installAPK " + apk + "\n", Game.HostLog(s.Dir));

            // A download that fails saves nothing and installs nothing.
            var gone = new Server();
            using var failed = new Session(gone);
            failed.Send(SignIn);
            // The server is stopped after sign-in and before the download is pressed.
            gone.Dispose();
            failed.Send("click Canvas/UpdateVersionUI/checkUpObj/downLoadBtn", "wait 2");
            // GetFiles throws when the folder is missing, so the folder must exist and be empty.
            Assert.Empty(Directory.GetFiles(Path.Combine(failed.Dir, "DownLoadApk")));
            Assert.DoesNotContain("installAPK", Game.HostLog(failed.Dir));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_UPDATE_VERSIONS", null);
        }
    }

    [Fact]
    public void Job15_AdsAndReports()
    {
        using var server = new Server();
        // GAME_DEBUG=1 reaches only this child process, through its environment.
        using var s = new Session(server, null, "GAME_DEBUG=1");
        s.Send(SignIn);
        // A spin starts a reward video, and its debug toast prints the ecpm and the layer.
        string shown = Game.Shown(s.Send("click Canvas/MainUI/turntableBtn", "wait 1", "click Canvas/TurntableUI/startTurnBackBtn", "show"));
        // The reward video's layer is the start layer the ecpm config gives level 1.
        Assert.Matches("toast: .*:ecpm=30.5,level=300", shown);
        // After `wait 9`, an interstitial's close button is up.
        shown = Game.Shown(s.Send("wait 9", "show"));
        Assert.Contains("button Canvas/flowCloseBtn", shown);
        // Pressing the close button removes it.
        Assert.DoesNotContain("button Canvas/flowCloseBtn", Game.Shown(s.Send("click Canvas/flowCloseBtn", "show")));
        // The host log records the calls made to the native side.
        string log = Game.HostLog(s.Dir);
        Assert.Contains("anythink show REWARD_VIDEO reward_placement ecpm=30.5 custom={\"ecpm_group\":\"300\"}", log);
        Assert.Contains("anythink show INTERSTITIAL", log);
        Assert.Contains("talkingdata event report_rewardad_show", log);
        // At least one adevent post has ad_type 4 and evt_type view.
        Assert.Contains(Game.Posts(server, "ad/adevent"), b => b.Contains("\"ad_type\":4") && b.Contains("\"evt_type\":\"view\""));
    }

    [Fact]
    public void Job16_NativeReplies()
    {
        using var server = new Server();
        using var s = new Session(server);
        s.Send(SignIn);
        // Read after sign-in, so the login message is already logged.
        string log = Game.HostLog(s.Dir);
        // The handler key of the loginWx message sent to the native side.
        string key = Regex.Match(log, "android postMessage .*\"action_name\":\"loginWx\",\"handler\":\"([^\"]+)\"").Groups[1].Value;
        // A key must exist for the native reply to be routed.
        Assert.NotEqual("", key);
        // The native reply's login code reached the login callback, which bound it.
        Assert.Matches("^\\{\"code\":\"wxcode_[0-9a-f]{32}\"\\}$", Game.Posts(server, "user/wxbind").Single());
    }

    [Fact]
    public void Job17_Toast()
    {
        using var server = new Server();
        using var s = new Session(server);
        // The toast is still up 2.5 seconds after the press.
        Assert.Contains("toast: 请先同意隐私政策和用户协议", Game.Shown(s.Send("click Canvas/WXLoadingUI/wxBtn", "wait 2.5", "show")));
        // Four seconds after the press the toast has gone, so it lasts between 2.5 and 4 seconds.
        Assert.DoesNotContain("toast:", Game.Shown(s.Send("wait 1.5", "show")));
    }
}
