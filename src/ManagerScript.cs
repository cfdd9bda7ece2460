/*
 * Acts as the central coordinator of a Unity puzzle game. It holds references to the other manager
 * objects and reaches their scripts through GetComponent on each call, or through their static
 * Instance singletons. At startup a second scene is loaded additively, the intro plays and the
 * menu shows. Leaving the menu (triggerMenuPanel(false)) either builds a fresh level or resumes
 * the current one. Clicky dialogue turns run through loadClickyClicked, the Yes/No button
 * builders, and then clickyClickTransition or no(). Those either reopen the dialogue or end in
 * loadCurrLevel. levelEnded reports analytics and advances progress. Delayed steps use Invoke with
 * method-name strings, so renaming those methods silently breaks the chain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


public class ManagerScript : MonoBehaviour {

    /// <summary>
    /// Only playinglevel, levelended and settings are assigned in this class. triggerMenuPanel
    /// reads levelended to decide between loading a level fresh and resuming it.
    /// </summary>
    public enum gameState { playinglevel, levelended, settings, menu, edit, daily };

    /// <summary>
    /// [System.Serializable] is what lets Unity show and save the nested `buttons` field in the
    /// Inspector. The named fields address specific buttons without relying on positions in
    /// allButtons.
    /// </summary>
    [System.Serializable]
    public class allButtonsNew
    {
        /// <summary>
        /// Start and initAll walk this array to hide every operator button.
        /// </summary>
        public GameObject[] allOperatorButtons;
        public GameObject[] allArrowButtons;
        public GameObject settingButton;
        public GameObject menuButton;
        public GameObject hintButton;
        public GameObject clearButton;
        public GameObject enterButton;
        public GameObject createButton;
    }

    /// <summary>
    /// The scripts on these objects are fetched with GetComponent each time they are used, so each
    /// object must carry the expected component. levelsMgr is replaced in Start by a lookup on the
    /// "LevelManager" tag.
    /// </summary>
    [Header("All Objects")]
    public GameObject playerMgr;
    public GameObject soundMgr;
    public GameObject animateMgr;
    public GameObject uiMgr;
    public GameObject levelsMgr;
    public GameObject tutMgr;
    public GameObject adMgr;
    public GameObject analyticsMgr;
    public GameObject clickyMgr;
    public GameObject iapMgr;

    [Header("UI Objects")]
    public GameObject coverImage;
    public GameObject startButton;
    public GameObject tutorialPanel;
    /// <summary>
    /// Elements are addressed by fixed index (0, 1, 2, 5, 6, 7 and 8) across this class, and
    /// several loops assume at least nine entries.
    /// </summary>
    public GameObject[] allButtons;
    public allButtonsNew buttons;

    [Header("My Attributes")]
   
    //DON'T CHANGE OR COPY THE ORDER OF AN ARRAY

    public gameState currGameState;
    /// <summary>
    /// Gates the touch and keyboard shortcuts in Update; with it off, Update does nothing.
    /// </summary>
    public bool isDebug;
    /// <summary>
    /// Latches a three-finger touch so the level skip fires once, when all fingers lift.
    /// </summary>
    private bool bPressed;
    /// <summary>
    /// Set to zero whenever a level is generated through actualGenerateCurrLevel, and incremented
    /// by restartLevel.
    /// </summary>
    private int iNumofRetries;
    private int iShowInterstitial = 1;

    /// <summary>
    /// Flipped only by triggerSettingsPanel, which uses it to decide whether a call opens or closes
    /// the panel.
    /// </summary>
    public bool isSettingsShowing;
    public bool isMenuShowing;
    /// <summary>
    /// Carries the chosen level from triggerMenuPanel to actualLevelToLoad, because Invoke cannot
    /// pass arguments to the delayed method.
    /// </summary>
    public int iLevelToLoad;


    /// <summary>
    /// Hands the skip to the LevelsScript singleton's end-of-level animation.
    /// </summary>
    public void skipLevel()
    {
        LevelsScript.Instance.animateEndLevel();
    }
    /// <summary>
    /// Scene build index 1 is loaded additively, so this scene and its managers stay loaded
    /// alongside it. The tutorial panel is hidden here so it stays off until a load path explicitly
    /// shows it.
    /// </summary>
    void Awake()
    {
        SceneManager.LoadScene(1, LoadSceneMode.Additive);

        Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 1;
        tutorialPanel.SetActive(false);

    }
	// Use this for initialization
	void Start () {

        

        // Plays the intro, hides the operator buttons, and opens the menu. The LevelManager lookup
        // comes last, and later methods repeat the lookup whenever levelsMgr is still null.
        MenuAnimationScript.Instance.introAnimationStart();

        
        for (int a = 0; a < buttons.allOperatorButtons.Length; a++)
        {
            animateMgr.GetComponent<AnimateScript>().hideButton(buttons.allOperatorButtons[a]);

        }



        triggerMenuPanel(true);
        playerMgr.GetComponent<PlayerScript>().initMe();
        levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");
        

	}

    /// <summary>
    /// Tweens the cover's anchored Y position to -1970 over one second with an in-out quadratic
    /// ease.
    /// </summary>
    public void slideCover()
    {
        coverImage.GetComponent<RectTransform>().DOAnchorPosY(-1970, 1.0f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// The first time through (sawEnding false), this hands off to the FinaleScript on the
    /// FinaleManager-tagged object, which must already exist. After the ending has been seen, the
    /// current level is reloaded instead.
    /// </summary>
    public void loadEndOfGame()
    {
        if (LevelsScript.Instance.sawEnding == false)
        {
            GameObject.FindGameObjectWithTag("FinaleManager").GetComponent<FinaleScript>().initMe();
           
        }
        else
        {
            loadCurrLevel();
            Debug.Log("Do something else");
        }


       
    }

    /// <summary>
    /// Invoke looks the method up by name, so initAll must keep that exact name.
    /// </summary>
    public void initAllDelay(float delay)
    {
        Invoke("initAll", delay);
    }
    /// <summary>
    /// Resets the board and leaves the menu. The state is set to levelended before
    /// triggerMenuPanel(false) runs because that call reads it. The button setup follows 0.25
    /// seconds later.
    /// </summary>
    public void initAll()
    {
        for (int a = 0; a < buttons.allOperatorButtons.Length; a++)
        {
            animateMgr.GetComponent<AnimateScript>().hideButton(buttons.allOperatorButtons[a]);

        }

        animateMgr.GetComponent<AnimateScript>().hideButton(buttons.settingButton);
        animateMgr.GetComponent<AnimateScript>().hideButton(buttons.hintButton);
        animateMgr.GetComponent<AnimateScript>().hideButton(buttons.createButton);
        animateMgr.GetComponent<AnimateScript>().hideButton(buttons.clearButton);
        animateMgr.GetComponent<AnimateScript>().hideButton(buttons.menuButton);

        currGameState = gameState.levelended;

        
        soundMgr.GetComponent<AudioScript>().playStartGameSound();
        clickyMgr.GetComponent<ClickyScript>().bShowMe = true;


        triggerMenuPanel(false);

        Invoke("initButtons", 0.25f);
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the restart is skipped and
    /// only the debug line runs.
    /// </summary>
    void initButtons()
    {

        //tutorial

        if(PlayerPrefs.GetInt("tutorialPlayed") == 1)
        {
            restartLevel();
        }else
            Debug.Log("doing nothing to level");


        // Only active operation buttons are re-initialised. Memory buttons get empty display
        // values. Numbered operators keep their own value and receive "0" as the second argument.
        // Other operator types are left untouched.
        for (int a = 0; a < allButtons.Length; a++)
        {
            if (allButtons[a].GetComponent<ButtonScript>().myType == ButtonScript.ButtonType.operation && allButtons[a].GetComponent<ButtonScript>().isActive == true)
            {
                if(allButtons[a].GetComponent<ButtonScript>().myOperatorType == LevelsScript.operatorType.Memory)
                    allButtons[a].GetComponent<ButtonScript>().initMe("", "", LevelsScript.operatorType.Memory);
                else if (LevelsScript.Instance.isNumberedOperator(allButtons[a].GetComponent<ButtonScript>().myOperatorType))
                    allButtons[a].GetComponent<ButtonScript>().initMe(allButtons[a].GetComponent<ButtonScript>().myValue, "0", allButtons[a].GetComponent<ButtonScript>().myOperatorType);
            }
        }
    }

    /// <summary>
    /// Decides whether a new player starts with Clicky's dialogue or straight at the board. In
    /// daily mode the test is dailyLevel == 1; otherwise it is highestLevel == 0. Either test, when
    /// true, advances the level and opens the dialogue with its first-time cleanup. When the test
    /// is false, the clear button is shown and allButtons[5] is marked active.
    /// </summary>
    void initialButtons()
    {
        currGameState = gameState.playinglevel;


        if (levelsMgr == null)
        {
            levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");

        }

        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
        {
            if (PlayerPrefs.GetInt("dailyLevel") == 1)
            {
                playerMgr.GetComponent<PlayerScript>().incrementLevel();
                loadClickyClicked(true);
            }
            else//we are playing the daily level now so create the buttons
            {
                createClearButton();
                allButtons[5].GetComponent<ButtonScript>().isActive = true;
            }
        }
        else
        {
            if (playerMgr.GetComponent<PlayerScript>().highestLevel == 0)
            {

                playerMgr.GetComponent<PlayerScript>().incrementLevel();
                loadClickyClicked(true);
            }
            else
            {
                createClearButton();
                allButtons[5].GetComponent<ButtonScript>().isActive = true;

            }



        }
    }

    /// <summary>
    /// Sets up allButtons[6] as the daily hint button and animates it in after a 0.1 second delay.
    /// </summary>
    public void createDailyHintButton()
    {
       allButtons[6].GetComponent<ButtonScript>().initMeAsDailyHint();
       animateMgr.GetComponent<AnimateScript>().showButton(allButtons[6], 0.1f);
    }
    public void createMenuButton()
    {
        buttons.menuButton.GetComponent<ButtonScript>().initMeAsMenu();
        animateMgr.GetComponent<AnimateScript>().showButton(buttons.menuButton, 0.1f);
    }

    /// <summary>
    /// Does nothing outside edit mode.
    /// </summary>
    public void createEditButton()
    {
        if(CursorScript.Instance.currGameMode == CursorScript.gameMode.edit)
        {
        buttons.createButton.GetComponent<ButtonScript>().initMeAsCreate();
        animateMgr.GetComponent<AnimateScript>().showButton(buttons.createButton, 0.1f);
        }
    }




    void createClearButton()
    {
        buttons.clearButton.GetComponent<ButtonScript>().initMeAsClear();

        animateMgr.GetComponent<AnimateScript>().showButton(buttons.clearButton, 0.1f);
    }
    public void createSettingsButton()//from menu
    {
        buttons.settingButton.GetComponent<ButtonScript>().initMeAsSettings();

        animateMgr.GetComponent<AnimateScript>().showButton(buttons.settingButton, 0.1f);
    }

 

    /// <summary>
    /// Daily mode always shows the hint button. Otherwise it appears only from level 4 on, so level
    /// 3 gets none and level 4 does.
    /// </summary>
    public void createHintsButton()
    {
        /*HINT BUTTON*/
        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
        {

            buttons.hintButton.GetComponent<ButtonScript>().initMeAsHint();
            animateMgr.GetComponent<AnimateScript>().showButton(buttons.hintButton, 0.1f);
        }else
        {
        
            if (PlayerScript.Instance.currLevel >= 4)
            {
                buttons.hintButton.GetComponent<ButtonScript>().initMeAsHint();
                animateMgr.GetComponent<AnimateScript>().showButton(buttons.hintButton, 0.1f);
            }
        }
    }


    /// <summary>
    /// Fills allButtons[1] with Clicky's yes-answer text, uppercased. The TextManager-tagged object
    /// is found lazily and cached on UIScript. When that object exists, the text is localised. For
    /// Russian, Chinese, Japanese or Korean, the style is set to Normal and the font is swapped
    /// unless "toggleEnglish" is 1; a missing key reads as 0, so the swap is the default. Korean
    /// also resets character spacing. Without the TextManager, the raw text is used and the lookup
    /// is retried for the next call.
    /// </summary>
    public void createClickyYesButton()
    {
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");


        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
        allButtons[1].GetComponent<ButtonScript>().initMeAsClickyResponse(true, uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString(clickyMgr.GetComponent<ClickyScript>().getYesButtonText()).ToUpper());

                if (LocalizationManager.instance.myLanguage == SystemLanguage.Russian || LocalizationManager.instance.myLanguage == SystemLanguage.ChineseSimplified || LocalizationManager.instance.myLanguage == SystemLanguage.ChineseTraditional || LocalizationManager.instance.myLanguage == SystemLanguage.Japanese || LocalizationManager.instance.myLanguage == SystemLanguage.Korean)
                {
                allButtons[1].GetComponent<ButtonScript>().myDisplayText.fontStyle = FontStyles.Normal;
                    if(PlayerPrefs.GetInt("toggleEnglish") == 0)
                        allButtons[1].GetComponent<ButtonScript>().myDisplayText.font = LocalizationManager.instance.updatedButtonFont();


                }

                if (LocalizeScript.myLanguage == SystemLanguage.Korean)
                    allButtons[1].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;
        }
        else
        {
            allButtons[1].GetComponent<ButtonScript>().initMeAsClickyResponse(true, clickyMgr.GetComponent<ClickyScript>().getYesButtonText().ToUpper());

            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[1], 0.1f);


    }

    /// <summary>
    /// Builds allButtons[0] the same way, but only when ClickyScript reports a no-answer button
    /// exists. Here the font tweaks come before initMeAsClickyResponse, while the yes builder
    /// applies them after it.
    /// </summary>
    public void createClickyNoButton()
    {
        if (clickyMgr.GetComponent<ClickyScript>().isThereNoButton())
        {
            Debug.Log("hello NO BUTTON");

            if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
                uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");


            if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
            {
                if (LocalizationManager.instance.myLanguage == SystemLanguage.Russian || LocalizationManager.instance.myLanguage == SystemLanguage.ChineseSimplified || LocalizationManager.instance.myLanguage == SystemLanguage.ChineseTraditional || LocalizationManager.instance.myLanguage == SystemLanguage.Japanese || LocalizationManager.instance.myLanguage == SystemLanguage.Korean)
                {
                    allButtons[0].GetComponent<ButtonScript>().myDisplayText.fontStyle = FontStyles.Normal;
                    if (PlayerPrefs.GetInt("toggleEnglish") == 0)
                        allButtons[0].GetComponent<ButtonScript>().myDisplayText.font = LocalizationManager.instance.updatedButtonFont();


                }
                if (LocalizeScript.myLanguage == SystemLanguage.Korean)
                    allButtons[0].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;

            allButtons[0].GetComponent<ButtonScript>().initMeAsClickyResponse(false, uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString(clickyMgr.GetComponent<ClickyScript>().getNoButtonText()).ToUpper());
            }
            else
            {
                allButtons[0].GetComponent<ButtonScript>().initMeAsClickyResponse(false, clickyMgr.GetComponent<ClickyScript>().getNoButtonText().ToUpper());
            }

            animateMgr.GetComponent<AnimateScript>().showButton(allButtons[0], 0.1f);
        }
    }

    /// <summary>
    /// Advances Clicky's dialogue after an answer button. The match against the localised "No" only
    /// succeeds if that string is lowercase, since only the button text is lowered. On level 1 that
    /// match jumps the speech index to 9 and resets the tutorial step. Worked example: with 50
    /// entries in allLevels, currLevel 51 means the last level is done, which triggers
    /// loadEndOfGame.
    /// </summary>
    public void clickyClickTransition(string buttonText)
    {
        if (buttonText.ToLower() == uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("No") && playerMgr.GetComponent<PlayerScript>().currLevel == 1)
        {
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 9;
            tutMgr.GetComponent<TutorialScript>().tutorialStep = 0;

            
        }

        if (playerMgr.GetComponent<PlayerScript>().currLevel - 1 == levelsMgr.GetComponent<LevelsScript>().allLevels.Length && clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex == 8)
        {
            loadEndOfGame();
        }



        // Incrementing the index before checking what speech remains is what moves the dialogue
        // forward. If speech remains, the dialogue reopens after 0.1 seconds without the
        // first-time cleanup.
        clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex++;

        if(clickyMgr.GetComponent<ClickyScript>().checkAnyMoreSpeechRemaining() == true)
        {

            Invoke("loadClickFalse", 0.1f);
           
        }
        else
        {


            // Finishing the dialogue on level 1 records the tutorial as played, both in memory and
            // in PlayerPrefs, so later loads skip it.
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 1)
            {
                tutMgr.GetComponent<TutorialScript>().tutorialPlayed = true;
                PlayerPrefs.SetInt("tutorialPlayed", 1);
                tutMgr.GetComponent<TutorialScript>().hideTutorial();
            }


            if (playerMgr.GetComponent<PlayerScript>().currLevel - 1 == levelsMgr.GetComponent<LevelsScript>().allLevels.Length)
            {
                loadEndOfGame();
            }
            else if(playerMgr.GetComponent<PlayerScript>().currLevel == 201)
            {
                FinaleScript.Instance.endGame();
            }
            else
            {
            loadCurrLevel();
            }

        }
    }

    //this gets called from the question panel no 
    public void no()
    {
        clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 6;
        tutMgr.GetComponent<TutorialScript>().tutorialStep = 0;
        if(clickyMgr.GetComponent<ClickyScript>().checkAnyMoreSpeechRemaining() == true)
        {

            
        

            Invoke("loadClickFalse", 0.1f);
            
        }
        else
        {
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 1)
            {
                tutMgr.GetComponent<TutorialScript>().tutorialPlayed = true;
                PlayerPrefs.SetInt("tutorialPlayed", 1);
                tutMgr.GetComponent<TutorialScript>().hideTutorial();
            }


            if (playerMgr.GetComponent<PlayerScript>().currLevel - 1 == levelsMgr.GetComponent<LevelsScript>().allLevels.Length)
            {
               loadEndOfGame();
            }
           else
            {
         
            loadCurrLevel();

            }
        }
    }

    /// <summary>
    /// A parameterless wrapper, because Invoke can only call methods without arguments.
    /// </summary>
    void loadClickFalse() {  loadClickyClicked(false); }


    void Update () {

        if (isDebug)
        {
            //press three finger touch to skip to the next level

            if(Input.touchCount == 3 && bPressed == false)
            {
                bPressed = true;
            }

            if((bPressed == true && Input.touchCount == 0) || Input.GetKeyUp(KeyCode.N))
            {
                bPressed = false;
                playerMgr.GetComponent<PlayerScript>().incrementLevel();
                loadCurrLevel();
            }


        }


    //testing the finale
        if (isDebug && Input.GetKeyDown(KeyCode.U))
        {
            SceneManager.LoadSceneAsync("FinaleScene v2", LoadSceneMode.Additive);
        }

        if (isDebug && Input.GetKeyDown(KeyCode.I))
        {
            FinaleScript.Instance.endGame();
        }

   
    }

    /// <summary>
    /// Opens a Clicky dialogue turn. Level input and the clear button are disabled first, and the
    /// running total is reset to "0". On the first turn, all buttons are hidden and the final win
    /// tween is killed without completing it. The goal, moves, target and tries UI fades out when
    /// currLevel is above 0; otherwise only the current sum fades. Both answer buttons are
    /// scheduled with the same 0.2 second delay, after the text has loaded.
    /// </summary>
    public void loadClickyClicked(bool bFirstTime )
    {
      

        LevelsScript.Instance.EnableButtons(false);
        buttons.clearButton.GetComponent<ButtonScript>().isActive = false;

       
        uiMgr.GetComponent<UIScript>().updateSumTotalText("0", 0.05f);//set no delay to fix a bug

        if (bFirstTime)
        {
            uiMgr.GetComponent<UIScript>().hideButtons();

            animateMgr.GetComponent<AnimateScript>().hideButton(buttons.clearButton);


            animateMgr.GetComponent<AnimateScript>().finalwinseq.Kill(false);



            uiMgr.GetComponent<UIScript>().updateSumTotalText("0", 0.05f);
            if (playerMgr.GetComponent<PlayerScript>().currLevel > 0)
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText("0", 0.05f);
                uiMgr.GetComponent<UIScript>().fadeText();

                uiMgr.GetComponent<UIScript>().goalBackdrop.DOFade(0, 0.2f);
                uiMgr.GetComponent<UIScript>().movesBackdrop.DOFade(0, 0.2f);

                uiMgr.GetComponent<UIScript>().targetText.DOFade(0, 0.2f);
                uiMgr.GetComponent<UIScript>().numofTriesText.DOFade(0, 0.2f);


            }
            else
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText("0", 0.05f);
                uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0, 0.2f);
                
            }

          

        }


        clickyMgr.GetComponent<ClickyScript>().loadText();

        Invoke("createClickyNoButton", 0.2f);
        Invoke("createClickyYesButton", 0.2f);
    }

    #region Daily Challenge Panel line for hint

    public void showDailyHintPanel()
    {
    }

    /// <summary>
    /// The only method in this region with a body; it opens the daily hint panel through UIScript.
    /// </summary>
    public void yesToDailyHint()
    {
        uiMgr.GetComponent<UIScript>().triggerDailyHintPanel(true);
    }

    public void noToDailyHint()
    {
    }

    public void dailyHintSeen()
    {

    }

    #endregion


    /// <summary>
    /// Closes a level. Elapsed time uses the startTime set in actualGenerateCurrLevel. The
    /// analytics counters are cleared after reporting so the next level starts at zero. The finale
    /// check uses currLevel before it is incremented. Example: with 50 levels, finishing level 50
    /// gives 50 &gt;= 50, so the finale scene preloads unless GetSceneByName already finds it
    /// loaded. currLevel then becomes 51, which matches the end checks in clickyClickTransition.
    /// </summary>
    public void levelEnded()
    {
        AnalyticsScript.Instance.endTime = Time.time;
        AnalyticsScript.Instance.timeElapsed = AnalyticsScript.Instance.endTime - AnalyticsScript.Instance.startTime;

        //For Analytics
        AnalyticsScript.Instance.reportLevelCompleted(PlayerPrefs.GetInt("playerhighestlevel"), AnalyticsScript.Instance.numOfClear, AnalyticsScript.Instance.numOfHints, AnalyticsScript.Instance.lastSolution, AnalyticsScript.Instance.timeElapsed);

        AnalyticsScript.Instance.lastSolution = string.Empty;
        AnalyticsScript.Instance.numOfClear = 0;
        AnalyticsScript.Instance.numOfHints = 0;

        if(playerMgr.GetComponent<PlayerScript>().currLevel >= levelsMgr.GetComponent<LevelsScript>().allLevels.Length)
        {
            if (SceneManager.GetSceneByName("FinaleScene v2").IsValid() == false)
            {
                SceneManager.LoadSceneAsync("FinaleScene v2", LoadSceneMode.Additive);
            }
        }
        // The daily counter stops at 11: a value of 10 becomes 11, and 11 stays 11.
        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
        {
            if (PlayerPrefs.GetInt("dailyLevel") == 11)
            {
                Debug.Log("no more levels");
            }else
                PlayerPrefs.SetInt("dailyLevel", PlayerPrefs.GetInt("dailyLevel") + 1);
        }else
            playerMgr.GetComponent<PlayerScript>().incrementLevel();





        //Disable interaction with next button so player doesnt expect level to load
        allButtons[8].GetComponent<Image>().raycastTarget = false;

        // The win feedback plays after progress has been saved. Clicky switches to mode 0, and
        // buttons 5, 6 and 7 and the portals are cleared.
        soundMgr.GetComponent<AudioScript>().playWinSound();
        animateMgr.GetComponent<AnimateScript>().showWin();

        uiMgr.GetComponent<UIScript>().clearHintsText();

        clickyMgr.GetComponent<ClickyScript>().setMode(0);


        uiMgr.GetComponent<UIScript>().checkToShowRatemePanel();//call this here instead of Animate Script to make cleaner

        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[5]);
        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[6]);
        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[7]);


        uiMgr.GetComponent<UIScript>().hideAllPortals();



        currGameState = gameState.levelended;
        Invoke("levelEndedDelay", 0.1f);
    }

    /// <summary>
    /// Re-applies levelended 0.1 seconds after levelEnded, overwriting any state change made in
    /// between.
    /// </summary>
    public void levelEndedDelay()
    {
   
        currGameState = gameState.levelended;
    }
    

    /// <summary>
    /// Shows the tutorial only for level 1 when the "tutorialPlayed" pref is not 1. Otherwise the
    /// tutorial is hidden and iLevelToLoad is generated with the flags (false, true).
    /// </summary>
    public void actualLevelToLoad()//we load this delay to avoid bug of some UI left from the prev level
    {
        clickyMgr.GetComponent<ClickyScript>().setMode(2);

       

        if (iLevelToLoad == 1 && PlayerPrefs.GetInt("tutorialPlayed") != 1)
        {

            tutMgr.GetComponent<TutorialScript>().showTutorial();
        }
        else
        {
            tutMgr.GetComponent<TutorialScript>().hideTutorial();

            levelsMgr.GetComponent<LevelsScript>().generateLevel(iLevelToLoad, false, true);

        }
        /*HINT BUTTON*/
        allButtons[5].GetComponent<ButtonScript>().isActive = true;

    }

    /// <summary>
    /// Rebuilds the current level with the flags (true, false) instead of iLevelToLoad. The current
    /// sum text is then passed back to updateSumTotalText, which refreshes the display with its
    /// existing value.
    /// </summary>
    public void resumeLevel()//we load this delay to avoid bug of some UI left from the prev level
    {

        if (playerMgr.GetComponent<PlayerScript>().currLevel == 1 && PlayerPrefs.GetInt("tutorialPlayed") != 1)
        {
            
            tutMgr.GetComponent<TutorialScript>().showTutorial();
        }
        else
        {

            tutMgr.GetComponent<TutorialScript>().hideTutorial();
            levelsMgr.GetComponent<LevelsScript>().generateLevel(playerMgr.GetComponent<PlayerScript>().currLevel, true, false);


            uiMgr.GetComponent<UIScript>().updateSumTotalText(uiMgr.GetComponent<UIScript>().currentSumText.text, 0.05f);

        }
        /*HINT BUTTON*/
        allButtons[5].GetComponent<ButtonScript>().isActive = true;
    }

    /// <summary>
    /// Toggles the settings panel; bForceClose always takes the close branch. Both branches toggle
    /// the pause on flashTotal, so each open must be paired with a close to keep the flash running.
    /// On close, the level-select text goes through int.Parse, which throws FormatException if the
    /// text is not a whole number.
    /// </summary>
    public void triggerSettingsPanel(bool bForceClose = false)
    {
        CursorScript.Instance.showArrows(false, false);


        uiMgr.GetComponent<UIScript>().triggerFade(0.0f);//display backdrop

        if (bForceClose == true || isSettingsShowing == true)
        {
            CursorScript.Instance.showArrows(true, false);
            uiMgr.GetComponent<UIScript>().hideSettings();
            isSettingsShowing = false;
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;


            int iLevelID = int.Parse(uiMgr.GetComponent<UIScript>().levelSelectLevelText.text);



            allButtons[2].GetComponent<ButtonScript>().myDisplayText.enableWordWrapping = false;
            allButtons[2].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;
            uiMgr.GetComponent<UIScript>().triggerFade(1.0f);


            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
            animateMgr.GetComponent<AnimateScript>().pauseFlash.Kill(false);
        }
        else
        {
            isSettingsShowing = true;
            currGameState = gameState.settings;
            uiMgr.GetComponent<UIScript>().showSettings();


            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
        }

    }

    /// <summary>
    /// Clears every button except index 6, hides a shown hint when LevelsScript has a gameMgr, and
    /// resets the cursors.
    /// </summary>
    public void triggerDailypanel()
    {
        for (int a = 0; a < allButtons.Length; a++)
        {
            if (a != 6)
                animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[a]);
        }

        if (LevelsScript.Instance.gameMgr != null)
        {
            LevelsScript.Instance.hideHint();
        }


        CursorScript.Instance.initCursors();
        animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
    }

    /// <summary>
    /// Kills the face animation and the final win tween in both directions. Showing the menu cuts
    /// to black instantly, calls showMenu with 0.75, and fades back in over one second. Hiding
    /// reads the target level from the level-select text, or from "dailyLevel" in daily mode.
    /// Example: text "12" while on level 12 and playing resumes the level; the same values after a
    /// level has ended rebuild it fresh.
    /// </summary>
    public void triggerMenuPanel(bool showing)
    {
        DotAnimationScript.Instance.killFace();

        animateMgr.GetComponent<AnimateScript>().finalwinseq.Kill(false);
        if (showing == true)
        {

            for (int a = 0; a < allButtons.Length; a++)
            {
                if (a != 6)
                        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[a]);
            }

            if (LevelsScript.Instance.gameMgr != null)
            {
                LevelsScript.Instance.hideHint();
            }


            CursorScript.Instance.initCursors();
            TransitionManagerScript.Instance.fadeOut(0f);
            uiMgr.GetComponent<UIScript>().showMenu(0.75f);

            TransitionManagerScript.Instance.fadeIn(1f);
            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();

        }
        else
        {
            uiMgr.GetComponent<UIScript>().hideMenu();


            isMenuShowing = false;
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;
            int iLevelID = int.Parse(uiMgr.GetComponent<UIScript>().levelSelectLevelText.text);

            if(CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
            {
                iLevelID = PlayerPrefs.GetInt("dailyLevel");
            }

           


            // initAll sets levelended before it calls this, so the same level ID is loaded fresh too.
            if (iLevelID != playerMgr.GetComponent<PlayerScript>().currLevel || (iLevelID == playerMgr.GetComponent<PlayerScript>().currLevel && currGameState == gameState.levelended))
            {

                // Hides the first nine buttons except index 6, so allButtons must hold at least
                // nine entries.
                for (int a = 0; a < 9; a++)
                {
                    //HINTBUTTON FOR EXPERIMENT
                    if (a != 6)
                            animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[a]);
                }

                iLevelToLoad = iLevelID;

                // The state switches to playing before the 0.1 second Invoke, so the delayed load
                // runs with playinglevel already set.
                currGameState = gameState.playinglevel;
                Invoke("actualLevelToLoad", 0.1f);
            }
            else
            {
                currGameState = gameState.playinglevel;
                Invoke("resumeLevel", 0.1f);
            }

            allButtons[2].GetComponent<ButtonScript>().myDisplayText.enableWordWrapping = false;
            allButtons[2].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;
            uiMgr.GetComponent<UIScript>().triggerFade(1.0f);
            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
            animateMgr.GetComponent<AnimateScript>().pauseFlash.Kill(false);
        }


    }
  
    /// <summary>
    /// Shows an ad only above the minimum level and on multiples of the interval. Example: with
    /// minimum 5 and interval 3, levels 6 and 9 show one, while levels 3 and 7 do not. The interval
    /// must be nonzero, because integer % by zero throws DivideByZeroException.
    /// </summary>
    private void checkShowInterstitial()
    {
        if (playerMgr.GetComponent<PlayerScript>().currLevel > AdScript.Instance.minimumLevelToShowAd
            && playerMgr.GetComponent<PlayerScript>().currLevel % AdScript.Instance.adLevelInterval == 0)
        {
            AdScript.Instance.showInterstitial();
        }


    }

    
        /// <summary>
        /// Restores the level UI before generation. The ad check runs first, then Clicky's text is
        /// hidden and the goal, moves, tries, target and level text fade back in.
        /// </summary>
        public void loadCurrLevel()//load but to be used to load through UI
    {
        checkShowInterstitial();


        clickyMgr.GetComponent<ClickyScript>().hideText();

      
     
        uiMgr.GetComponent<UIScript>().goalBackdrop.DOFade(1, 0.2f);
        uiMgr.GetComponent<UIScript>().movesBackdrop.DOFade(1, 0.2f);

       

        uiMgr.GetComponent<UIScript>().numofTriesText.DOFade(1, 0.2f);
        uiMgr.GetComponent<UIScript>().targetText.DOFade(1, 0.2f);
        uiMgr.GetComponent<UIScript>().levelText.DOFade(1, 0.2f);

        // Chooses the goal background from the length of finalTotal on the entry whose levelID
        // matches. A length of 4, such as "1000", picks the big background; 3 or less, such as
        // "999", picks the small one. If several entries match, the last one wins. If none match,
        // both backgrounds keep their current fade.
        for (int a = 0; a < LevelsScript.Instance.allLevelsFreeform.Length; a++)
        {
            if (LevelsScript.Instance.allLevelsFreeform[a].levelID == PlayerScript.Instance.currLevel)
            {
                if (LevelsScript.Instance.allLevelsFreeform[a].finalTotal.Length > 3)
                {
                    Debug.Log("bigger than 3");
                    uiMgr.GetComponent<UIScript>().goalBackgroundBig.DOFade(1, 0.05f);
                    uiMgr.GetComponent<UIScript>().goalBackgroundSmall.DOFade(0, 0.05f);
                }
                else
                {
                    uiMgr.GetComponent<UIScript>().goalBackgroundBig.DOFade(0, 0.05f);
                    uiMgr.GetComponent<UIScript>().goalBackgroundSmall.DOFade(1, 0.05f);
                }
            }
        }

        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Right;
        allButtons[1].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;
        allButtons[0].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;
        allButtons[2].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0.0f;


        // Hides the first nine buttons except indices 5 and 7.
        for (int a = 0; a < 9; a++)
        {
            if (a != 7 && a != 5)
                animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[a]);//animate in level specific buttons
        }

        currGameState = gameState.playinglevel;
        //Important one
        Invoke("actualGenerateCurrLevel", 0.2f);
    }

    /// <summary>
    /// Starts the level timer that levelEnded reads and requests the next interstitial ad. The
    /// LevelManager lookup is repeated here in case the earlier one found nothing. The tutorial
    /// appears only when it is unplayed in memory, the level is 1, and the pref is not 1; every
    /// other case generates the current level.
    /// </summary>
    void actualGenerateCurrLevel()
    {
        AnalyticsScript.Instance.startTime = Time.time;
        //Ad Videos
        AdScript.Instance.requestInterstitial();
        iNumofRetries = 0;
        if (levelsMgr == null)
        {
            levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");
        }

        if (tutMgr.GetComponent<TutorialScript>().tutorialPlayed == false)
        {
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 1 && PlayerPrefs.GetInt("tutorialPlayed") != 1)
            {
                tutMgr.GetComponent<TutorialScript>().showTutorial();
            }
            else
            {
                levelsMgr.GetComponent<LevelsScript>().generateCurrLevel();
            }
        }
        else
        {
            levelsMgr.GetComponent<LevelsScript>().generateCurrLevel();
        }

        clickyMgr.GetComponent<ClickyScript>().setMode(2);
    }

    /// <summary>
    /// Counts the retry before LevelsScript rebuilds the level, then sets Clicky to mode 2,
    /// matching the other load paths.
    /// </summary>
    public void restartLevel()
    {
        iNumofRetries++;
        levelsMgr.GetComponent<LevelsScript>().restartLevel();

        clickyMgr.GetComponent<ClickyScript>().setMode(2);
    }
}
