/*
 * Plays story levels through Game sessions opened at a level number, then asserts the display,
 * moves, button labels, goal backs and game state after taps, holds and waits. Most tests play a
 * level to a win or a loss. OperatorRules and PortalRules instead set the number and moves
 * directly and call activateButton on table-driven cases. Watch samples the display every tenth of
 * a second so short-lived texts such as WIN are caught. Each test disposes its session through
 * using.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class StoryTests
{

    /// <summary>
    /// Evaluated on every use, so after a restart it reaches whatever instance
    /// LevelsScript.Instance holds then.
    /// </summary>
    static LevelsScript Levels => LevelsScript.Instance;


    // Every text the display shows while the given game time passes, in order.
    static List<string> Watch(Game game, float seconds)
    {
        var seen = new List<string>();
        // One step per 0.1 seconds of game time, so 5 seconds gives 50 steps.
        for (int step = 0; step < seconds * 10; step++)
        {
            game.Do("wait 0.1");
            // A text is recorded once while it stays on screen, and again if it returns after a
            // different one; null readings are skipped.
            if (game.Display != null && (seen.Count == 0 || seen[seen.Count - 1] != game.Display))
                seen.Add(game.Display);
        }
        return seen;
    }

    /// <summary>
    /// The tests treat an alpha of 0 as a reached goal and 1 as one still open.
    /// </summary>
    static float GoalBackAlpha(int i) => Engine.Find("Goal" + i).GetComponent<Image>().color.a;

    [Fact]
    public void StoryShowsTheLevelAndEachPressChangesTheNumberAndCostsAMove()
    {
        // Level 2 starts at 0 with 2 moves and a goal of 3, which + 5 then - 2 reaches exactly.
        using var game = Open(2);
        Assert.Equal("2", game.Text("Canvas/Game/Screen/Level"));
        Assert.Equal("0", game.Display);
        Assert.Equal("2", game.Moves);
        Assert.Equal("3", game.Text("Canvas/Game/Goals/Goal0/Text"));
        Assert.Equal("+ 5", game.Button(3));
        Assert.Equal("- 2", game.Button(4));
        Assert.Null(game.Button(0));
        Assert.Equal("CLEAR", game.Text("Canvas/Game/Board/Clear/Top/Text"));
        Assert.Equal("MENU", game.Text("Canvas/Game/Board/Menu/Top/Text"));

        game.Do("tap Grid3");
        Assert.Equal("5", game.Display);
        Assert.Equal("1", game.Moves);
        // A Null slot does nothing and costs nothing.
        game.Do("tap Grid0");
        Assert.Equal("5", game.Display);
        Assert.Equal("1", game.Moves);
    }

    [Fact]
    public void ReachingTheGoalWinsAndTheNextLevelIsCurrentAfterARestart()
    {
        using var game = Open(2);
        // 0 + 5 = 5, then 5 - 2 = 3 meets the goal on the last move.
        game.Do("tap Grid3; tap Grid4");
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
        List<string> shown = Watch(game, 5);
        Assert.Contains("WIN", shown);
        // The 3 has to appear after WIN, not only before it.
        Assert.Contains("3", shown.SkipWhile(s => s != "WIN"));
        Assert.Equal("OK", game.Button(8));
        Assert.Equal(3, PlayerPrefs.GetInt("playerlevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("playerhighestlevel"));

        // Quit and start again on the same data.
        Program.Start();
        // The twelve seconds wait out the intro before Enter opens the saved level 3, which starts
        // at 4 with x 3.
        game.Do("wait 12; tap Enter; wait 2");
        Assert.Equal("3", game.Text("Canvas/Game/Screen/Level"));
        Assert.Equal("4", game.Display);
        Assert.Equal("x 3", game.Button(3));
    }

    [Fact]
    public void OutOfMovesPlaysTheLoseFeedbackAndClearRestarts()
    {
        using var game = Open(2);
        // Two + 5 presses spend both moves on 10, which misses the goal of 3.
        game.Do("tap Grid3; tap Grid3");
        Assert.Equal("0", game.Moves);
        var played = Manager.soundMgr.GetComponents<AudioSource>().SelectMany(s => s.playedClips).Select(c => c.name);
        Assert.Contains("lose", played);
        Assert.Equal("[clicky-sad]", game.Text("Canvas/Game/Screen/ClickyFace"));
        game.Do("tap Grid4");
        // With no moves left, the - 2 press is ignored and 10 stays.
        Assert.Equal("10", game.Display);

        // Clear puts back the starting number and both moves.
        game.Do("tap Clear; wait 1");
        Assert.Equal("0", game.Display);
        Assert.Equal("2", game.Moves);
        // The losing press takes taps again too.
        game.Do("tap Grid3");
        Assert.Equal("5", game.Display);
    }

    [Fact]
    public void ClearAfterAWinLoadsTheNextLevel()
    {
        using var game = Open(2);
        // After the win, Clear opens level 3 at its own start of 4 with 2 moves.
        game.Do("tap Grid3; tap Grid4; wait 3; tap Clear; wait 2");
        Assert.Equal("3", game.Text("Canvas/Game/Screen/Level"));
        Assert.Equal("4", game.Display);
        Assert.Equal("2", game.Moves);
    }

    [Fact]
    public void MemoryHeldStoresTheNumberForAMoveAndATapAppendsIt()
    {
        using var game = Open(7);
        // An empty Memory button does nothing.
        game.Do("tap Grid4");
        Assert.Equal("3", game.Moves);
        // The tap gives 7 for one move, and the 0.7 second hold stores 7 on the Memory button for
        // a second move, leaving 1.
        game.Do("tap Grid3; hold Grid4 0.7");
        Assert.Equal("7", game.Button(4));
        Assert.Equal("7", game.Display);
        Assert.Equal("1", game.Moves);
        // Appending the stored 7 to 7 gives 77 on the last move, which wins.
        game.Do("tap Grid4");
        Assert.Equal(77, Levels.currSumTotal);
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
    }

    // A hold that spends the last move leaves no press that counts: the next one loses.
    [Fact]
    public void APressAfterAMemoryHoldSpentTheLastMoveLoses()
    {
        using var game = Open(7);
        game.Do("tap Grid3; hold Grid4 0.7; hold Grid4 0.7");
        Assert.Equal("0", game.Moves);
        // The number stays 7, the moves stay 0 and the state remains playing, so no win is
        // counted.
        game.Do("tap Grid4");
        Assert.Equal(7, Levels.currSumTotal);
        Assert.Equal(0, Levels.currNumOfTries);
        Assert.Equal("[clicky-sad]", game.Text("Canvas/Game/Screen/ClickyFace"));
        Assert.Equal(ManagerScript.gameState.playinglevel, Manager.currGameState);
    }

    [Fact]
    public void ButtonEffectRaisesTheNumberedButtonsAndClearPutsThemBack()
    {
        using var game = Open(8);
        // Button effect raises + 1 to + 3 without changing the number, at the cost of one move.
        game.Do("tap Grid4");
        Assert.Equal("+ 3", game.Button(3));
        Assert.Equal("1", game.Display);
        Assert.Equal("2", game.Moves);
        game.Do("tap Clear; wait 1");
        Assert.Equal("+ 1", game.Button(3));
        Assert.Equal("3", game.Moves);
        // 1 + 3 + 3 = 7 uses the three moves and wins.
        game.Do("tap Grid4; tap Grid3; tap Grid3");
        Assert.Equal(7, Levels.currSumTotal);
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
    }

    [Fact]
    public void ForLoopRepeatsThePreviousPressForOneMove()
    {
        using var game = Open(9);
        // Two presses, the second repeating the first, end at 32 with no moves left and win.
        game.Do("tap Grid3; tap Grid4");
        Assert.Equal(32, Levels.currSumTotal);
        Assert.Equal("0", game.Moves);
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
    }

    [Fact]
    public void APortalMovesTheDigitAtItsTopToItsBottomAndItsArrowsShow()
    {
        using var game = Open(10);
        Assert.Equal("[portal-in]", game.Text("Canvas/Game/Screen/BottomPortal0"));
        Assert.Equal("[portal-out]", game.Text("Canvas/Game/Screen/TopPortal2"));
        // 25 x 5 = 125: the 1 leaves the hundreds and is added to the ones.
        game.Do("tap Grid3");
        Assert.Equal("26", game.Display);
        game.Do("tap Grid4");
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
    }

    [Fact]
    public void ALevelWithTwoGoalsWinsOnlyOnceBothWereReached()
    {
        // Level 11 has a second goal of 10 beside the first.
        using var game = Open(11);
        Assert.Equal("10", game.Text("Canvas/Game/Goals/Goal1/Text"));
        // The first goal is reached and its back turns clear, but the level keeps playing while
        // the second is open.
        game.Do("tap Grid3");
        Assert.Equal(0f, GoalBackAlpha(0));
        Assert.Equal(1f, GoalBackAlpha(1));
        Assert.Equal(ManagerScript.gameState.playinglevel, Manager.currGameState);

        // A goal reached before a CLEAR has to be reached again.
        game.Do("tap Clear; wait 1");
        Assert.Equal(1f, GoalBackAlpha(0));
        // Starting again from the reset state, both goals are met on the way to 10, which ends the
        // level.
        game.Do("tap Grid3; tap Grid4");
        Assert.Equal(10, Levels.currSumTotal);
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
    }

    [Fact]
    public void TheMenuButtonLeavesAndStoryStartsTheSameLevelAgain()
    {
        using var game = Open(2);
        // The tap before Menu changes the number, so the later check shows that this change is
        // dropped.
        game.Do("tap Grid3; tap Menu; wait 2");
        Assert.Equal(ManagerScript.gameState.menu, Manager.currGameState);
        Assert.Contains("> STORY <", game.Screen);
        // The level is built fresh, not resumed with the number and moves it was left with.
        game.Do("tap Enter; wait 0.7");
        Assert.Equal("2", game.Moves);
        // After two seconds in all, level 2 shows again from 0.
        game.Do("wait 1.3");
        Assert.Equal("2", game.Text("Canvas/Game/Screen/Level"));
        Assert.Equal("0", game.Display);
        Assert.Equal("2", game.Moves);
    }

    [Fact]
    public void OperatorRules()
    {
        using var game = Open(2);
        // Add is used below as the press that ForLoop repeats.
        var op = LevelsScript.operatorType.Add;
        (string, string, LevelsScript.operatorType, int, int)[] cases =
        {
            // value, amount, operator, number before, after
            ("7", "7", LevelsScript.operatorType.Divide, 15, 2),
            ("0", "0", LevelsScript.operatorType.Divide, 15, 15),
            ("3", "3", LevelsScript.operatorType.Subtract, 1, -2),
            ("12", "12", LevelsScript.operatorType.Append, 4, 412),
            ("2", "2", LevelsScript.operatorType.Append, -4, -42),
            ("1", "9", LevelsScript.operatorType.Convert, 1213, 9293),
            ("", "3", LevelsScript.operatorType.Cut, 3313, 1),
            ("", "3", LevelsScript.operatorType.Cut, 33, 0),
            ("", "3", LevelsScript.operatorType.Cut, -3, 0),
            ("45", "", LevelsScript.operatorType.Memory, 1, 145),
        };
        // Worked cases: 15 / 7 gives 2 and / 0 leaves 15; 4 appended with 12 gives 412 and -4 with
        // 2 gives -42; converting 1 to 9 turns 1213 into 9293; cutting 3 leaves 1 from 3313 and 0
        // from 33 or -3; Memory appends 45 to 1 for 145.
        foreach (var (value, amount, type, before, after) in cases)
        {
            Levels.currSumTotal = before;
            // Nine moves are given so the check below shows each press costs exactly one.
            Levels.currNumOfTries = 9;
            Levels.activateButton(value, amount, type);
            Assert.Equal(after, Levels.currSumTotal);
            Assert.Equal(8, Levels.currNumOfTries);
            Assert.Equal(after.ToString(), game.Display);
        }

        // ForLoop repeats the last press that was not a ForLoop; with none before it, nothing.
        Levels.generateLevel(2, false, false);
        Levels.currNumOfTries = 9;
        Levels.activateButton("2", "", LevelsScript.operatorType.ForLoop);
        Assert.Equal(0, Levels.currSumTotal);
        Levels.activateButton("5", "5", op);
        // ForLoop 2 runs + 5 twice, taking 5 to 15; ForLoop 1 then runs it once more, giving 20.
        Levels.activateButton("2", "", LevelsScript.operatorType.ForLoop);
        Levels.activateButton("1", "", LevelsScript.operatorType.ForLoop);
        Assert.Equal(20, Levels.currSumTotal);
    }

    [Fact]
    public void PortalRules()
    {
        using var game = Open(10);
        // portals [0, 2]: every digit at or above the top one comes down, one at a time.
        (int, int)[] cases = { (99, 99), (125, 26), (-125, -26), (99999, 9) };
        // 99 has no digit at the hundreds and is left alone; 125 gives 26 and -125 gives -26;
        // 99999 drops its top 9 for 10008, then drops the 1 for 9.
        foreach (var (before, after) in cases)
        {
            Levels.currSumTotal = before;
            Levels.currNumOfTries = 9;
            // Adding 0 changes nothing, so only the portals act on the number.
            Levels.activateButton("0", "0", LevelsScript.operatorType.Add);
            Assert.Equal(after, Levels.currSumTotal);
        }
    }
}
