/*
 * Covers the main menu and the settings screen: the Settings helper waits out the intro and opens
 * settings, then tests move through the list with Up and Down, act with Enter, Left or Right, and
 * check labels, PlayerPrefs and singleton state. Sound, English and the editor unlock are stored
 * in prefs and read again when a new Game starts with them, which is how keeping them across runs
 * is checked. Store, link and sign-in actions are seen only through Logged and Printed output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// Paths of the settings list on the left and the button panel on the right.
    /// </summary>
    const string List = "Canvas/SettingsPanel/SettingsList/";
    const string Right = "Canvas/SettingsPanel/SettingsRight/";


    /// <summary>
    /// Alpha of the full-screen cover that hides screen changes.
    /// </summary>
    static float CoverAlpha => TransitionManagerScript.Instance.cover.color.a;

    // From the menu after the intro: SETTINGS is one step left of STORY.
    static Game Settings(Game game)
    {
        // Left wraps from STORY to SETTINGS.
        game.Do("wait 12; tap Left; tap Enter; wait 2");
        return game;
    }



    [Fact]
    public void TheMenuSelectsWithLeftAndRightAndEnterOpensBehindTheTransitionCover()
    {
        using var game = new Game();
        game.Do("wait 12");
        Assert.Contains("> STORY <", game.Screen);
        // The three entries wrap: two Rights reach SETTINGS and a third returns to STORY.
        game.Do("tap Right; tap Right");
        Assert.Contains("> SETTINGS <", game.Screen);
        game.Do("tap Right");
        Assert.Contains("> STORY <", game.Screen);
        game.Do("tap Left");
        Assert.Contains("> SETTINGS <", game.Screen);

        game.Do("tap Enter");
        // Enter raises the cover at once; the settings list is not yet shown behind it.
        Assert.Equal(1f, CoverAlpha);
        Assert.Null(game.Text(List + "Music/Label"));
        // After 1.2 s the cover is gone and settings is the current state.
        game.Do("wait 1.2");
        Assert.Equal(0f, CoverAlpha);
        Assert.Equal("MUSIC", game.Text(List + "Music/Label"));
        Assert.Equal(ManagerScript.gameState.settings, Manager.currGameState);

        // Back at the menu SETTINGS is still selected, so Left picks DAILY; the menu panel is
        // hidden while the daily panel is up.
        game.Do("tap SettingsBack; wait 2; tap Left; tap Enter; wait 2");
        Assert.Equal("DAILY CHALLENGE", game.Text("Canvas/DailyPanel/DailyChallenge"));
        Assert.Null(game.Text("Canvas/MenuPanel/MenuButtons/Story/Label"));
    }

    [Fact]
    public void LevelSelectStaysBetweenOneAndTheHighestLevelAndTheStoryStartsAtTheChosenLevel()
    {
        // AtLevel(20) makes 20 both the current and the highest level, so the selector starts
        // there.
        using var game = Settings(Game.AtLevel(20));
        string level = List + "LevelSelect/Value";
        Assert.Equal("20", game.Text(level));
        // LevelUp and Right both raise the value, and neither goes past the highest level.
        game.Do("tap LevelUp; tap Right");
        Assert.Equal("20", game.Text(level));

        // Held, the button repeats ever faster: more steps than one per 0.3 s.
        game.Do("hold LevelDown 3");
        int held = 20 - int.Parse(game.Text(level));
        // At a steady step per 0.3 s three seconds give 10 steps; more than 11 shows the repeat
        // speeding up.
        Assert.True(held > 11, "held 3 s: " + held + " steps");
        // Another 3 s hold and a Left would go below 1 but stop there.
        game.Do("hold LevelDown 3; tap Left");
        Assert.Equal("1", game.Text(level));
        // Right and LevelUp each add one, taking 1 to 3.
        game.Do("tap Right; tap LevelUp");
        Assert.Equal("3", game.Text(level));

        game.Do("tap SettingsBack; wait 2; tap Right; tap Enter; wait 3");
        Assert.Equal("3", game.Text("Canvas/Game/Screen/Level"));
        // Level 3 starts from 4.
        Assert.Equal("4", game.Display);
        Assert.Equal(3, PlayerPrefs.GetInt("playerlevel"));
        // Choosing a lower level sets the current level but leaves the highest at 20.
        Assert.Equal(20, PlayerPrefs.GetInt("playerhighestlevel"));
    }

    [Fact]
    public void MusicMutesEverySourceAndIsKeptForTheNextStart()
    {
        using (var game = Settings(new Game()))
        {
            // Down moves to Music and Right switches it off, muting every audio source.
            game.Do("tap Down; tap Right");
            Assert.Equal("OFF", game.Text(List + "Music/Value"));
            Assert.All(AudioScript.Instance.allSources, s => Assert.True(s.mute));
            // The "sound" pref reads 1 while music is off.
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));
            // Enter switches it back on and unmutes every source.
            game.Do("tap Enter");
            Assert.Equal("ON", game.Text(List + "Music/Value"));
            Assert.All(AudioScript.Instance.allSources, s => Assert.False(s.mute));
            game.Do("tap Left");
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        }

        // A new run started with "sound" at 1 comes up muted and shows OFF.
        using var again = Settings(new Game("English", ("sound", 1)));
        Assert.All(AudioScript.Instance.allSources, s => Assert.True(s.mute));
        Assert.Equal("OFF", again.Text(List + "Music/Value"));
    }

    [Fact]
    public void TheStoreAnswersUnpaidRewardTogglesLinksPrintAndBackReturnsToTheMenu()
    {
        using var game = Settings(new Game());
        // Two Downs reach REMOVE ADS; the purchase fails, ads stay on and the entry keeps its
        // label.
        string log = game.Logged("tap Down; tap Down; tap Enter");
        Assert.Contains("purchase of removeads failed", log);
        Assert.False(AdScript.Instance.neverShowAd);
        Assert.Equal("REMOVE ADS", game.Text(List + "RemoveAds/Label"));

        // The next entry toggles reward videos, writing 1 or 0 to "rewardVideo".
        game.Do("tap Down; tap Enter");
        Assert.Equal("ON", game.Text(List + "Reward/Value"));
        Assert.Equal(1, PlayerPrefs.GetInt("rewardVideo"));
        game.Do("tap Enter");
        Assert.Equal("OFF", game.Text(List + "Reward/Value"));
        Assert.Equal(0, PlayerPrefs.GetInt("rewardVideo"));

        // For an English player the English entry is Twitter and the Twitter entry Discord.
        Assert.Equal("Twitter", game.Text(List + "English/Label"));
        // Each Down moves one link entry further; Enter prints the URL that would be opened.
        Assert.Contains("OpenURL: https://twitter.com/", game.Printed("tap Down; tap Enter"));
        Assert.Contains("OpenURL: https://discordapp.com/", game.Printed("tap Down; tap Enter"));

        // Restore finds nothing, so ads stay on.
        Assert.Contains("restore found no purchases", game.Logged("tap Down; tap Enter"));
        Assert.False(AdScript.Instance.neverShowAd);

        // The last entry leaves settings for the menu with SETTINGS highlighted.
        game.Do("tap Down; tap Enter; wait 2");
        Assert.Equal(ManagerScript.gameState.menu, Manager.currGameState);
        Assert.Contains("> SETTINGS <", game.Screen);
    }

    [Fact]
    public void WithAdsRemovedTheStoreEntriesHideAndTheOthersKeepTheirActions()
    {
        using var game = Settings(new Game("English", ("removeAds", 1)));
        Assert.Null(game.Text(List + "RemoveAds/Label"));
        Assert.Null(game.Text(List + "Restore/Label"));
        // With both store entries hidden the rest renumber, so Reward is third.
        Assert.Equal("3:", game.Text(List + "Reward/Number/Text"));

        // Two Downs now land on Reward instead of REMOVE ADS.
        game.Do("tap Down; tap Down; tap Enter");
        Assert.Equal(1, PlayerPrefs.GetInt("rewardVideo"));
        Assert.Contains("OpenURL: https://twitter.com/", game.Printed("tap Down; tap Enter"));
        Assert.Contains("OpenURL: https://discordapp.com/", game.Printed("tap Down; tap Enter"));
        game.Do("tap Down; tap Enter; wait 2");
        Assert.Equal(ManagerScript.gameState.menu, Manager.currGameState);
    }

    [Fact]
    public void SignInShowsOnBothButtonsAndOnlyASignedInPlayerOpensTheViews()
    {
        using var game = Settings(new Game());
        Assert.Equal("OFF", game.Text(Right + "GooglePlay/Status"));
        // Signed out, the views print nothing.
        Assert.DoesNotContain("Achievements:", game.Printed("tap Achievements"));

        // Signing in through one button sets both statuses and opens both views for the local
        // player.
        game.Do("tap GooglePlay");
        Assert.Equal("ON", game.Text(Right + "GooglePlay/Status"));
        Assert.Equal("ON", game.Text(Right + "GameCenter/Status"));
        Assert.Contains("Achievements: LocalPlayer", game.Printed("tap Achievements"));
        Assert.Contains("Leaderboard: LocalPlayer", game.Printed("tap Leaderboard"));

        // The other button signs out again for both.
        game.Do("tap GameCenter");
        Assert.Equal("OFF", game.Text(Right + "GooglePlay/Status"));
        Assert.DoesNotContain("Leaderboard:", game.Printed("tap Leaderboard"));
    }

    [Fact]
    public void TheSecretCodeUnlocksTheEditorAWrongStepStartsItOverAndItIsKept()
    {
        using (var game = Settings(new Game()))
        {
            // A wrong fourth step: the rest of the code no longer unlocks.
            game.Do("tap Up; tap Up; tap Down; tap Left; tap Down; tap Left; tap Right; tap Left; tap Right");
            Assert.False(PlayerScript.Instance.levelEdit);

            // Entered again from its start, the code does not unlock before its eighth step.
            game.Do("tap Up; tap Up; tap Down; tap Down; tap Left; tap Right; tap Left");
            Assert.False(PlayerScript.Instance.levelEdit);
            game.Do("tap Right");
            Assert.True(PlayerScript.Instance.levelEdit);
            // The unlock is stored in "levelEdit".
            Assert.Equal(1, PlayerPrefs.GetInt("levelEdit"));

            game.Do("tap SettingsBack; wait 2");
            Assert.Equal("EDIT", game.Text("Canvas/MenuPanel/EditMenuButtons/Edit/Label"));
            Assert.Equal("RESET", game.Text("Canvas/MenuPanel/EditMenuButtons/Reset/Label"));
        }

        // A new run with "levelEdit" set shows the editor menu at once; Left wraps from STORY to
        // RESET, then to EDIT.
        using var again = new Game("English", ("levelEdit", 1));
        again.Do("wait 12");
        Assert.Contains("EditStory/Highlight/Text: > STORY <", again.Screen);
        again.Do("tap Left");
        Assert.Contains("Reset/Highlight/Text: > RESET <", again.Screen);
        again.Do("tap Left");
        Assert.Contains("Edit/Highlight/Text: > EDIT <", again.Screen);
        Assert.Null(again.Text("Canvas/MenuPanel/MenuButtons/Story/Label"));
    }

    [Fact]
    public void TheEnglishEntryAndTheLanguageButtonSwitchBothWaysAndRelabel()
    {
        using var game = new Game("French", ("tutorialPlayed", 1), ("playerlevel", 4), ("playerhighestlevel", 4));
        string hint = "Canvas/Game/Board/Hint/Top/Text";
        game.Do("wait 12; tap Enter; wait 3");
        // In French the hint button is labelled in French from the start.
        Assert.Equal("INDICES", game.Text(hint));

        game.Do("tap Menu; wait 2; tap Left; tap Enter; wait 2");
        // The English entry is labelled in French and is off.
        Assert.Equal("ANGLAIS", game.Text(List + "English/Label"));
        Assert.Equal("OFF", game.Text(List + "English/Value"));
        Assert.Equal("Twitter", game.Text(List + "Twitter/Label"));

        // Four Downs from the level selector reach the English toggle; switching it relabels the
        // list in English, turns the language image green and stores "toggleEnglish".
        game.Do("tap Down; tap Down; tap Down; tap Down; tap Enter");
        Assert.Equal("ENGLISH", game.Text(List + "English/Label"));
        Assert.Equal("ON", game.Text(List + "English/Value"));
        Assert.Equal("[englang-green]", game.Text(Right + "Language/LangImage"));
        Assert.Equal(1, PlayerPrefs.GetInt("toggleEnglish"));

        // A second Enter switches back to French and clears the pref.
        game.Do("tap Enter");
        Assert.Equal("ANGLAIS", game.Text(List + "English/Label"));
        Assert.Equal("[englang-gray]", game.Text(Right + "Language/LangImage"));
        Assert.Equal(0, PlayerPrefs.GetInt("toggleEnglish"));

        // The Language button on the right switches to English the same way and sets the game's
        // language.
        game.Do("tap Language");
        Assert.Equal("ENGLISH", game.Text(List + "English/Label"));
        Assert.Equal("ON", game.Text(List + "English/Value"));
        Assert.Equal("[englang-green]", game.Text(Right + "Language/LangImage"));
        Assert.Equal(SystemLanguage.English, LocalizeScript.myLanguage);

        // The game screen uses the new language after leaving settings.
        game.Do("tap SettingsBack; wait 2; tap Right; tap Enter; wait 3");
        Assert.Equal("HINTS", game.Text(hint));
    }

    [Fact]
    public void EnglishChosenInAnEarlierRunShowsOnTheLanguageButton()
    {
        // A stored "toggleEnglish" shows as ON and green at startup.
        using var game = Settings(new Game("French", ("tutorialPlayed", 1), ("toggleEnglish", 1)));
        Assert.Equal("ON", game.Text(List + "English/Value"));
        Assert.Equal("[englang-green]", game.Text(Right + "Language/LangImage"));
    }

    [Fact]
    public void TheOtherLanguageShowsOnTheButtonsTheWinAndClickysAnswers()
    {
        using var game = new Game("French", ("tutorialPlayed", 1), ("playerlevel", 4), ("playerhighestlevel", 4));
        game.Do("wait 12; tap Enter; wait 3");
        Assert.Equal("INDICES", game.Text("Canvas/Game/Board/Hint/Top/Text"));
        Assert.Equal("MENU", game.Text("Canvas/Game/Board/Menu/Top/Text"));
        // A language with Latin script keeps a font other than the one named CJK.
        Assert.NotEqual("CJK", Engine.Find("Hint").GetComponent<ButtonScript>().myDisplayText.font?.name);

        game.Do("tap Grid4; tap Grid3; wait 1");
        // Winning shows the French word on the display, and after the OK Clicky's answer button is
        // in French too.
        Assert.Equal("GAGNÉ", game.Display);
        game.Do("wait 2; tap Grid8; wait 3");
        Assert.Equal("D'ACCORD", game.Button(1));
    }

    [Fact]
    public void ACjkLanguageTakesTheButtonFont()
    {
        using var game = new Game("Japanese", ("tutorialPlayed", 1), ("playerlevel", 4), ("playerhighestlevel", 4));
        game.Do("wait 12; tap Enter; wait 3");
        ButtonScript hint = Engine.Find("Hint").GetComponent<ButtonScript>();
        // The table has no Japanese: the words stay English, in the font that has the glyphs.
        Assert.Equal("HINTS", hint.myDisplayText.text);
        // The hint font is exactly the one updatedButtonFont returns, and the Menu button shows
        // that font is the one named CJK.
        Assert.Equal(LocalizationManager.instance.updatedButtonFont(), hint.myDisplayText.font);
        Assert.Equal("CJK", Engine.Find("Menu").GetComponent<ButtonScript>().myDisplayText.font.name);
    }
}
