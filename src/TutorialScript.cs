/*
 * Runs an on-screen tutorial that steps through arrows over a panel. showTutorial resets the
 * player's level to 1, opens the panel, sets the step counter to 0 and calls into the game manager
 * and UI. Each nextStep call advances the counter and shows the arrow for steps 1 and 2. Any other
 * step closes the panel and saves a played flag.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;


public class TutorialScript : MonoBehaviour
{
    [Header("Other Objects")]
    public GameObject gameMgr;
    public GameObject clickyMgr;
    public GameObject animateMgr;
    public GameObject playerMgr;
    
    [Header("UI Objects")]
    public GameObject tutorialPanel;
    
    public TextMeshProUGUI step1Text;
    public Image step1Arrow;
    
    public TextMeshProUGUI step2Text;
    public Image step2Arrow;
    
    public TextMeshProUGUI step3Text;
    public Image step3Arrow;
    
    public TextMeshProUGUI step4Text;
    public Image step4Arrow;
    
    public TextMeshProUGUI step5Text;
    public Image step5Arrow;
    
    public TextMeshProUGUI step6Text;
    public Image step6Arrow;
    

    /// <summary>
    /// Starts at -1, so a nextStep call before showTutorial moves it to 0 and ends the tutorial at
    /// once.
    /// </summary>
    public int tutorialStep = -1;

    public bool tutorialPlayed;
    
    void Awake()
    {
        tutorialPanel.SetActive(false);
        hideAll();
    }
    
    void Start()
    {
    }

    /// <summary>
    /// A zero-duration DOFade sets alpha instantly, clearing both arrows before the current step's
    /// arrow is shown.
    /// </summary>
    void hideAll()
    {
        step1Arrow.DOFade(0,0);
        step2Arrow.DOFade(0,0);
    }

    void Update()
    {
    }

    public void showTutorial()
    {
        playerMgr.GetComponent<PlayerScript>().currLevel = 1;
        playerMgr.GetComponent<PlayerScript>().updatePlayerLevel();
        tutorialPanel.SetActive(true);
        tutorialStep = 0;
        
        gameMgr.GetComponent<ManagerScript>().allButtons[5].GetComponent<ButtonScript>().CancelInvoke();
        gameMgr.GetComponent<ManagerScript>().loadClickyClicked(true);
        gameMgr.GetComponent<ManagerScript>().uiMgr.GetComponent<UIScript>().updateSumTotalText("",.05f) ;
    }

    public void hideTutorial()
    {
        tutorialPanel.SetActive(false);
        hideAll();
    }

    public void nextStep()
    {
        // Counting up from 0 gives 1 and 2, then 3, which falls to the closing branch.
        tutorialStep++;
        hideAll();
        if (tutorialStep == 1)
        {
            tutorialPanel.SetActive(true);
            step1Arrow.DOFade(1f,0);
        }
        else if (tutorialStep == 2)
        {
            tutorialPanel.SetActive(true);
            step2Arrow.DOFade(1f,0);
        }
        else
        {
            hideTutorial();
            tutorialPlayed = true;
            // Saved as 1 in PlayerPrefs so the flag outlasts the session.
            PlayerPrefs.SetInt("tutorialPlayed",1);
        }
    }
}
