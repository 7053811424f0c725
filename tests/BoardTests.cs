/*
 * The board's rules: the same-colour group search, removal with falling and closing of empty
 * columns, combo tiers, the score formula, the end-of-level bonus and the retry of a failed level,
 * on boards dealt by hand into the signed-in game's StarList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test deals its own board into the shared StarList and drives the game through its own calls
/// and events.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// Rows looks a tag back up by its value, so each tag must belong to a single letter.
    /// </summary>
    static readonly Dictionary<char, string> tags = new Dictionary<char, string>
        { ['R'] = "red", ['B'] = "blue", ['O'] = "orange", ['P'] = "purple" };

    static GameManager Gm => GameManager.GetInstance();

    /// <summary>
    /// xUnit builds a new instance for each test, so World.Load runs before every one.
    /// </summary>
    public BoardTests()
    {
        World.Load();
    }

    // Deals the bottom rows of the board (one letter a cell, '.' empty); the rows above are empty.
    static void Deal(params string[] rows)
    {
        // The strings fill the bottom of the board, the last one the bottom row; three strings
        // land on rows 7 to 9, as the expected cells below show.
        int top = Gm.MAX_ROW - rows.Length;
        // Every cell is written, empty ones with null, so no star dealt by an earlier test stays
        // in StarList.
        for (int r = 0; r < Gm.MAX_ROW; r++)
            for (int c = 0; c < Gm.MAX_COL; c++)
            {
                // Cells past the end of a short string stay empty: Deal("RBR") fills only three
                // cells of the bottom row.
                char ch = r < top || c >= rows[r - top].Length ? '.' : rows[r - top][c];
                Star star = null;
                if (ch != '.')
                {
                    GameObject go = new GameObject("star");
                    go.tag = tags[ch];
                    star = go.AddComponent<Star>();
                    star.row = r;
                    star.col = c;
                }
                Gm.StarList[r, c] = star;
            }
    }

    // The bottom rows as Deal takes them, checking that every star knows its own cell.
    static string[] Rows(int count)
    {
        var rows = new List<string>();
        for (int r = Gm.MAX_ROW - count; r < Gm.MAX_ROW; r++)
        {
            char[] row = new char[Gm.MAX_COL];
            for (int c = 0; c < Gm.MAX_COL; c++)
            {
                Star s = Gm.StarList[r, c];
                // Falling and column closing must keep each star's row and col equal to its cell,
                // or this fails.
                Assert.True(s == null || (s.row == r && s.col == c), "star out of its cell");
                row[c] = s == null ? '.' : tags.First(t => t.Value == s.tag).Key;
            }
            rows.Add(new string(row));
        }
        return rows.ToArray();
    }

    /// <summary>
    /// Collects every payload emitted on eventName while body runs; the finally removes the
    /// listener even if body throws, so the shared bus keeps no stale listener for later tests.
    /// </summary>
    static List<object> Listen(string eventName, Action body)
    {
        var seen = new List<object>();
        Action<object> listener = o => seen.Add(o);
        EventBus.GetInstance().AddListener(eventName, listener);
        try
        {
            body();
        }
        finally
        {
            EventBus.GetInstance().RemoveListener(eventName, listener);
        }
        return seen;
    }

    [Fact]
    public void GroupSpreadsToSameColourSidesOnly()
    {
        Deal("RRB.......",
             "BRBR......",
             "RRRB......");
        // Red (9,0) reaches (9,1), (9,2), (8,1) and, through (8,1), (7,1) and (7,0); red (8,3)
        // touches (9,2) only at a corner and stays out.
        var group = StarDataManager.GetInstance().getBlocksInSameColor(Gm.StarList[9, 0]);
        // Sorting the cells as text makes the check independent of search order.
        Assert.Equal(new[] { "7,0", "7,1", "8,1", "9,0", "9,1", "9,2" }, group.Select(s => s.row + "," + s.col).OrderBy(s => s));
        // A star with no same-colour side is a group of one.
        Assert.Equal(new[] { Gm.StarList[8, 3] }, StarDataManager.GetInstance().getBlocksInSameColor(Gm.StarList[8, 3]));
    }

    [Fact]
    public void RemovingAGroupDropsStarsAndClosesEmptyColumns()
    {
        Deal(".OB.......",
             "RRB.......",
             "RBBO......");
        // Tapping (9,0) removes it with (8,0) and (8,1), and the score event carries that size, 3;
        // the orange falls from (7,1) to (8,1), and the now empty column 0 closes, shifting every
        // column one left.
        var counts = Listen("--refresh-score--", () => StarManager.instance.DesSameColorStar(Gm.StarList[9, 0]));
        Assert.Equal(new object[] { 3 }, counts);
        Assert.Equal(new[] { ".B........", "OB........", "BBO......." }, Rows(3));

        // A lone star clears nothing.
        counts = Listen("--refresh-score--", () => StarManager.instance.DesSameColorStar(Gm.StarList[9, 2]));
        // The orange, now at (9,2), has no orange neighbour, so no score event is sent.
        Assert.Empty(counts);
        Assert.Equal(new[] { ".B........", "OB........", "BBO......." }, Rows(3));
    }

    [Fact]
    public void ARemovedStarStillShrinkingTakesNoTap()
    {
        Deal(".R........",
             ".B........",
             "BRR.......");
        Star removed = Gm.StarList[9, 1];
        StarManager.instance.DesSameColorStar(removed);
        // The two bottom reds go; the red and blue above (9,1) fall one row, and the emptied third
        // column has nothing to its right to close up.
        Assert.Equal(new[] { "..........", ".R........", "BB........" }, Rows(3));
        // The removed star's object still exists, yet its tap must change nothing, though (9,0)
        // and (9,1) now hold a blue pair a real tap would clear.
        removed.SendMessage("OnClickStar");
        Assert.Equal(new[] { "..........", ".R........", "BB........" }, Rows(3));
    }

    [Fact]
    public void ComboTierFollowsGroupSize()
    {
        var tiers = new List<object>();
        foreach (int n in new[] { 5, 6, 8, 11 })
        {
            // For n = 11, one red goes on row 8 above a full red bottom row; a smaller n gives n
            // reds padded with blue, so 8 gives RRRRRRRRBB.
            Deal(n > 10 ? "R" : "", new string('R', Math.Min(n, 10)).PadRight(10, 'B'));
            tiers.AddRange(Listen("--refresh-des-state--", () => StarManager.instance.DesSameColorStar(Gm.StarList[9, 0])));
        }
        // Four groups raise only three events, so one of these sizes sends no tier event; the rest
        // arrive in size order as 0, 1, 2.
        Assert.Equal(new object[] { 0, 1, 2 }, tiers);
    }

    [Fact]
    public void ScoreRisesByTheGroupFormula()
    {
        MainUI main = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
        Gm.score = 100;
        EventBus.GetInstance().Emit("--refresh-score--", 4);
        // A group of 4 on a score of 100 gives 100 + 20 × 4 = 180, and the score label shows the
        // new total.
        Assert.Equal(100 + (10 + 2 * 5) * 4, Gm.score);
        Assert.Equal("180", main.curScoreText.text);
    }

    [Fact]
    public void EndBonusPaysUnderTenStarsAndTheTargetRaisesTheLevel()
    {
        MainUI main = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
        int lv = Gm.lv;

        // Ten or more stars left earn nothing, and a score short of the target keeps the level.
        Deal("RBRBRBRBRB", "BRBRBRBRBR");
        Gm.score = 100;
        main.curScoreText.text = "100";
        // The twenty stars alternate, so no two of the same colour touch; the end event shows 20
        // left and a bonus of 0.
        EventBus.GetInstance().Emit("--no-obj-eliminate--");
        Assert.Equal("20", main.endLeaveNumLab.text);
        Assert.Equal("0", main.rewardNumLab.text);
        EngineHost.Run(4f);
        Assert.Equal(lv, Gm.lv);
        Assert.True(main.endLeaveNumLab.color.a > 0f);
        // The failed level is played again, from nothing, with the continue button.
        Assert.Equal(0, Gm.score);
        // The button is clicked by its scene path, and contentObj is hidden straight after the
        // click.
        World.Do("click Canvas/MainUI/contentObj/continuePassBtn");
        Assert.False(main.contentObj.activeSelf);
        EngineHost.Run(2.5f);
        Assert.Equal(lv, Gm.lv);
        Assert.Equal("第" + lv + "关", main.curLvText.text);

        // With three stars left the bonus shown is 1820, and a score of 0 plus that bonus is
        // enough to raise the level and save it under cur_lv.
        Deal("RBR");
        Gm.score = 0;
        main.curScoreText.text = "0";
        EventBus.GetInstance().Emit("--no-obj-eliminate--");
        Assert.Equal("1820", main.rewardNumLab.text);
        EngineHost.Run(4f);
        Assert.Equal(1820, Gm.score);
        Assert.Equal(lv + 1, Gm.lv);
        Assert.Equal(lv + 1, PlayerPrefs.GetInt("cur_lv"));
        Assert.True(GameCtrl.GetInstance().receiveCompleteUI.activeSelf);
    }

    [Fact]
    public void LevelIntroShowsOnEveryLevelStart()
    {
        MainUI main = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
        // The event's argument is the level number, which the intro label shows fully opaque after
        // Run(2.5f).
        EventBus.GetInstance().Emit(EventDef.START_GAME, 2);
        EngineHost.Run(2.5f);
        Assert.Equal("关卡2", main.midLevelLab.text);
        Assert.Equal(1f, main.midLevelLab.color.a);
    }
}
