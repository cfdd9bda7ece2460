/*
 * Drives a digit cursor over the puzzle's running total, and handles arrow and Enter navigation on
 * the main menu, settings and daily screens, from one persistent singleton. Every press branches
 * on ManagerScript.currGameState. In play, arrows move currentIndex over characters counted from
 * the right (0 is the ones digit, -1 means no selection) and Enter commits the pending buttonState
 * operation. On the other screens, arrows move menuIndex, settingsIndex or dailyIndex and Enter
 * runs the highlighted entry. An operator press snapshots the total into tempSum, shows the mode
 * label and arrows, and lets arrow presses preview the edit; Enter then calls the matching cursor
 * method, which rewrites LevelsScript.Instance.currSumTotal and the display. splitSum keeps values
 * filled with the sum's characters reversed so values[i] lines up with cursors[i], and most edits
 * rely on it having run first.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CursorScript : MonoBehaviour
{
    [Header("ABC > 123")]
    public oneDigit[] abc;
    /// <summary>
    /// Pending operation on the sum; none means arrows only move the cursor and Enter commits
    /// nothing.
    /// </summary>
    public enum buttonState { none, delete, insert, numLock, subtract, add, round, replace, ABC, shift };
    public enum gameMode { story, edit, daily };
    public enum settingsState { levelSelect, music, sfx, gameCenter, googlePlay, back, removeAds, restore, twitter, discord, reward, english };
    [System.Serializable]
    public class oneDigit
    {
        public string[] letters;
    }

    public static CursorScript Instance { get; private set; }
    /// <summary>
    /// Keeps a single instance alive across scene loads, and a second copy destroys its own
    /// GameObject. The settings panel is hidden on every Awake, including that of a copy being
    /// destroyed, because the last line sits outside the else.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        uiMgr.GetComponent<UIScript>().settingsPanel.SetActive(false);
    }

    [Header("Settings")]
    public GameObject[] settingsButtons;
    public TextMeshProUGUI rewardText;
    public TextMeshProUGUI currLevel;
    public TextMeshProUGUI musicVol;
    public TextMeshProUGUI sfxVol;
    public TextMeshProUGUI gameCenterText;
    public TextMeshProUGUI googlePlayText;
    public TextMeshProUGUI englishText;
    public GameObject settingsParent;
    public GameObject settingsParentRight;
    /// <summary>
    /// Position of the highlighted row among the currently active children of settingsParent, not
    /// among all children, so a hidden row shifts every later index down by one.
    /// </summary>
    public int settingsIndex;

    [Header("MainMenu")]
    public int buttonLength;
    public GameObject storyButton;
    public GameObject twitterButton;
    public GameObject englishButton;
    public GameObject settingsButton;
    public GameObject dailyButton;
    public GameObject moreButton;
    public int menuIndex;

    [Header("DailyMenu")]
    public int dailyIndex;
    public GameObject dailyChallengeParent;
    public GameObject dailyChallengeComplete;
    public GameObject dailyStartButton;

    [Header("Buttons")]
    public GameObject enterButton;
    public GameObject upArrow;
    public GameObject rightArrow;
    public GameObject downArrow;
    public GameObject leftArrow;

    [Header("Cursor Stuff")]
    public GameObject cursorParent;
    public GameObject[] cursors;
    /// <summary>
    /// Digit being inserted, set by pressAppend and re-inserted at the cursor on each horizontal
    /// move while the state is insert.
    /// </summary>
    int appendValue;
    public GameObject cursorModeButton;
    public TextMeshProUGUI cursorModeText;

    [Header("UI Stuff")]
    public GameObject uiMgr;
    /// <summary>
    /// Cursor position counted from the rightmost character: 0 is the ones digit, 1 the tens, and
    /// -1 means nothing is selected.
    /// </summary>
    public int currentIndex;
    public int abcIndex;
    /// <summary>
    /// Character under the cursor, copied from values by updateCursors; Enter in numLock mode saves
    /// it as lockedNumber.
    /// </summary>
    public string currentActive;
    public TextMeshProUGUI currentSumText;
    /// <summary>
    /// Characters of the current sum in reverse order, filled by splitSum; values[i] is what
    /// cursors[i] shows. splitSum clears six slots, so this array must hold at least six.
    /// </summary>
    public string[] values;
    public string lockedNumber; //locked from the numlock button
    /// <summary>
    /// -1 means nothing is locked. Together with a non-empty lockedNumber it marks a digit that
    /// numberUnlock writes back after the next committed operation.
    /// </summary>
    public int lockedIndex = -1;

    [Header("Mode")]
    public GameObject gameMgr;
    public buttonState currButtonState;
    public gameMode currGameMode;
    /// <summary>
    /// Action for each visible settings row, looked up by position. initSettings and
    /// englishOrTwitter overwrite slots 2 to 5 depending on language and ad state.
    /// </summary>
    public settingsState[] allSettingsStates;
    public settingsState currSettingsState;

    /// <summary>
    /// Snapshot of the numeric total as a string, taken when an operator button is pressed. Add,
    /// subtract, replace, round, insert and the reversed-index maths all start from it rather than
    /// the live total, so repeated previews begin from the same number.
    /// </summary>
    public string tempSum;
    /// <summary>
    /// String last split by splitSum; it can contain letters after ABC edits, and cursorShift and
    /// cursorABC rewrite it.
    /// </summary>
    public string sumText;

    /// <summary>
    /// Operand for add, subtract and replace, truncated to int from the float passed to the press
    /// method; in replace mode the active cursor also shows it as a preview.
    /// </summary>
    int valueCursor;

    /// <summary>
    /// Direction codes expected in order from settings-screen arrows, where left sends 1, up 2,
    /// right 3 and down 4. buttonSeq records the matched prefix and codeIndex its length.
    /// </summary>
    public int[] secretCode;
    public int[] buttonSeq;
    public int codeIndex;

    /// <summary>
    /// Order matters here. initButtons highlights the menu and settings rows from the starting
    /// indices, initCursors clears the digit cursors, and initSettings numbers the settings rows
    /// and fills allSettingsStates. selectedMeSettings reads slot 0 before initSettings runs, and
    /// initSettings only ever writes slots 2 to 5.
    /// </summary>
    void Start()
    {
        currentIndex = -1;
        menuIndex = 0;
        settingsIndex = 0;

        initButtons();
        initCursors();
        initSettings();

        currButtonState = buttonState.none;
        cursorModeButton.SetActive(false);
    }

    /// <summary>
    /// Gives each navigation button its role, then draws the initial menu and settings highlights
    /// from menuIndex and settingsIndex.
    /// </summary>
    public void initButtons()
    {
        enterButton.GetComponent<ButtonScript>().initMeAsEnter();
        upArrow.GetComponent<ButtonScript>().initMeAsUpArrow();
        downArrow.GetComponent<ButtonScript>().initMeAsDownArrow();
        rightArrow.GetComponent<ButtonScript>().initMeAsRightArrow();
        leftArrow.GetComponent<ButtonScript>().initMeAsLeftArrow();

        selectedMeMenu();
        selectedMeSettings();
    }

    /// <summary>
    /// Returns the cursor to the no-selection state without touching the total. On each cursor,
    /// child 0 is the highlight image, child 1 the character text and child 2 the lock marker.
    /// </summary>
    public void initCursors()
    {
        currentActive = string.Empty;
        currButtonState = buttonState.none;
        cursorModeButton.SetActive(false);
        currentIndex = -1;

        //initialize cursors on screen
        for (int i = 0; i < cursors.Length; i++)
        {
            cursors[i].transform.GetChild(0).GetComponent<Image>().DOFade(0f, 0f);
            cursors[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = " ";

            // The lock marker is left alone while a digit is locked, so a reset between lock and
            // unlock keeps the marker under the locked place.
            if (lockedNumber == string.Empty)
            {
                cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(0f, 0f);
            }
        }
    }

    /// <summary>
    /// Rebuilds values from the current sum, reversed so values[0] is the rightmost character: for
    /// 4728, values becomes 8, 2, 7, 4, empty, empty. It then redraws the cursors at currentIndex.
    /// </summary>
    public void splitSum()
    {
        //Check if its an abc or a consolidated 
        if (uiMgr.GetComponent<UIScript>().currentSumText.text.Any(c => char.IsLetter(c)))
        {
            sumText = LevelsScript.Instance.currSumString;
        }
        else
        {
            sumText = LevelsScript.Instance.currSumTotal.ToString();
        }

        //initialize array
        string[] digitSplit = new string[6];
        List<string> digitSplit2 = new List<string>();


        //make all strings EMPTY
        for (int i = 0; i < digitSplit.Length; i++)
        {
            values[i] = string.Empty;
        }

        //Split digits in the string sum
        for (int i = 0; i < sumText.Length; i++)
        {
            digitSplit[i] = System.Convert.ToString(sumText[i]);
            digitSplit2.Add(sumText[i].ToString());
        }

        digitSplit2.Reverse();

        //Add the digits into the cursor values array
        for (int i = 0; i < digitSplit2.Count; i++)
        {
            values[i] = digitSplit2[i];
        }

        updateCursors(currentIndex);
    }

    /// <summary>
    /// Shows one cursor, at index, and blanks the rest, so an index of -1 leaves every cursor
    /// hidden. The active cursor fades in instantly, shows values[index], records it in
    /// currentActive and starts flashing.
    /// </summary>
    public void updateCursors(int index)
    {
        for (int i = 0; i < cursors.Length; i++)
        {
            if (i == index)
            {
                cursors[i].transform.GetChild(0).GetComponent<Image>().DOFade(1f, 0f);
                cursors[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = values[i];
                currentActive = values[i];
                AnimateScript.Instance.flashImage(cursors[i].transform.GetChild(0).GetComponent<Image>(), -1, 0.75f);
                AnimateScript.Instance.flashText(cursors[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>(), -1, 0.75f);

                // In replace mode the cursor previews the replacement digit, overriding the text
                // set above, while currentActive still holds the original character.
                if (currButtonState == buttonState.replace)
                {
                    cursors[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = valueCursor.ToString();
                }
            }
            else
            {
                cursors[i].transform.GetChild(0).GetComponent<Image>().DOFade(0f, 0f);
                cursors[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = " ";
            }
        }
    }

    /// <summary>
    /// Enables or greys out the arrow pad and the Enter button. With vertical false only the arrows
    /// at indices 1 and 3 of allArrowButtons are enabled; with true all of them are, which the ABC
    /// and shift modes request. The hide branch disables every arrow and blanks Enter's label.
    /// </summary>
    public void showArrows(bool show, bool vertical)
    {
        if (show)
        {
            //show arrow buttons
            if (vertical)
            {
                for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons.Length; i++)
                {
                    gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().topImage.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().cursorButtonColor;
                    gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().cursorDarkerColor;
                    gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().settingsImage.DOFade(1f, 0.05f);
                    gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().raycastTarget = true;
                    gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().isActive = true;
                }
            }
            else
            {
                for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons.Length; i++)
                {
                    if (i == 1 || i == 3)
                    {
                        gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().topImage.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().cursorButtonColor;
                        gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().cursorDarkerColor;
                        gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().settingsImage.DOFade(1f, 0.05f);
                        gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().raycastTarget = true;
                        gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().isActive = true;
                    }
                }
            }
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().myDisplayText.text = "ENTER";
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<Image>().raycastTarget = true;
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().isActive = true;

            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().topImage.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().cursorButtonColor;
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().cursorDarkerColor;
        }
        else
        {
            //hide arrow buttons
            for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons.Length; i++)
            {
                gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().topImage.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().deactivatedColor;
                gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().deactivatedDarkerColor;
                gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().settingsImage.DOFade(0f, 0.05f);
                gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<Image>().raycastTarget = false;
                gameMgr.GetComponent<ManagerScript>().buttons.allArrowButtons[i].GetComponent<ButtonScript>().isActive = false;
            }

            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().myDisplayText.text = "";
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<Image>().raycastTarget = false;
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().isActive = false;

            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().topImage.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().deactivatedColor;
            gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<Image>().color = gameMgr.GetComponent<ManagerScript>().buttons.enterButton.GetComponent<ButtonScript>().deactivatedDarkerColor;
        }
    }

    /// <summary>
    /// Showing defers to ManagerScript.createMenuButton; hiding animates the button out and stops
    /// it receiving taps.
    /// </summary>
    public void showMenuButton(bool showing)
    {
        if (showing)
        {
            gameMgr.GetComponent<ManagerScript>().createMenuButton();
        }
        else
        {
            gameMgr.GetComponent<ManagerScript>().animateMgr.GetComponent<AnimateScript>().hideButton(gameMgr.GetComponent<ManagerScript>().buttons.menuButton);
            gameMgr.GetComponent<ManagerScript>().buttons.menuButton.GetComponent<Image>().raycastTarget = false;
            gameMgr.GetComponent<ManagerScript>().buttons.menuButton.GetComponent<ButtonScript>().isActive = false;
        }
    }

    /// <summary>
    /// Turns on child 1 of the button at menuIndex and turns it off on the others. When
    /// PlayerScript.levelEdit is set, the edit-mode row is used instead of the normal one, and only
    /// the normal row flashes. A menuIndex at or beyond the row's childCount leaves nothing
    /// highlighted.
    /// </summary>
    public void selectedMeMenu()
    {
        if (PlayerScript.Instance.levelEdit)
        {
            for (int i = 0; i < MenuAnimationScript.Instance.editButtons.transform.childCount; i++)
            {
                if (menuIndex == i)
                {
                    MenuAnimationScript.Instance.editButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    MenuAnimationScript.Instance.editButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < MenuAnimationScript.Instance.buttons.transform.childCount; i++)
            {
                if (menuIndex == i)
                {
                    AnimateScript.Instance.flashImage(MenuAnimationScript.Instance.buttons.transform.GetChild(i).GetChild(1).gameObject.GetComponent<Image>(), -1, 0.75f);
                    AnimateScript.Instance.flashText(MenuAnimationScript.Instance.buttons.transform.GetChild(i).GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), -1, 0.75f);
                    MenuAnimationScript.Instance.buttons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    MenuAnimationScript.Instance.buttons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// Same highlight pattern for the daily screen, keyed by dailyIndex, which the arrows only
    /// toggle between 0 and 1.
    /// </summary>
    public void selectedMeDaily()
    {
        for (int i = 0; i < MenuAnimationScript.Instance.dailyButtons.transform.childCount; i++)
        {
            if (dailyIndex == i)
            {
                AnimateScript.Instance.flashImage(MenuAnimationScript.Instance.dailyButtons.transform.GetChild(i).GetChild(1).gameObject.GetComponent<Image>(), -1, 0.75f);
                AnimateScript.Instance.flashText(MenuAnimationScript.Instance.dailyButtons.transform.GetChild(i).GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), -1, 0.75f);
                MenuAnimationScript.Instance.dailyButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                MenuAnimationScript.Instance.dailyButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    private string MyEscapeURL(string url)
    {

        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Prefixes each active settings row with a running number, skipping inactive rows so the
    /// numbers stay consecutive. The childCount - 1 bound leaves the last child out. With five
    /// children and child 1 hidden, children 0, 2 and 3 get '1:', '2:' and '3:', and child 4 is
    /// untouched.
    /// </summary>
    public void initSettings()
    {
        int num = 1;
        for (int i = 0; i < settingsParent.transform.childCount - 1; i++)
        {
            if (settingsParent.transform.GetChild(i).gameObject.activeSelf)
            {
                settingsParent.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = num.ToString() + ":";
                settingsParent.transform.GetChild(i).GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = num.ToString() + ":";
                num++;
            }
        }

        // Must run before the block below, which overwrites the slots it sets when ads are off.
        englishOrTwitter();

        // With ads off, slots 2 to 5 are refilled: reward goes into slot 2, the language-dependent
        // pair into 3 and 4 (one slot earlier than englishOrTwitter puts them), and back into 5.
        // Actions are matched to rows by visible position, so this order has to agree with the
        // rows that stay active in that case.
        if (AdScript.Instance.neverShowAd)
        {
            //put back 
            allSettingsStates[2] = settingsState.reward;
            if (LocalizationManager.instance.myLanguage != SystemLanguage.English)
            {
                allSettingsStates[3] = settingsState.english;
                allSettingsStates[4] = settingsState.twitter;
            }
            else
            {
                allSettingsStates[3] = settingsState.twitter;
                allSettingsStates[4] = settingsState.discord;
            }
            allSettingsStates[5] = settingsState.back;
        }
    }

    /// <summary>
    /// Relabels two shared buttons by language. In English the first shows Twitter and the second
    /// Discord; otherwise the first offers switching to English under a localized label and the
    /// second shows Twitter. Slots 4 and 5 of allSettingsStates are set to match, so Enter runs the
    /// action each label names.
    /// </summary>
    public void englishOrTwitter()
    {
        if (LocalizationManager.instance.myLanguage == SystemLanguage.English)
        { 
            englishText.text = string.Empty;
            englishButton.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "Twitter";
            twitterButton.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "Discord";

            allSettingsStates[4] = settingsState.twitter;
            allSettingsStates[5] = settingsState.discord;
        }
        else
        {
            englishButton.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = LocalizationManager.instance.getString("English", LocalizationManager.instance.myLanguage).ToUpper();
            twitterButton.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "Twitter";

            allSettingsStates[4] = settingsState.english;
            allSettingsStates[5] = settingsState.twitter;
        }
    }

    /// <summary>
    /// Highlights settingsButtons[settingsIndex] and loads that row's action. It indexes
    /// settingsButtons directly, while the up and down handlers count only active rows, so the two
    /// agree when no row before the highlight is hidden.
    /// </summary>
    public void selectedMeSettings() //Where all of the arrows positions get initially set
    {
        for (int i = 0; i < settingsButtons.Length; i++)
        {
            if (i == settingsIndex)
            {
                settingsButtons[i].transform.GetChild(1).gameObject.SetActive(true);
                currSettingsState = allSettingsStates[i];
            }
            else
            {
                settingsButtons[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In play, up steps the ABC letter for the digit under the cursor forward, wrapping from the
    /// last letter to 0; in other operator modes it only redraws. In settings it moves the
    /// highlight one visible row up, wrapping from the top row to the bottom, and feeds code 2 to
    /// checkCode.
    /// </summary>
    public void pressUp()
    {
        //when in selected sum, this goes to the next number
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.settings && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.menu)
        {
            //if its in abc mode, cycle through letters
            int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

            if (currButtonState == buttonState.ABC)
            {
                // The wrap limit comes from the letter list for the digit's value in the numeric
                // snapshot, not from the possibly lettered display, so an 8 always cycles through
                // abc[8].letters.
                if (abcIndex == abc[int.Parse(tempSum[reversedIndex].ToString())].letters.Length - 1)
                {
                    abcIndex = 0;
                }
                else
                {
                    abcIndex++;
                }
                cursorABC();
            }
            splitSum();
            updateCursors(currentIndex);
        }
        else
        {
            //menu
            if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu)
            {

            }
            //settings
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings)
            {
                int buttonCount = 0;
                // Only active children are counted, so settingsIndex and the allSettingsStates
                // lookup below are positions among visible rows.
                List<GameObject> activeSettingsButton = new List<GameObject>();

                checkCode(2);

                for (int i = 0; i < settingsParent.transform.childCount; i++)
                {
                    if (settingsParent.transform.GetChild(i).gameObject.activeSelf)
                    {
                        buttonCount++;
                        activeSettingsButton.Add(settingsParent.transform.GetChild(i).gameObject);
                    }
                }

                // Wraps from the top to the bottom: index 0 with five active rows becomes 4.
                if (settingsIndex == 0)
                {
                    settingsIndex = buttonCount - 1;
                }
                else if (settingsIndex > 0)
                {
                    settingsIndex--;
                }

                for (int i = 0; i < activeSettingsButton.Count; i++)
                {
                    if (i == settingsIndex)
                    {
                        activeSettingsButton[i].transform.GetChild(1).gameObject.SetActive(true);
                        AnimateScript.Instance.flashImage(activeSettingsButton[i].transform.GetChild(1).transform.GetChild(0).GetComponent<Image>(), -1, 0.75f);
                        AnimateScript.Instance.flashText(activeSettingsButton[i].transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), -1, 0.75f);
                        currSettingsState = allSettingsStates[i];
                    }
                    else
                    {
                        activeSettingsButton[i].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors pressUp. The ABC letter steps backwards, wrapping from 0 to the last letter, and in
    /// settings the highlight moves one visible row down, wrapping from the last row to 0, with
    /// code 4 sent to checkCode.
    /// </summary>
    public void pressDown()
    {
        //when in selected sum, this goes to the previous number
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.settings && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.menu)
        {
            if (currButtonState == buttonState.ABC)
            {
                int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

                if (abcIndex == 0)
                {
                    abcIndex = abc[int.Parse(tempSum[reversedIndex].ToString())].letters.Length - 1;
                }
                else
                {
                    abcIndex--;
                }
                cursorABC();
            }
            splitSum();
            updateCursors(currentIndex);
        }
        else
        {
            //menu
            if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu)
            {

            }
            //settings
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings)
            {
                checkCode(4);

                int buttonCount = 0;
                List<GameObject> activeSettingsButton = new List<GameObject>();
                for (int i = 0; i < settingsParent.transform.childCount; i++)
                {
                    if (settingsParent.transform.GetChild(i).gameObject.activeSelf)
                    {
                        buttonCount++;
                        activeSettingsButton.Add(settingsParent.transform.GetChild(i).gameObject);
                    }
                }

                // With five active rows, index 4 goes to 0 and any lower index goes up by one.
                if (settingsIndex == buttonCount - 1)
                {
                    settingsIndex = 0;
                }
                else if (settingsIndex < buttonCount -1)
                {
                    settingsIndex++;
                }

                for (int i = 0; i < activeSettingsButton.Count; i++)
                {
                    if (i == settingsIndex)
                    {
                        activeSettingsButton[i].transform.GetChild(1).gameObject.SetActive(true);
                        AnimateScript.Instance.flashImage(activeSettingsButton[i].transform.GetChild(1).transform.GetChild(0).GetComponent<Image>(), -1, 0.75f);
                        AnimateScript.Instance.flashText(activeSettingsButton[i].transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), -1, 0.75f);
                        currSettingsState = allSettingsStates[i];
                    }
                    else
                    {
                        activeSettingsButton[i].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Left moves toward more significant digits, so currentIndex grows. With no operator, moving
    /// past the leftmost digit drops the selection back to -1; with one, the cursor wraps to 0 so
    /// the operator always has a target. On the menu it moves menuIndex with wrap, in settings it
    /// lowers the highlighted setting, and on the daily screen it toggles between the two entries.
    /// </summary>
    public void pressLeft()
    {
        //when in selected sum, this moves the cursor to the left
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.settings && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.menu && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.daily)
        {
            // Refreshes values from the current sum before moving, so the cursor shows current
            // characters.
            splitSum();

            //normal
            if (currButtonState == buttonState.none)
            {
                // The displayed text's length is the digit count: for 4728 the cursor goes 0, 1,
                // 2, 3, and the next press returns it to -1.
                if (currentIndex < (currentSumText.text.Length - 1))
                {
                    currentIndex++;
                }
                else
                {
                    currentIndex = -1;
                    currButtonState = buttonState.none;
                    cursorModeButton.SetActive(false);
                }
            }
            else
            {
                if (currentIndex < (currentSumText.text.Length - 1))
                {
                    currentIndex++;
                }
                else
                {
                    currentIndex = 0;
                }
            }

            updateCursors(currentIndex);
        }
        else
        {
            //menu
            if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu)
            {
                // Keeps menuIndex in 0..buttonLength; left from 0 wraps to buttonLength.
                if (menuIndex < 1)
                {
                    menuIndex = buttonLength;
                }
                else
                {
                    menuIndex--;
                }
                selectedMeMenu();
            }
            //settings
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings)
            {
                checkCode(1);

                //SELECT LEVEL
                if (currSettingsState == settingsState.levelSelect)
                {
                    uiMgr.GetComponent<UIScript>().decreaseLevelSelectLevel();
                }
                //MUSIC LEVEL
                else if (currSettingsState == settingsState.music)
                {
                    PlayerScript.Instance.toggleSound();
                }
                //SFX LEVEL
                else if (currSettingsState == settingsState.sfx)
                {
                    // The SFX level is parsed from its own label, floored at 0 and written back to
                    // the label.
                    int currSFXLevel = int.Parse(sfxVol.text);
                    if (currSFXLevel > 0)
                    {
                        currSFXLevel--;
                    }
                    sfxVol.text = currSFXLevel.ToString();
                }
            }
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.daily)
            {
                if (dailyIndex == 0)
                {
                    dailyIndex = 1;
                }
                else
                {
                    dailyIndex = 0;
                }
                selectedMeDaily();
            }
        }


        // These follow-ups run after the move and depend only on currButtonState. Insert rebuilds
        // the total from tempSum with appendValue at the new place, so the inserted digit moves
        // with the cursor instead of piling up: tempSum 472 with 5 at currentIndex 1 gives 4752.
        if (currButtonState == buttonState.insert)
        {
            cursorAppend(currentIndex, currentActive, tempSum, appendValue.ToString());
        }

        // Each left press in shift mode rotates the whole sum one place.
        if (currButtonState == buttonState.shift)
        {
            cursorShift(true);
        }

        //turn off all cursors except underscore one
        if (currButtonState == buttonState.numLock)
        {
            // The lock marker follows the cursor while the player chooses which digit to lock.
            for (int i = 0; i < cursors.Length; i++)
            {
                if (i == currentIndex)
                {
                    cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(1, 0.05f);
                }
                else
                {
                    cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(0, 0.05f);
                }
            }
        }

    }

    /// <summary>
    /// Right moves toward the ones digit, so currentIndex shrinks. With no operator, moving right
    /// from 0 ends at -1 (no selection); with one, the cursor wraps from 0 to the leftmost digit,
    /// length - 1. Menu right wraps from buttonLength to 0, settings raises the highlighted value,
    /// and the daily screen toggles its entry.
    /// </summary>
    public void pressRight()
    {
        //when in selected sum, this moves the cursor to the right
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.settings && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.menu && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.daily)
        {
            splitSum();

            //normal
            if (currButtonState == buttonState.none)
            {
                // From 0 this reaches -1; at -1 the cursor stays there and the mode button is
                // hidden.
                if (currentIndex > -1)
                {
                    currentIndex--;
                }
                else
                {
                    currentIndex = -1;
                    currButtonState = buttonState.none;
                    cursorModeButton.SetActive(false);
                }
            }
            else
            {
                if (currentIndex > 0)
                {
                    currentIndex--;
                }
                else
                {
                    currentIndex = currentSumText.text.Length - 1;
                }
            }

            updateCursors(currentIndex);
        }
        else
        {
            //menu
            if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu)
            {
                // Right from buttonLength returns to 0, keeping menuIndex in 0..buttonLength.
                if (menuIndex > buttonLength - 1)
                {
                    menuIndex = 0;
                }
                else
                {
                    menuIndex++;
                }
                selectedMeMenu();
            }
            //settings
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings)
            {
                checkCode(3);

                //SELECT LEVEL
                if (currSettingsState == settingsState.levelSelect)
                {
                    uiMgr.GetComponent<UIScript>().increaseLevelSelectLevel();
                }
                //MUSIC LEVEL
                else if (currSettingsState == settingsState.music)
                {
                    PlayerScript.Instance.toggleSound();
                }
                //SFX LEVEL
                else if (currSettingsState == settingsState.sfx)
                {
                    // Capped at 10 on this side, as the left press floors it at 0.
                    int currSFXLevel = int.Parse(sfxVol.text);
                    if (currSFXLevel < 10)
                    {
                        currSFXLevel++;
                    }
                    sfxVol.text = currSFXLevel.ToString();
                }
            }
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.daily)
            {
                if (dailyIndex == 0)
                {
                    dailyIndex = 1;
                }
                else
                {
                    dailyIndex = 0;
                }
                selectedMeDaily();
            }
        }

        // Re-inserts from tempSum at the new place: moving right to currentIndex 0 with tempSum
        // 472 and digit 5 gives 4725.
        if (currButtonState == buttonState.insert)
        {
            cursorAppend(currentIndex, currentActive, tempSum, appendValue.ToString());
        }

        // Shift right rotates the sum the opposite way from shift left.
        if (currButtonState == buttonState.shift)
        {
            cursorShift(false);
        }

        //turn off all cursors except underscore one
        if (currButtonState == buttonState.numLock)
        {
            for (int i = 0; i < cursors.Length; i++)
            {
                if (i == currentIndex)
                {
                    cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(1, 0.05f);
                }
                else
                {
                    cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(0, 0.05f);
                }
            }
        }
    }

    /// <summary>
    /// Matches settings-screen arrow presses against secretCode in order, and only while levelEdit
    /// is off. A matching press records its code and advances codeIndex, and once the whole of
    /// secretCode has matched, edit mode is unlocked. A mismatch restarts from the first element
    /// and clears the record; that press is not retried as a new first element.
    /// </summary>
    public void checkCode(int code)
    {
        if (!PlayerScript.Instance.levelEdit)
        {
            if (code == secretCode[codeIndex])
            {
                buttonSeq[codeIndex] = code;
                codeIndex++;

                if (codeIndex == secretCode.Length)
                {
                    PlayerScript.Instance.unlockEditMode();
                    Debug.Log("unlocked");
                }
            }
            else
            {
                codeIndex = 0;

                for (int i = 0; i < buttonSeq.Length; i++)
                {
                    buttonSeq[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Restarts the code sequence from outside, with the same reset a mismatch performs.
    /// </summary>
    public void clearCode()
    {
        codeIndex = 0;

        for (int i = 0; i < buttonSeq.Length; i++)
        {
            buttonSeq[i] = 0;
        }
    }

    /// <summary>
    /// In play, commits the pending operation and then leaves cursor mode. On the menu, settings
    /// and daily screens it runs the highlighted entry, mostly as a screen change: fadeOut, a panel
    /// swap queued with Invoke for 0.75 s, and fadeIn with a 1 s or 1.25 s delay.
    /// </summary>
    public void pressEnter()
    {
        //when in selected sum, this applies the operator to the number
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.settings && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.menu && gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.daily)
        {
            //if an operator is pressed, remove the move
            if (currButtonState != buttonState.none)
            {
                // Every pending operator, numLock included, costs one try before it is applied.
                LevelsScript.Instance.currNumOfTries--;
                uiMgr.GetComponent<UIScript>().updateNumOfTries(LevelsScript.Instance.currNumOfTries);

            }

            if (currButtonState == buttonState.delete)
            {
                // cursorBackspace reads values and currentIndex, so splitSum must already have
                // filled them for the current sum; the method also runs its own total check and
                // cursor reset.
                cursorBackspace(currentIndex, currentActive, LevelsScript.Instance.currSumTotal);
                currButtonState = buttonState.none;
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.round)
            {
                // Round, add, subtract and replace all read tempSum and currentIndex, so they run
                // before initCursors clears the index.
                cursorRound(currentIndex);
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.insert)
            {
                // cursorAppend already wrote the total on each horizontal move, so this branch
                // only ends the mode and checks the total.
                LevelsScript.Instance.cursorOn = false;
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.add)
            {
                cursorAdd();
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.subtract)
            {
                cursorSubtract();
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.replace)
            {
                cursorReplace();
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.ABC)
            {
                // cursorABC already put the letters into currSumString and the display during the
                // up and down presses; Enter only ends the mode.
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.shift)
            {
                // cursorShift already rewrote the total on each horizontal press.
                currButtonState = buttonState.none;
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();
                initCursors();
                showArrows(false, false);
            }
            else if (currButtonState == buttonState.numLock)
            {
                // The state stays numLock here. The digit under the cursor and its place are
                // stored, the marker stays only under that digit, and the lock waits for the next
                // committed operator.
                cursorModeButton.SetActive(false);
                LevelsScript.Instance.checkIfTotalMet();

                for (int i = 0; i < cursors.Length; i++)
                {
                    if (i == currentIndex)
                    {
                        cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(1, 0.05f);
                    }
                    else
                    {
                        cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(0, 0.05f);
                    }
                }

                lockedNumber = currentActive;
                lockedIndex = currentIndex;

                showArrows(false, false);
            }

            // Any other committed operator releases an existing lock by writing the locked digit
            // back into its result; numLock itself skips this, so the lock survives its own Enter.
            if (currButtonState != buttonState.numLock && lockedNumber != string.Empty && lockedIndex != -1)
            {
                numberUnlock();
            }

            // Shared ending for every committed move: cursor mode off, all buttons enabled, no
            // last operator, and flashing stopped.
            LevelsScript.Instance.cursorOn = false;
            LevelsScript.Instance.EnableAllButtons(true);
            LevelsScript.Instance.lastPressed = LevelsScript.operatorType.Blank;
            AnimateScript.Instance.killFlash();
        }
        else
        {
            //menu
            if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.menu)
            {
                // menuIndex 0 starts story play at the saved level; initAllDelay and the panel
                // swaps share the 0.75 s point.
                if (menuIndex == 0)
                {
                    //start story mode
                    currGameMode = gameMode.story;
                    LevelsScript.Instance.allLevelsFreeform = LevelDataManager.Instance.allSavedLevels;
                    PlayerScript.Instance.currLevel = PlayerPrefs.GetInt("playerlevel");
                    TransitionManagerScript.Instance.fadeOut(0f);
                    gameMgr.GetComponent<ManagerScript>().initAllDelay(0.75f);
                    TransitionManagerScript.Instance.fadeIn(1.25f);
                }
                else if (menuIndex == 1)
                {
                    //start daily mode
                    currGameMode = gameMode.daily;
                    // Loads the daily level set before either path, so a later start from the
                    // daily screen plays those levels.
                    LevelsScript.Instance.allLevelsFreeform = DailyScript.instance.allDailyLevels;

                    //they have already done the daily so transition to that screen
                    if (PlayerPrefs.GetInt("dailyLevel") == 11)
                    {
                        TransitionManagerScript.Instance.fadeOut(0f);
                        noMoreLevels(0.75f);
                        dailyDelay(0.75f, true);
                        TransitionManagerScript.Instance.fadeIn(1.25f);
                    }
                    else
                    {
                        TransitionManagerScript.Instance.fadeOut(0f);
                        dailyDelay(0.75f, true);
                        TransitionManagerScript.Instance.fadeIn(1f);
                    }
                    
                }
                else if (menuIndex == 2)
                {
                    //trigger settings panel
                    TransitionManagerScript.Instance.fadeOut(0f);
                    settingsDelay(0.75f, true);
                    TransitionManagerScript.Instance.fadeIn(1f);
                }
                else if (menuIndex == 3)
                {
                    // Edit mode opens only once levelEdit is set, which checkCode can unlock;
                    // otherwise Enter does nothing here. loadEditLevel is invoked by its name
                    // string, so renaming that method stops the call without a compile error.
                    if (PlayerScript.Instance.levelEdit)
                    {
                        TransitionManagerScript.Instance.fadeOut(0f);
                        gameMgr.GetComponent<ManagerScript>().initAllDelay(0.75f);
                        TransitionManagerScript.Instance.fadeIn(1f);
                        currGameMode = gameMode.edit;
                        Invoke("loadEditLevel", 0.5f);
                    }
                }
                else if (menuIndex == 4)
                {
                    // menuIndex 4 clears the saved levels at once, with no confirmation step.
                    Debug.Log("Resetting levels");
                    LevelDataManager.Instance.resetLevels();
                }
            }
            //settings
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.settings)
            {
                // Enter runs the action mapped to the highlighted visible row; levelSelect and sfx
                // have no Enter action and change only with left and right.
                if (currSettingsState == settingsState.gameCenter)
                {
                    uiMgr.GetComponent<UIScript>().triggerGameCenter();
                }
                else if (currSettingsState == settingsState.googlePlay)
                {
                    uiMgr.GetComponent<UIScript>().triggerGooglePlay();
                }
                else if (currSettingsState == settingsState.music)
                {
                    PlayerScript.Instance.toggleSound();
                }
                else if (currSettingsState == settingsState.removeAds)
                {
                    //if debug, skip 
                    if (PlayerScript.Instance.isDebug)
                    {
                        IAPScript.Instance.removingAds();
                    }
                    else
                    {
                        IAPScript.Instance.BuyProductID(IAPScript.Instance.allIAPs[5].productID);
                    }
                    Debug.Log(IAPScript.Instance.allIAPs[5].productID);
                }
                else if (currSettingsState == settingsState.restore)
                {
                    IAPScript.Instance.RestorePurchases();
                }
                else if (currSettingsState == settingsState.reward)
                {
                    Debug.Log("reward video show");
                    PlayerScript.Instance.toggleRewardVideo();
                }
                else if (currSettingsState == settingsState.twitter)
                {
                    Application.OpenURL("https://twitter.com/ExampleStudioHQ?lang=en");
                }
                else if (currSettingsState == settingsState.english)
                {
                    LocalizationManager.instance.toggleEnglish();
                }
                else if (currSettingsState == settingsState.discord)
                {
                    Application.OpenURL("https://discordapp.com/invite/exampleinvite");
                }
                else if (currSettingsState == settingsState.back)
                {
                    TransitionManagerScript.Instance.fadeOut(0f);
                    settingsDelay(0.75f, false);
                    TransitionManagerScript.Instance.fadeIn(1f);
                }
            }
            else if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.daily)
            {
                if (dailyIndex == 0)
                {
                    // dailyIndex 0 starts a daily level unless the stored progress equals 11, in
                    // which case the completed view is shown instead; dailyIndex 1 returns to the
                    // menu.
                    currGameMode = gameMode.daily;
                    if (PlayerPrefs.GetInt("dailyLevel") == 11)
                    {
                        TransitionManagerScript.Instance.fadeOut(0f);
                        noMoreLevels(0.75f);
                        TransitionManagerScript.Instance.fadeIn(1.25f);
                    }
                    else
                    {
                        LevelsScript.Instance.allLevelsFreeform = DailyScript.instance.allDailyLevels;
                        PlayerScript.Instance.currLevel = PlayerPrefs.GetInt("playerlevel");
                        TransitionManagerScript.Instance.fadeOut(0f);
                        // The daily panel hide and the level start are both queued for 0.75 s, so
                        // the player goes from the daily screen straight into play.
                        dailyDelay(0.75f, false);
                        gameMgr.GetComponent<ManagerScript>().initAllDelay(0.75f);
                        TransitionManagerScript.Instance.fadeIn(1.25f);
                    }

                    
                }
                else if (dailyIndex == 1)
                {
                    TransitionManagerScript.Instance.fadeOut(0f);
                    dailyDelay(0.75f, false);
                    TransitionManagerScript.Instance.fadeIn(1f);
                }
            }

        }
    }

    /// <summary>
    /// Same fade and panel swap as the settings back row, for callers outside the arrow flow.
    /// </summary>
    public void settingsToMenu()
    {
        TransitionManagerScript.Instance.fadeOut(0f);
        settingsDelay(0.75f, false);
        TransitionManagerScript.Instance.fadeIn(1f);
    }

    /// <summary>
    /// Same fade and panel swap as the daily screen's back entry.
    /// </summary>
    public void dailyToMenu()
    {
        TransitionManagerScript.Instance.fadeOut(0f);
        dailyDelay(0.75f, false);
        TransitionManagerScript.Instance.fadeIn(1f);
    }

    /// <summary>
    /// Starts insert mode. It snapshots the total in tempSum and returns the total with value
    /// appended as a new ones digit, so 472 and 5 give 4725. The digit is also kept in appendValue
    /// so later horizontal presses can re-insert it at the cursor from tempSum. value must print as
    /// a whole number, since a fraction such as 2.5 would make the int.Parse calls throw.
    /// </summary>
    public float pressAppend(float value)
    {
        float updatedSumTotal = LevelsScript.Instance.currSumTotal;
        tempSum = LevelsScript.Instance.currSumTotal.ToString();

        string newSumTotal = updatedSumTotal.ToString() + value.ToString();
        updatedSumTotal = int.Parse(newSumTotal);

        appendValue = int.Parse(value.ToString());

        cursorModeButton.SetActive(true);
        cursorModeText.text = "INSERT " + value.ToString();
        showArrows(true, false);
        return updatedSumTotal;
    }

    /// <summary>
    /// Inserts one digit into origTotal at the place given by index, counting from the right. The
    /// string position is |index - length| without the - 1 used elsewhere, because Insert puts the
    /// digit before that position: '472' at index 0 inserts at 3 (the end), giving '4725', and at
    /// index 2 inserts at 1, giving '4572'. An appendValue longer than one character leaves the
    /// total unchanged.
    /// </summary>
    public void cursorAppend(int index, string active, string origTotal, string appendValue)
    {
        string newTotal = origTotal;
        int reversedIndex = Mathf.Abs(index - origTotal.Length);

        //put the new value into the current sum total string
        if (appendValue.Length == 1)
        {
            newTotal = newTotal.Insert(reversedIndex, appendValue);
        }


        //update the sum total value
        LevelsScript.Instance.currSumTotal = int.Parse(newTotal);
        // The new number reaches currSumTotal, the display and values together.
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();
    }

    /// <summary>
    /// Enters delete mode. On the first press the cursor is reset to -1 and pressLeft, still
    /// running under the previous state, moves it to 0, the ones digit.
    /// </summary>
    public void pressBackspace()
    {
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.delete)
        {
            Debug.Log("testing backspace w cursor");
            pressLeft();
        }
        currButtonState = buttonState.delete;

        cursorModeButton.SetActive(true);
        cursorModeText.text = "DELETE";
        showArrows(true, false);
    }

    /// <summary>
    /// Removes the character at currentIndex from the sum and stores the result. The first loop
    /// yields a length one less than the digit count. The second loop walks values from that length
    /// down to 0, skipping currentIndex, which puts the characters back in reading order. For 4728
    /// at currentIndex 1, values are 8, 2, 7, 4, the first pass gives length 3, and the second
    /// appends values[3], [2] and [0] to make '478'.
    /// </summary>
    public float cursorBackspace(int index, string active, float currTotal)
    {
        string newTotal = currTotal.ToString();
        string updatedTotal = string.Empty;

        //Exclude active value
        // This first pass only matters for its length. The ordered result comes from the second
        // pass.
        for (int i = 0; i < newTotal.Length; i++)
        {
            if (i == currentIndex)
            {
                updatedTotal += string.Empty;
            }
            else
            {
                updatedTotal += values[i];
            }
        }

        string updatedTotal2 = string.Empty;

        //flip the order
        for (int i = updatedTotal.Length; i > -1; i--)
        {
            if (i == currentIndex)
            {
                updatedTotal2 += string.Empty;
            }
            else
            {
                updatedTotal2 += values[i];
            }
        }

        updatedTotal = updatedTotal2;

        //apply the updated total to the current sum
        LevelsScript.Instance.currSumTotal = int.Parse(updatedTotal);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        LevelsScript.Instance.checkIfTotalMet();


        initCursors();
        cursorModeButton.SetActive(false);
        return int.Parse(updatedTotal);
    }

    /// <summary>
    /// Starts choosing a digit to lock. pressLeft runs before the state becomes numLock, so it
    /// moves the cursor under the previous state's rules; the loop below then shows the lock marker
    /// only under the new position.
    /// </summary>
    public void numberLock()
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        showArrows(true, false);
        pressLeft();
        currButtonState = buttonState.numLock;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "NUMLOCK";

        for (int i = 0; i < cursors.Length; i++)
        {
            if (i == currentIndex)
            {
                cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(1f, 0.05f);
            }
            else
            {
                cursors[i].transform.GetChild(2).GetComponent<Image>().DOFade(0f, 0.05f);
            }
        }


    }

    /// <summary>
    /// Writes the locked digit back at its place in the current total, then clears the lock. The
    /// total is first padded with leading zeros to tempSum's length, using a custom format of that
    /// many zeros: tempSum '4728' gives the format '0000', so a total of 128 prints as '0128'. With
    /// lockedIndex 2 the string position is |2 - 4| - 1 = 1, and a locked '7' turns '0128' into
    /// '0728', which is stored as 728.
    /// </summary>
    public void numberUnlock()
    {
        Debug.Log("UNLOCKING");
        currButtonState = buttonState.none;
        AnimateScript.Instance.killFlash();

        string newSum = string.Empty;

        //set the new sum to all 0
        for (int i = 0; i < tempSum.Length; i++)
        {
            newSum += "0";
        }

        string currSum = LevelsScript.Instance.currSumTotal.ToString(newSum);
        Debug.Log(currSum);

        int lockedIndexReversed = Mathf.Abs(lockedIndex - currSum.Length) - 1;

        string lockedSum = changeCharInPosition(lockedIndexReversed, lockedNumber.ToCharArray()[0], currSum);

        LevelsScript.Instance.currSumTotal = int.Parse(lockedSum);

        Debug.Log(lockedSum);

        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();

        lockedNumber = string.Empty;
        lockedIndex = -1;

        initCursors();
        LevelsScript.Instance.checkIfTotalMet();
    }

    /// <summary>
    /// Starts add mode. It snapshots the total, resets the cursor, and on entry from another mode
    /// lets pressLeft move the cursor to the ones digit; valueCursor holds the operand truncated to
    /// int.
    /// </summary>
    public void pressAdd(float value)
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.add)
        {
            pressLeft();
        }
        currButtonState = buttonState.add;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "+ "+value;
        valueCursor = (int)value;
        showArrows(true, false);
    }

    /// <summary>
    /// Adds valueCursor to the single digit under the cursor and keeps only the last digit of the
    /// result, so nothing carries: '4728' at currentIndex 1 with +9 gives 2 + 9 = 11, keeps '1' and
    /// stores 4718.
    /// </summary>
    public void cursorAdd()
    {
        int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

        string newTotal = string.Empty;
        int newNum = int.Parse(tempSum[reversedIndex].ToString()) + valueCursor;

        // The loop only locates reversedIndex; the replacement itself is done by
        // changeCharInPosition on tempSum.
        for (int i = 0; i < tempSum.Length; i++)
        {
            if (i == reversedIndex)
            {
                newTotal = changeCharInPosition(reversedIndex, newNum.ToString().ToCharArray()[newNum.ToString().Length-1], tempSum);
            }
        }

        LevelsScript.Instance.currSumTotal = int.Parse(newTotal);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();

        initCursors();
    }

    /// <summary>
    /// Starts subtract mode, with the same snapshot, reset and first-entry move as pressAdd.
    /// </summary>
    public void pressSubtract(float value)
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.subtract)
        {
            pressLeft();
        }
        currButtonState = buttonState.subtract;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "- "+value;
        valueCursor = (int)value;
        showArrows(true, false);
    }

    /// <summary>
    /// Subtracts valueCursor from one digit, borrowing 10 instead of touching its neighbours:
    /// '4728' at currentIndex 1 with -5 gives 10 + 2 - 5 = 7 and stores 4778. A 0 digit always uses
    /// 10 - valueCursor, so 0 - 3 gives 7, and 0 - 0 gives 10, whose last character '0' leaves the
    /// digit as it was.
    /// </summary>
    public void cursorSubtract()
    {
        int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

        string newTotal = string.Empty;
        int newNum = 0;

        //0-1 = 9
        if (tempSum[reversedIndex] == '0')
        {
            newNum = 10 - valueCursor;
        }
        else if (int.Parse(tempSum[reversedIndex].ToString()) < valueCursor)
        {
            newNum = 10 + int.Parse(tempSum[reversedIndex].ToString()) - valueCursor;
        }
        else
        {
            newNum = int.Parse(tempSum[reversedIndex].ToString()) - valueCursor;
        }

        for (int i = 0; i < tempSum.Length; i++)
        {
            if (i == reversedIndex)
            {
                // Only the last character of newNum is kept, as in cursorAdd.
                newTotal = changeCharInPosition(reversedIndex, newNum.ToString().ToCharArray()[newNum.ToString().Length - 1], tempSum);
            }
        }

        LevelsScript.Instance.currSumTotal = int.Parse(newTotal);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();

        initCursors();
    }

    /// <summary>
    /// Starts round mode; the place picked with the arrows sets the rounding unit.
    /// </summary>
    public void pressRound()
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.round)
        {
            pressLeft();
        }
        currButtonState = buttonState.round;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "ROUND";
        showArrows(true, false);
    }

    /// <summary>
    /// Builds the unit 10^index as a '1' followed by index zeros and rounds tempSum to it: index 2
    /// gives 100, turning 4728 into 4700. Index 0 gives a unit of 1, which leaves the number
    /// unchanged.
    /// </summary>
    public void cursorRound(int index)
    {
        string placeVal = "1";
        int newTotal;

        for (int i = 0; i < index; i++)
        {
            placeVal += "0";
        }

        newTotal = roundToNearest(int.Parse(tempSum), int.Parse(placeVal));
        LevelsScript.Instance.currSumTotal = newTotal;
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();

        initCursors();
    }

    /// <summary>
    /// Unlike the other operators, the state is set before pressLeft, so the move runs under
    /// replace rules and updateCursors already previews valueCursor at the new position. pressLeft
    /// runs on every press, with no first-time check.
    /// </summary>
    public void pressReplace(float value)
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();

        cursorModeButton.SetActive(true);
        cursorModeText.text = "REPLACE " + value;
        valueCursor = (int)value;
        showArrows(true, false);

        currButtonState = buttonState.replace;
        pressLeft();
    }

    /// <summary>
    /// Puts the first character of valueCursor's text at the cursor: '4728' at currentIndex 2 with
    /// replace 5 gives '4528'. A valueCursor of 10 or more contributes only its first digit.
    /// </summary>
    public void cursorReplace()
    {
        int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

        string newTotal = string.Empty;

        for (int i = 0; i < tempSum.Length; i++)
        {
            if (i == reversedIndex)
            {
                newTotal = changeCharInPosition(reversedIndex, valueCursor.ToString().ToCharArray()[0], tempSum);
            }
        }

        LevelsScript.Instance.currSumTotal = int.Parse(newTotal);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();

        initCursors();
    }

    /// <summary>
    /// Starts ABC mode at letter index 0 and enables all four arrows, because up and down choose
    /// the letter.
    /// </summary>
    public void pressABC()
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.ABC)
        {
            pressLeft();
        }
        currButtonState = buttonState.ABC;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "123 > ABC";
        abcIndex = 0;
        showArrows(true, true);
    }

    /// <summary>
    /// Swaps the character at the cursor for the first character of the chosen letter entry. The
    /// digit is looked up in tempSum but the edit is made to sumText, so letters placed earlier at
    /// other positions stay. The result goes to currSumString and straight into the display text,
    /// bypassing updateSumTotalText because currSumTotal cannot hold letters; splitSum then sees
    /// the letters and reads currSumString.
    /// </summary>
    public void cursorABC()
    {
        int reversedIndex = Mathf.Abs(currentIndex - tempSum.Length) - 1;

        string newTotal = string.Empty;

        for (int j = 0; j < abc[int.Parse(tempSum[reversedIndex].ToString())].letters.Length; j++)
        {
            if (j == abcIndex)
            {
                newTotal = changeCharInPosition(reversedIndex, abc[int.Parse(tempSum[reversedIndex].ToString())].letters[abcIndex].ToCharArray()[0], sumText);
            }
        }

        LevelsScript.Instance.currSumString = newTotal;
        uiMgr.GetComponent<UIScript>().currentSumText.text = newTotal;

    }

    /// <summary>
    /// Starts shift mode with all arrows enabled; left and right then rotate the sum through
    /// cursorShift.
    /// </summary>
    public void pressShift()
    {
        tempSum = LevelsScript.Instance.currSumTotal.ToString();
        initCursors();
        //if it ISN"T the first time, press left so you dont start at the "wrong" index
        if (currButtonState != buttonState.shift)
        {
            pressLeft();
        }
        currButtonState = buttonState.shift;
        cursorModeButton.SetActive(true);
        cursorModeText.text = "SHIFT";
        showArrows(true, true);
    }

    /// <summary>
    /// Rotates sumText by one character. With true every character moves one place left and the
    /// first wraps to the end ('4728' becomes '7284'); with false they move right and the last
    /// wraps to the front ('8472'). The result is parsed as an int, so leading zeros disappear:
    /// '4072' rotated left is '0724', stored as 724, and the digit count shrinks.
    /// </summary>
    public void cursorShift(bool direction)
    {
        string newTotal = string.Empty;
        char[] shiftSum = new char[sumText.Length];

        for (int i = 0; i < sumText.Length; i++)
        {
            if (direction)
            {
                if (i == sumText.Length - 1)
                {
                    shiftSum[i] = sumText[0];
                }
                else
                {
                    shiftSum[i] = sumText[i + 1];
                }

                newTotal += shiftSum[i];
            }
            else
            {
                if (i == 0)
                {
                    shiftSum[i] = sumText[sumText.Length-1];
                }
                else
                {
                    shiftSum[i] = sumText[i - 1];
                }

                newTotal += shiftSum[i];
            }
        }

        LevelsScript.Instance.currSumTotal = int.Parse(newTotal);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(LevelsScript.Instance.currSumTotal);
        splitSum();
    }

    /// <summary>
    /// Integer rounding to a multiple of nearest, with halves going up for positive i. 5 * nearest
    /// / 10 is half the unit (50 for 100, 0 for 1), so 4750 gives (4750 + 50) / 100 * 100 = 4800,
    /// while 4749 gives 4700.
    /// </summary>
    public int roundToNearest(int i, int nearest)
    {
        return (i + 5 * nearest / 10) / nearest * nearest;
    }

    /// <summary>
    /// Returns a copy of str with one character replaced; position must lie within str, and the
    /// string passed in is not changed, since .NET strings are immutable.
    /// </summary>
    public string changeCharInPosition(int position, char ch, string str)
    {
        char[] charArray = str.ToCharArray();
        charArray[position] = ch;
        return new string(charArray);
    }

    /// <summary>
    /// Invoke calls the panel swap by method name after delay seconds, so renaming showSettings or
    /// hideSettings would silently stop the swap.
    /// </summary>
    public void settingsDelay(float delay, bool show)
    {
        if (show)
        {
            Invoke("showSettings", delay);
        }
        else
        {
            Invoke("hideSettings", delay);
        }
    }

    /// <summary>
    /// Same name-based Invoke as settingsDelay, for showDaily and hideDaily.
    /// </summary>
    public void dailyDelay(float delay, bool show)
    {
        if (show)
        {
            Invoke("showDaily", delay);
        }
        else
        {
            Invoke("hideDaily", delay);
        }
    }

    /// <summary>
    /// Swaps to the settings panel and sets currGameState to settings, which from then on routes
    /// arrow and Enter presses to the settings branches.
    /// </summary>
    public void showSettings()
    {
        uiMgr.GetComponent<UIScript>().menuPanel.SetActive(false);
        gameMgr.GetComponent<ManagerScript>().triggerSettingsPanel(false);
        gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.settings;
        uiMgr.GetComponent<UIScript>().settingsPanel.SetActive(true);
    }

    /// <summary>
    /// Restores the menu state first, so presses made once the panel is gone are handled as menu
    /// input.
    /// </summary>
    public void hideSettings()
    {
        gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.menu;
        uiMgr.GetComponent<UIScript>().settingsPanel.SetActive(false);
        gameMgr.GetComponent<ManagerScript>().triggerSettingsPanel(false);
        uiMgr.GetComponent<UIScript>().menuPanel.SetActive(true);
    }

    /// <summary>
    /// Opens the daily panel and redraws its highlight from the current dailyIndex.
    /// </summary>
    public void showDaily()
    {
        uiMgr.GetComponent<UIScript>().menuPanel.SetActive(false);
        gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.daily;
        uiMgr.GetComponent<UIScript>().dailyModePanel.SetActive(true);
        selectedMeDaily();
    }

    public void hideDaily()
    {
        gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.menu;
        uiMgr.GetComponent<UIScript>().dailyModePanel.SetActive(false);
        uiMgr.GetComponent<UIScript>().menuPanel.SetActive(true);
    }

    /// <summary>
    /// Runs through Invoke 0.5 s after edit mode is chosen; it resets the level label to 0 before
    /// creating a new level.
    /// </summary>
    public void loadEditLevel()
    {
        currLevel.text = "0";
        LevelDataManager.Instance.newLevel();
    }

    /// <summary>
    /// Same fade and daily panel swap as choosing daily from the menu, for callers outside the
    /// arrow flow.
    /// </summary>
    public void loadDaily()
    {
        TransitionManagerScript.Instance.fadeOut(0f);
        dailyDelay(0.75f, true);
        TransitionManagerScript.Instance.fadeIn(1f);
    }

    /// <summary>
    /// Queues the completed view with the same name-based Invoke as the panel swaps.
    /// </summary>
    public void noMoreLevels(float delay)
    {
        Invoke("actualNoMoreLevels", delay);
    }

    /// <summary>
    /// Shows the completed view and hides the start controls. dailyIndex becomes 1, so Enter
    /// returns to the menu until an arrow toggles it back.
    /// </summary>
    public void actualNoMoreLevels()
    {
        dailyChallengeComplete.SetActive(true);
        dailyStartButton.SetActive(false);
        dailyChallengeParent.SetActive(false);
        dailyIndex = 1;
    }

    /// <summary>
    /// Undoes actualNoMoreLevels and selects the start entry again.
    /// </summary>
    public void reverseNoMoreLevels()
    {
        dailyChallengeComplete.SetActive(false);
        dailyStartButton.SetActive(true);
        dailyChallengeParent.SetActive(true);
        dailyIndex = 0;
    }

    /// <summary>
    /// Same sequence as choosing daily from the menu with progress at 11: the completed view and
    /// the daily panel are both queued for 0.75 s.
    /// </summary>
    public void finishedDaily()
    {
        TransitionManagerScript.Instance.fadeOut(0f);
        noMoreLevels(0.75f);
        dailyDelay(0.75f, true);
        TransitionManagerScript.Instance.fadeIn(1.25f);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
