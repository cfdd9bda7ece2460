using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Clicky's dialogue. The lines come from jsonTemplate (clicky.json): per story level and per
/// daily level, each line with the word of its yes answer and, when it asks a question, of its no
/// answer. Lines written with '_' for spaces scroll through the display; the others are spoken
/// word by word. myLevelSpeechIndex is moved on by ManagerScript.
/// </summary>
public class ClickyScript : MonoBehaviour
{
    [Serializable]
    public class oneLine
    {
        public string text;
        public string yes;
        public string no;
    }

    [Serializable]
    public class oneLevelSpeech
    {
        public int level;
        public oneLine[] lines;
    }

    [Serializable]
    public class allSpeech
    {
        public oneLevelSpeech[] story;
        public oneLevelSpeech[] daily;
    }

    [Header("UI Objects")]
    public Image face;
    public Sprite winFace;
    public Sprite loseFace;
    public Sprite playingFace;

    [Header("My Attributes")]
    public bool bShowMe;
    public bool bShownNewButton;
    public int myLevelSpeechIndex;
    public string jsonTemplate;

    allSpeech speech;
    // The tutorial's talk is Clicky's level-1 talk, also when a new player starts with the daily.
    bool bTutorialTalk;

    void Awake()
    {
        speech = JsonUtility.FromJson<allSpeech>(jsonTemplate);
    }

    /// <summary>
    /// The lines of the current level: the story level, or "dailyLevel" in daily mode. A level
    /// without lines gives none.
    /// </summary>
    oneLine[] getCurrentLines()
    {
        oneLevelSpeech[] levels = speech.story;
        int level = PlayerScript.Instance.currLevel;
        if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily && bTutorialTalk == false)
        {
            levels = speech.daily;
            level = PlayerPrefs.GetInt("dailyLevel");
        }

        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].level == level)
            {
                return levels[i].lines;
            }
        }
        return new oneLine[0];
    }

    public void loadText()
    {
        if (myLevelSpeechIndex == 0)
        {
            bTutorialTalk = AnimateScript.Instance.gameMgr.GetComponent<ManagerScript>().tutorialPanel.activeSelf;
        }
        string thisText = getCurrentLines()[myLevelSpeechIndex].text;

        // The no button is only shown for a question; one left from an earlier line is hidden.
        bShownNewButton = isThereNoButton();
        if (bShownNewButton == false)
        {
            AnimateScript.Instance.hideButton(AnimateScript.Instance.gameMgr.GetComponent<ManagerScript>().allButtons[0]);
        }

        if (thisText.Contains("_"))
        {
            AnimateScript.Instance.clickyMoveSpeak(thisText);
        }
        else
        {
            AnimateScript.Instance.clickySpeak(thisText);
        }
    }

    // Called as a level loads: the talk is over, so the next one starts from its first line.
    public void hideText()
    {
        myLevelSpeechIndex = 0;
        bShownNewButton = false;
        // An unfinished talk would write the last level's number over the new one.
        AnimateScript.Instance.clickySpeakSeq.Kill();
        AnimateScript.Instance.uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f);
    }

    /// <summary>
    /// 0 won, 1 lost, 2 playing.
    /// </summary>
    public void setMode(int mode)
    {
        if (mode == 0)
        {
            face.sprite = winFace;
        }
        else if (mode == 1)
        {
            face.sprite = loseFace;
        }
        else
        {
            face.sprite = playingFace;
        }

        DotAnimationScript.Instance.playFace(face);
    }

    public string getYesButtonText()
    {
        return getCurrentLines()[myLevelSpeechIndex].yes;
    }

    public string getNoButtonText()
    {
        return getCurrentLines()[myLevelSpeechIndex].no;
    }

    public bool isThereNoButton()
    {
        return !string.IsNullOrEmpty(getCurrentLines()[myLevelSpeechIndex].no);
    }

    public bool checkAnyMoreSpeechRemaining()
    {
        return myLevelSpeechIndex < getCurrentLines().Length;
    }

    public bool checkLevelExists()
    {
        return getCurrentLines().Length > 0;
    }
}
