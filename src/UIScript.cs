using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// The screens and texts around the puzzle: the display, moves, goals and portals, the menu and
/// settings panels, and the small panels (daily hint, rate me, remove ads).
/// </summary>
public class UIScript : MonoBehaviour
{
    [Header("Other Objects")]
    public GameObject gameMgr;
    public GameObject socialMgr;
    public GameObject localizeMgr;

    [Header("Panels")]
    public GameObject settingsPanel;
    public GameObject menuPanel;
    public GameObject dailyModePanel;
    public GameObject dailyHintPanel;
    public GameObject ratemePanel;
    public GameObject removeAdsPanel;
    // An image over the game screen, under the panels: the game screen shows with alpha a while
    // this image has alpha 1 - a.
    public Image gameScreenCover;

    [Header("Game Texts")]
    public TextMeshProUGUI currentSumText;
    public GameObject speechText;
    public Image goalBackdrop;
    public Image movesBackdrop;
    public TextMeshProUGUI numofTriesText;
    public TextMeshProUGUI targetText;
    public TextMeshProUGUI levelText;
    public Image goalBackgroundBig;
    public Image goalBackgroundSmall;
    public TextMeshProUGUI[] levelGoalText;
    public Image[] levelGoalBack;

    [Header("Portals")]
    public GameObject[] bottomPortalArrows;
    public GameObject[] topPortalArrows;

    [Header("Settings")]
    public TextMeshProUGUI levelSelectLevelText;
    // The settings entries that only show while ads can be shown (remove ads, restore).
    public GameObject[] adSettingsButtons;
    public Sprite englangGreenSprite;
    public Sprite englangGraySprite;
    public TextMeshProUGUI languageButtonText;
    public bool isGooglePlayActivated;

    [Header("Rate Me")]
    // The rate-me panel opens once, when a level ends and the player's current level (already
    // the next one by then) equals this.
    public int ratemeLevel;

    public void updateSumTotalText(string text, float blink)
    {
        AnimateScript.Instance.animateDisplayText(currentSumText, text, blink);
    }

    public void updateSumTotalText(int total)
    {
        currentSumText.text = total.ToString();
    }

    public void updateNumOfTries(int n)
    {
        numofTriesText.text = n.ToString();
    }

    public void triggerFade(float a)
    {
        gameScreenCover.DOFade(1f - a, 0.2f);
    }

    public void showSettings()
    {
        settingsPanel.SetActive(true);

        levelSelectLevelText.text = Mathf.Max(PlayerScript.Instance.currLevel, 1).ToString();

        if (PlayerPrefs.GetInt("sound") == 1)
        {
            CursorScript.Instance.musicVol.text = "OFF";
        }
        else
        {
            CursorScript.Instance.musicVol.text = "ON";
        }

        if (PlayerPrefs.GetInt("rewardVideo") == 1)
        {
            CursorScript.Instance.rewardText.text = "ON";
        }
        else
        {
            CursorScript.Instance.rewardText.text = "OFF";
        }

        // englishOrTwitter (through initSettings below) empties the English label for English players.
        LocalizationManager.instance.showEnglishChoice();

        isGooglePlayActivated = socialMgr.GetComponent<SocialScript>().isSignedIn;
        updateSocialText();

        // With ads removed, remove ads and restore are hidden; initSettings numbers the visible
        // entries and shifts the states to match them.
        for (int i = 0; i < adSettingsButtons.Length; i++)
        {
            adSettingsButtons[i].SetActive(!AdScript.Instance.neverShowAd);
        }
        CursorScript.Instance.initSettings();
        CursorScript.Instance.selectedMeSettings();

        CursorScript.Instance.showArrows(true, true);
    }

    public void hideSettings()
    {
        settingsPanel.SetActive(false);
    }

    public void showMenu(float delay)
    {
        // Invoke looks actualShowMenu up by name.
        Invoke("actualShowMenu", delay);
    }

    void actualShowMenu()
    {
        menuPanel.SetActive(true);
        gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.menu;
        gameMgr.GetComponent<ManagerScript>().isMenuShowing = true;

        // Starting the story compares this text with the current level.
        levelSelectLevelText.text = Mathf.Max(PlayerScript.Instance.currLevel, 1).ToString();

        CursorScript.Instance.selectedMeMenu();

        // During the intro the arrows come when the intro ends.
        if (MenuAnimationScript.Instance.showedIntro)
        {
            CursorScript.Instance.showArrows(true, false);
        }
    }

    public void hideMenu()
    {
        menuPanel.SetActive(false);
        // In a level the arrows are off until a cursor operator needs them.
        CursorScript.Instance.showArrows(false, false);
    }

    public void hideButtons()
    {
        for (int a = 0; a < gameMgr.GetComponent<ManagerScript>().allButtons.Length; a++)
        {
            // The exit and the button Clicky sets up stay, as in ManagerScript's loops.
            if (gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().bShownNewButton == true)
            {
                if (a == 0 || a == 7)
                    continue;
            }
            AnimateScript.Instance.hideButton(gameMgr.GetComponent<ManagerScript>().allButtons[a]);
        }
        AnimateScript.Instance.hideButton(gameMgr.GetComponent<ManagerScript>().buttons.hintButton);
    }

    /// <summary>
    /// Clears the level's texts while Clicky talks. loadCurrLevel fades the level text and goal
    /// backgrounds back in; the next level writes its goals again.
    /// </summary>
    public void fadeText()
    {
        levelText.DOFade(0, 0.2f);
        goalBackgroundBig.DOFade(0, 0.2f);
        goalBackgroundSmall.DOFade(0, 0.2f);
        for (int i = 0; i < levelGoalText.Length; i++)
        {
            levelGoalText[i].text = string.Empty;
            levelGoalBack[i].DOFade(0, 0.2f);
        }
    }

    public void triggerDailyHintPanel(bool show)
    {
        dailyHintPanel.SetActive(show);
    }

    public void clearHintsText()
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>().myHint.text = string.Empty;
        }
    }

    public void checkToShowRatemePanel()
    {
        if (PlayerPrefs.GetInt("ratemeShown") != 1 && PlayerScript.Instance.currLevel == ratemeLevel)
        {
            ratemePanel.SetActive(true);
            PlayerPrefs.SetInt("ratemeShown", 1);
        }
    }

    public void closeRatemePanel()
    {
        ratemePanel.SetActive(false);
    }

    public void hideAllPortals()
    {
        showPortal(bottomPortalArrows, -1);
        showPortal(topPortalArrows, -1);
    }

    /// <summary>
    /// Index i counts from the right like the cursors (0 = ones). Only that arrow is fully shown,
    /// which is what AnimateScript.animateBottomPortals looks for.
    /// </summary>
    public void showBottomPortal(int i)
    {
        showPortal(bottomPortalArrows, i);
    }

    public void showTopPortal(int i)
    {
        showPortal(topPortalArrows, i);
    }

    void showPortal(GameObject[] arrows, int i)
    {
        for (int a = 0; a < arrows.Length; a++)
        {
            if (a == i)
            {
                arrows[a].GetComponent<Image>().DOFade(1, 0f);
            }
            else
            {
                arrows[a].GetComponent<HintButtonScript>().stopFlash();
                arrows[a].GetComponent<Image>().DOFade(0, 0f);
            }
        }
    }

    public void increaseLevelSelectLevel()
    {
        int level = int.Parse(levelSelectLevelText.text);
        if (level < PlayerScript.Instance.highestLevel)
        {
            selectLevel(level + 1);
        }
    }

    public void decreaseLevelSelectLevel()
    {
        int level = int.Parse(levelSelectLevelText.text);
        if (level > 1)
        {
            selectLevel(level - 1);
        }
    }

    /// <summary>
    /// The chosen level becomes the current one, so the next story start loads it.
    /// updatePlayerLevel saves it and writes the level select text.
    /// </summary>
    void selectLevel(int level)
    {
        PlayerScript.Instance.currLevel = level;
        PlayerScript.Instance.updatePlayerLevel();
    }

    public void triggerGooglePlay()
    {
        toggleSignIn();
    }

    public void triggerGameCenter()
    {
        toggleSignIn();
    }

    /// <summary>
    /// Google Play and Game Center both sign the one local player in or out.
    /// </summary>
    void toggleSignIn()
    {
        if (socialMgr.GetComponent<SocialScript>().isSignedIn)
        {
            socialMgr.GetComponent<SocialScript>().signOut();
        }
        else
        {
            socialMgr.GetComponent<SocialScript>().signIn();
        }
        isGooglePlayActivated = socialMgr.GetComponent<SocialScript>().isSignedIn;
        updateSocialText();
    }

    void updateSocialText()
    {
        if (isGooglePlayActivated)
        {
            CursorScript.Instance.googlePlayText.text = "ON";
            CursorScript.Instance.gameCenterText.text = "ON";
        }
        else
        {
            CursorScript.Instance.googlePlayText.text = "OFF";
            CursorScript.Instance.gameCenterText.text = "OFF";
        }
    }

    public void triggerRemoveAdPanel(bool show)
    {
        removeAdsPanel.SetActive(show);
    }

    public void updateHintsText(int n)
    {
        ButtonScript hintButton = gameMgr.GetComponent<ManagerScript>().buttons.hintButton.GetComponent<ButtonScript>();
        bool lastHintUsed = n == 0 && hintButton.myHintText.text != "0";
        hintButton.myHintText.text = n.ToString();

        // Once the last hint is used the button reads as one with none left (NO HINTS, or HINTS
        // for a reward video). initMeAsHint comes back here with the count already at 0.
        if (lastHintUsed)
        {
            hintButton.initMeAsHint();
        }
    }
}
