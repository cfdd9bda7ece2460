/*
 * Exercises the level editor reached from the menu's EDIT entry: panels opened by named taps
 * change the current level held by LevelDataManager, and each change is read back from the board's
 * text and from levels.json in the run's data directory. Create flips the board between the edit
 * state, where buttons and fields are changed, and play, where taps are recorded to build goals
 * and hint orders. Saved parses the file right after the step that should have written it, so
 * persistence is checked without any separate save action.
 */
using UnityEngine;
using Xunit;
using static Game;

public class EditorTests
{

    /// <summary>
    /// Singleton holding the level being edited, its pending goals and hints, and the list of saved
    /// levels.
    /// </summary>
    static LevelDataManager Editor => LevelDataManager.Instance;

    // A player with the editor unlocked picks the menu's EDIT entry (STORY, DAILY, SETTINGS, EDIT).
    static Game Open()
    {
        // levelEdit unlocks the editor, tutorialPlayed skips the first-run tutorial and both
        // levels at 1 keep the story where a new player would be.
        Game game = new Game("English", ("levelEdit", 1), ("tutorialPlayed", 1), ("playerlevel", 1), ("playerhighestlevel", 1));
        game.Do("wait 12; tap Right; tap Right; tap Right; tap Enter; wait 3");
        return game;
    }

    static LevelsScript.oneFreeformLevel[] Saved(Game game)
    {
        // The file holds a JSON object wrapping the level array, which JsonHelper unwraps into
        // oneFreeformLevel entries.
        return JsonHelper.FromJson<LevelsScript.oneFreeformLevel>(File.ReadAllText(Path.Combine(game.DataDir, "levels.json")));
    }

    /// <summary>
    /// Single throws unless exactly one saved level has the id, so a missing or duplicated entry
    /// fails the test.
    /// </summary>
    static LevelsScript.oneFreeformLevel Saved(Game game, int id) => Saved(game).Single(l => l.levelID == id);

    /// <summary>
    /// Numeric readout of one editor panel, such as MovesPanel, TotalPanel or LevelPanel.
    /// </summary>
    static string Panel(Game game, string panel) => game.Text("Canvas/Editor/" + panel + "/Value");

    [Fact]
    public void TheEditEntryBuildsTheBoardAndCreateSwitchesBetweenEditAndPlay()
    {
        using var game = Open();
        // Entering the editor puts the cursor in edit mode while the board waits for Create; an
        // empty button shows " 0".
        Assert.Equal(CursorScript.gameMode.edit, CursorScript.Instance.currGameMode);
        Assert.Equal("EDIT", game.Text("Canvas/Game/Board/Create/Top/Text"));
        Assert.Equal(" 0", game.Button(4));
        Assert.Null(game.Text("Canvas/Editor/Save/Label"));

        // The first Create switches to the edit state and shows SAVE.
        game.Do("tap Create");
        Assert.Equal(ManagerScript.gameState.edit, Manager.currGameState);
        Assert.Equal("SAVE", game.Text("Canvas/Editor/Save/Label"));
        // In the edit state a button tap opens its panel; the short wait lets the panel appear.
        game.Do("tap Grid4; wait 0.3");
        Assert.Equal("OK", game.Text("Canvas/Editor/ButtonPanel/ButtonDone/Label"));
        game.Do("tap OpAdd; tap Num7");
        Assert.Equal("+ 7", game.Text("Canvas/Editor/ButtonPanel/ButtonPreview/Top/Text"));
        game.Do("tap ButtonDone; wait 0.3");
        Assert.Null(game.Text("Canvas/Editor/ButtonPanel/ButtonDone/Label"));
        Assert.Equal("+ 7", game.Button(4));

        // The second Create goes back to play, so EditMoves opens nothing and a button tap presses
        // the button instead of editing it.
        game.Do("tap Create; tap EditMoves; wait 0.3");
        Assert.Equal(ManagerScript.gameState.playinglevel, Manager.currGameState);
        Assert.Null(game.Text("Canvas/Editor/Save/Label"));
        Assert.Null(game.Text("Canvas/Editor/MovesPanel/MovesDone/Label"));
        game.Do("tap Grid4; wait 0.3");
        Assert.Null(game.Text("Canvas/Editor/ButtonPanel/ButtonDone/Label"));
    }

    // Level 99 with two buttons, moves, a starting total, a portal and a goal recorded in play,
    // then the file read back.
    [Fact]
    public void ANewLevelMadeInThePanelsIsWrittenToTheLevelsFile()
    {
        using var game = Open();
        // Count taken before, so the new level can be shown to add exactly one entry.
        int template = Editor.allSavedLevels.Length;
        // The digits build the id 9 then 99; LevelDone loads that id, which has no saved level, so
        // the board starts empty.
        game.Do("tap Create; tap EditLevel; tap Num9; tap Num9; tap LevelDone; wait 0.3");
        Assert.Equal("99", game.Text("Canvas/Game/Screen/Level"));
        game.Do("tap Grid0; tap OpAdd; tap Num5; tap ButtonDone");
        game.Do("tap Grid1; tap OpMultiply; tap Num2; tap ButtonDone");
        // Moves 3 and starting total 1.
        game.Do("tap EditMoves; tap Num3; tap MovesDone; tap EditTotal; tap Num1; tap TotalDone");
        game.Do("tap EditPortals; tap PortalTop2; tap PortalBottom1; tap PortalsDone; wait 0.3");
        Assert.Equal("3", game.Moves);
        Assert.Equal("1", game.Display);
        Assert.Equal("[portal-out]", game.Text("Canvas/Game/Screen/TopPortal1"));

        // 1 + 5 = 6, x 2 = 12; the portal takes the tens digit down to the ones: 2 + 1 = 3.
        game.Do("tap Create; tap Grid0; tap Grid1; tap EditGoals; wait 0.3");
        Assert.Equal("3", game.Display);
        Assert.Equal("3", game.Text("Canvas/Game/Goals/Goal0/Text"));

        string file = File.ReadAllText(Path.Combine(game.DataDir, "levels.json"));
        // The wrapper form that the array parsing in Saved relies on.
        Assert.StartsWith("{ \"Items\": [", file);
        Assert.Equal(template + 1, Saved(game).Length);
        var level = Saved(game, 99);
        Assert.Equal(1, level.startingTotal);
        Assert.Equal(3, level.numOfTries);
        Assert.Equal(new[] { "3" }, level.finalTotal);
        Assert.Equal(new[] { "0,1" }, level.stepsSequence);
        Assert.Equal(new[] { 0, 1 }, level.portals);
        Assert.Equal(LevelsScript.operatorType.Add, level.allOperations[0].thisOperator);
        Assert.Equal("5", level.allOperations[0].thisString);
        Assert.Equal(LevelsScript.operatorType.Multiply, level.allOperations[1].thisOperator);
        // Slot 2 was never set, so it is saved as Blank.
        Assert.Equal(LevelsScript.operatorType.Blank, level.allOperations[2].thisOperator);
    }

    [Fact]
    public void AnExistingIdLoadsItsLevelForChangeAndANewIdStartsEmpty()
    {
        using var game = Open();
        // Id 3 has a saved level, so its buttons, goal, start and moves load onto the board.
        game.Do("tap Create; tap EditLevel; tap Num3; tap LevelDone; wait 0.3");
        Assert.Equal("x 3", game.Button(3));
        Assert.Equal("/ 2", game.Button(4));
        Assert.Equal("6", game.Text("Canvas/Game/Goals/Goal0/Text"));
        Assert.Equal("4", game.Display);
        Assert.Equal("2", game.Moves);
        // LevelIdUp previews level 4 (goal 22); LevelIdDown returns to 3 and LevelDone loads it
        // again.
        game.Do("tap EditLevel; tap LevelIdUp; wait 0.3");
        Assert.Equal("22", game.Text("Canvas/Game/Goals/Goal0/Text"));
        game.Do("tap LevelIdDown; tap LevelDone; wait 0.3");

        // NumClear empties the old 2 before 5 is typed, giving / 5; each Done writes level 3 to
        // the file.
        game.Do("tap Grid4; tap NumClear; tap Num5; tap ButtonDone; tap EditMoves; tap Num4; tap MovesDone");
        Assert.Equal("/ 5", game.Button(4));
        var level = Saved(game, 3);
        Assert.Equal("5", level.allOperations[4].thisString);
        Assert.Equal(4, level.numOfTries);
        Assert.Equal(new[] { "6" }, level.finalTotal);
        // Only the level being edited changes; level 2 keeps its two moves.
        Assert.Equal(2, Saved(game, 2).numOfTries);

        // NumClear comes first, otherwise 5 and 0 would extend the id 3; 50 has no saved level, so
        // everything starts empty, and the entry is written at once with no goals.
        game.Do("tap EditLevel; tap NumClear; tap Num5; tap Num0; tap LevelDone; wait 0.3");
        Assert.Equal(" 0", game.Button(4));
        Assert.Null(game.Text("Canvas/Game/Goals/Goal0/Text"));
        Assert.Equal("0", game.Display);
        Assert.Equal("0", game.Moves);
        Assert.Empty(Saved(game, 50).finalTotal);
        Assert.Equal(4, Saved(game, 3).numOfTries);
    }

    // The loaded level is played with its own goals, not those of the level before it.
    [Fact]
    public void ALevelLoadedByIdWinsOnItsGoal()
    {
        using var game = Open();
        // The waits let the loaded level settle before Create switches to play.
        game.Do("tap Create; tap EditLevel; tap Num3; tap LevelDone; wait 0.5; tap Create; wait 0.5");
        game.Do("tap Grid3; tap Grid4");
        // From 4, Grid3 (x 3) gives 12 and Grid4 (/ 2) gives 6, level 3's goal, so the level ends
        // with the happy face.
        Assert.Equal(ManagerScript.gameState.levelended, Manager.currGameState);
        Assert.Equal("[clicky-happy]", game.Text("Canvas/Game/Screen/ClickyFace"));
    }

    // As in the engine, a handler's exception is logged and the game goes on.
    [Fact]
    public void AnExceptionInATapIsLoggedAndTheBoardStays()
    {
        using var game = Open();
        game.Do("tap Create; tap EditGoals; wait 0.5");
        // Logged runs the taps and returns what was logged; slot 5 lies past the goals the new
        // level has.
        Assert.Contains("ArgumentOutOfRangeException", game.Logged("tap GoalSlot5"));
        Assert.Equal("EDIT", game.Text("Canvas/Game/Board/Create/Top/Text"));
        Assert.Equal("OK", game.Text("Canvas/Editor/GoalPanel/GoalsDone/Label"));
    }

    [Fact]
    public void TheNumpadIgnoresDigitsPastEachFieldsLengthAndClearsToZero()
    {
        using var game = Open();
        // The moves field takes three digits, so the fourth is ignored.
        game.Do("tap Create; tap EditMoves; tap Num1; tap Num2; tap Num3; tap Num4");
        Assert.Equal("123", Panel(game, "MovesPanel"));
        game.Do("tap NumClear");
        Assert.Equal("0", Panel(game, "MovesPanel"));
        // After a clear the shown 0 is replaced rather than extended, so 0 then 8 reads "8".
        game.Do("tap Num0; tap Num8; tap MovesDone");
        Assert.Equal("8", game.Moves);

        // The total field takes six digits, the level id three.
        game.Do("tap EditTotal; tap Num1; tap Num2; tap Num3; tap Num4; tap Num5; tap Num6; tap Num7");
        Assert.Equal("123456", Panel(game, "TotalPanel"));
        game.Do("tap TotalDone; tap EditLevel; tap Num1; tap Num2; tap Num3; tap Num4");
        Assert.Equal("123", Panel(game, "LevelPanel"));
        game.Do("tap LevelDone");
        Assert.Equal(123, Editor.currentLevel.levelID);

        // One value goes to both strings; Convert takes each on its own.
        game.Do("tap Grid0; tap OpSubtract; tap Num4; tap Num4; tap Num4; tap Num4");
        Assert.Equal("- 444", game.Text("Canvas/Editor/ButtonPanel/ButtonPreview/Top/Text"));
        Assert.Equal("444", game.Text("Canvas/Editor/ButtonPanel/Value2"));
        // After NumClear each Convert value is chosen with EditValue1 or EditValue2 and typed on
        // its own, giving 1 => 7, saved as thisString and anotherString.
        game.Do("tap OpConvert; tap NumClear; tap EditValue1; tap Num1; tap EditValue2; tap Num7; tap ButtonDone");
        Assert.Equal("1 => 7", game.Button(0));
        var op = Saved(game, 123).allOperations[0];
        Assert.Equal(("1", "7", LevelsScript.operatorType.Convert), (op.thisString, op.anotherString, op.thisOperator));
    }

    [Fact]
    public void PlayInEditModeRecordsTheHintOrderAndTheGoalsControlAddsTheShownNumber()
    {
        using var game = Open();
        // The untouched level starts from 0 with Grid0 + 2 and Grid1 + 3; the last Create goes to
        // play.
        game.Do("tap Create; tap Grid0; tap OpAdd; tap Num2; tap ButtonDone; tap Grid1; tap OpAdd; tap Num3; tap ButtonDone");
        game.Do("tap EditMoves; tap Num3; tap MovesDone; tap Create");

        // The starting total is no goal; Clear starts the order again.
        game.Do("tap EditGoals; tap Grid0; tap Clear; wait 0.5; tap Grid1; tap Grid0; tap EditGoals");
        Assert.Equal("5", game.Display);
        Assert.Equal(new[] { "5" }, Editor.currentLevel.finalTotal);
        Assert.Equal(new[] { "1,0" }, Editor.currentLevel.stepsSequence);

        // The same number twice is one goal.
        game.Do("tap EditGoals; tap Grid1; tap EditGoals");
        Assert.Equal(new[] { "5", "8" }, Editor.currentLevel.finalTotal);
        Assert.Equal(new[] { "1,0", "1,0,1" }, Editor.currentLevel.stepsSequence);
        Assert.Equal("1,0,1", Editor.hintOrder);
        // A new level never given an id is saved under 0.
        Assert.Equal(new[] { "1,0", "1,0,1" }, Saved(game, 0).stepsSequence);
    }

    [Fact]
    public void AGoalSlotDeletesItsGoalAndHintWhichGoalsDoneStoresAndHidePanelsDrops()
    {
        using var game = Open();
        // Level 3 is loaded, played with Grid3 (4 x 3 = 12), 12 is recorded as a second goal with
        // hint "3", and Create returns to edit.
        game.Do("tap Create; tap EditLevel; tap Num3; tap LevelDone; tap Create; tap Grid3; tap EditGoals; tap Create");
        Assert.Equal(new[] { "6", "12" }, Editor.currentLevel.finalTotal);
        Assert.Equal(new[] { "3,4", "3" }, Editor.currentLevel.stepsSequence);

        game.Do("tap EditGoals; wait 0.3");
        Assert.Equal("12", game.Text("Canvas/Editor/GoalPanel/GoalSlots/GoalSlot1/Text"));
        // GoalSlot0 marks goal 6 for deletion, but HidePanels closes the panel without storing, so
        // both goals and hints remain.
        game.Do("tap GoalSlot0; tap HidePanels");
        Assert.Equal(new[] { "6", "12" }, Editor.goals);
        Assert.Equal(new[] { "3,4", "3" }, Editor.hints);

        // This time GoalsDone stores the deletion of goal 12 with its hint, and the file follows.
        game.Do("tap EditGoals; tap GoalSlot1; tap GoalsDone; wait 0.3");
        Assert.Equal("6", game.Text("Canvas/Game/Goals/Goal0/Text"));
        Assert.Null(game.Text("Canvas/Game/Goals/Goal1/Text"));
        var level = Saved(game, 3);
        Assert.Equal(new[] { "6" }, level.finalTotal);
        Assert.Equal(new[] { "3,4" }, level.stepsSequence);
    }

    [Fact]
    public void TheSecretCodeUnlocksTheEditorAndResetLocksItAgainKeepingTheSavedLevels()
    {
        using var game = Game.AtLevel(1);
        game.Do("wait 12; tap Right; tap Right; tap Enter; wait 2");
        // Two Rights from STORY reach SETTINGS; the eight arrow taps are the code, and
        // SettingsBack returns to the menu with the editor entries.
        game.Do("tap Up; tap Up; tap Down; tap Down; tap Left; tap Right; tap Left; tap Right; tap SettingsBack; wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("levelEdit"));
        Assert.Equal("EDIT", game.Text("Canvas/MenuPanel/EditMenuButtons/Edit/Label"));

        // Right moves from SETTINGS to EDIT; level 1 is then given 9 moves.
        game.Do("tap Right; tap Enter; wait 3; tap Create; tap EditLevel; tap Num1; tap LevelDone; tap EditMoves; tap Num9; tap MovesDone");
        Assert.Equal(9, LevelsScript.Instance.allLevelsFreeform.Single(l => l.levelID == 1).numOfTries);
        // Back at the menu Right selects RESET; resetting locks the editor and brings back the
        // plain menu buttons while the edited level list is kept.
        game.Do("tap Menu; wait 3; tap Right; tap Enter; wait 1");
        Assert.Equal(9, LevelsScript.Instance.allLevelsFreeform.Single(l => l.levelID == 1).numOfTries);
        Assert.Equal(0, PlayerPrefs.GetInt("levelEdit"));
        Assert.False(PlayerScript.Instance.levelEdit);
        Assert.Null(game.Text("Canvas/MenuPanel/EditMenuButtons/Edit/Label"));
        Assert.Equal("STORY", game.Text("Canvas/MenuPanel/MenuButtons/Story/Label"));

        // The code starts over and unlocks the editor again.
        game.Do("tap Left; tap Left; tap Enter; wait 2");
        game.Do("tap Up; tap Up; tap Down; tap Down; tap Left; tap Right; tap Left; tap Right; tap SettingsBack; wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("levelEdit"));
        Assert.Equal("EDIT", game.Text("Canvas/MenuPanel/EditMenuButtons/Edit/Label"));
    }
}
