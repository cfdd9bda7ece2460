/*
 * Plays the game through the Game harness with scripted commands (wait, tap, key) and checks what
 * the screen shows: Clicky's talk after a win, the first-time tutorial and its question, Clicky's
 * face, the finale with its world map, and the start's key shortcuts. Texts are read by object
 * path and buttons by grid index, and a tap on GridN presses the button whose label Button(N)
 * returns. Each test opens its own game in a using block, and PlayerPrefs values and script state
 * are read straight from the running scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ClickyTests
{

    /// <summary>
    /// Returns null while no level number is on screen; the tutorial test loops on that to tell
    /// when play has begun.
    /// </summary>
    static string Level(Game game) => game.Text("Canvas/Game/Screen/Level");

    static string Face(Game game) => game.Text("Canvas/Game/Screen/ClickyFace");

    // Every text the display shows while the given game time passes, in order.
    static List<string> Watch(Game game, float seconds, string path = "Canvas/Game/Screen/Display")
    {
        var seen = new List<string>();
        // One 0.1 s step per tenth of the requested time: 3 seconds gives 30 steps, and a
        // fractional time rounds up, so 0.25 gives steps 0, 1 and 2.
        for (int step = 0; step < seconds * 10; step++)
        {
            game.Do("wait 0.1");
            string text = game.Text(path);
            // Only changes are kept, and null is skipped without resetting the comparison: a run
            // showing A, null, A records A once, while A, B, A records all three.
            if (text != null && (seen.Count == 0 || seen[seen.Count - 1] != text))
                seen.Add(text);
        }
        return seen;
    }

    [Fact]
    public void OkAfterAWinStartsTheNewLevelsTalkAndYesLoadsThatLevel()
    {
        using var game = Game.AtLevel(1);
        game.Do("wait 12; tap Enter; wait 2; tap Grid4; tap Grid4; wait 3");
        // After the winning taps the OK button sits in grid slot 8 and Clicky looks happy.
        Assert.Equal("OK", game.Button(8));
        Assert.Equal("[clicky-happy]", Face(game));

        // Pressing OK starts Clicky's talk; during it only NEXT in slot 1 is offered, with no
        // choice in slot 0.
        game.Do("tap Grid8");
        List<string> shown = Watch(game, 3);
        Assert.Contains("NICE", shown);
        Assert.Contains("WORK!", shown);
        Assert.Equal("NEXT", game.Button(1));
        Assert.Null(game.Button(0));

        // NEXT ends the talk and loads level 2, whose display starts at 0 with its own operator
        // buttons.
        game.Do("tap Grid1; wait 2");
        Assert.Equal("2", Level(game));
        Assert.Equal("0", game.Display);
        Assert.Equal("+ 5", game.Button(3));
        Assert.Equal("- 2", game.Button(4));
    }

    // MENU while Clicky still talks, then STORY: the level shows its texts and its own number.
    [Fact]
    public void StoryFromTheMenuDuringClickysTalkShowsTheWholeNextLevel()
    {
        using var game = Game.Open(2);
        // MENU is tapped while Clicky is still talking after the win, then Enter starts STORY
        // again.
        game.Do("tap Grid3; tap Grid4; wait 3; tap Grid8; wait 1; tap Menu; wait 2; tap Enter; wait 3");
        Assert.Equal("3", Level(game));
        Assert.Equal("2", game.Moves);
        Assert.Equal("GOAL", game.Text("Canvas/Game/Goals/GoalLabel"));
        Assert.Equal("4", game.Display);
    }

    [Fact]
    public void ANewPlayersFirstStoryStartShowsTheTutorialOnce()
    {
        using var game = new Game();
        // A fresh game has no tutorialPlayed flag, so the first STORY start runs the tutorial
        // panel and its talk.
        game.Do("wait 12; tap Enter");
        // The first line is written with '_': it scrolls through the display six characters at a time.
        List<string> shown = Watch(game, 5);
        Assert.Contains("THERE!", shown);
        Assert.Contains("CLICKY", shown);
        Assert.NotNull(game.Text("Canvas/TutorialPanel/Step1"));
        Assert.Null(game.Text("Canvas/TutorialPanel/Arrow1"));

        // Each tap on the panel moves it one step: the first shows Arrow1, the second swaps it for
        // Arrow2.
        game.Do("tap TutorialPanel");
        Assert.NotNull(game.Text("Canvas/TutorialPanel/Arrow1"));
        game.Do("tap TutorialPanel");
        Assert.Null(game.Text("Canvas/TutorialPanel/Arrow1"));
        Assert.NotNull(game.Text("Canvas/TutorialPanel/Arrow2"));

        int lines = 0;
        bool question = false;
        // Taps NEXT or SURE in slot 1 once per line until a level number appears; the cap of 20
        // makes a stuck talk fail the test instead of looping forever.
        while (Level(game) == null && lines < 20)
        {
            // Remembers whether any line offered NO in slot 0, which is the tutorial's question.
            question |= game.Button(0) == "NO";
            Assert.NotNull(game.Button(1));
            game.Do("tap Grid1; wait 1.5");
            lines++;
        }
        Assert.True(lines >= 8, lines + " lines");
        Assert.True(question);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialPlayed"));
        Assert.Equal("1", Level(game));
        Assert.Equal("+ 1", game.Button(4));
        Assert.Null(game.Text("Canvas/TutorialPanel/Step1"));

        // The second STORY start finds tutorialPlayed set, so neither the panel nor a talk button
        // appears.
        game.Do("tap Menu; wait 2; tap Enter; wait 3");
        Assert.Equal("1", Level(game));
        Assert.Null(game.Text("Canvas/TutorialPanel/Step1"));
        Assert.Null(game.Button(1));
    }

    [Fact]
    public void NoOnTheTutorialsQuestionSkipsToLineSix()
    {
        using var game = new Game();
        // Waiting 5 s lets the scrolling first line finish; one NEXT then reaches the question
        // with NO and SURE.
        game.Do("wait 12; tap Enter; wait 5; tap Grid1; wait 1");
        Assert.Equal("NO", game.Button(0));
        Assert.Equal("SURE", game.Button(1));

        game.Do("tap Grid0");
        List<string> shown = Watch(game, 4);
        // NO jumps the speech index to 6, and the talk goes on with SURE alone.
        Assert.Equal(6, Manager.clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex);
        Assert.Contains("NEED", shown);
        Assert.Contains("HELP", shown);
        Assert.Null(game.Button(0));
        Assert.Equal("SURE", game.Button(1));
    }

    [Fact]
    public void ClickysFaceFollowsLosingAndPlayingAndStopsInTheMenu()
    {
        using var game = Game.AtLevel(2);
        game.Do("wait 12; tap Enter; wait 2");
        Assert.Equal("[clicky]", Face(game));
        // Two taps on Grid3 lose level 2 and turn the face sad; CLEAR brings the normal face back.
        game.Do("tap Grid3; tap Grid3; wait 1");
        Assert.Equal("[clicky-sad]", Face(game));
        game.Do("tap Clear; wait 1");
        Assert.Equal("[clicky]", Face(game));

        Image face = Manager.clickyMgr.GetComponent<ClickyScript>().face;
        // Counts distinct alpha values over ten 0.1 s samples: more than one shows the face is
        // animating, a single one after MENU shows it has stopped.
        var alphas = new HashSet<float>();
        for (int i = 0; i < 10; i++)
        {
            game.Do("wait 0.1");
            alphas.Add(face.color.a);
        }
        Assert.True(alphas.Count > 1);

        game.Do("tap Menu");
        alphas.Clear();
        for (int i = 0; i < 10; i++)
        {
            game.Do("wait 0.1");
            alphas.Add(face.color.a);
        }
        Assert.Single(alphas);
    }

    /// <summary>
    /// Wins the last story level from a fresh start, checks the finale scene is loaded, then taps
    /// OK and NEXT through Clicky's talk; the waits give each line time to finish before the next
    /// tap.
    /// </summary>
    static void WinTheLastLevelAndTalk(Game game)
    {
        game.Do("wait 12; tap Enter; wait 2; tap Grid4; tap Enter; tap Grid3; wait 3");
        Assert.True(SceneManager.GetSceneByName("FinaleScene v2").IsValid());
        Assert.Equal("OK", game.Button(8));
        game.Do("tap Grid8; wait 4; tap Grid1; wait 7; tap Grid1; wait 3");
        Assert.Equal("NEXT", game.Button(1));
        game.Do("tap Grid1");
    }

    [Fact]
    public void TheLastStoryLevelEndsWithTheWorldMapThenTheMenu()
    {
        using var game = Game.AtLevel(20);
        WinTheLastLevelAndTalk(game);

        // Level 21 of 200 is access point 1: satellite 1 comes online, then the next region's.
        List<string> points = Watch(game, 7, "Canvas/WorldMap/AccessPoint");
        // Both access point texts must appear within 7 seconds, and finishing the map stores
        // sawEnding.
        Assert.Contains("SATELLITE 1:", points);
        Assert.Contains("SATELLITE 2:", points);
        Assert.Equal("NORTH AFRICA", game.Text("Canvas/WorldMap/Region"));
        Assert.Equal(1, PlayerPrefs.GetInt("sawEnding"));

        // Three more seconds close the map and return to the menu with STORY selected.
        game.Do("wait 3");
        Assert.Null(game.Text("Canvas/WorldMap/AccessPoint"));
        Assert.Contains("> STORY <", game.Screen);
        Assert.Equal(ManagerScript.gameState.menu, Manager.currGameState);
    }

    // One past the last level, STORY plays the last one again, and MENU leaves it.
    [Fact]
    public void OnceTheEndingWasSeenTheLastLevelIsPlayedAgainWithoutTheMap()
    {
        // Presetting sawEnding skips the world map, so after the talk level 20 is played again.
        using var game = Game.AtLevel(20, ("sawEnding", 1));
        WinTheLastLevelAndTalk(game);
        List<string> points = Watch(game, 10, "Canvas/WorldMap/AccessPoint");
        Assert.Empty(points);
        Assert.False(MapManagerScript.Instance.worldMapPanel.activeSelf);
        Assert.Equal("20", Level(game));
        Assert.Equal(20, PlayerScript.Instance.currLevel);

        // Opening at 21, one past the last level, still shows level 20 with its starting display
        // of 15.
        using var after = Game.Open(21, ("sawEnding", 1));
        Assert.Equal("20", Level(after));
        Assert.Equal("15", after.Display);
        after.Do("tap Menu; wait 2");
        Assert.Contains("> STORY <", after.Screen);
    }

    [Fact]
    public void TheStartProgramsKeys()
    {
        using var game = Game.AtLevel(2);
        game.Do("wait 12; tap Enter; wait 2");

        // T shows the PEEL sticker after a moment and R removes it.
        game.Do("key T; wait 1.5");
        Assert.Equal("PEEL", game.Text("Canvas/Game/Sticker/StickerText"));
        game.Do("key R");
        Assert.Null(game.Text("Canvas/Game/Sticker/StickerText"));

        // N is ignored while isDebug is off, so the level stays 2; once it is on, N advances to
        // level 3.
        game.Do("key N; wait 1");
        Assert.Equal("2", Level(game));
        Manager.isDebug = true;
        game.Do("key N; wait 1");
        Assert.Equal("3", Level(game));

        game.Do("key U; wait 0.5");
        Assert.True(SceneManager.GetSceneByName("FinaleScene v2").IsValid());
        game.Do("key I; wait 2");
        Assert.Contains("> STORY <", game.Screen);
    }
}
