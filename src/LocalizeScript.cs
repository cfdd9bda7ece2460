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
        // Same rule as LocalizationManager: English while "toggleEnglish" is 1.
        setLanguage(PlayerPrefs.GetInt("toggleEnglish") == 1);
    }

    public string getLocalizedString(string key)
    {
        return LocalizationManager.instance.getString(key, myLanguage);
    }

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
    }
}
