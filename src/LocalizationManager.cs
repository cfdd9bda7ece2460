using System;
using TMPro;
using UnityEngine;

/// <summary>
/// One table of strings, read from strings.json: each key has its English text and its text in
/// the one other language the file names.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    [Serializable]
    public class oneString
    {
        public string key;
        public string english;
        public string other;
    }

    [Serializable]
    public class stringTable
    {
        public string language;
        public oneString[] Items;
    }

    public static LocalizationManager instance { get; private set; }

    [Header("Language")]
    public SystemLanguage myLanguage;
    public string jsonTemplate;
    // The font for button text in Chinese, Japanese, Korean and Indonesian.
    public TMP_FontAsset buttonFont;

    stringTable allStrings;
    SystemLanguage tableLanguage;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        allStrings = JsonUtility.FromJson<stringTable>(jsonTemplate);
        tableLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), allStrings.language);

        // The system language, also while English is switched on: the settings keep the English
        // entry for such players so they can switch back, and the CJK font checks read it.
        myLanguage = Application.systemLanguage;
    }

    /// <summary>
    /// The table's other text for its language unless the player switched to English, the English
    /// text otherwise, and the key itself when the table has no such key.
    /// </summary>
    public string getString(string key, SystemLanguage language)
    {
        for (int i = 0; i < allStrings.Items.Length; i++)
        {
            if (allStrings.Items[i].key == key)
            {
                if (language == tableLanguage && PlayerPrefs.GetInt("toggleEnglish") != 1)
                {
                    return allStrings.Items[i].other;
                }
                return allStrings.Items[i].english;
            }
        }

        Debug.Log("no string for " + key);
        return key;
    }

    public TMP_FontAsset updatedButtonFont()
    {
        return buttonFont;
    }

    public void toggleEnglish()
    {
        PlayerScript.Instance.toggleShowEnglish();

        // The TextManager lives in scene 1, so it is looked up when it is not set yet.
        if (PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr == null)
        {
            PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        // setLanguage relabels what is shown, as it does for the Language button.
        PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().setLanguage(PlayerScript.Instance.showEnglish);
    }

    /// <summary>
    /// Gives the settings and the buttons on screen that carry a word their text in the language
    /// now shown.
    /// </summary>
    public void relabel()
    {
        // initSettings runs englishOrTwitter and keeps the states in the order of the visible
        // entries; the selected entry then takes its new state.
        showEnglishChoice();
        CursorScript.Instance.initSettings();
        CursorScript.Instance.currSettingsState = CursorScript.Instance.allSettingsStates[CursorScript.Instance.settingsIndex];

        ManagerScript gameMgr = CursorScript.Instance.gameMgr.GetComponent<ManagerScript>();
        if (gameMgr.buttons.menuButton.GetComponent<ButtonScript>().isActive)
        {
            gameMgr.createMenuButton();
        }
        if (gameMgr.buttons.hintButton.GetComponent<ButtonScript>().isActive)
        {
            gameMgr.createHintsButton();
        }
    }

    /// <summary>
    /// The settings' English entry and the Language button's image show whether English is on.
    /// </summary>
    public void showEnglishChoice()
    {
        if (PlayerScript.Instance.showEnglish)
        {
            CursorScript.Instance.englishText.text = "ON";
        }
        else
        {
            CursorScript.Instance.englishText.text = "OFF";
        }
        for (int i = 0; i < CursorScript.Instance.settingsParentRight.transform.childCount; i++)
        {
            ButtonScript button = CursorScript.Instance.settingsParentRight.transform.GetChild(i).GetComponent<ButtonScript>();
            if (button != null && button.myType == ButtonScript.ButtonType.engLang)
            {
                button.initMeAsLanguage();
            }
        }
    }
}
