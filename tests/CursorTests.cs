/*
 * Checks the cursor operators of levels 12 to 20, where the button in grid slot 4 picks a mode:
 * arrow taps move the cursor or change the digit under it and preview the result, and Enter
 * applies it for one move. Several tests loop over cases by resetting the level with From, which
 * forces the running number and the tries so each case starts alike. Each test finally plays the
 * level's own number to a win, checked through the game state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class CursorTests
{

    static LevelsScript Levels => LevelsScript.Instance;


    static string ModeText(Game game) => game.Text("Canvas/Game/Screen/CursorMode/Text");

    static string Cursor(Game game, int i) => game.Text("Canvas/Game/Screen/Cursors/Cursor" + i + "/Text");

    /// <summary>
    /// Tests treat raycastTarget as whether an arrow or Enter key accepts taps at all.
    /// </summary>
    static bool Takes(string name) => Engine.Find(name).GetComponent<Image>().raycastTarget;

    static bool Won => Manager.currGameState == ManagerScript.gameState.levelended;

    // The same level again from the given number with moves to spare, the way CLEAR leaves it.
    static void From(Game game, int number)
    {
        // CLEAR restores the level; the number and the tries are then overwritten, so after one
        // operation the tries read 8 if exactly one move was spent.
        game.Do("tap Clear; wait 1");
        Levels.currSumTotal = number;
        Levels.currNumOfTries = 9;
    }

    [Fact]
    public void ACursorPressShowsItsModeAndCursorFlashesAndHoldsTheOtherOperatorsUntilEnter()
    {
        using var game = Open(18);
        // Before a cursor operator is chosen the arrows and Enter ignore taps.
        Assert.False(Takes("Left"));
        Assert.False(Takes("Enter"));
        game.Do("tap Grid4");
        Assert.Equal("123 > ABC", ModeText(game));
        Assert.Equal("0", Cursor(game, 0));
        // Choosing the mode spends no move; only Enter does, bringing 2 down to 1.
        Assert.Equal("2", game.Moves);
        Assert.True(Takes("Left") && Takes("Right") && Takes("Up") && Takes("Down") && Takes("Enter"));
        Assert.Equal("ENTER", game.Text("Canvas/Game/Board/Enter/Top/Text"));
        var alphas = new List<float>();
        for (int i = 0; i < 12; i++)
        {
            game.Do("wait 0.05");
            alphas.Add(CursorScript.Instance.cursorModeText.color.a);
        }
        // Twelve samples 0.05 s apart span 0.6 s; an alpha below 0.3 and one above 0.7 prove the
        // mode text flashes.
        Assert.True(alphas.Min() < 0.3f && alphas.Max() > 0.7f, string.Join(" ", alphas));

        // Another operator tapped while the mode is pending is still applied at once.
        game.Do("tap Grid3");
        Assert.Equal("40", game.Display);
        game.Do("tap Enter");
        Assert.Equal("1", game.Moves);
        Assert.Null(ModeText(game));
        Assert.False(Takes("Left"));
        game.Do("tap Grid3");
        Assert.Equal("41", game.Display);
    }

    [Fact]
    public void InsertPutsItsDigitWhereTheCursorIsMoved()
    {
        using var game = Open(12);
        game.Do("tap Grid4");
        Assert.Equal("INSERT 9", ModeText(game));
        // The preview puts 9 after the ones of 4725; each Left moves it one place toward the
        // front.
        Assert.Equal("47259", game.Display);
        game.Do("tap Left");
        Assert.Equal("47295", game.Display);
        game.Do("tap Left; tap Left; tap Left");
        Assert.Equal("94725", game.Display);
        // Past the front the cursor wraps to the ones, and back.
        game.Do("tap Left");
        Assert.Equal("47259", game.Display);
        game.Do("tap Right");
        Assert.Equal("94725", game.Display);
        // Moving the cursor spends no move; Enter spends the last one and 94725 wins.
        Assert.Equal("1", game.Moves);
        game.Do("tap Enter");
        Assert.Equal("0", game.Moves);
        Assert.True(Won);
    }

    [Fact]
    public void DeleteRemovesTheDigitUnderTheCursor()
    {
        using var game = Open(13);
        (string, int)[] cases = { ("", 472), ("tap Left; tap Left; tap Left;", 725) };
        foreach (var (moves, after) in cases)
        {
            From(game, 4725);
            game.Do("tap Grid4;" + moves + "tap Enter");
            Assert.Equal(after, Levels.currSumTotal);
            Assert.Equal(8, Levels.currNumOfTries);
        }

        game.Do("tap Clear; wait 1; tap Grid4");
        Assert.Equal("DELETE", ModeText(game));
        // The cursor shows the digit under it, the ones 5; one Left and Enter delete the tens,
        // giving 475.
        Assert.Equal("5", Cursor(game, 0));
        game.Do("tap Left; tap Enter");
        Assert.Equal(475, Levels.currSumTotal);
        Assert.Equal("0", game.Moves);
        Assert.True(Won);
    }

    [Fact]
    public void AddAtTheCursorChangesOneDigitWithoutCarry()
    {
        using var game = Open(14);
        // 5 + 5 on the ones writes 0 and carries nothing.
        game.Do("tap Grid4; tap Enter");
        Assert.Equal("4720", game.Display);

        game.Do("tap Clear; wait 1; tap Grid4");
        Assert.Equal("+ 5", ModeText(game));
        // One Left moves to the tens, where 2 + 5 gives 7 and 4775 wins.
        game.Do("tap Left; tap Enter");
        Assert.Equal(4775, Levels.currSumTotal);
        Assert.Equal("0", game.Moves);
        Assert.True(Won);
    }

    [Fact]
    public void SubtractAtTheCursorWrapsBelowZero()
    {
        using var game = Open(15);
        // 0 - 2 gives 8 and 1 - 2 gives 9, with no borrow.
        (int, int)[] cases = { (4705, 4785), (4715, 4795), (4735, 4715) };
        foreach (var (before, after) in cases)
        {
            From(game, before);
            game.Do("tap Grid4; tap Left; tap Enter");
            Assert.Equal(after.ToString(), game.Display);
            Assert.Equal(8, Levels.currNumOfTries);
        }

        game.Do("tap Clear; wait 1; tap Grid4; tap Left; tap Left");
        Assert.Equal("- 2", ModeText(game));
        // Two Lefts reach the hundreds, where Cursor2 shows 7; 7 - 2 gives 4525.
        Assert.Equal("7", Cursor(game, 2));
        game.Do("tap Enter");
        Assert.Equal(4525, Levels.currSumTotal);
        Assert.True(Won);
    }

    [Fact]
    public void ReplaceWritesItsDigitUnderTheCursor()
    {
        using var game = Open(16);
        game.Do("tap Grid4");
        Assert.Equal("REPLACE 9", ModeText(game));
        // The cursor previews the new digit.
        Assert.Equal("9", Cursor(game, 0));
        // Two Lefts move to the hundreds, so 9 replaces 7 and 4925 wins.
        game.Do("tap Left; tap Left; tap Enter");
        Assert.Equal(4925, Levels.currSumTotal);
        Assert.Equal("0", game.Moves);
        Assert.True(Won);
    }

    [Fact]
    public void RoundRoundsToThePlaceOfTheCursor()
    {
        using var game = Open(17);
        (string, int)[] cases = { ("", 4725), ("tap Left;", 4730), ("tap Left; tap Left; tap Left;", 5000) };
        foreach (var (moves, after) in cases)
        {
            From(game, 4725);
            game.Do("tap Grid4;" + moves + "tap Enter");
            Assert.Equal(after.ToString(), game.Display);
        }

        game.Do("tap Clear; wait 1; tap Grid4; tap Left; tap Left");
        Assert.Equal("ROUND", ModeText(game));
        game.Do("tap Enter");
        // At the hundreds 4725 rounds down to 4700.
        Assert.Equal(4700, Levels.currSumTotal);
        Assert.True(Won);
    }

    [Fact]
    public void AbcTurnsDigitsIntoLettersAndAWordGoalWins()
    {
        using var game = Open(18);
        game.Do("tap Grid3; tap Grid4; tap Up");
        Assert.Equal("4I", game.Display);
        game.Do("tap Left; tap Up");
        Assert.Equal("HI", game.Display);
        // Turning digits into letters with Up and Down spends no move; Enter spends it and the
        // word is compared through currSumString.
        Assert.Equal("1", game.Moves);
        game.Do("tap Down; tap Up; tap Enter");
        Assert.Equal("HI", Levels.currSumString);
        Assert.Equal("0", game.Moves);
        Assert.True(Won);
    }

    [Fact]
    public void ShiftRotatesTheDigitsWithEachArrow()
    {
        using var game = Open(19);
        game.Do("tap Grid4");
        Assert.Equal("SHIFT", ModeText(game));
        // Each arrow rotates the whole number one place: Right turns 1234 into 4123, two Lefts
        // give 2341, one more gives 3412.
        game.Do("tap Right");
        Assert.Equal("4123", game.Display);
        game.Do("tap Left; tap Left");
        Assert.Equal("2341", game.Display);
        game.Do("tap Left");
        Assert.Equal("1", game.Moves);
        game.Do("tap Enter");
        Assert.Equal(3412, Levels.currSumTotal);
        Assert.True(Won);
    }

    [Fact]
    public void NumLockKeepsADigitThroughTheNextOperation()
    {
        using var game = Open(20);
        game.Do("tap Grid4");
        Assert.Equal("NUMLOCK", ModeText(game));
        // Enter locks a digit and spends a move.
        game.Do("tap Enter");
        Assert.Equal("1", game.Moves);
        // 15 x 2 = 30, and the locked 5 comes back.
        game.Do("tap Grid3");
        Assert.Equal(35, Levels.currSumTotal);
        Assert.True(Won);

    }

    [Fact]
    public void NumLockKeepsADigitThroughACursorOperationAndTheGoalSeesItBack()
    {
        using var game = Game.AtLevel(20);
        game.Do("wait 12");
        // Level 20 with a digit-add beside the NumLock and a goal that only the number without
        // its locked digit would meet.
        LevelsScript.oneFreeformLevel level = LevelDataManager.Instance.allSavedLevels.First(l => l.levelID == 20);
        level.allOperations[5] = new LevelsScript.oneOperation { thisString = "5", anotherString = "5", thisOperator = LevelsScript.operatorType.AddCursor };
        level.finalTotal = new[] { "10" };
        level.numOfTries = 4;
        // NumLock, then the digit-add, each confirmed by Enter, leave 15 with two of the four
        // tries spent and the level not yet won.
        game.Do("tap Enter; wait 2; tap Grid4; tap Enter; tap Grid5; tap Enter");
        Assert.Equal("15", game.Display);
        Assert.Equal("2", game.Moves);
        Assert.Equal(ManagerScript.gameState.playinglevel, Manager.currGameState);
        // The lock is gone: the next digit-add changes the ones.
        game.Do("tap Grid5; tap Enter");
        // Adding 5 to the ones digit 5 of 15 writes 0 with no carry, reaching the goal of 10.
        Assert.Equal(10, Levels.currSumTotal);
        Assert.True(Won);
    }
}
