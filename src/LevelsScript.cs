using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The puzzle: builds a level's operator buttons, goals and portals, applies each operator press to
/// the number, and ends the level when every goal was reached or the moves ran out.
/// </summary>
public class LevelsScript : MonoBehaviour
{
    // The level data stores these as numbers, so the order must not change.
    public enum operatorType { Blank, Add, Subtract, Multiply, Divide, Append, Convert, Cut, Memory, ButtonEffect, ForLoop, Null, Insert, Delete, AddCursor, SubtractCursor, Replace, Round, ABC, Shift, NumLock };

    [System.Serializable]
    public class oneOperation
    {
        public string thisString;
        public string anotherString;
        public operatorType thisOperator;
    }

    [System.Serializable]
    public class oneFreeformLevel
    {
        public int levelID;
        public int startingTotal;
        public string[] finalTotal;
        public int numOfTries;
        // One entry per goal: the button indices to press, comma-separated.
        public string[] stepsSequence;
        // [0] bottom portal, [1] top portal, counted from the right (0 = ones). Empty = no portals.
        public int[] portals;
        // One per operator button, in button order.
        public oneOperation[] allOperations;
    }

    public static LevelsScript Instance { get; private set; }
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
    }

    [Header("Other Objects")]
    public GameObject gameMgr;

    [Header("Levels")]
    public oneFreeformLevel[] allLevels;
    public oneFreeformLevel[] allLevelsFreeform;
    public oneFreeformLevel currentLevelFreeform;
    public bool sawEnding;

    [Header("Current Level")]
    public int currSumTotal;
    public string currSumString;
    public int currNumOfTries;
    public bool cursorOn;
    public operatorType lastPressed;

    // What CLEAR goes back to: the level's values, or the editor's through reInitTotals.
    int startSumTotal;
    int startNumOfTries;
    bool[] goalsReached = new bool[0];
    // Out of moves: the operators stay off until the level restarts.
    bool levelLost;

    // The last non-cursor press, which ForLoop repeats.
    string prevValue;
    string prevOtherValue;
    operatorType prevOperator = operatorType.Blank;

    void Start()
    {
        // The story levels are the levels file the scene hands to LevelDataManager.
        allLevels = JsonHelper.FromJson<oneFreeformLevel>(LevelDataManager.Instance.jsonTemplate);
        // FinaleScript saves this once the ending was seen.
        sawEnding = PlayerPrefs.GetInt("sawEnding") == 1;
    }

    public bool isNumberedOperator(operatorType type)
    {
        return type == operatorType.Add || type == operatorType.Subtract || type == operatorType.Multiply || type == operatorType.Divide || type == operatorType.Append;
    }

    public bool isSpecialOperator(operatorType type)
    {
        return type == operatorType.Convert || type == operatorType.Cut || type == operatorType.Memory || type == operatorType.ButtonEffect || type == operatorType.ForLoop || type == operatorType.Null;
    }

    public bool isCursorOperator(operatorType type)
    {
        return type >= operatorType.Insert && type <= operatorType.NumLock;
    }

    /// <summary>
    /// The label ButtonScript.initMe puts on a button, before or around its values.
    /// </summary>
    public string getOperatorString(operatorType type)
    {
        switch (type)
        {
            case operatorType.Add:
                return "+";
            case operatorType.Subtract:
                return "-";
            case operatorType.Multiply:
                return "x";
            case operatorType.Divide:
                return "/";
            case operatorType.Convert:
                return "=>";
            case operatorType.Cut:
                return "CUT";
            case operatorType.Memory:
                return "M";
            case operatorType.ButtonEffect:
                return "[+]";
            case operatorType.ForLoop:
                return "LOOP";
            case operatorType.Insert:
                return "INSERT";
            case operatorType.Delete:
                return "DELETE";
            case operatorType.AddCursor:
                return "+";
            case operatorType.SubtractCursor:
                return "-";
            case operatorType.Replace:
                return "REPLACE";
            case operatorType.Round:
                return "ROUND";
            case operatorType.ABC:
                return "ABC";
            case operatorType.Shift:
                return "SHIFT";
            case operatorType.NumLock:
                return "NUMLOCK";
            default:
                return "";
        }
    }

    /// <summary>
    /// One operator press. value is the button's myValue (the base), otherValue its anotherValue
    /// (the amount).
    /// </summary>
    public void activateButton(string value, string otherValue, operatorType type)
    {
        // A blank slot does nothing and costs nothing; out of moves, nothing works until CLEAR.
        if (type == operatorType.Null || type == operatorType.Blank || levelLost)
        {
            return;
        }

        // A Memory hold can spend the last move (ButtonScript.Update): a press with none left loses.
        if (currNumOfTries <= 0)
        {
            loseLevel();
            return;
        }

        // The fresh level's flash of the start number would otherwise write over the new number.
        AnimateScript.Instance.flashTotal.Kill(true);

        int buttonIndex = getButtonIndex(value, otherValue, type);
        if (AnalyticsScript.Instance.lastSolution == string.Empty)
        {
            AnalyticsScript.Instance.lastSolution = buttonIndex.ToString();
        }
        else
        {
            AnalyticsScript.Instance.lastSolution = AnalyticsScript.Instance.lastSolution + "," + buttonIndex;
        }

        if (isCursorOperator(type))
        {
            pressCursorOperator(otherValue, type);
            return;
        }

        lastPressed = type;
        currNumOfTries--;
        gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);

        if (type == operatorType.ForLoop)
        {
            for (int i = 0; i < int.Parse(value); i++)
            {
                applyOperation(prevValue, prevOtherValue, prevOperator);
            }
        }
        else
        {
            applyOperation(value, otherValue, type);
            prevValue = value;
            prevOtherValue = otherValue;
            prevOperator = type;
        }

        applyPortals();

        if (CursorScript.Instance.lockedNumber != string.Empty && CursorScript.Instance.lockedIndex != -1)
        {
            // numberUnlock writes the locked digit back, shows the number and checks the goals.
            CursorScript.Instance.numberUnlock();
            currSumString = currSumTotal.ToString();
        }
        else
        {
            showSum();
            checkIfTotalMet();
        }
    }

    /// <summary>
    /// A cursor operator costs no move here: CursorScript.pressEnter takes it when the operation is
    /// applied. Until then the other operator buttons are off.
    /// </summary>
    void pressCursorOperator(string otherValue, operatorType type)
    {
        if (type == operatorType.Insert)
        {
            // Insert shows its number at once, so a second press while it is open starts again from
            // the number before it (pressAppend keeps that in tempSum).
            if (cursorOn && lastPressed == operatorType.Insert)
            {
                currSumTotal = int.Parse(CursorScript.Instance.tempSum);
            }

            CursorScript.Instance.initCursors();
            currSumTotal = (int)CursorScript.Instance.pressAppend(float.Parse(otherValue));
            CursorScript.Instance.currButtonState = CursorScript.buttonState.insert;
            showSum();
            // As with the other cursor operators the cursor starts on the ones digit, here the new
            // one; each Left/Right then moves it (cursorAppend).
            CursorScript.Instance.pressLeft();
        }
        else if (type == operatorType.Delete)
        {
            CursorScript.Instance.pressBackspace();
        }
        else if (type == operatorType.AddCursor)
        {
            CursorScript.Instance.pressAdd(float.Parse(otherValue));
        }
        else if (type == operatorType.SubtractCursor)
        {
            CursorScript.Instance.pressSubtract(float.Parse(otherValue));
        }
        else if (type == operatorType.Replace)
        {
            CursorScript.Instance.pressReplace(float.Parse(otherValue));
        }
        else if (type == operatorType.Round)
        {
            CursorScript.Instance.pressRound();
        }
        else if (type == operatorType.ABC)
        {
            CursorScript.Instance.pressABC();
        }
        else if (type == operatorType.Shift)
        {
            CursorScript.Instance.pressShift();
        }
        else if (type == operatorType.NumLock)
        {
            CursorScript.Instance.numberLock();
        }

        cursorOn = true;
        lastPressed = type;
        AnimateScript.Instance.cursorFlash();
        EnableButtons(false);
    }

    void applyOperation(string value, string otherValue, operatorType type)
    {
        if (type == operatorType.Add)
        {
            currSumTotal += int.Parse(otherValue);
        }
        else if (type == operatorType.Subtract)
        {
            currSumTotal -= int.Parse(otherValue);
        }
        else if (type == operatorType.Multiply)
        {
            currSumTotal *= int.Parse(otherValue);
        }
        else if (type == operatorType.Divide)
        {
            // Whole numbers only; dividing by 0 leaves the number as it is.
            if (int.Parse(otherValue) != 0)
            {
                currSumTotal /= int.Parse(otherValue);
            }
        }
        else if (type == operatorType.Append)
        {
            appendDigits(otherValue);
        }
        else if (type == operatorType.Convert)
        {
            // Every value in the number becomes otherValue: "1" => "2" turns 131 into 232.
            currSumTotal = int.Parse(currSumTotal.ToString().Replace(value, otherValue));
        }
        else if (type == operatorType.Cut)
        {
            // Every otherValue is taken out: cutting "3" turns 131 into 11. Nothing left is 0.
            string cutSum = currSumTotal.ToString().Replace(otherValue, string.Empty);
            if (cutSum == string.Empty || cutSum == "-")
            {
                currSumTotal = 0;
            }
            else
            {
                currSumTotal = int.Parse(cutSum);
            }
        }
        else if (type == operatorType.Memory)
        {
            // value is the sum the button stored on a long press.
            appendDigits(value);
        }
        // ButtonEffect: ButtonScript raises the other buttons; the press only costs the move.
    }

    void appendDigits(string amount)
    {
        currSumTotal = int.Parse(currSumTotal.ToString() + Mathf.Abs(int.Parse(amount)).ToString());
    }

    /// <summary>
    /// While the number has a digit at the top portal's place, that digit leaves (the digits above
    /// it move down one place) and is added at the bottom portal's place. With portals [0, 2], 125
    /// becomes 25 + 1 = 26.
    /// </summary>
    void applyPortals()
    {
        if (currentLevelFreeform.portals.Length == 0)
        {
            return;
        }

        int bottomPortal = currentLevelFreeform.portals[0];
        int topPortal = currentLevelFreeform.portals[1];

        // A digit only ever comes down; a top portal at or below the bottom one would loop forever
        // (the editor leaves [0, 0] when no portal was picked).
        if (topPortal <= bottomPortal)
        {
            return;
        }

        string sumDigits = Mathf.Abs(currSumTotal).ToString();
        bool portalUsed = false;
        while (sumDigits.Length > topPortal)
        {
            int digitIndex = sumDigits.Length - 1 - topPortal;
            int digit = int.Parse(sumDigits[digitIndex].ToString());
            int rest = int.Parse(sumDigits.Remove(digitIndex, 1));
            sumDigits = (rest + digit * (int)Mathf.Pow(10, bottomPortal)).ToString();
            portalUsed = true;
        }

        if (currSumTotal < 0)
        {
            currSumTotal = -int.Parse(sumDigits);
        }
        else
        {
            currSumTotal = int.Parse(sumDigits);
        }

        if (portalUsed)
        {
            AnimateScript.Instance.animateTopPortals();
            AnimateScript.Instance.animateBottomPortals();
        }
    }

    void showSum()
    {
        currSumString = currSumTotal.ToString();
        gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>().updateSumTotalText(currSumTotal);
    }

    int getButtonIndex(string value, string otherValue, operatorType type)
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            ButtonScript thisButton = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>();
            if (thisButton.myOperatorType == type && thisButton.myValue == value && thisButton.anotherValue == otherValue)
            {
                return i;
            }
        }
        return -1;
    }

    public void checkIfTotalMet()
    {
        // Once the level has ended (CursorScript can call this twice for one Enter) nothing counts.
        if (gameMgr.GetComponent<ManagerScript>().currGameState != ManagerScript.gameState.playinglevel)
        {
            return;
        }

        // A cursor operation's Enter checks before numberUnlock puts a locked digit back; the
        // check that counts is numberUnlock's own, on the number with that digit.
        if (CursorScript.Instance.lockedNumber != string.Empty && CursorScript.Instance.lockedIndex != -1 && CursorScript.Instance.currButtonState != CursorScript.buttonState.numLock)
        {
            return;
        }

        UIScript ui = gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>();

        // Letters are only in currSumString and on the display (CursorScript.cursorABC).
        string shownValue = currSumTotal.ToString();
        if (ui.currentSumText.text.Any(c => char.IsLetter(c)))
        {
            shownValue = currSumString;
        }

        bool allReached = goalsReached.Length > 0;
        for (int i = 0; i < goalsReached.Length; i++)
        {
            if (goalsReached[i] == false && currentLevelFreeform.finalTotal[i] == shownValue)
            {
                // A reached goal keeps its text; its slot's back goes.
                goalsReached[i] = true;
                ui.levelGoalBack[i].DOFade(0f, 0f);
            }
            if (goalsReached[i] == false)
            {
                allReached = false;
            }
        }

        if (allReached)
        {
            gameMgr.GetComponent<ManagerScript>().levelEnded();
        }
        else if (currNumOfTries <= 0 && levelLost == false)
        {
            loseLevel();
        }
    }

    void loseLevel()
    {
        levelLost = true;
        // playLoseSound also puts on Clicky's lose face.
        gameMgr.GetComponent<ManagerScript>().soundMgr.GetComponent<AudioScript>().playLoseSound();
        AnimateScript.Instance.cameraShakeMainPanel();
        EnableAllButtons(false);
    }

    public void generateLevel(int id, bool bResume, bool bFresh)
    {
        oneFreeformLevel foundLevel = null;
        for (int a = 0; a < allLevelsFreeform.Length; a++)
        {
            if (allLevelsFreeform[a].levelID == id)
            {
                foundLevel = allLevelsFreeform[a];
            }
        }

        // The editor's new level is not in the list yet: the board is built from it.
        if (foundLevel == null && CursorScript.Instance.currGameMode == CursorScript.gameMode.edit)
        {
            foundLevel = LevelDataManager.Instance.currentLevel;
        }

        // levelEnded moves the player one past the last story level: the story plays that one again.
        if (foundLevel == null && CursorScript.Instance.currGameMode == CursorScript.gameMode.story && id > allLevels[allLevels.Length - 1].levelID)
        {
            foundLevel = allLevels[allLevels.Length - 1];
            id = foundLevel.levelID;
        }

        if (foundLevel == null)
        {
            Debug.Log("No level with ID " + id);
            return;
        }

        UIScript ui = gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>();

        currentLevelFreeform = foundLevel;
        startSumTotal = currentLevelFreeform.startingTotal;
        startNumOfTries = currentLevelFreeform.numOfTries;
        levelLost = false;
        prevOperator = operatorType.Blank;
        cursorModeOff();
        hideHint();

        // The win loop of the level before would keep writing over the display.
        AnimateScript.Instance.finalwinseq.Kill(false);

        // The menu route comes here without loadCurrLevel: Clicky's talk stops and the texts
        // levelEnded faded out come back as loadCurrLevel shows them.
        gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().hideText();
        ui.goalBackdrop.DOFade(1, 0.2f);
        ui.movesBackdrop.DOFade(1, 0.2f);
        ui.numofTriesText.DOFade(1, 0.2f);
        ui.targetText.DOFade(1, 0.2f);
        ui.levelText.DOFade(1, 0.2f);

        initOperatorButtons();
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            if (currentLevelFreeform.allOperations[i].thisOperator != operatorType.Null)
            {
                AnimateScript.Instance.showButton(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i], 0.1f);
            }
        }

        updateFinalTotals();

        ui.hideAllPortals();
        if (currentLevelFreeform.portals.Length != 0)
        {
            ui.showBottomPortal(currentLevelFreeform.portals[0]);
            ui.showTopPortal(currentLevelFreeform.portals[1]);
        }

        ui.levelText.text = id.ToString();

        // A resumed level keeps the number and moves it had.
        if (bResume == false)
        {
            currSumTotal = currentLevelFreeform.startingTotal;
            currNumOfTries = currentLevelFreeform.numOfTries;
            AnalyticsScript.Instance.lastSolution = string.Empty;
            showSum();
        }
        ui.updateNumOfTries(currNumOfTries);

        if (bFresh)
        {
            AnimateScript.Instance.flashStartingNumber(ui.currentSumText, 2, currSumTotal);
        }

        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.story)
        {
            PlayerScript.Instance.currLevel = id;
            PlayerScript.Instance.updatePlayerLevel();
        }

        gameMgr.GetComponent<ManagerScript>().createHintsButton();
        gameMgr.GetComponent<ManagerScript>().createSettingsButton();
        gameMgr.GetComponent<ManagerScript>().createMenuButton();
        gameMgr.GetComponent<ManagerScript>().createEditButton();
        // initialButtons is private: it makes the CLEAR button and runs the first-time and daily
        // intro dialogue.
        gameMgr.GetComponent<ManagerScript>().Invoke("initialButtons", 0f);
    }

    /// <summary>
    /// The nine operator buttons take the level's operators and values again.
    /// </summary>
    void initOperatorButtons()
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            ButtonScript thisButton = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>();
            oneOperation thisOperation = currentLevelFreeform.allOperations[i];

            // initMe keeps a button's type for a cursor operator, and Clicky's dialogue may have
            // left one of its own types on this button.
            thisButton.myType = ButtonScript.ButtonType.operation;
            thisButton.initMe(thisOperation.thisString, thisOperation.anotherString, thisOperation.thisOperator);
            if (thisOperation.thisOperator == operatorType.Memory)
            {
                thisButton.myUnderLine.DOFade(1f, 0f);
            }
        }
    }

    public void generateCurrLevel()
    {
        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
        {
            generateLevel(PlayerPrefs.GetInt("dailyLevel"), false, true);
        }
        else
        {
            generateLevel(PlayerScript.Instance.currLevel, false, true);
        }
    }

    public void restartLevel()
    {
        currSumTotal = startSumTotal;
        currNumOfTries = startNumOfTries;
        levelLost = false;
        prevOperator = operatorType.Blank;
        AnalyticsScript.Instance.lastSolution = string.Empty;
        cursorModeOff();
        updateFinalTotals();
        showSum();
        gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);
        EnableAllButtons(true);
    }

    /// <summary>
    /// Ends any open cursor operation and drops a locked digit.
    /// </summary>
    void cursorModeOff()
    {
        // The cursor keeps flashing until its flash is killed, as pressEnter does.
        if (cursorOn)
        {
            AnimateScript.Instance.killFlash();
        }
        cursorOn = false;
        lastPressed = operatorType.Blank;
        CursorScript.Instance.lockedNumber = string.Empty;
        CursorScript.Instance.lockedIndex = -1;
        CursorScript.Instance.initCursors();
        CursorScript.Instance.showArrows(false, false);
    }

    public void showHint()
    {
        // The first goal not reached yet, taken before the restart clears the marks. A goal's steps
        // start from the level's start, so they also pass the goals before it.
        int hintGoal = 0;
        for (int i = goalsReached.Length - 1; i >= 0; i--)
        {
            if (goalsReached[i] == false)
            {
                hintGoal = i;
            }
        }

        gameMgr.GetComponent<ManagerScript>().restartLevel();
        // As CLEAR does, the buttons go back to their level values (raised amounts, stored memory).
        initOperatorButtons();

        PlayerScript.Instance.numOfHints--;
        PlayerPrefs.SetInt("hints", PlayerScript.Instance.numOfHints);
        AnalyticsScript.Instance.numOfHints++;
        gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>().updateHintsText(PlayerScript.Instance.numOfHints);

        // Each button shows the step numbers it is pressed at: "4,3,4" puts "1,3" on button 4 and
        // "2" on button 3.
        hideHint();
        string[] steps = currentLevelFreeform.stepsSequence[hintGoal].Split(',');
        for (int s = 0; s < steps.Length; s++)
        {
            TextMeshProUGUI hintText = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[int.Parse(steps[s])].GetComponent<ButtonScript>().myHint;
            if (hintText.text == string.Empty)
            {
                hintText.text = (s + 1).ToString();
            }
            else
            {
                hintText.text = hintText.text + "," + (s + 1);
            }
        }

        AnimateScript.Instance.flashButtonAsHint(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[int.Parse(steps[0])]);
    }

    public void hideHint()
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>().myHint.text = string.Empty;
        }
    }

    /// <summary>
    /// The level's operator buttons on or off, except the button of an open cursor operation.
    /// </summary>
    public void EnableButtons(bool enable)
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            ButtonScript thisButton = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>();
            if (cursorOn && thisButton.myOperatorType == lastPressed)
            {
                continue;
            }
            if (thisButton.myType == ButtonScript.ButtonType.operation && thisButton.myOperatorType != operatorType.Null)
            {
                thisButton.isActive = enable;
            }
        }
    }

    /// <summary>
    /// Every operator button of the level on or off, taps included: a button switched off while it
    /// was pressed is not released, so it takes taps again only from here. Null slots stay off.
    /// </summary>
    public void EnableAllButtons(bool enable)
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            ButtonScript thisButton = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>();
            if (thisButton.myType == ButtonScript.ButtonType.operation && thisButton.myOperatorType != operatorType.Null)
            {
                thisButton.isActive = enable;
                thisButton.GetComponent<UnityEngine.UI.Image>().raycastTarget = enable;
            }
        }
    }

    /// <summary>
    /// Draws the goals into the goal slots, none of them reached yet.
    /// </summary>
    public void updateFinalTotals()
    {
        UIScript ui = gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>();

        goalsReached = new bool[currentLevelFreeform.finalTotal.Length];
        for (int i = 0; i < ui.levelGoalText.Length; i++)
        {
            if (i < currentLevelFreeform.finalTotal.Length)
            {
                ui.levelGoalText[i].text = currentLevelFreeform.finalTotal[i];
                ui.levelGoalBack[i].DOFade(1f, 0f);
            }
            else
            {
                ui.levelGoalText[i].text = string.Empty;
                ui.levelGoalBack[i].DOFade(0f, 0f);
            }
        }
    }

    /// <summary>
    /// The editor's start values: the shown number and moves become the current and restart values.
    /// </summary>
    public void reInitTotals()
    {
        UIScript ui = gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>();

        currSumTotal = int.Parse(ui.currentSumText.text);
        currSumString = ui.currentSumText.text;
        currNumOfTries = int.Parse(ui.numofTriesText.text);
        startSumTotal = currSumTotal;
        startNumOfTries = currNumOfTries;
        // The editor's loads end here: the level state becomes the loaded level's, as in generateLevel.
        currentLevelFreeform = LevelDataManager.Instance.currentLevel;
        goalsReached = new bool[currentLevelFreeform.finalTotal.Length];
        levelLost = false;
    }

    /// <summary>
    /// Ends the level as solved (ManagerScript.skipLevel).
    /// </summary>
    public void animateEndLevel()
    {
        UIScript ui = gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>();

        for (int i = 0; i < goalsReached.Length; i++)
        {
            goalsReached[i] = true;
            ui.levelGoalBack[i].DOFade(0f, 0f);
        }
        gameMgr.GetComponent<ManagerScript>().levelEnded();
    }
}
