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

        if (PlayerPrefs.GetInt("toggleEnglish") == 1)
        {
            myLanguage = SystemLanguage.English;
        }
        else
        {
            myLanguage = Application.systemLanguage;
        }
    }

    /// <summary>
    /// The table's other text for its language, the English text for any other language, and the
    /// key itself when the table has no such key.
    /// </summary>
    public string getString(string key, SystemLanguage language)
    {
        for (int i = 0; i < allStrings.Items.Length; i++)
        {
            if (allStrings.Items[i].key == key)
            {
                if (language == tableLanguage)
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

        if (PlayerScript.Instance.showEnglish)
        {
            myLanguage = SystemLanguage.English;
        }
        else
        {
            myLanguage = Application.systemLanguage;
        }

        // The TextManager lives in scene 1, so it is looked up when it is not set yet.
        if (PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr == null)
        {
            PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            PlayerScript.Instance.uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().setLanguage(PlayerScript.Instance.showEnglish);
        }

        // Relabel the settings. initSettings runs englishOrTwitter and keeps the states in the
        // order of the visible entries; the selected entry then takes its new state.
        if (PlayerScript.Instance.showEnglish)
        {
            CursorScript.Instance.englishText.text = "ON";
        }
        else
        {
            CursorScript.Instance.englishText.text = "OFF";
        }
        CursorScript.Instance.initSettings();
        CursorScript.Instance.currSettingsState = CursorScript.Instance.allSettingsStates[CursorScript.Instance.settingsIndex];

        // Buttons on screen that carry a word get it again in the new language.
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
}
