/*
 * Drives the daily challenge through the scripted Game harness: each test starts a run with chosen
 * PlayerPrefs, sends taps and waits with Do, then checks on-screen text and the stored
 * "dailyLevel" and "dailyDate" prefs. Those two prefs carry daily progress between runs, so the
 * date tests seed them before startup and read them back after the startup wait, when the game has
 * already compared the stored date with today.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

public class DailyTests
{

    /// <summary>
    /// Local date in the same yyyy-MM-dd form the game writes to "dailyDate"; seeding it marks the
    /// stored progress as today's, so the game keeps it instead of resetting.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    static string Level(Game game) => game.Text("Canvas/Game/Screen/Level");

    /// <summary>
    /// Start is the START label inside the daily panel and Complete the banner shown in its place
    /// once every daily level is done; Text returns null when the object is not shown.
    /// </summary>
    const string Start = "Canvas/DailyPanel/DailyButtons/DailyStart/Label";
    const string Complete = "Canvas/DailyPanel/DailyComplete";

    [Fact]
    public void DailyOnTheMenuOpensThePanelAndBackReturns()
    {
        using var game = new Game();
        // The wait lets the intro reach the menu; Right moves from STORY to DAILY, and Enter opens
        // the panel behind the transition.
        game.Do("wait 12; tap Right; tap Enter; wait 2");
        Assert.Equal("DAILY CHALLENGE", game.Text("Canvas/DailyPanel/DailyChallenge"));
        Assert.Contains("DailyStart/Highlight/Text: > START <", game.Screen);
        game.Do("tap Right");
        Assert.Contains("DailyBack/Highlight/Text: > BACK <", game.Screen);
        Assert.DoesNotContain("> START <", game.Screen);
        game.Do("tap Left");
        Assert.Contains("> START <", game.Screen);

        // With BACK selected, Enter returns to the menu, where DAILY is still the highlighted
        // entry.
        game.Do("tap Right; tap Enter; wait 2");
        Assert.Null(game.Text(Start));
        Assert.Contains("> DAILY <", game.Screen);

        // Reopens the panel and taps DailyBack by name, which returns to the menu just as Enter on
        // BACK does.
        game.Do("tap Enter; wait 2; tap DailyBack; wait 2");
        Assert.Null(game.Text(Start));
        Assert.Equal(ManagerScript.gameState.menu, Manager.currGameState);
    }

    [Fact]
    public void AWholeDailyRunFromTheIntroToChallengeComplete()
    {
        using var game = Game.AtLevel(3, ("dailyLevel", 1), ("dailyDate", Today));
        // The second Enter presses START; with "dailyLevel" at 1 the intro plays before any level.
        game.Do("wait 12; tap Right; tap Enter; wait 1; tap Enter; wait 3");
        // Clicky's intro comes first; the counter has moved past the intro.
        Assert.Equal("NEXT", game.Button(1));
        Assert.Equal(2, PlayerPrefs.GetInt("dailyLevel"));
        // Both Grid1 taps answer intro lines; the wait between them lets the second line appear.
        game.Do("tap Grid1; wait 8; tap Grid1; wait 3");

        // For daily levels 2 to 10, the button indices to tap in order and the goal each level
        // shows; entry i belongs to level i + 2, so i = 7 is level 9, solved with Grid0, Grid1 and
        // Grid2 to reach 39.
        string[] solutions = { "0,1", "1,0", "0,1", "1,0", "0,1", "0,1", "0,1", "0,1,2", "0,1,2" };
        string[] goals = { "8", "22", "20", "25", "25", "99", "50", "39", "100" };
        for (int i = 0; i < solutions.Length; i++)
        {
            int level = i + 2;
            Assert.Equal(level.ToString(), Level(game));
            Assert.Equal(goals[i], game.Text("Canvas/Game/Goals/Goal0/Text"));
            foreach (string button in solutions[i].Split(','))
                game.Do("tap Grid" + button);
            game.Do("wait 4");
            // A win advances the counter at once, before the OK button is dismissed.
            Assert.Equal(level + 1, PlayerPrefs.GetInt("dailyLevel"));
            Assert.Equal("OK", game.Button(8));
            game.Do("tap Grid8; wait 4");
            // Level 10 is the last, so after it no next-level line is tapped and the run ends on
            // the completed panel.
            if (level < 10)
                game.Do("tap Grid1; wait 3");
        }

        // 11 is one past the last daily level and is how a finished daily is stored.
        Assert.Equal(11, PlayerPrefs.GetInt("dailyLevel"));
        Assert.Equal("CHALLENGE COMPLETE", game.Text(Complete));
        Assert.Null(game.Text(Start));
        // The daily run leaves the story level seeded by AtLevel untouched.
        Assert.Equal(3, PlayerScript.Instance.currLevel);

        game.Do("tap DailyBack; wait 2; tap Enter; wait 2");
        Assert.Equal("CHALLENGE COMPLETE", game.Text(Complete));
        Assert.Null(game.Text(Start));
    }

    [Fact]
    public void ANewDayStartsTheDailyOverTheSameDayKeepsItDone()
    {
        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        using (var game = Game.AtLevel(3, ("dailyLevel", 11), ("dailyDate", yesterday)))
        {
            game.Do("wait 12");
            // A stored date other than today resets the counter to 1 and stamps today at startup,
            // so yesterday's finished daily offers START again.
            Assert.Equal(1, PlayerPrefs.GetInt("dailyLevel"));
            Assert.Equal(Today, PlayerPrefs.GetString("dailyDate"));
            game.Do("tap Right; tap Enter; wait 2");
            Assert.Equal("START", game.Text(Start));
            Assert.Null(game.Text(Complete));
        }

        using (var game = Game.AtLevel(3, ("dailyLevel", 11), ("dailyDate", Today)))
        {
            game.Do("wait 12");
            Assert.Equal(11, PlayerPrefs.GetInt("dailyLevel"));
            // Same date with the counter at 11: the finished state stays and the START button
            // object is inactive.
            Assert.False(CursorScript.Instance.dailyStartButton.activeSelf);
        }
    }

    [Fact]
    public void ANewPlayersFirstDailyStartShowsTheTutorialThenTheDailyIntro()
    {
        using var game = new Game();
        game.Do("wait 12; tap Right; tap Enter; wait 1; tap Enter; wait 3");
        Assert.NotNull(game.Text("Canvas/TutorialPanel/Step1"));
        // The tutorial's talk is Clicky's level-1 talk, with its question.
        bool question = false;
        int lines = 0;
        // Taps through the tutorial until it sets "tutorialPlayed"; the 20-line cap ends the loop
        // if that never happens, and the assertions below then fail instead of the test hanging.
        while (PlayerPrefs.GetInt("tutorialPlayed") != 1 && lines < 20)
        {
            question |= game.Button(0) == "NO";
            game.Do("tap Grid1; wait 1.5");
            lines++;
        }
        Assert.True(question);
        Assert.True(lines >= 8, lines + " lines");

        // Then the daily intro, then daily level 2.
        game.Do("wait 1");
        // The tutorial hands straight over to the daily intro, which has already moved the counter
        // to 2 as in a returning player's run.
        Assert.Equal(2, PlayerPrefs.GetInt("dailyLevel"));
        Assert.Equal("NEXT", game.Button(1));
        game.Do("tap Grid1; wait 8; tap Grid1; wait 3");
        Assert.Equal("2", Level(game));
        Assert.Equal("8", game.Text("Canvas/Game/Goals/Goal0/Text"));
    }
}
