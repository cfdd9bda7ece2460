/*
 * Checks the hint button, the ad calls and the analytics report around story levels, using Open to
 * start a run at a given level with optional prefs. Hints are counted in the "hints" pref and
 * shown under the button; with none left the button either still offers hints through reward
 * videos or says there are none. Ad and analytics calls surface only as log lines, which Logged
 * collects for the taps it runs.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game;

public class HintsAdsTests
{
    /// <summary>
    /// HintLabel is the button's caption, HintCount the number of hints left under it.
    /// </summary>
    const string HintLabel = "Canvas/Game/Board/Hint/Top/Text";
    const string HintCount = "Canvas/Game/Board/Hint/HintText";

    /// <summary>
    /// Step number drawn on a grid button while a hint is shown; null when that button is not part
    /// of the hint.
    /// </summary>
    static string StepHint(Game game, int i) => game.Text("Canvas/Game/Board/Grid" + i + "/StepHint");



    // Level 4: Grid4 (+1) then Grid3 (append 2) makes 1 into 22; level 5: Grid4 then Grid3 too.
    // After the win: OK, Clicky's one line, then the next level.
    const string WinAndGoOn = "tap Grid4; tap Grid3; wait 3; tap Grid8; wait 3; tap Grid1; wait 3";

    [Fact]
    public void AHintRestartsShowsTheStepsFlashesTheFirstAndCostsOne()
    {
        // Level 3 has no hint button yet.
        using (var before = Open(3))
        {
            Assert.Null(before.Text(HintLabel));
        }

        using var game = Open(4);
        Assert.Equal("HINTS", game.Text(HintLabel));
        Assert.Equal("3", game.Text(HintCount));
        // From 1, Grid3 appends 2, making 12, so the hint below has a move to undo.
        game.Do("tap Grid3");
        Assert.Equal("12", game.Display);

        // Grid4 is the hint's first step; its color is kept to see the flash start and end.
        TMPro.TextMeshProUGUI first = Engine.Find("Grid4").GetComponent<ButtonScript>().myDisplayText;
        Color color = first.color;
        game.Do("tap Hint");
        Assert.NotEqual(color, first.color);
        // The hint restarts the level: display back to 1, both moves available, steps 1 and 2
        // drawn on Grid4 and Grid3, and one of the 3 hints spent.
        Assert.Equal("1", game.Display);
        Assert.Equal("2", game.Moves);
        Assert.Equal("1", StepHint(game, 4));
        Assert.Equal("2", StepHint(game, 3));
        Assert.Equal("2", game.Text(HintCount));
        Assert.Equal(2, PlayerPrefs.GetInt("hints"));
        // The flash is over within a second.
        game.Do("wait 1");
        Assert.Equal(color, first.color);
    }

    [Fact]
    public void TheHintIsForTheFirstGoalNotReachedYet()
    {
        // Level 11: from 1, goals 5 (Grid3 +4) and 10 (Grid3 then Grid4 x2).
        using var game = Open(11);
        game.Do("tap Hint");
        Assert.Equal("1", StepHint(game, 3));
        // Reaching 5 needs only Grid3, so Grid4 carries no number.
        Assert.Null(StepHint(game, 4));

        game.Do("tap Grid3");
        Assert.Equal("5", game.Display);
        // With 5 reached the hint aims at 10 and restarts from 1, so both buttons get numbers.
        game.Do("tap Hint");
        Assert.Equal("1", game.Display);
        Assert.Equal("1", StepHint(game, 3));
        Assert.Equal("2", StepHint(game, 4));
    }

    [Fact]
    public void WithNoHintsLeftTheButtonSaysSoAndATapAsksForAVideoThatGrantsNothing()
    {
        using (var last = Open(4, ("hints", 1)))
        {
            // The last hint is spent and the label changes straight away.
            last.Do("tap Hint");
            Assert.Equal("NO HINTS", last.Text(HintLabel));
            Assert.Equal(0, PlayerPrefs.GetInt("hints"));
        }

        using (var reward = Open(4, ("hints", 0), ("rewardVideo", 1)))
        {
            // With no hints but reward videos enabled the button still reads HINTS.
            Assert.Equal("HINTS", reward.Text(HintLabel));
        }

        using var game = Open(4, ("hints", 0));
        Assert.Equal("NO HINTS", game.Text(HintLabel));
        game.Do("tap Grid3");
        // With neither, the tap only logs the video request: no hint is granted, the board keeps
        // 12 and no step appears.
        string log = game.Logged("tap Hint; wait 1");
        Assert.Contains("reward video would be shown", log);
        Assert.Equal(0, PlayerScript.Instance.numOfHints);
        Assert.Equal("12", game.Display);
        Assert.Null(StepHint(game, 4));
    }

    [Fact]
    public void EveryStoryLevelHasStepsForEachGoalOnItsOwnButtons()
    {
        using var game = new Game();
        // For each story level there must be one hint order per goal, and each index must name a
        // real button; int.Parse throws on a malformed entry, which also fails the test.
        foreach (LevelsScript.oneFreeformLevel level in LevelsScript.Instance.allLevels)
        {
            Assert.Equal(level.finalTotal.Length, level.stepsSequence.Length);
            foreach (string steps in level.stepsSequence)
            {
                foreach (string step in steps.Split(','))
                {
                    LevelsScript.operatorType type = level.allOperations[int.Parse(step)].thisOperator;
                    Assert.True(type != LevelsScript.operatorType.Null && type != LevelsScript.operatorType.Blank, "level " + level.levelID + " step " + step);
                }
            }
        }
    }

    [Fact]
    public void AnInterstitialShowsAfterLevelsAboveTheMinimumOnTheIntervalAndEachLevelRequestsOne()
    {
        using var game = Open(4);
        // Level 4's win requests the next interstitial but shows none; after level 5's win one is
        // shown and another requested.
        string toFive = game.Logged(WinAndGoOn);
        Assert.Equal("5", game.Text("Canvas/Game/Screen/Level"));
        Assert.Contains("interstitial ad would be requested", toFive);
        Assert.DoesNotContain("interstitial ad would be shown", toFive);

        string toSix = game.Logged(WinAndGoOn);
        Assert.Equal("6", game.Text("Canvas/Game/Screen/Level"));
        Assert.Contains("interstitial ad would be shown", toSix);
        Assert.Contains("interstitial ad would be requested", toSix);

        using var paid = Open(5, ("removeAds", 1));
        // With removeAds set the ad path only logs that ads were removed.
        Assert.Contains("ads were removed", paid.Logged(WinAndGoOn));
    }

    [Fact]
    public void EachLevelEndReportsItsCountersAndTheyStartAgain()
    {
        using var game = Open(4);
        // One Clear and one Hint; the hint restarts the level, so the solution reported is the 4,3
        // played after it.
        string first = game.Logged("tap Grid3; tap Clear; tap Grid3; tap Hint; tap Grid4; tap Grid3; wait 1");
        Assert.Contains("Analytics: level 4 completed, clears 1, hints 1, solution 4,3, seconds ", first);
        // After the report the counters and last solution start again for the next level.
        Assert.Equal(0, AnalyticsScript.Instance.numOfClear);
        Assert.Equal(0, AnalyticsScript.Instance.numOfHints);
        Assert.Equal(string.Empty, AnalyticsScript.Instance.lastSolution);

        // Level 5 starts from level 4's end, just after Clicky's answer; it is solved 5 s later.
        game.Do("wait 2; tap Grid8; wait 3; tap Grid1; wait 3");
        string second = game.Logged("wait 2; tap Grid4; tap Grid3; wait 1");
        Match report = Regex.Match(second, "Analytics: level 5 completed, clears 0, hints 0, solution 4,3, seconds ([0-9.]+)");
        Assert.True(report.Success, second);
        float seconds = float.Parse(report.Groups[1].Value, CultureInfo.InvariantCulture);
        // The one-second range leaves room for frame timing.
        Assert.InRange(seconds, 5f, 6f);
    }

    [Fact]
    public void TheRatemePanelOpensOnceAtItsLevelAndCloses()
    {
        using var game = Open(5);
        // Winning level 5 opens the rate panel.
        game.Do("tap Grid4; tap Grid3; wait 1");
        Assert.Equal("ENJOYING THE GAME? RATE ME!", game.Text("Canvas/RatemePanel"));
        game.Do("tap RatemeClose");
        Assert.Null(game.Text("Canvas/RatemePanel"));

        // Level 5 again, through the level select: no panel the second time.
        game.Do("tap Menu; wait 2; tap Left; tap Enter; wait 2; tap LevelDown; tap SettingsBack; wait 2; tap Right; tap Enter; wait 3");
        Assert.Equal("5", game.Text("Canvas/Game/Screen/Level"));
        game.Do("tap Grid4; tap Grid3; wait 1");
        // Level 5 is won again and the game moves on to 6 without the panel.
        Assert.Equal(6, PlayerScript.Instance.currLevel);
        Assert.Null(game.Text("Canvas/RatemePanel"));
    }
}
