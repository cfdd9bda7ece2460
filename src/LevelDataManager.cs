/*
 * Runs an in-game editor for freeform levels and stores them as one JSON file under
 * Application.persistentDataPath. Each editX(true) call opens a panel and sets `type`.
 * numPadButton then routes keypad input to the open panel by `type`. Each editX(false) call closes
 * the panel, copies the typed values into currentLevel, and mirrors them onto
 * LevelsScript.Instance and the UI. storeLevel then reloads the file, merges currentLevel into the
 * loaded list by levelID and writes the whole list back. Goals and hint sequences live in the
 * parallel lists allGoals and allHints, which must stay index-aligned.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the edit state for one level (currentLevel) plus saveLevelData, the non-null levels last
/// read from disk that storeLevel merges into and saveData serializes.
/// </summary>
public class LevelDataManager : MonoBehaviour
{
    /// <summary>
    /// Raw array from the last loadData, which can include null entries. After storeLevel it is the
    /// filtered saveLevelData instead.
    /// </summary>
    public LevelsScript.oneFreeformLevel[] allSavedLevels;

    /// <summary>
    /// Base name only; every read and write uses persistentDataPath + "/" + fileName + ".json".
    /// </summary>
    public string fileName;

    /// <summary>
    /// Written to disk and parsed when no save file exists yet, so it must use the same { "Items":
    /// [...] } wrapper that saveData writes and loadData parses.
    /// </summary>
    public string jsonTemplate;

    //------------------------------------------ LEVEL EDIT UI -----------------------------------------------
    [Header("Level Edit UI")]
    public Image background;
    public Color editColor;
    public Color playColor;
    public GameObject saveButton;
    public GameObject dot;
    public GameObject movesPanel;
    public GameObject totalPanel;
    public GameObject levelIDPanel;
    public GameObject buttonEditPanel;
    public GameObject goalPanel;
    public GameObject portalPanel;
    public TextMeshProUGUI currentLevelText;
    public TextMeshProUGUI currentMovesText;
    public TextMeshProUGUI currentTotalText;
    public Dropdown chooseOperator;
    public TextMeshProUGUI firstString;
    public TextMeshProUGUI secondString;
    public Image highlightText;
    public GameObject buttonEdit;
    /// <summary>
    /// Index into both allOperatorButtons and currentLevel.allOperations; set by
    /// updateCurrentButton and read by editButton when its panel closes.
    /// </summary>
    public int currentButton;
    public static LevelDataManager Instance { get; private set; }

    [Header("Portal Edit")]
    public GameObject topPortalParent;
    public GameObject bottomPortalParent;
    /// <summary>
    /// Holds two entries after editPortals(true): [0] is the zero-based bottom portal and [1] the
    /// zero-based top portal. clearAllPortals empties it.
    /// </summary>
    public int[] portals;

    [Header("Goals Edit")]
    public GameObject goalParent;
    /// <summary>
    /// Array copy of allGoals; updateGoals writes it into the first goals.Length of the ten goal
    /// slots.
    /// </summary>
    public string[] goals;

    [Header("Hint Edit")]
    public string hintOrder;
    /// <summary>
    /// Counts every recorded press, including presses past numOfTries that are no longer appended.
    /// </summary>
    int hintLength;
    public string[] hints;
    

    int currentGoal;
    /// <summary>
    /// The text (firstString or secondString) that keypad digits go to for Convert buttons;
    /// editValues switches it.
    /// </summary>
    TextMeshProUGUI currentString;
    public GameObject gameMgr;
    public GameObject uiMgr;
    /// <summary>
    /// Name of the open panel: "goals", "moves", "portal", "total", "level", "button" or empty.
    /// numPadButton and hidePanels branch on it.
    /// </summary>
    string type;
    //------------------------------------------ LEVEL DATA -----------------------------------------------
    [Header("Level Data")]
    List<LevelsScript.oneFreeformLevel> saveLevelData = new List<LevelsScript.oneFreeformLevel>();
    /// <summary>
    /// The level being edited. Because levels are reference types, a new level is added to
    /// saveLevelData as this same object, so later edits to currentLevel also change that list
    /// entry until the next loadData replaces the list.
    /// </summary>
    public LevelsScript.oneFreeformLevel currentLevel = new LevelsScript.oneFreeformLevel();
    //------------------------------------------ BUTTON EDITS -----------------------------------------------
    [Header("Button Edit")]
    List<LevelsScript.operatorType> allOperators = new List<LevelsScript.operatorType>();
    public List<int> allPortals = new List<int>();
    /// <summary>
    /// allGoals[i] pairs with allHints[i]; adds and removes are always done on both at the same
    /// index.
    /// </summary>
    public List<string> allGoals = new List<string>();
    public List<string> allHints = new List<string>();

    /// <summary>
    /// Keeps one instance: a later copy destroys its own GameObject, while the first survives scene
    /// loads through DontDestroyOnLoad.
    /// </summary>
    void Awake()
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

    /// <summary>
    /// populateDropdown must run first, because numPadButton and editButton index allOperators by
    /// dropdown value. loadData creates the file from jsonTemplate if it is missing. saveData then
    /// rewrites it from the filtered list, which drops null entries from the file.
    /// </summary>
    void Start()
    {
        populateDropdown();
        currentString = firstString;
        updateGoals();
        
        loadData();

        saveData();

        currentGoal = 0;
    }

    /// <summary>
    /// Reloads the file first so the merge works on what is on disk, not on an older in-memory
    /// list. Example: the file holds IDs 1 and 2 and currentLevel.levelID is 3, so currentLevel is
    /// appended and three levels are written.
    /// </summary>
    public void storeLevel()
    {
        loadData();

        bool levelExists = saveLevelData.Any(p => p.levelID == currentLevel.levelID);
        if (levelExists == true)
        {
            Debug.Log("updating current level");
            // Every entry with the matching ID is overwritten, not just the first. Array fields
            // are assigned by reference, so the entry and currentLevel share the same arrays
            // afterwards.
            for (int i = 0; i < saveLevelData.Count; i++)
            {
                if (saveLevelData[i].levelID == currentLevel.levelID)
                {
                    saveLevelData[i].levelID = currentLevel.levelID;
                    saveLevelData[i].startingTotal = currentLevel.startingTotal;
                    saveLevelData[i].finalTotal = currentLevel.finalTotal;
                    saveLevelData[i].numOfTries = currentLevel.numOfTries;
                    saveLevelData[i].stepsSequence = currentLevel.stepsSequence;
                    saveLevelData[i].portals = currentLevel.portals;
                    saveLevelData[i].allOperations = currentLevel.allOperations;
                }
            }
        }
        else
        {
            Debug.Log("adding new level");
            saveLevelData.Add(currentLevel);
        }

        // Publishes the merged list to LevelsScript before writing, so play mode sees the same
        // levels as the file.
        allSavedLevels = saveLevelData.ToArray();
        LevelsScript.Instance.allLevelsFreeform = allSavedLevels;

        saveData();
    }

    /// <summary>
    /// Reloads the file, then copies the first stored level into currentLevel; loadData has just
    /// set allLevelsFreeform to the file's array. This requires the file to hold at least one
    /// level, or index 0 throws.
    /// </summary>
    public void syncLevel()
    {
        loadData();
        LevelsScript.oneFreeformLevel editLevel = LevelsScript.Instance.allLevelsFreeform[0];

        currentLevel.levelID = editLevel.levelID;
        currentLevel.startingTotal = editLevel.startingTotal;
        currentLevel.finalTotal = editLevel.finalTotal;
        currentLevel.numOfTries = editLevel.numOfTries;
        currentLevel.stepsSequence = editLevel.stepsSequence;
        currentLevel.portals = editLevel.portals;
        currentLevel.allOperations = editLevel.allOperations;
    }

	/// <summary>
	/// JsonUtility cannot serialize a top-level array, so each level is serialized on its own and
	/// joined inside an { "Items": [...] } wrapper. A comma follows every element except the last.
	/// An empty list writes "{ \"Items\": [] }". The file is overwritten completely.
	/// </summary>
	public void saveData()
	{
        string jsonData = "{ \"Items\": [";
        for (int i = 0; i < saveLevelData.Count; i++)
        {
            string levelJson = JsonUtility.ToJson(saveLevelData[i]);
            if (i == saveLevelData.Count - 1)
            {
                jsonData += levelJson;
            }
            else
            {
                jsonData += levelJson + ",";
            }
        }
        jsonData += "] }";

        string filepath = Application.persistentDataPath + "/" + fileName + ".json";
        System.IO.File.WriteAllText(filepath, jsonData);
	}

    /// <summary>
    /// Builds the same wrapped JSON as saveData from the in-memory list, but returns it instead of
    /// writing it.
    /// </summary>
    public string jsonText()
    {
        string jsonData = "{ \"Items\": [";
        for (int i = 0; i < saveLevelData.Count; i++)
        {
            string levelJson = JsonUtility.ToJson(saveLevelData[i]);
            if (i == saveLevelData.Count - 1)
            {
                jsonData += levelJson;
            }
            else
            {
                jsonData += levelJson + ",";
            }
        }
        jsonData += "] }";

        return jsonData;
    }

    /// <summary>
    /// A missing file is created from jsonTemplate, so the first run parses the template.
    /// LevelsScript receives the raw array, while saveLevelData drops null entries.
    /// </summary>
    public void loadData()
    {
        string filepath = Application.persistentDataPath + "/" + fileName + ".json";
        string jsonSave = string.Empty;

        if (!File.Exists(filepath))
        {
            File.WriteAllText(filepath, jsonTemplate);
            jsonSave = jsonTemplate;
        }
        else
        {
            jsonSave = File.ReadAllText(filepath);
        }

        LevelsScript.oneFreeformLevel[] tempLevels = JsonHelper.FromJson<LevelsScript.oneFreeformLevel>(jsonSave);

        allSavedLevels = tempLevels;

        saveLevelData = (from t in tempLevels
                         where t != null
                         select t).ToList();

        LevelsScript.Instance.allLevelsFreeform = allSavedLevels;
    }

    /// <summary>
    /// Expects goalParent to have at least ten children, each with a TextMeshProUGUI on its first
    /// child. It empties finalTotal and the hints but leaves allGoals and goals alone; newLevel
    /// clears those right after calling this.
    /// </summary>
    public void clearAllGoals()
    {
        for (int i = 0; i < 10; i++)
        {
            goalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }

        currentLevel.finalTotal = new string[] { };
        allHints.Clear();
        hints = allHints.ToArray();
    }

    /// <summary>
    /// Blanks all ten slots, then fills the first goals.Length. A goals array longer than the child
    /// count would throw, which is why editGoals stops adding at ten.
    /// </summary>
    public void updateGoals()
    {
        for (int i = 0; i < 10; i++)
        {
            goalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }

        for (int i = 0; i < goals.Length; i++)
        {
            goalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = goals[i];
        }
    }

    /// <summary>
    /// Toggles between playinglevel and edit. Any state other than playinglevel switches to
    /// playinglevel, with a 0.25 s background colour tween and the save button shown only while
    /// editing.
    /// </summary>
    public void switchCreate()
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
        {
            gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.edit;
            background.DOColor(editColor,0.25f);
            saveButton.SetActive(true);
            dot.SetActive(false);
        }
        else
        {
            background.DOColor(playColor,0.25f);
            gameMgr.GetComponent<ManagerScript>().currGameState = ManagerScript.gameState.playinglevel;
            saveButton.SetActive(false);
            dot.SetActive(true);
        }
    }

    /// <summary>
    /// In edit state, true opens the goal panel and false commits allGoals and hints into
    /// currentLevel and LevelsScript, then saves. In any other state the call instead records the
    /// sum currently shown in the UI as a new goal, paired with the current hintOrder.
    /// </summary>
    public void editGoals(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                updateGoals();
                goalPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "goals";
            }
            else
            {
                goalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
                // Deletions made through numPadButton's goals branch are in allGoals and hints
                // already; they become part of the level only here.
                goals = allGoals.ToArray();
                currentLevel.finalTotal = goals;
                LevelsScript.Instance.currentLevelFreeform.finalTotal = goals;
                currentLevel.stepsSequence = hints;
                LevelsScript.Instance.currentLevelFreeform.stepsSequence = hints;
                LevelsScript.Instance.updateFinalTotals();
                updateGoals();
                type = string.Empty;

                // Invoke finds storeLevel by name 0.2 s later, so renaming storeLevel breaks this
                // call without a compile error.
                Invoke("storeLevel",0.2f);   
            }
        }
        else
        {
            //Adding new Goal
            string newGoalString = uiMgr.GetComponent<UIScript>().currentSumText.text;
            // A goal is added only outside story mode, while fewer than 10 exist, when it
            // differs from the starting total, and when it is not already a goal.
            if (CursorScript.Instance.currGameMode != CursorScript.gameMode.story && allGoals.Count != 10 && newGoalString != currentLevel.startingTotal.ToString() && !allGoals.Contains(newGoalString))
            {
                // Goal and hint are added together. Example: goals ["12"] with hints ["0,1"]
                // becomes ["12","30"] and ["0,1","2,2,1"], so removing index 1 later drops both
                // "30" and "2,2,1".
                allGoals.Add(uiMgr.GetComponent<UIScript>().currentSumText.text);
                allHints.Add(hintOrder);

                goals = allGoals.ToArray();
                hints = allHints.ToArray();

                currentLevel.finalTotal = goals;
                LevelsScript.Instance.currentLevelFreeform.finalTotal = goals;
                currentLevel.stepsSequence = hints;
                LevelsScript.Instance.currentLevelFreeform.stepsSequence = hints;
                LevelsScript.Instance.updateFinalTotals();

                updateGoals();
                storeLevel();
            }

        }
    }

    /// <summary>
    /// Opening resets the display to "0". Closing parses that text, which numPadButton caps at
    /// three characters, into numOfTries, pushes it to LevelsScript, calls reInitTotals and saves.
    /// </summary>
    public void editMoves(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                movesPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "moves";
                currentMovesText.text = "0";
            }
            else
            {
                movesPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
                uiMgr.GetComponent<UIScript>().numofTriesText.text = currentMovesText.text;
                LevelsScript.Instance.currNumOfTries = int.Parse(currentMovesText.text);
                LevelsScript.Instance.reInitTotals();
                currentLevel.numOfTries = int.Parse(currentMovesText.text);
                type = string.Empty;

                storeLevel();
            }
        }
    }

    /// <summary>
    /// Opening hides and clears every portal, then starts a fresh two-slot array. Closing shows the
    /// bottom portal from slot 0 and the top portal from slot 1, then saves.
    /// </summary>
    public void editPortals(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                portalPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "portal";
                uiMgr.GetComponent<UIScript>().hideAllPortals();
                clearAllPortals();
                // clearAllPortals has just set currentLevel.portals to an empty array. This new
                // array reaches the level only on close, so closing without a selection stores [0,
                // 0].
                portals = new int[2];
            }
            else
            {
                portalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);

                currentLevel.portals = portals;
                uiMgr.GetComponent<UIScript>().showBottomPortal(currentLevel.portals[0]);
                uiMgr.GetComponent<UIScript>().showTopPortal(currentLevel.portals[1]);

                LevelsScript.Instance.currentLevelFreeform.portals = portals;

                type = string.Empty;

                storeLevel();
            }
        }
    }

    /// <summary>
    /// Same flow as editMoves, but for the starting total, which numPadButton allows up to six
    /// characters.
    /// </summary>
    public void editStartingTotal(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                totalPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "total";
                currentTotalText.text = "0";
            }
            else
            {
                totalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
                uiMgr.GetComponent<UIScript>().currentSumText.text = currentTotalText.text;
                currentLevel.startingTotal = int.Parse(currentTotalText.text);

                LevelsScript.Instance.currSumTotal = int.Parse(currentTotalText.text);
                LevelsScript.Instance.reInitTotals();
                type = string.Empty;

                storeLevel();
            }
        }
    }

    /// <summary>
    /// Closing parses the typed ID, then newLevel either loads the stored level with that ID or
    /// resets currentLevel to blank. storeLevel then saves the result, so choosing an unused ID
    /// writes an empty level under it immediately.
    /// </summary>
    public void editLevelID(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                levelIDPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "level";
            }
            else
            {
                levelIDPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);

                uiMgr.GetComponent<UIScript>().levelText.text = currentLevelText.text;
                currentLevel.levelID = int.Parse(currentLevelText.text);
                newLevel();
                type = string.Empty;

                storeLevel();
            }
        }
    }

    /// <summary>
    /// Closing applies the two value strings and the dropdown operator to button currentButton and
    /// to currentLevel.allOperations at the same index. The Memory operator also shows the button's
    /// underline. currentButton must be set through updateCurrentButton first.
    /// </summary>
    public void editButton(bool edit)
    {
        if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.edit)
        {
            if (edit == true)
            {
                buttonEditPanel.GetComponent<RectTransform>().DOScale(1, 0.25f);
                type = "button";
                firstString.text = "0";
                secondString.text = "0";
            }
            else
            {
                buttonEditPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
                gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[currentButton].GetComponent<ButtonScript>().initMe(firstString.text, secondString.text, allOperators[chooseOperator.value]);
                currentLevel.allOperations[currentButton].thisString = firstString.text;
                currentLevel.allOperations[currentButton].anotherString = secondString.text;
                currentLevel.allOperations[currentButton].thisOperator = allOperators[chooseOperator.value];

                if (gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[currentButton].GetComponent<ButtonScript>().myOperatorType == LevelsScript.operatorType.Memory)
                {
                    gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[currentButton].GetComponent<ButtonScript>().myUnderLine.gameObject.SetActive(true);
                }
                else
                {
                    gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[currentButton].GetComponent<ButtonScript>().myUnderLine.gameObject.SetActive(false);
                }

                type = string.Empty;

                storeLevel();
            }
        }
    }

    /// <summary>
    /// Closes every panel without committing anything. If the goal panel was open, goals and hints
    /// are restored from currentLevel, which discards deletions not yet committed by
    /// editGoals(false). `type` keeps its value here.
    /// </summary>
    public void hidePanels()
    {
        buttonEditPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
        movesPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
        totalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
        levelIDPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
        goalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);
        portalPanel.GetComponent<RectTransform>().DOScale(0, 0.25f);

        if (type == "goals")
        {
            goals = currentLevel.finalTotal;
            allGoals = goals.ToList();

            hints = currentLevel.stepsSequence;
            allHints = hints.ToList();

            updateGoals();
        }
    }

    /// <summary>
    /// allOperators is in the same order as the dropdown options, so the matching position i is
    /// also the dropdown index. The button's values are copied into the edit texts and the preview
    /// button.
    /// </summary>
    public void updateCurrentButton(int index)
    {
        currentButton = index;
        for (int i = 0; i < allOperators.Count; i++)
        {
            if (allOperators[i] == gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().myOperatorType)
            {
                chooseOperator.value = i;
            }
        }

        firstString.text = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().myValue;
        secondString.text = gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().anotherValue;
        buttonEdit.GetComponent<ButtonScript>().initMe(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().myValue, gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().anotherValue, gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[index].GetComponent<ButtonScript>().myOperatorType);
    }

    /// <summary>
    /// "-1" clears the open field. Otherwise a "0" is replaced instead of extended, so no leading
    /// zero forms. Example for moves: "0"+"4" gives "4", then "42", then "421"; any further presses
    /// are ignored.
    /// </summary>
    public void numPadButton(string value)
    {
        if (type == "moves")
        {
            if (value == "-1")
            {
                currentMovesText.text = "0";
            }
            else
            {
                string temp = currentMovesText.text;

                if (temp == "0")
                {
                    temp = value;
                }
                else if (temp.Length < 3)
                {
                    temp = temp + value;
                }

                currentMovesText.text = temp;
            }
        }

        if (type == "level")
        {
            if (value == "-1")
            {
                currentLevelText.text = "0";
            }
            else
            {
                string temp = currentLevelText.text;

                if (temp == "0")
                {
                    temp = value;
                }
                else if (temp.Length < 3)
                {
                    temp = temp + value;
                }

                currentLevelText.text = temp;
            }
        }

        if (type == "total")
        {
            if (value == "-1")
            {
                currentTotalText.text = "0";
            }
            else
            {
                string temp = currentTotalText.text;

                // The total field also treats "000000" as empty and grows up to six characters.
                if (temp == "000000" || temp == "0")
                {
                    temp = value;
                }
                else if (temp.Length < 6)
                {
                    temp = temp + value;
                }

                currentTotalText.text = temp;
            }
        }

        // For operators other than Convert, both strings receive the same edited value, built from
        // currentString. Only Convert keeps two separate values, edited one at a time through
        // editValues.
        if (type == "button")
        {
            if (value == "-1")
            {
                currentString.text = "0";
                firstString.text = "0";
                secondString.text = "0";
            }
            else
            {
                string temp = currentString.text;

                if (temp == "0")
                {
                    temp = value;
                }
                else if (temp.Length < 3)
                {
                    temp = temp + value;
                }

                if (allOperators[chooseOperator.value] != LevelsScript.operatorType.Convert)
                {
                    firstString.text = temp;
                    secondString.text = temp;
                }
                else
                {
                    currentString.text = temp;
                }
            }

            buttonEdit.GetComponent<ButtonScript>().initMe(firstString.text, secondString.text, allOperators[chooseOperator.value]);
        }

        // Here `value` is the slot index to delete, and the same index is removed from allGoals
        // and allHints to keep them paired. The result reaches currentLevel only on
        // editGoals(false).
        if (type == "goals")
        {
           
            goalParent.transform.GetChild(int.Parse(value)).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
            allGoals.RemoveAt(int.Parse(value));
            goals = allGoals.ToArray();
            updateGoals();

            allHints.RemoveAt(int.Parse(value));
            hints = allHints.ToArray();

            // Deleting the last goal also empties currentLevel.stepsSequence right away, without
            // waiting for the panel to close.
            if (allGoals.Count == 0)
            {
                allHints.Clear();
                hints = allHints.ToArray();
                currentLevel.stepsSequence = hints;
            }
        }

        // Requires editPortals(true) first so `portals` has two slots. A positive n shows top
        // portal n (1-based) and stores n-1 in slot 1; a negative -n does the same for bottom
        // portal n in slot 0. Example: "3" shows top child 2 and stores 2, while "-2" shows bottom
        // child 1 and stores 1. "0" takes the top branch, fades every child and stores -1.
        if (type == "portal")
        {
            if (int.Parse(value) >= 0)
            {
                for (int i = 0; i < topPortalParent.transform.childCount; i++)
                {
                    if (i + 1 == int.Parse(value))
                    {
                        topPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(1, 0.5f);
                    }
                    else
                    {
                        topPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(0, 0.5f);
                    }
                    portals[1] = int.Parse(value) - 1;
                }
            }
            else
            {
                for (int i = 0; i < bottomPortalParent.transform.childCount; i++)
                {
                    if (i + 1 == Math.Abs(int.Parse(value)))
                    {
                        bottomPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(1, 0.5f);
                    }
                    else
                    {
                        bottomPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(0, 0.5f);
                    }
                    portals[0] = Math.Abs(int.Parse(value)) - 1;
                }
            }
        }
    }

    /// <summary>
    /// Resets only the preview button, dropdown and edit texts; the real button changes when
    /// editButton(false) commits.
    /// </summary>
    public void deleteButton()
    {
        buttonEdit.GetComponent<ButtonScript>().initMe("0", "0", LevelsScript.operatorType.Blank);
        chooseOperator.value = 0;
        firstString.text = "0";
        secondString.text = "0";
    }

    /// <summary>
    /// Adds one option per enum value in the order Enum.GetValues returns, so dropdown index i maps
    /// to allOperators[i]. Calling it a second time would append duplicates to allOperators.
    /// </summary>
    void populateDropdown()
    {
        type = "button";

        List<string> options = new List<string>();

        foreach (LevelsScript.operatorType type in Enum.GetValues(typeof(LevelsScript.operatorType)))
        {
            allOperators.Add(type);
            options.Add(type.ToString());
        }

        chooseOperator.ClearOptions();
        chooseOperator.AddOptions(options);
    }

    /// <summary>
    /// Redraws the preview button with the newly chosen operator and the current edit strings.
    /// </summary>
    public void changeOperator()
    {
        buttonEdit.GetComponent<ButtonScript>().myOperatorType = allOperators[chooseOperator.value];
        buttonEdit.GetComponent<ButtonScript>().initMe(firstString.text, secondString.text, allOperators[chooseOperator.value]);
    }

    /// <summary>
    /// 1 selects the first value and 2 the second; any other number changes nothing.
    /// </summary>
    public void editValues(int valueNum)
    {
        if (valueNum == 1)
        {
            highlightText.transform.DOMoveY(firstString.transform.position.y, 0.25f);
            currentString = firstString;
        }
        else if (valueNum == 2)
        {
            highlightText.transform.DOMoveY(secondString.transform.position.y, 0.25f);
            currentString = secondString;
        }
    }

    /// <summary>
    /// Starts a new hint recording; call it before a sequence of addButtonToHintOrder calls.
    /// </summary>
    public void clearHintString()
    {
        hintOrder = string.Empty;
        hintLength = 0;
    }

    /// <summary>
    /// Appends presses until numOfTries is reached. Example: with numOfTries 3, presses 2, 0, 1, 4
    /// give "2,0,1".
    /// </summary>
    public void addButtonToHintOrder(int index)
    {
        hintLength += 1;

        if (hintLength <= currentLevel.numOfTries)
        {
            if (hintOrder == string.Empty)
            {
                hintOrder = index.ToString();
            }
            else
            {
                hintOrder = hintOrder + "," + index;
            }
        }
    }

    public void updateText()
    {
        currentMovesText.text = 0.ToString();
        currentTotalText.text = 0.ToString();
    }

    /// <summary>
    /// Requires currentLevel.allOperations to have at least as many entries as there are operator
    /// buttons.
    /// </summary>
    public void updateAllButtons()
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {
            gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>().initMe(currentLevel.allOperations[i].thisString, currentLevel.allOperations[i].anotherString, currentLevel.allOperations[i].thisOperator);
        }
    }

    /// <summary>
    /// Resets every button and its stored operation to Blank with "0","0", then resets the edit
    /// preview and dropdown too.
    /// </summary>
    public void clearAllButtons()
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons.Length; i++)
        {

            gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[i].GetComponent<ButtonScript>().initMe("0", "0", LevelsScript.operatorType.Blank);
            currentLevel.allOperations[i].thisString = "0";
            currentLevel.allOperations[i].anotherString = "0";
            currentLevel.allOperations[i].thisOperator = LevelsScript.operatorType.Blank;
            
        }

        buttonEdit.GetComponent<ButtonScript>().initMe("0", "0", LevelsScript.operatorType.Blank);
        chooseOperator.value = 0;
        firstString.text = "0";
        secondString.text = "0";
    }

    /// <summary>
    /// Pushes currentLevel into the edit texts, the goal list, the buttons and the play UI, then
    /// calls reInitTotals. Hints are not touched here; newLevel sets them before calling this.
    /// </summary>
    public void syncLevelText()
    {
        currentMovesText.text = currentLevel.numOfTries.ToString();
        currentTotalText.text = currentLevel.startingTotal.ToString();

        goals = currentLevel.finalTotal;
        allGoals = currentLevel.finalTotal.ToList();

        updateGoals();
        updateAllButtons();
        uiMgr.GetComponent<UIScript>().numofTriesText.text = currentMovesText.text;
        uiMgr.GetComponent<UIScript>().currentSumText.text = currentTotalText.text;
        LevelsScript.Instance.reInitTotals();
    }

    /// <summary>
    /// Looks up currentLevel.levelID in saveLevelData as last loaded, without rereading the file. A
    /// match is copied into currentLevel and the UI is refreshed. Otherwise every field except
    /// levelID is reset to blank. Nothing is saved here.
    /// </summary>
    public void newLevel()
    {
        bool levelExists = saveLevelData.Any(p => p.levelID == currentLevel.levelID);
        if (levelExists == true)
        {
            Debug.Log("ALREADY HAVE THIS LEVEL");
            for (int i = 0; i < saveLevelData.Count; i++)
            {
                if (saveLevelData[i].levelID == currentLevel.levelID)
                {
                    currentLevel.levelID = saveLevelData[i].levelID;
                    currentLevel.startingTotal = saveLevelData[i].startingTotal;
                    currentLevel.finalTotal = saveLevelData[i].finalTotal;
                    currentLevel.numOfTries = saveLevelData[i].numOfTries;
                    currentLevel.stepsSequence = saveLevelData[i].stepsSequence;
                    currentLevel.portals = saveLevelData[i].portals;
                    currentLevel.allOperations = saveLevelData[i].allOperations;

                    allHints.Clear();
                    hints = allHints.ToArray();
                    // hints and allHints take the stored step sequences, so later goal deletions
                    // stay paired with this level's goals.
                    hints = currentLevel.stepsSequence;
                    allHints = hints.ToList();
                    syncLevelText();
                    updateAllButtons();
                    updateLevelGoals();
                    updatePortals();
                }
            }
        }
        else
        {
            Debug.Log("THIS IS A NEW ONE");
            allHints.Clear();
            hints = allHints.ToArray();
            currentLevel.stepsSequence = hints;

            currentLevel.startingTotal = 0;
            currentLevel.numOfTries = 0;
            updateText();

            uiMgr.GetComponent<UIScript>().numofTriesText.text = 0.ToString();
            uiMgr.GetComponent<UIScript>().currentSumText.text = 0.ToString();
            LevelsScript.Instance.reInitTotals();

            // clearAllGoals has just set finalTotal to an empty array, so goals also becomes
            // empty.
            clearAllGoals();
            goals = currentLevel.finalTotal;
            allGoals.Clear();
            updateGoals();
            updateLevelGoals();

            clearAllButtons();

            clearAllPortals();
        }
    }

    /// <summary>
    /// Each UI goal slot either shows the goal at the same index and fades its background in, or is
    /// blanked and faded out. levelGoalBack needs at least as many entries as levelGoalText.
    /// </summary>
    public void updateLevelGoals()
    {
        for (int i = 0; i < uiMgr.GetComponent<UIScript>().levelGoalText.Length; i++)
        {
            if (i < currentLevel.finalTotal.Length)
            {
                uiMgr.GetComponent<UIScript>().levelGoalText[i].text = currentLevel.finalTotal[i];
                uiMgr.GetComponent<UIScript>().levelGoalBack[i].DOFade(1, 0.05f);
            }
            else
            {
                uiMgr.GetComponent<UIScript>().levelGoalText[i].text = string.Empty;
                uiMgr.GetComponent<UIScript>().levelGoalBack[i].DOFade(0, 0.05f);
            }
        }
    }

    public void increaseLevel(bool increasing)
    {
        // The displayed text is the source. increaseLevel loads or resets the resulting ID through
        // newLevel.
        int current = int.Parse(currentLevelText.text);

        if (increasing)
        {
            current += 1;
            currentLevelText.text = current.ToString();
            currentLevel.levelID = current;
            newLevel();
        }
        else
        {
            current -= 1;
            currentLevelText.text = current.ToString();
            currentLevel.levelID = current;
            newLevel();
        }
    }

    /// <summary>
    /// Iterates over the bottom child count and indexes the top parent with the same i, so the top
    /// parent needs at least as many children.
    /// </summary>
    public void clearAllPortals()
    {
        for (int i = 0; i < bottomPortalParent.transform.childCount; i++)
        {
            bottomPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(0, 0.5f);
            topPortalParent.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(0, 0.5f);
        }

        allPortals.Clear();
        portals = allPortals.ToArray();

        currentLevel.portals = portals;
    }

    /// <summary>
    /// An empty portals array means the level has no portals; a non-empty one must have both slots.
    /// </summary>
    public void updatePortals()
    {
        if (currentLevel.portals.Length != 0)
        {
            uiMgr.GetComponent<UIScript>().showBottomPortal(currentLevel.portals[0]);
            uiMgr.GetComponent<UIScript>().showTopPortal(currentLevel.portals[1]);
        }
    }

    /// <summary>
    /// loadData runs 0.1 s later through Invoke by name. Leaving edit mode clears both the
    /// PlayerScript flag and the stored "levelEdit" preference, sets buttonLength to 2 and swaps
    /// the menu buttons back.
    /// </summary>
    public void resetLevels()
    {
        Invoke("loadData", 0.1f);
        PlayerScript.Instance.levelEdit = false;
        PlayerPrefs.SetInt("levelEdit", 0);

        CursorScript.Instance.buttonLength = 2;
        MenuAnimationScript.Instance.buttons.SetActive(true);
        MenuAnimationScript.Instance.editButtons.SetActive(false);
    }

    void Update()
    {
    }
}
