using TMPro;
using UnityEngine;

/// <summary>
/// Sits on the TextManager object of scene 1. Gives the text in the language the player sees and
/// holds the display fonts.
/// </summary>
public class LocalizeScript : MonoBehaviour
{
    [System.Serializable]
    public class oneFont
    {
        public TMP_FontAsset thisLCDFontMat;
    }

    public static SystemLanguage myLanguage;

    [Header("Fonts")]
    public oneFont[] allFonts;

    void Awake()
    {
        // Scene 0 is loaded first; its UIScript finds this object here (the win text reads it).
        GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIScript>().localizeMgr = this.gameObject;

        // English while "toggleEnglish" is 1, else the system language.
        if (PlayerPrefs.GetInt("toggleEnglish") == 1)
        {
            myLanguage = SystemLanguage.English;
        }
        else
        {
            myLanguage = Application.systemLanguage;
        }
    }

    public string getLocalizedString(string key)
    {
        return LocalizationManager.instance.getString(key, myLanguage);
    }

    /// <summary>
    /// Called by the settings' English entry and the Language button once "toggleEnglish" holds
    /// the new choice; what is shown is relabelled.
    /// </summary>
    public void setLanguage(bool english)
    {
        if (english)
        {
            myLanguage = SystemLanguage.English;
        }
        else
        {
            myLanguage = Application.systemLanguage;
        }
        LocalizationManager.instance.relabel();
    }
}
