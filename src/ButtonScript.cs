/*
 * Drives one pressable on-screen button: one of the initMe methods sets it up as a level operator
 * or as a menu, social, cursor, language or shop control by choosing myType, colors, label and
 * sounds. The pointer handlers then animate the press and pass it through clickMe to the matching
 * manager. Managers not assigned in the Inspector are found by tag in initObjects, and several
 * actions go through singletons such as CursorScript, LevelDataManager and AdScript. isActive
 * gates input, and Update times held presses for Memory operator buttons and for the level-select
 * arrows.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer-down and pointer-up come from the EventSystem through these interfaces, so the button's
/// own Image must be a raycast target to receive them.
/// </summary>
public class ButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    
    // my UI objects
    [Header("My UI Objects")]
    public TextMeshProUGUI myDisplayText;
    /// <summary>
    /// The raised face of the button; its rest height is stored in Start and the press and release
    /// animations move it relative to that height.
    /// </summary>
    public GameObject topImage;
    /// <summary>
    /// Hint-related visuals are faded in and out by the hint, daily-hint and buy-hint setups and by
    /// deactivateMe, which null-checks hintImage and settingsImage before fading them.
    /// </summary>
    public Image hintImage;
    public Image settingsImage;
    public TextMeshProUGUI myHintText;
    public Image myUnderLine;
    public TextMeshProUGUI myHintTitle;
    public TextMeshProUGUI myHint;
    public Image myLangImage;
    /// <summary>
    /// When false, a press still animates and plays its sound but clickMe is not called, including
    /// the short-press path of Memory buttons.
    /// </summary>
    public bool bActivateClickMe = true;

    //Other Objects
    [Header("Other Objects")]
    public GameObject levelMgr;
    /// <summary>
    /// These manager references are filled by tag lookup in initObjects when left empty, and
    /// clickMe re-runs that lookup if several of them are missing.
    /// </summary>
    public GameObject animateMgr;
    public GameObject gameMgr;
    public GameObject audioMgr;
    public GameObject playerMgr;
    public GameObject uiMgr;
    public GameObject socialMgr;
    public GameObject loginMgr;

    //My Atributes
    [Header("My Attributes")]
    public float initialDelay = 0;
    /// <summary>
    /// Operand values are stored as strings; for numbered operators both are parsed with int.Parse,
    /// which throws on text that is not an integer.
    /// </summary>
    public string myValue;
    public string anotherValue;
    /// <summary>
    /// The type chosen by an initMe method decides which branch of clickMe runs; operation buttons
    /// act on the level, while the others are menu, social, cursor and shop controls.
    /// </summary>
    public enum ButtonType { operation, nextlevel, clear, hint, settings, levelincrement, leveldecrement, leaderboard, achievements, googleplay, gamecenter, loadclicky, clickyresponse, buyHint, dailyHint, engLang, wechat, leftArrow, playgame, enter, upArrow, downArrow, rightArrow, removeAds, hintIAP, menu, create, no }
    public ButtonType myType = ButtonType.operation;
    /// <summary>
    /// Kept from the last initMe call, and also checked on non-operator buttons, so Memory handling
    /// in the pointer handlers and deactivateMe depends on this value.
    /// </summary>
    public LevelsScript.operatorType myOperatorType;
    /// <summary>
    /// Distance passed to the depress animation, measured from defaultTopImageY.
    /// </summary>
    public float depressValue = 0;
    public float defaultTopImageY = 0;
    /// <summary>
    /// Gates OnPointerDown and picks the branch in OnPointerUp; deactivateMe clears it, and most
    /// initMe variants set it.
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// Blocks pointer-down handling while set, but OnPointerUp does not check it.
    /// </summary>
    public bool isSuspended = false;
    /// <summary>
    /// Position of this button in the level's button list, sent to LevelDataManager when editing a
    /// button or recording hint order.
    /// </summary>
    public int myButtonIndex = -1;
    /// <summary>
    /// Set on an accepted pointer-down and cleared on release; Update uses it to auto-repeat the
    /// level arrows while held.
    /// </summary>
    private bool bPointerDown = false;
    
    //Colors

    public Color menuColor;
    /// <summary>
    /// Each color pair is applied the same way: the main color goes to topImage and the darker one
    /// to this object's own Image, which shows as the base under the face.
    /// </summary>
    public Color menuDarkerColor;

    public Color normalButtonColor;
    public Color normalDarkerColor;

    public Color appendButtonColor;
    public Color appendDarkerColor;

    public Color specialFunctionColor;
    public Color specialDarkerColor;

    public Color deactivatedColor;
    public Color deactivatedDarkerColor;

    public Color winButtonColor;
    public Color winDarkerColor;

    public Color hintButtonColor;
    public Color hintDarkerColor;

    public Color settingsButtonColor;
    public Color settingsDarkerColor;

    public Color memoryButtonColor;
    public Color memoryDarkerColor;
    public Color memoryLighterColor;
    
    public Color settingsLevelColor;
    public Color settingsLevelDarkerColor;
    public Color settingsActualLevelColor;
    public Color settingsActualLevelDarkerColor;

    public Color socialButtonColor;
    public Color socialDarkerColor;

    public Color cursorButtonColor;
    public Color cursorDarkerColor;

    public Color operatorTextColor;
    public Color specialTextColor;

    public Color editColor;
    public Color editDarkerColor;
    
    //My Sounds
    public AudioClip mySoundDown;
    public AudioClip mySoundUp;
    public float myPitch;
    /// <summary>
    /// Shared by two timers: the Memory hold check and the level-arrow repeat both add frame time
    /// to it and reset it.
    /// </summary>
    private float timeHeld = 0.0f;
    private bool timerStart = false;
    /// <summary>
    /// Current repeat interval for a held level arrow; it shrinks with each repeat and is restored
    /// to initTimeHeldForLevelSelect on release.
    /// </summary>
    private float fTimeHeldForLevelSelect = 0.3f;
    private float initTimeHeldForLevelSelect = 0.3f;
    

    // Use this for initialization
    void Start()
    {
        
        // Stores the face's resting local y so releaseButton can return it to this height after a
        // press.
        defaultTopImageY = topImage.GetComponent<RectTransform>().localPosition.y;
        initObjects();
        
    }

    // Update is called once per frame
    void Update()
    {
        // timerStart is set only by a pointer-down on a Memory button, so this block measures that
        // hold.
        if (timerStart == true)
        {
            timeHeld += Time.deltaTime;
            if (myOperatorType == LevelsScript.operatorType.Memory)
            {
                // Holding past 0.5 s stores the level's current sum total as this button's value
                // and spends one try; a shorter press is handled as a recall in OnPointerUp.
                if (timeHeld > 0.5f)
                {
                    // Re-running initMe with the total as myValue makes the label show the stored
                    // number, because Memory buttons display a non-empty myValue.
                    initMe(levelMgr.GetComponent<LevelsScript>().currSumTotal.ToString(), "", myOperatorType);
                    animateMgr.GetComponent<AnimateScript>().flashText(uiMgr.GetComponent<UIScript>().currentSumText, 2);
                    // Stopping the timer here makes the store happen once per hold, and timeHeld
                    // stays at or above 0.5 so the release does not also click.
                    timerStart = false;
                    levelMgr.GetComponent<LevelsScript>().currNumOfTries--;
                    uiMgr.GetComponent<UIScript>().updateNumOfTries(levelMgr.GetComponent<LevelsScript>().currNumOfTries);

                }
            }
        }
        // Auto-repeat for held level arrows: the first step comes from clickMe in OnPointerDown,
        // and further steps follow here.
        if ( myType == ButtonType.leveldecrement || myType == ButtonType.levelincrement)
        {
            if (bPointerDown == true)
            {
                
                timeHeld+=Time.deltaTime;
                // Worked example: the first repeat comes 0.3 s after the press, the next after
                // 0.28 s, then 0.26 s, and after ten repeats the gap reaches the 0.1 s floor.
                if ( timeHeld > fTimeHeldForLevelSelect)
                {
                    fTimeHeldForLevelSelect -= 0.02f;
                    // The clamp keeps the interval from going below 0.1 s, which also absorbs any
                    // float rounding from the repeated subtraction.
                    if ( fTimeHeldForLevelSelect < 0.1f)
                    {
                        fTimeHeldForLevelSelect = 0.1f;
                    }
                    timeHeld = 0;
                    clickMe();
                }
            }
        }
    }

    public void resetText()
    {
        myDisplayText.text = "";
    }

    /// <summary>
    /// Fills each manager reference that is still null by looking up a GameObject with the matching
    /// tag; a reference set in the Inspector is left unchanged.
    /// </summary>
    void initObjects()
    {
        if (levelMgr == null)
        {
            levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
        }
        
        if (loginMgr == null)
        {
            loginMgr = GameObject.FindGameObjectWithTag("LoginManager");
        }
        
        if (animateMgr == null)
        {
            animateMgr = GameObject.FindGameObjectWithTag("AnimationController");
        }
        if (gameMgr == null)
        {
            gameMgr = GameObject.FindGameObjectWithTag("GameController");
        }
        if ( audioMgr == null)
        {
            audioMgr = GameObject.FindGameObjectWithTag("SoundController");
        }
        if ( playerMgr == null)
        {
            playerMgr = GameObject.FindGameObjectWithTag("Player");
        }
        if ( uiMgr == null)
        {
            uiMgr = GameObject.FindGameObjectWithTag("UIManager");
        }
        if ( socialMgr == null)
        {
            socialMgr = GameObject.FindGameObjectWithTag("SocialMgr");
        }
    }
    
    /// <summary>
    /// Each initMeAs method below configures the button for a single role by setting myType and,
    /// for most roles, colors, label and isActive.
    /// </summary>
    public void initMeAsGamecenter() {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.gamecenter;
        isActive = true;
    }

    public void initMeAsEnter()
    {
        myType = ButtonType.enter;
        isActive = true;
    }

    /// <summary>
    /// Does nothing unless the cursor singleton is in edit game mode, so outside that mode the
    /// button keeps its previous setup.
    /// </summary>
    public void initMeAsCreate()
    {
        if ( CursorScript.Instance.currGameMode == CursorScript.gameMode.edit)
        {
            myType = ButtonType.create;
            isActive = true;
            topImage.GetComponent<Image>().color = editColor;
            GetComponent<Image>().color = editDarkerColor;
            isActive = true;
            myDisplayText.text = "EDIT";
        }
    }

    public void initMeAsUpArrow()
    {
        myType = ButtonType.upArrow;
        isActive = true;
    }

    public void initMeAsDownArrow()
    {
        myType = ButtonType.downArrow;
        isActive = true;
    }

    public void initMeAsLeftArrow()
    {
        myType = ButtonType.leftArrow;
        isActive = true;
    }

    public void initMeAsRightArrow()
    {
        myType = ButtonType.rightArrow;
        isActive = true;
    }

    public void initMeAsGoToClicky() {
        
        myType = ButtonType.loadclicky;
        isActive = true;
        
    }

    /// <summary>
    /// Shows the language icon at once and picks the green or gray sprite from the player's
    /// showEnglish flag; clickMe swaps the same two sprites when the flag is toggled.
    /// </summary>
    public void initMeAsLanguage()
    {
        myType = ButtonType.engLang;
        myLangImage.DOFade(1, 0f);
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;

        isActive = true;

        if ( playerMgr.GetComponent<PlayerScript>().showEnglish == true)
        {
            myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGreenSprite;
        }
        else
        {
            myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGraySprite;
        }
    }

    /// <summary>
    /// The yes and no variants both enable raycasting and white-style special text, but only the
    /// yes button keeps the clickyresponse type, whose pointer-up passes its label to
    /// clickyClickTransition; the no button becomes type no and calls ManagerScript.no from
    /// clickMe.
    /// </summary>
    public void initMeAsClickyResponse(bool isYes, string displayText)
    {
        myDisplayText.fontSizeMax = 65f;
        myType = ButtonType.clickyresponse;
        if ( isYes == true)
        {
            isActive = true;
            GetComponent<Image>().raycastTarget = true;
            myDisplayText.text = displayText;
            topImage.GetComponent<Image>().color = winButtonColor;
            GetComponent<Image>().color = winDarkerColor;
            myDisplayText.color = specialTextColor;
            
        }
        else
        {
            myType = ButtonType.no;
            isActive = true;
            GetComponent<Image>().raycastTarget = true;
            myDisplayText.text = displayText;
            topImage.GetComponent<Image>().color = menuColor;
            GetComponent<Image>().color = menuDarkerColor;
            myDisplayText.color = specialTextColor;
        }
    }

    public void initMeAsGooglePlay()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.googleplay;
        isActive = true;
    }

    public void initMeAsAchievements()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.achievements;
        isActive = true;
    }

    public void initMeAsLeaderboard()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.leaderboard;
        isActive = true;
    }

    /// <summary>
    /// Only recolors and disables input; myType is left as it was.
    /// </summary>
    public void initMeAsButtonInSettings() {
        
        topImage.GetComponent<Image>().color = settingsActualLevelColor;
        GetComponent<Image>().color = settingsActualLevelDarkerColor;
        isActive = false;
    }

    /// <summary>
    /// The decrement and increment arrows share the settings-level colors and rely on Update for
    /// auto-repeat while held.
    /// </summary>
    public void initMeAsLevelDecrement() {
        topImage.GetComponent<Image>().color = settingsLevelColor;
        GetComponent<Image>().color = settingsLevelDarkerColor;
        myType = ButtonType.leveldecrement;
        myDisplayText.text = "-";
        isActive = true;
    }

    public void initMeAsLevelIncrement() {
        topImage.GetComponent<Image>().color = settingsLevelColor;
        GetComponent<Image>().color = settingsLevelDarkerColor;
        myDisplayText.text = "+";
        myType = ButtonType.levelincrement;
        isActive = true;
    }

    /// <summary>
    /// Sets up an operator button from its operand strings and operator type. It chooses a font
    /// size, stores the values, colors the button and builds the label by operator family, then
    /// re-colors cursor operators. Last, it picks new sounds and sets isActive. The level manager
    /// is looked up first if needed because this can run before Start, for example when another
    /// button re-initializes this one.
    /// </summary>
    public void initMe(string thisValue, string otherValue, LevelsScript.operatorType thisOperatorType) {
        if (levelMgr == null) {
            initObjects();
        }
        // Font ceiling: 100 for numbered operators, 65 for Convert with its longer three-part
        // label, and 70 for everything else.
        if (levelMgr.GetComponent<LevelsScript>().isNumberedOperator(thisOperatorType) == true) {
            myDisplayText.fontSizeMax = 100f;
        } else if (thisOperatorType == LevelsScript.operatorType.Convert) {
            myDisplayText.fontSizeMax = 65f;
        } else {
            myDisplayText.fontSizeMax = 70f;
        }
        myValue = thisValue;
        anotherValue = otherValue;
        myOperatorType = thisOperatorType;
        // For numbered operators the shown amount is the larger of the two values by magnitude.
        // For example, myValue "5" with otherValue "0" shows 5, which is how Clear's reset to "0"
        // restores the base value, while otherValue "-8" stays at -8.
        if ( levelMgr.GetComponent<LevelsScript>().isNumberedOperator(thisOperatorType) == true)
        {
            if ( Mathf.Abs(int.Parse(anotherValue)) < Mathf.Abs(int.Parse(myValue)))
            {
                anotherValue = myValue;
            }
        }
        if ( levelMgr.GetComponent<LevelsScript>().isSpecialOperator(thisOperatorType) == true)
        {

            
            topImage.GetComponent<Image>().color = specialFunctionColor;
            GetComponent<Image>().color = specialDarkerColor;
            myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType);
            myDisplayText.color = specialTextColor;
            // Memory buttons override the special colors, show the underline, and display the
            // stored value in place of the operator string once one has been saved.
            if (thisOperatorType == LevelsScript.operatorType.Memory) {
                topImage.GetComponent<Image>().color = memoryButtonColor;
                GetComponent<Image>().color = memoryDarkerColor;
                myUnderLine.enabled = true;
                myUnderLine.color = memoryLighterColor;
                if (myValue != "") {
                    myDisplayText.text = myValue;
                }
            }
            if (thisOperatorType == LevelsScript.operatorType.ButtonEffect) {
                myDisplayText.text = myDisplayText.text + " " + myValue;
            }
            if (thisOperatorType == LevelsScript.operatorType.ForLoop) {
                myDisplayText.text = myDisplayText.text + " " + myValue;
            }
            if (thisOperatorType == LevelsScript.operatorType.Convert) {
                // Convert reads as the source value, the operator string, then the target value,
                // for example "3 op 7".
                myDisplayText.text = thisValue + " " + myDisplayText.text + " " + anotherValue;
            }
            if (thisOperatorType == LevelsScript.operatorType.Cut) {
                myDisplayText.text = myDisplayText.text + " " + anotherValue;
            }
            // A Null operator shows a blank, greyed button; it stays inactive unless the final
            // check below finds the game in edit state.
            if (thisOperatorType == LevelsScript.operatorType.Null) {
                myDisplayText.text = "";
                isActive = false;
                topImage.GetComponent<Image>().color = deactivatedColor;
                GetComponent<Image>().color = deactivatedDarkerColor;
            }
        } else if (thisOperatorType == LevelsScript.operatorType.Append) {
            topImage.GetComponent<Image>().color = appendButtonColor;
            GetComponent<Image>().color = appendDarkerColor;
            myDisplayText.text = anotherValue;
             myDisplayText.color = specialTextColor;
        } else {
            topImage.GetComponent<Image>().color = normalButtonColor;
            GetComponent<Image>().color = normalDarkerColor;
            // Plain arithmetic-style operators show the operator string followed by the current
            // amount, for example the operator symbol and then 5.
            myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
            myDisplayText.color = operatorTextColor;
            
        }

        // Cursor commands are re-colored after the branches above, so their cursor colors and
        // labels replace anything those branches set; Delete and unlisted cursor operators show
        // the operator string alone.
        if ( levelMgr.GetComponent<LevelsScript>().isCursorOperator(thisOperatorType) == true)
        {
            //operator type is a cursor navigation command
            topImage.GetComponent<Image>().color = cursorButtonColor;
            GetComponent<Image>().color = cursorDarkerColor;
            myDisplayText.color = specialTextColor;
            if ( thisOperatorType == LevelsScript.operatorType.Insert)
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
            }
            else if ( thisOperatorType == LevelsScript.operatorType.Delete)
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType);
            }
            else if ( thisOperatorType == LevelsScript.operatorType.AddCursor)
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
            }
            else if ( thisOperatorType == LevelsScript.operatorType.Replace)
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
            }
            else if ( thisOperatorType == LevelsScript.operatorType.SubtractCursor)
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
            }
            else
            {
                myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType);
            }
        }
        else
        {
            // Only non-cursor operators are forced to the operation type here, and clickMe applies
            // level operators only for that type.
            myType = ButtonType.operation;
        }

        
        
        getRandomSound();
        // In edit state even a Null operator becomes pressable, so an empty slot can be selected
        // and edited.
        if ((thisOperatorType != LevelsScript.operatorType.Null) || (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)) {
            isActive = true;
        }
    }

    /// <summary>
    /// Picks a matching press and release pair: Random.Range with ints excludes the top value, so
    /// the down clip is index 0 to 3 and its up clip sits four places later, which needs at least
    /// eight clips in allClips. The pitch varies between 0.7 and 1.3.
    /// </summary>
    void getRandomSound()
    {
        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip+4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// Clear, settings, hint, daily-hint, menu and buy-hint setups repeat the same random sound
    /// choice as getRandomSound.
    /// </summary>
    public void initMeAsClear()
    {
        myDisplayText.text = "CLEAR";
        GetComponent<Image>().color = menuDarkerColor;
        topImage.GetComponent<Image>().color = menuColor;
        myType = ButtonType.clear;
        isActive = true;

        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// isActive is not set here; pointer-up on a settings button schedules reactivateMe in both the
    /// active and inactive branches.
    /// </summary>
    public void initMeAsSettings() {
        myDisplayText.text = "";
        settingsImage.DOFade(1, 0f);
        GetComponent<Image>().color = settingsDarkerColor;
        topImage.GetComponent<Image>().color = settingsButtonColor;
        myType = ButtonType.settings;
        
        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// With hints left, the label is the localized word for hints, the remaining count is shown,
    /// and some languages switch to the localization manager's button font. With none left, the
    /// label depends on the rewardVideo preference and the hint image, count and title are hidden.
    /// Both paths then apply hint colors and white text.
    /// </summary>
    public void initMeAsHint() {
		if (PlayerScript.Instance.numOfHints > 0) {
            
			// English skips the string table and uses the literal label.
			if ((LocalizationManager.instance.myLanguage != SystemLanguage.English)) {
				myDisplayText.text = LocalizationManager.instance.getString("Hints", LocalizationManager.instance.myLanguage).ToUpper();
			
				if ((LocalizationManager.instance.myLanguage == SystemLanguage.ChineseSimplified) || 
                    (LocalizationManager.instance.myLanguage == SystemLanguage.ChineseTraditional) || 
                    (LocalizationManager.instance.myLanguage == SystemLanguage.Korean) || 
                    (LocalizationManager.instance.myLanguage == SystemLanguage.Japanese) || 
                    (LocalizationManager.instance.myLanguage == SystemLanguage.Indonesian)) {



					myDisplayText.font = LocalizationManager.instance.updatedButtonFont();
				}
			} else {
				myDisplayText.text = "Hints".ToUpper();
			}
        
            uiMgr.GetComponent<UIScript>().updateHintsText(PlayerScript.Instance.numOfHints);
            myHintText.DOFade(1, 0f);
        }
        else
        {
            Debug.Log("no hints left");
        // A rewardVideo preference of 1 keeps the normal hints label, since clickMe offers a
        // reward video when hints run out; any other value shows "NO HINTS".
        if (PlayerPrefs.GetInt("rewardVideo") == 1) {
            if ((LocalizationManager.instance.myLanguage != SystemLanguage.English)) {
                myDisplayText.text = LocalizationManager.instance.getString("Hints", LocalizationManager.instance.myLanguage).ToUpper();
			} else {
				myDisplayText.text = "Hints".ToUpper();
			}

        } else {
            myDisplayText.text = "NO HINTS";
        }

            
            uiMgr.GetComponent<UIScript>().updateHintsText(playerMgr.GetComponent<PlayerScript>().numOfHints);
            // Looks up the text manager by tag if the UI manager lacks it, so later localized
            // lookups have it.
            if (PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr == null)
            {
                PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            }
            
            hintImage.DOFade(0, 0f);
            myHintText.DOFade(0, 0f);
            myHintTitle.DOFade(0, 0f);
        }
        GetComponent<Image>().color = hintDarkerColor;
        topImage.GetComponent<Image>().color = hintButtonColor;
        myType = ButtonType.hint;
        isActive = true;


        int currClip = Random.Range(0, 4);

        // This setup reads clips from the AudioScript singleton instead of through audioMgr.
        mySoundDown = AudioScript.Instance.allClips[currClip];

        mySoundUp = AudioScript.Instance.allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
        myDisplayText.color = Color.white;
        
    }

    /// <summary>
    /// Uses the localized title only if the text manager is already known; otherwise it looks the
    /// manager up for next time and shows the English title now.
    /// </summary>
    public void initMeAsDailyHint() {
        myDisplayText.text = "";
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null) {
            myHintTitle.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("VIDEO HINT").ToUpper();
        } else {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            myHintTitle.text = "VIDEO HINT";
        }
        
        // Shows the hint image and title but hides the hint count, unlike the normal hint button.
        hintImage.DOFade(1, 0f);
        myHintText.DOFade(0, 0f);
        myHintTitle.DOFade(1, 0f);
        GetComponent<Image>().color = winDarkerColor;
        topImage.GetComponent<Image>().color = winButtonColor;
        myType = ButtonType.dailyHint;
        isActive = true;
        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    public void initMeAsMenu() {
        if (LocalizationManager.instance.myLanguage != SystemLanguage.English) {
            myDisplayText.text = LocalizationManager.instance.getString("Menu", LocalizationManager.instance.myLanguage).ToUpper();
            if ((LocalizationManager.instance.myLanguage == SystemLanguage.ChineseSimplified) || (LocalizationManager.instance.myLanguage == SystemLanguage.ChineseTraditional) || (LocalizationManager.instance.myLanguage == SystemLanguage.Korean) || (LocalizationManager.instance.myLanguage == SystemLanguage.Japanese) || (LocalizationManager.instance.myLanguage == SystemLanguage.Indonesian)) {
                myDisplayText.font = LocalizationManager.instance.updatedButtonFont();
            }
        } else {
            myDisplayText.text = "Menu".ToUpper();
        }
        myHintText.DOFade(0, 0f);
        GetComponent<Image>().color = settingsDarkerColor;
        topImage.GetComponent<Image>().color = settingsButtonColor;
        myType = ButtonType.menu;
        isActive = true;
        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// Looks up the text manager first, so the localized label is used whenever the tag lookup
    /// succeeds, and the English text is used only when it fails.
    /// </summary>
    public void initMeAsRemoveAds() {
        myDisplayText.text = "";
        if (this.uiMgr.GetComponent<UIScript>().localizeMgr == null) {
            this.uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null) {
            myDisplayText.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("REMOVE ADS!").ToUpper();
        } else {
            
            myDisplayText.text = "REMOVE ADS!";
        }
        GetComponent<Image>().color = hintDarkerColor;
        topImage.GetComponent<Image>().color = hintButtonColor;
        myType = ButtonType.removeAds;
        isActive = true;
    }

    public void initMeAsBuyHint() {
        myDisplayText.text = "";
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null) {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null) {
            myDisplayText.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("shop!").ToUpper();
        } else {
            myDisplayText.text = "SHOP!";
        }
        
        hintImage.DOFade(0, 0f);
        myHintText.DOFade(0, 0f);
        myHintTitle.DOFade(0, 0f);
        GetComponent<Image>().color = hintDarkerColor;
        topImage.GetComponent<Image>().color = hintButtonColor;
        myType = ButtonType.buyHint;
        isActive = true;
        int currClip = Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[currClip];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[currClip + 4];
        myPitch = Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// Greys the button, clears its label and fades out whichever extra visuals its role used, so a
    /// button of any type can be turned off; a later initMe call sets it up again.
    /// </summary>
    public void deactivateMe() {
        isActive = false;
        GetComponent<Image>().color = deactivatedDarkerColor;
        topImage.GetComponent<Image>().color = deactivatedColor;
        if (hintImage != null)
            hintImage.DOFade(0, 0f);
        if (settingsImage != null)
            settingsImage.DOFade(0, 0f);
        if (myType == ButtonType.dailyHint || myType == ButtonType.hint) {
            myHintText.DOFade(0, 0f);
            myHintTitle.DOFade(0, 0f);
        }
        
        // Hides the underline that initMe turns on for Memory buttons.
        if (myOperatorType == LevelsScript.operatorType.Memory) {
            myUnderLine.DOFade(0, 0f);
        }
        
        myDisplayText.text = "";

        if (myHint != null) {
            myHint.text = "";
        }
        // The language button also fades the UI manager's separate language label text.
        if (myType == ButtonType.engLang) {
            myLangImage.DOFade(0, 0);
            uiMgr.GetComponent<UIScript>().languageButtonText.DOFade(0, 0f);
        }
    }

    /// <summary>
    /// Handles a press by myType. Edit-mode bookkeeping runs first, then missing managers are
    /// looked up, then one branch of the if/else chain acts. OnPointerDown calls it for most
    /// buttons, OnPointerUp calls it for a short Memory press, and Update calls it for held level
    /// arrows.
    /// </summary>
    public void clickMe() {
        // In edit state, pressing an operation button selects it for editing. Because the in-level
        // branch below requires the playinglevel state, it does not also apply the operator.
        if ( gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if ( myType == ButtonType.operation)
            {
                LevelDataManager.Instance.editButton(true);
                LevelDataManager.Instance.updateCurrentButton(myButtonIndex);
            }
        }
        else
        {
            // In the cursor's edit game mode, pressing a non-Null operation button while playing
            // records its index in the hint order being built.
            if ( myType == ButtonType.operation && CursorScript.Instance.currGameMode == CursorScript.gameMode.edit && myOperatorType != LevelsScript.operatorType.Null)
            {
            LevelDataManager.Instance.addButtonToHintOrder(myButtonIndex);
            }    
        }
        
        
        // checking if manager initialized properly
        if (levelMgr == null || playerMgr == null || gameMgr == null || uiMgr == null || socialMgr == null) {
            initObjects();
        }

        if ( myType == ButtonType.removeAds)
        {
            isActive = true;
            Invoke("releaseMeAtALaterTime", 0.5f);
            uiMgr.GetComponent<UIScript>().triggerRemoveAdPanel(false);
        }
        if ( gameMgr != null)
        {
            // Operator buttons change the level only while a level is being played.
            if ((myType == ButtonType.operation) && gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
            {
                // On level 5, any operator press enables all buttons first.
                if (playerMgr.GetComponent<PlayerScript>().currLevel == 5) {
                    levelMgr.GetComponent<LevelsScript>().EnableAllButtons(true);
                }
                
                // A ButtonEffect press applies its own effect and also adds its value to the
                // amount on every active numbered operator button. For example, a button showing 3
                // with an effect value of 2 is re-initialized with "5".
                if (myOperatorType == LevelsScript.operatorType.ButtonEffect)
                {
                    levelMgr.GetComponent<LevelsScript>().activateButton(myValue, anotherValue, myOperatorType);
                    for (int buttonNum = 0; buttonNum < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; buttonNum++)
                    {
                        if (gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().isActive == true && gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().myType == ButtonType.operation)
                        {
                            if (levelMgr.GetComponent<LevelsScript>().isNumberedOperator(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().myOperatorType) == true)
                            {

                                gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().initMe(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().myValue, (int.Parse(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().anotherValue) + int.Parse(myValue)).ToString(), gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[buttonNum].GetComponent<ButtonScript>().myOperatorType);
                            }
                        }
                    }
                }
                else
                {
                    levelMgr.GetComponent<LevelsScript>().activateButton(myValue, anotherValue, myOperatorType);
                }

            }

            else if (myType == ButtonType.clear && gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.levelended)
            {
                // After a level ends, Clear reloads the current level instead of resetting the one
                // in progress.
                gameMgr.GetComponent<ManagerScript>().loadCurrLevel();
            }
            else if (myType == ButtonType.clear && gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
            {
                // During play, Clear resets hint progress, counts the clear for analytics,
                // restarts the level and resets every active operation button: Memory buttons lose
                // their stored value and numbered operators go back to "0", which initMe turns
                // into their base value.
                LevelDataManager.Instance.clearHintString();
                AnalyticsScript.Instance.numOfClear++;
                gameMgr.GetComponent<ManagerScript>().restartLevel();

                for (int button = 0; button < gameMgr.GetComponent<ManagerScript>().allButtons.Length; button++)
                {
                    if (gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().myType == ButtonType.operation && gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().isActive == true)
                    {
                        if ( gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().myOperatorType == LevelsScript.operatorType.Memory)
                        {
                            gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().initMe("", "", LevelsScript.operatorType.Memory);
                        }
                        else
                        {
                            if (levelMgr.GetComponent<LevelsScript>().isNumberedOperator(gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().myOperatorType) == true)
                            {
                                gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().initMe(gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().myValue, "0", gameMgr.GetComponent<ManagerScript>().allButtons[button].GetComponent<ButtonScript>().myOperatorType);
                            }
                        }
                        
                    }
                }
            }
            else if (myType == ButtonType.hint)
            {
                // Without hints the press offers a reward ad, and the ad can be offered in any
                // game state; with hints, the hint is shown only while playing.
                if (playerMgr.GetComponent<PlayerScript>().numOfHints > 0 )
                {
                    if ( gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
                    {
                        levelMgr.GetComponent<LevelsScript>().showHint();
                    }
                }
                else
                {
                    Debug.Log ("NOT ENOUGH HINTS");
                    AdScript.Instance.showReward();
                }
                
            }
            else if (myType == ButtonType.settings) {
                if (isActive == true)
                    gameMgr.GetComponent<ManagerScript>().triggerSettingsPanel(false);
                else
                    isActive = false;
            }
            else if ( myType == ButtonType.menu)
            {
                // The menu opens only when the game is not already in the menu, settings or daily
                // state.
                if ( gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu || gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings || gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.daily)
                {
                }
                else
                {
                    gameMgr.GetComponent<ManagerScript>().triggerMenuPanel(true);
                }
            }
            else if ( myType == ButtonType.upArrow)
            {
                isActive = true;
                CursorScript.Instance.pressUp();
            }
            else if ( myType == ButtonType.downArrow)
            {
                isActive = true;
                CursorScript.Instance.pressDown();
            }
            else if ( myType == ButtonType.rightArrow)
            {
                isActive = true;
                CursorScript.Instance.pressRight();
            }
            else if ( myType == ButtonType.leftArrow)
            {
                isActive = true;
                CursorScript.Instance.pressLeft();
            }
            else if ( myType == ButtonType.enter)
            {
                isActive = true;
                CursorScript.Instance.pressEnter();
            }
            else if ( myType == ButtonType.create)
            {
                isActive = true;
                LevelDataManager.Instance.switchCreate();
            }
            else if (myType == ButtonType.leveldecrement)
            {
                isActive = true;
                uiMgr.GetComponent<UIScript>().decreaseLevelSelectLevel();
            }
            else if ( myType == ButtonType.hintIAP)
            {
                isActive = true;
            }
            else if (myType == ButtonType.levelincrement)
            {
                isActive = true;
                uiMgr.GetComponent<UIScript>().increaseLevelSelectLevel();
            }
            else if (myType == ButtonType.achievements) {
                // Achievements and leaderboards open only once the UI manager reports Google Play
                // as activated; otherwise the press does nothing.
                if (uiMgr.GetComponent<UIScript>().isGooglePlayActivated == true) {
                socialMgr.GetComponent<SocialScript>().loadGoogleAchievements();
                Invoke("releaseMeAtALaterTime", 0.5f);
                }
            }
            else if (myType == ButtonType.leaderboard) {
                if ( uiMgr.GetComponent<UIScript>().isGooglePlayActivated == true)
                {
                    socialMgr.GetComponent<SocialScript>().loadGoogleLeaderboard();
                    Invoke("releaseMeAtALaterTime", 0.5f);
                }
            }
            else if ( myType == ButtonType.googleplay)
            {
                uiMgr.GetComponent<UIScript>().triggerGooglePlay();
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
            else if ( myType == ButtonType.wechat)
            {
                isActive = true;
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
            else if ( myType == ButtonType.gamecenter)
            {
                uiMgr.GetComponent<UIScript>().triggerGameCenter();
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
            else if ( myType == ButtonType.clickyresponse)
            {
                isActive = true;

            }
            else if ( myType == ButtonType.no)
            {
                gameMgr.GetComponent<ManagerScript>().no();
            }
            else if ( myType == ButtonType.loadclicky)
            {
                // In daily mode, a dailyLevel preference of 11 sends the player to the menu and
                // marks the daily run finished; any other value, and every other mode, loads the
                // next level.
                if ( CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
                {
                    if ( PlayerPrefs.GetInt("dailyLevel") == 11)
                    {
                        gameMgr.GetComponent<ManagerScript>().triggerMenuPanel(true);
                        CursorScript.Instance.finishedDaily();
                    }
                    else
                    {
                        gameMgr.GetComponent<ManagerScript>().loadClickyClicked(true);
                    }
                }
                else
                {
                    gameMgr.GetComponent<ManagerScript>().loadClickyClicked(true);
                }
            }
            else if ( myType == ButtonType.dailyHint)
            {
                isActive = true;
                AdScript.Instance.showReward();
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
            else if ( myType == ButtonType.engLang)
            {
                // Toggles the player's English flag, pushes it to the localizer, then shows the
                // green sprite when English is on and the gray one when it is off.
                playerMgr.GetComponent<PlayerScript>().toggleShowEnglish();
                uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().setLanguage(playerMgr.GetComponent<PlayerScript>().showEnglish);
                if ( playerMgr.GetComponent<PlayerScript>().showEnglish == true)
                {
                    myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGreenSprite;
                }
                else
                {
                    myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGraySprite;
                }
            }
        }
    }

    
    void releaseMeAtALaterTime() {
    }

    /// <summary>
    /// An inactive or suspended button ignores the press completely. Otherwise it picks new sounds,
    /// animates the face down over 0.05 s and plays the down clip. A Memory button then starts its
    /// hold timer instead of acting right away, and any other button acts at once through clickMe.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if ( isActive == true && isSuspended == false)
        {
            getRandomSound();
            animateMgr.GetComponent<AnimateScript>().depressButton(this.gameObject, depressValue, defaultTopImageY, 0.05f, false);
            audioMgr.GetComponent<AudioScript>().playNormalButtonClickDown(mySoundDown, myPitch);
            if ( myOperatorType == LevelsScript.operatorType.Memory)
            {
                timerStart = true;
            }
            else
            {
                if ( bActivateClickMe == true)
                    clickMe();
            }
            // Set for every accepted press, but only the level arrows read it in Update.
            bPointerDown = true;
        }
        
    }

    /// <summary>
    /// Settings and yes-response buttons skip the release animation: settings reactivates after 0.1
    /// s, and the yes response disables itself so a second release cannot repeat the transition.
    /// Other active buttons animate back up and finish any timed press.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isActive == true)
        {
            if (myType == ButtonType.settings)
            {
                // Invoke finds reactivateMe by its string name, so renaming that method stops the
                // settings button from coming back.
                Invoke("reactivateMe", 0.1f);
            }
            else if (myType == ButtonType.clickyresponse)
            {
                isActive = false;
                    gameMgr.GetComponent<ManagerScript>().clickyClickTransition(myDisplayText.text);
            }
            else
            {
                
                animateMgr.GetComponent<AnimateScript>().releaseButton(this.gameObject, defaultTopImageY, 0.05f);
                if (myOperatorType == LevelsScript.operatorType.Memory)
                {
                    // A release before 0.5 s counts as a recall and applies the stored value, but
                    // only once one exists; holds of 0.5 s or more already stored the total in
                    // Update.
                    if ( timeHeld < 0.5f && myValue != "")
                    {
                        if ( bActivateClickMe == true)
                        clickMe();
                    }
                    timeHeld = 0;
                    timerStart = false;
                }
                // Releasing a level arrow ends the repeat and restores the 0.3 s starting interval
                // for the next hold.
                if ( myType == ButtonType.levelincrement || myType == ButtonType.leveldecrement)
                {
                    timeHeld = 0;
                    fTimeHeldForLevelSelect = initTimeHeldForLevelSelect;
                }
                bPointerDown = false;
            }
        }
        else
        {
            // Even when inactive, a settings button schedules reactivateMe on release.
            if (myType == ButtonType.settings)
            {
                Invoke("reactivateMe", 0.1f);
            }
        }
    }

    /// <summary>
    /// Plays the show animation at once and makes the button pressable again; the settings button
    /// reaches it through a delayed Invoke.
    /// </summary>
    public void reactivateMe()
    {
        animateMgr.GetComponent<AnimateScript>().showButton(this.gameObject, 0f);
        isActive = true;
    }
}
