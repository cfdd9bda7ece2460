/*
 * Checks the start-up flow through a scripted Game session. Left alone for twelve seconds, the
 * intro ends on the menu with STORY highlighted, and seenIntro is saved as 1. A tap on the screen
 * block three seconds in skips the intro, and seenIntro stays 0. In both cases a Right tap then
 * moves the highlight to DAILY.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheIntroPlaysAndEndsOnTheMenu()
    {
        using var game = new Game();
        // The STORY label is not shown until the intro has run, so Text returns null here.
        Assert.Null(game.Text("Canvas/MenuPanel/MenuButtons/Story/Label"));
        game.Do("wait 12");
        Assert.Equal(ManagerScript.gameState.menu, GameObject.FindGameObjectWithTag("GameController").GetComponent<ManagerScript>().currGameState);
        Assert.True(MenuAnimationScript.Instance.showedIntro);
        string screen = game.Screen;
        Assert.Contains("MenuButtons/Story/Highlight/Text: > STORY <", screen);
        Assert.Contains("MenuButtons/Daily/Label: DAILY", screen);
        Assert.Contains("MenuButtons/SettingsEntry/Label: SETTINGS", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("seenIntro"));

        game.Do("tap Right");
        Assert.Contains("MenuButtons/Daily/Highlight/Text: > DAILY <", game.Screen);
        Assert.DoesNotContain("> STORY <", game.Screen);
    }

    [Fact]
    public void ATapOnTheScreenBlockSkipsTheIntro()
    {
        using var game = new Game();
        game.Do("wait 3; tap ScreenBlock");
        Assert.True(MenuAnimationScript.Instance.showedIntro);
        Assert.Contains("MenuButtons/Story/Label: STORY", game.Screen);
        Assert.Equal(0, PlayerPrefs.GetInt("seenIntro"));
        game.Do("tap Right");
        Assert.Contains("> DAILY <", game.Screen);
    }
}
