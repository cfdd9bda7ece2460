using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs: current and highest story level, hints left, the
/// unlocked editor, sound, reward videos and the forced English text.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static PlayerScript Instance { get; private set; }

    [Header("Other Objects")]
    public GameObject uiMgr;

    [Header("My Attributes")]
    public int currLevel;
    public int highestLevel;
    public int numOfHints;
    public bool levelEdit;
    public bool isDebug;
    public bool showEnglish;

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

    public void initMe()
    {
        // A new player has level 0 and highest level 0; initialButtons bumps the level then.
        currLevel = PlayerPrefs.GetInt("playerlevel");
        highestLevel = PlayerPrefs.GetInt("playerhighestlevel");
        // A new player starts with three hints.
        numOfHints = PlayerPrefs.GetInt("hints", 3);

        levelEdit = PlayerPrefs.GetInt("levelEdit") == 1;
        if (levelEdit)
        {
            // Edit mode adds the menu's edit entries, so the highest menu index is 4. The intro
            // turns the edit button set on when it shows the menu.
            CursorScript.Instance.buttonLength = 4;
        }

        // "sound" 1 means muted.
        AudioScript.Instance.toggleMuteSound(PlayerPrefs.GetInt("sound") == 1);

        showEnglish = PlayerPrefs.GetInt("toggleEnglish") == 1;

        // Level 0 is no level, so a new player's level select starts at 1.
        uiMgr.GetComponent<UIScript>().levelSelectLevelText.text = Mathf.Max(currLevel, 1).ToString();
    }

    public void incrementLevel()
    {
        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily)
        {
            PlayerPrefs.SetInt("dailyLevel", PlayerPrefs.GetInt("dailyLevel") + 1);
        }
        else
        {
            currLevel++;
            updatePlayerLevel();
        }
    }

    public void updatePlayerLevel()
    {
        PlayerPrefs.SetInt("playerlevel", currLevel);

        if (currLevel > highestLevel)
        {
            highestLevel = currLevel;
        }
        PlayerPrefs.SetInt("playerhighestlevel", highestLevel);

        // The level select follows the current level, since starting the story compares the two.
        uiMgr.GetComponent<UIScript>().levelSelectLevelText.text = currLevel.ToString();
    }

    public void unlockEditMode()
    {
        levelEdit = true;
        PlayerPrefs.SetInt("levelEdit", 1);

        // The reverse of LevelDataManager.resetLevels.
        CursorScript.Instance.buttonLength = 4;
        MenuAnimationScript.Instance.buttons.SetActive(false);
        MenuAnimationScript.Instance.editButtons.SetActive(true);
        CursorScript.Instance.selectedMeMenu();
        // After a RESET the code can be entered again from its first step.
        CursorScript.Instance.clearCode();
    }

    public void toggleSound()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
            AudioScript.Instance.toggleMuteSound(false);
            CursorScript.Instance.musicVol.text = "ON";
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
            AudioScript.Instance.toggleMuteSound(true);
            CursorScript.Instance.musicVol.text = "OFF";
        }
    }

    public void toggleRewardVideo()
    {
        // "rewardVideo" 1 means an empty hint button offers a reward video.
        if (PlayerPrefs.GetInt("rewardVideo") == 1)
        {
            PlayerPrefs.SetInt("rewardVideo", 0);
            CursorScript.Instance.rewardText.text = "OFF";
        }
        else
        {
            PlayerPrefs.SetInt("rewardVideo", 1);
            CursorScript.Instance.rewardText.text = "ON";
        }
    }

    public void toggleShowEnglish()
    {
        showEnglish = !showEnglish;
        if (showEnglish)
        {
            PlayerPrefs.SetInt("toggleEnglish", 1);
        }
        else
        {
            PlayerPrefs.SetInt("toggleEnglish", 0);
        }
    }
}
