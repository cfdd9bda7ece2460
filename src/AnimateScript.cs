/*
 * Drives the game's DOTween UI animations: blinking and replacing TextMeshPro text, the looping
 * win display, the speech-bubble word and ticker messages in the sum display, button press and
 * release motion, hint flashes and a sticker peel. One instance persists across scenes and is
 * reachable through Instance. Other managers are reached through their GameObjects with
 * GetComponent on each use, so UIScript, ButtonScript and the other components must be attached
 * before these methods run. Several methods keep their sequence in a field and Kill it before
 * rebuilding, so a new call replaces the running animation instead of stacking on it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Singleton MonoBehaviour: a second copy created after the first (for example by reloading a scene
/// that contains it) destroys its own GameObject in Awake.
/// </summary>
public class AnimateScript : MonoBehaviour {

    [Header("UI Objects")]
    public GameObject mainGamePanel;
    [Header("Other Objects")]
    public GameObject uiMgr;
    public GameObject levelMgr;
    public GameObject audioMgr;
    public GameObject gameMgr;
    public GameObject clickyMgr;

    [Header("My Attributes")]
    public Sequence finalwinseq;
    public Sequence flashTotal;
    public Sequence flashImageSeq;
    public Sequence flashTextSeq; 
    public Sequence clickySpeakSeq;
    Sequence cursorImageSeq;
    Sequence cursorTextSeq;

    [Header("Sticker Objects")]
    public GameObject pageCurl;
    public GameObject front;
    public GameObject back;
    public RectTransform startPos;
    public RectTransform endPos;
    public TextMeshProUGUI stickerText;
    public Sequence pauseFlash;
    /// <summary>
    /// When true, rotateButton adds a small random tilt to each press and release.
    /// </summary>
    public bool shakeButton; 
    public static AnimateScript Instance { get; private set; }

    void Start()
    {
        // Runs after Awake, so the level manager is found by tag once the scene has loaded;
        // showWin repeats the lookup if this found nothing.
        levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            // Kept across scene loads, so references found by tag may point at objects from an
            // earlier scene.
            DontDestroyOnLoad(this.gameObject);
        }
    }

     void Update() {
        // Keyboard test hooks: R hides the sticker at once and T plays the peel-back animation.
        if (Input.GetKeyDown(KeyCode.R))
        {
                peelSticker(true);
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
                peelSticker(false);
        }
     }

    public void animateDisplayText(TextMeshProUGUI textField, string newText, float blinkTime) {
        // With a positive blinkTime the text fades out, is swapped and fades back in, taking 2 ×
        // blinkTime in total; otherwise it is swapped at once with no fade. The sequence is not
        // stored, so it cannot be stopped from here.
        if (blinkTime > 0) {
            Sequence displayTextSeq = DOTween.Sequence();
            displayTextSeq.Append(textField.DOFade(0f, blinkTime).SetEase(Ease.OutExpo)).
            Append(textField.DOText(newText,0f,true,ScrambleMode.None,null)).
            Append(textField.DOFade(1f, blinkTime).SetEase(Ease.OutExpo));
        }
        else {
            textField.DOText(newText,0f,true,ScrambleMode.None,null);
        }
    }

       public void flashStartingNumber(TextMeshProUGUI textField, int flashNum, float startingNum) {

        // The number is converted to a string once; each of the flashNum loops fades out, sets the
        // same text and fades in (0.4 s per loop), and the text is set again when all loops
        // finish.
        string basicText = "" + startingNum;
        flashTotal = DOTween.Sequence();
        flashTotal.Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Append(textField.DOText(basicText,0f,true,ScrambleMode.None,null)).
        Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(flashNum).OnComplete(()=>resetStartingNumber(textField, basicText));
   }

   void resetStartingNumber(TextMeshProUGUI thisTextField, string origText) {
       thisTextField.DOText(origText,0f,true,ScrambleMode.None,null);
   }

       public void flashText(TextMeshProUGUI textField, int flashNum) {

        // Same fade-out/fade-in blink without changing the text; it overwrites flashTotal without
        // killing a blink that is still running.
        flashTotal = DOTween.Sequence();
        flashTotal.Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(flashNum);
   }

    public void flashPauseText(TextMeshProUGUI textField) {

         // Killing first keeps only one endless pause blink alive: wait 2 s, blink for 0.4 s,
         // repeat forever until the next call replaces it.
         pauseFlash.Kill();
         pauseFlash = DOTween.Sequence();
         pauseFlash.AppendInterval(2f).Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(-1);
   }

    public void flashImage(Image imageFlash, int flashNum, float flashSpeed) {

        flashImageSeq.Kill();
        flashImageSeq = DOTween.Sequence();
        // Fades to opaque then to transparent, so the image ends invisible; flashNum 3 at speed
        // 0.2 gives 3 × 0.4 = 1.2 s.
        flashImageSeq.Append(imageFlash.DOFade(1f, flashSpeed).SetEase(Ease.OutExpo)).Append(imageFlash.DOFade(0f, flashSpeed).SetEase(Ease.OutExpo)).SetLoops(flashNum);
    }

    public void flashText(TextMeshProUGUI textField, int flashNum, float flashSpeed) {
        flashTextSeq.Kill();
        flashTextSeq = DOTween.Sequence();
        // Overload with a speed parameter: like flashImage, it ends with the text fully
        // transparent, unlike the two-argument flashText, which ends visible.
        flashTextSeq.Append(textField.DOFade(1f, flashSpeed).SetEase(Ease.OutExpo)).Append(textField.DOFade(0f, flashSpeed).SetEase(Ease.OutExpo)).SetLoops(flashNum);
    }

    public void killFlash() {
        // Stops only the image and text flashes started by flashImage and the three-argument
        // flashText.
        flashTextSeq.Kill();
        flashImageSeq.Kill();
    }

    /// <summary>
    /// Speech animations switch the sum text to left alignment and set it back to right when they
    /// finish.
    /// </summary>
    public void setSumTextLeftAlign() {
        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Left;
    }

      public void setSumTextRightAlign() {
        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Right;
    }

    /// <summary>
    /// Maps word length to the speech bubble's right anchor: 1 → 0.26, 3 → 0.52, 6 → 0.9. Any other
    /// length, including empty words from double spaces, leaves 0, which puts the right edge left
    /// of the fixed 0.105 left anchor.
    /// </summary>
    float getNewMaxX(string strText) {

         float newMaxX = 0f;
         int strLen = strText.Length;
        if (strLen == 1) {
             newMaxX = 0.26f;
        }
        else if (strLen == 2) {
             newMaxX = 0.4f;
        }
        else if (strLen == 3) {
             newMaxX = 0.52f;
        }
        else if (strLen == 4) {
             newMaxX = 0.64f;
        }
         else if (strLen == 5) {
             newMaxX = 0.77f;
        }
        else if (strLen == 6) {
             newMaxX = 0.9f;
        }

       Debug.Log("newMaxX=" + newMaxX);
       return newMaxX;
    }

    public void showWin() {
          // levelMgr may still be unset if showWin runs before Start or in a scene where the first
          // lookup failed.
          if (levelMgr == null) {
       levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
      }
       showNextLevelButton();
     string newText = "WIN";
     // Without a localize manager, the English "WIN" is used this time and the manager is looked
     // up by tag for later calls.
     if (uiMgr.GetComponent<UIScript>().localizeMgr != null) {
         newText = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("WIN").ToUpper();
     }
     else {
         uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
     }

     // The running total is captured now, so the loop keeps showing this value even if the total
     // changes later.
     string tempStr = "" + levelMgr.GetComponent<LevelsScript>().currSumTotal;

     // Endless alternation: fade out, show WIN, fade in, hold 1.5 s, then the same with the total,
     // so one full cycle takes 2 × (0.2 + 0.05 + 0.2 + 1.5) = 3.9 s. The font callbacks run each
     // time their fade-out ends.
     finalwinseq = DOTween.Sequence();
     finalwinseq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo).OnComplete(changeSumFont)).
      Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(newText,0.05f,true,ScrambleMode.None,null)).
      Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).
      AppendInterval(1.5f).
      Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo).OnComplete(revertSumFont)).
      Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(tempStr,0.05f,true,ScrambleMode.None,null)).
      Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).
      AppendInterval(1.5f).SetLoops(-1);  
    }

    /// <summary>
    /// Only makes sure localizeMgr is set while the sum text is faded out; it does not touch the
    /// font.
    /// </summary>
    void changeSumFont() {
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null) {
             uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
      }
    }

       void revertSumFont() {
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null) {
             uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
      }

      if (uiMgr.GetComponent<UIScript>().localizeMgr != null) {
         // Uses the first entry of allFonts, so that list must not be empty.
         uiMgr.GetComponent<UIScript>().currentSumText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisLCDFontMat;
      }
    }

    /// <summary>
    /// Shows a message one space-separated word at a time in the sum text, with the speech bubble
    /// image resized to fit each word, then restores the text that was there before.
    /// </summary>
    public void clickySpeak(string thisText) {
        string[] words = thisText.Split(' ');
      clickySpeakSeq = DOTween.Sequence();
      setSumTextLeftAlign();
      // Captured before any tween runs, so the restore at the end puts back exactly this text.
      string currSumText = uiMgr.GetComponent<UIScript>().currentSumText.text;
      clickySpeakSeq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));
      for (int i = 0; i < words.Length; i++) {           
           // Each word is set and its bubble sized instantly, then text and bubble fade in
           // together over 0.2 s, hold 0.8 s and fade out over 0.2 s, so "hi there" takes about 2
           // × 1.2 s before the restore.
           clickySpeakSeq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(words[i],0f,true,ScrambleMode.None,null)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<RectTransform>().DOAnchorMin(new Vector2(0.105f, 0.28f), 0f, false)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<RectTransform>().DOAnchorMax(new Vector2(getNewMaxX(words[i]), 0.7f), 0f, false)).Join(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).AppendInterval(0.8f).
         Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));
      }
      clickySpeakSeq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(currSumText,0.05f,true,ScrambleMode.None,null).OnComplete(setSumTextRightAlign)).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo));
    }

     /// <summary>
     /// Scrolls the message through a six-character window like a ticker, with underscores shown as
     /// spaces. The message needs at least five characters, since the first loop reads indices 0 to
     /// 4 without checking the length.
     /// </summary>
     public void clickyMoveSpeak(string thisText, bool bShowOKButton = false) {
         
        var myChars = thisText.ToCharArray();
      clickySpeakSeq = DOTween.Sequence();
      string currSumText = uiMgr.GetComponent<UIScript>().currentSumText.text;
      setSumTextLeftAlign();
      clickySpeakSeq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.05f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(1f, 0.05f).SetEase(Ease.OutExpo));
      // Cleared at once rather than through the sequence, after the old text has been saved in
      // currSumText.
      uiMgr.GetComponent<UIScript>().currentSumText.text = "";
         string newStr = "";
         int lastIndex = 0;
         // The first five characters only seed the window and are never shown on their own, so a
         // message of exactly five characters adds no visible frames.
         for (int i = 0; i < 5; i++) {
              if (myChars[i] == '_') {
                   newStr += ' ';
              }
              else {
                   newStr += myChars[i];
              }
              lastIndex = i;
         }
         lastIndex++;
      for (int i = lastIndex ; i < myChars.Length; i++) {     

          // Once the window holds six characters, the oldest is dropped before each new one is
          // added. For "ABCDEFGH" the frames are "ABCDEF", "BCDEFG", "CDEFGH", each shown for 0.05
          // + 0.15 + 0.05 s.
          if (newStr.Length < 6) {
                if (myChars[i] == '_') {
                   newStr += ' ';
              }
              else {
                   newStr += myChars[i];
              }
          }
          else {
              char[] arrNewStr = newStr.ToCharArray();
              newStr = "";
              for (int j = 1 ; j < arrNewStr.Length; j++) {
                   newStr += arrNewStr[j];
              }

               if (myChars[i] == '_') {
                   newStr += ' ';
              }
              else {
                   newStr += myChars[i];
              }
          }
           Debug.Log("adding text='" + newStr + "'");
           clickySpeakSeq.
           Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(newStr,0f,true,ScrambleMode.None,null)).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.05f).SetEase(Ease.OutExpo)).AppendInterval(0.15f).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.05f).SetEase(Ease.OutExpo));
      }
      if (bShowOKButton) {
           // OnComplete is attached to the whole sequence, so the OK button appears after the old
           // text has been restored, not after the interval.
           clickySpeakSeq.AppendInterval(0.1f).OnComplete(showNextLevelButton);
      }
      else {
           clickySpeakSeq.AppendInterval(0.1f);
      }
     
      // The old text is restored while the sum text fades in and the bubble fades out at the same
      // time.
      clickySpeakSeq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(currSumText,0.05f,true,ScrambleMode.None,null).OnComplete(setSumTextRightAlign)).
      Join(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).
      Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));
    }

      public void hideButton(GameObject thisButton) {
          thisButton.GetComponent<ButtonScript>().myDisplayText.DOFade(0f, 0.05f).SetEase(Ease.OutQuint);
          thisButton.GetComponent<ButtonScript>().isActive = false;
          // With deactivateAfter true, depressButton marks the button inactive but queues no
          // downward move.
          depressButton(thisButton, thisButton.GetComponent<ButtonScript>().depressValue, thisButton.GetComponent<ButtonScript>().defaultTopImageY, 0.05f, true);
    }

    public void showNextLevelButton() {
        // Index 8 of allButtons is the button reused as the OK / next-level button.
        GameObject goButton = gameMgr.GetComponent<ManagerScript>().allButtons[8];
        // Clicks are blocked while it animates and are allowed again only by enableButton when the
        // sequence completes.
        goButton.GetComponent<Image>().raycastTarget = false;
        
        Sequence moveButtonUpSeq = DOTween.Sequence();
        // Sinks the top image by depressValue over 0.5 s, swaps the label to OK and both colors
        // instantly while it is down, then rises back to its default height over 0.5 s.
        moveButtonUpSeq.Append(goButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(goButton.GetComponent<ButtonScript>().defaultTopImageY - goButton.GetComponent<ButtonScript>().depressValue, 0.5f, false).SetEase(Ease.OutExpo)).
        Append(goButton.GetComponent<ButtonScript>().myDisplayText.DOText("OK",0f,true,ScrambleMode.None,null)).
        Join(goButton.GetComponent<ButtonScript>().topImage.GetComponent<Image>().DOColor(goButton.GetComponent<ButtonScript>().winButtonColor, 0f)).
        Join(goButton.GetComponent<Image>().DOColor(goButton.GetComponent<ButtonScript>().winDarkerColor, 0f)).
        Append(goButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(goButton.GetComponent<ButtonScript>().defaultTopImageY, 0.5f, false).SetEase(Ease.OutExpo)).
        OnComplete (()=>enableButton(goButton));

     // Together with the next check: in daily mode the button always becomes a go-to-Clicky
     // button; in other modes only when checkLevelExists returns true. Either way the speech index
     // and the new-button flag are reset.
     if (clickyMgr.GetComponent<ClickyScript>().checkLevelExists() && CursorScript.Instance.currGameMode != CursorScript.gameMode.daily) {
                 goButton.GetComponent<ButtonScript>().initMeAsGoToClicky();
              clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;
         clickyMgr.GetComponent<ClickyScript>().bShownNewButton = false;
     }
     if (CursorScript.Instance.currGameMode == CursorScript.gameMode.daily) {
            goButton.GetComponent<ButtonScript>().initMeAsGoToClicky();
              clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;
            clickyMgr.GetComponent<ClickyScript>().bShownNewButton = false;
     }
    }

    void enableButton(GameObject button) {
       
        button.GetComponent<Image>().raycastTarget = true;

    }

    public void flashButtonAsHint(GameObject thisButton) {
    Color origColor = thisButton.GetComponent<ButtonScript>().myDisplayText.color;
     Sequence flashButton  = DOTween.Sequence();
     flashButton.Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOColor(Color.grey, 0.2f))
         .Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOColor(origColor, 0.2f));
    }

    public void animateBottomPortals() {
        for (int i  = 0; i < uiMgr.GetComponent<UIScript>().bottomPortalArrows.Length ; i++) {
             // Flashes only the first arrow whose image alpha is exactly 1, meaning fully visible;
             // hidden or partly faded arrows are skipped.
             if (uiMgr.GetComponent<UIScript>().bottomPortalArrows[i].GetComponent<Image>().color.a == 1f) {
                   uiMgr.GetComponent<UIScript>().bottomPortalArrows[i].GetComponent<HintButtonScript>().flashMe();
                   break;
             }
        }
    }

       public void animateTopPortals() {
        for (int i  = 0; i < uiMgr.GetComponent<UIScript>().topPortalArrows.Length ; i++) {
             if (uiMgr.GetComponent<UIScript>().topPortalArrows[i].GetComponent<Image>().color.a == 1f) {
                   uiMgr.GetComponent<UIScript>().topPortalArrows[i].GetComponent<HintButtonScript>().flashMe();
                   break;
             }
        }
    }

    public void showButton(GameObject thisButton, float initDelay) {
       // initDelay is not used; the release timing comes from the button's own initialDelay plus a
       // 0.2 s move.
       releaseButton(thisButton,thisButton.GetComponent<ButtonScript>().defaultTopImageY, 0.2f);
    }

    public void cameraShakeMainPanel() {
        // Flashes the moves backdrop three times (ending invisible) and blinks the tries text
        // three times; after 0.5 s revertPanelBack moves the main panel back to the origin.
        flashImage(uiMgr.GetComponent<UIScript>().movesBackdrop, 3, 0.2f);
        flashText(uiMgr.GetComponent<UIScript>().numofTriesText, 3);
        Invoke("revertPanelBack", 0.5f);
    }

    public void cursorFlash() {
        // Each sequence is killed before rebuilding, so repeated calls restart the three 0.4 s
        // blinks instead of overlapping them.
        cursorImageSeq.Kill();
        cursorImageSeq = DOTween.Sequence();
        cursorImageSeq.Append(CursorScript.Instance.cursorModeButton.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).
        Append(CursorScript.Instance.cursorModeButton.GetComponent<Image>().DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(3);

        cursorTextSeq.Kill();
        cursorTextSeq = DOTween.Sequence();
        cursorTextSeq.Append(CursorScript.Instance.cursorModeText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Append(CursorScript.Instance.cursorModeText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(3);
    }

    void revertPanelBack() {
        mainGamePanel.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.05f, false);
    }

    void rotateButton(GameObject thisButton, float depressTime) {
        if (shakeButton) {
             // The integer Range excludes its upper bound, giving 0, 1 or 2: no tilt, -1.5° or
             // +1.5°, with each option equally likely.
             int randDirNum = UnityEngine.Random.Range(0,3);
             float thisDir = 0f;
             if (randDirNum == 0) {
               thisDir = 0f;
             }
             else if (randDirNum == 1) {
               thisDir = -1.5f;
             }
             else {
               thisDir = 1.5f;
             }
             Sequence animRotateSeq = DOTween.Sequence();
            // Tilts within 0.05 s, then eases back to upright over the press or release time.
            animRotateSeq.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DORotate(new Vector3(0,0,thisDir), 0.05f, RotateMode.Fast));
             animRotateSeq.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DORotate(new Vector3(0,0,0), depressTime, RotateMode.Fast).SetEase(Ease.OutExpo));
        }
    }

    public void depressButton(GameObject thisButton, float toDepress,  float defaultY, float depressTime = 0.05f, bool deactivateAfter = false) {
        // Depressing always turns clicks off; only releaseButton or enableButton turns them back
        // on.
        thisButton.GetComponent<Image>().raycastTarget = false;
        // Stops any move or rotation already running on the top image, so a press that interrupts
        // a release does not fight it.
        thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOKill();
        rotateButton(thisButton, depressTime);
        Sequence depressButtonConfirmSeq = DOTween.Sequence();
        depressButtonConfirmSeq.AppendInterval(thisButton.GetComponent<ButtonScript>().initialDelay);
        // Deactivating happens immediately, not after the button's delay, and no downward move is
        // queued on this path.
        if (deactivateAfter) {
          thisButton.GetComponent<ButtonScript>().isActive = false;
           thisButton.GetComponent<ButtonScript>().deactivateMe();
        }
        else if (thisButton.GetComponent<ButtonScript>().myType != ButtonScript.ButtonType.settings) {
            // Ordinary buttons become active again once they finish sinking; settings buttons are
            // left inactive instead.
            depressButtonConfirmSeq.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY - toDepress, depressTime, false).SetEase(Ease.OutExpo).OnComplete(() => thisButton.GetComponent<ButtonScript>().isActive = true));
        }
         else {
            depressButtonConfirmSeq.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY - toDepress, depressTime, false).SetEase(Ease.OutExpo).OnComplete(() => thisButton.GetComponent<ButtonScript>().isActive = false));
         }
    }

      public void releaseButton(GameObject thisButton, float defaultY, float releaseTime = 0.05f) {
         thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOKill();
        rotateButton(thisButton, releaseTime);
      Sequence releaseConfirmSeq = DOTween.Sequence();
     // After the button's delay, the label fades in over 0.05 s and then the top image returns to
     // defaultY.
     releaseConfirmSeq.AppendInterval(thisButton.GetComponent<ButtonScript>().initialDelay).Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOFade(1f, 0.05f)).Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY, releaseTime, false).SetEase(Ease.OutExpo));
    // The release sound plays at once, not after the delay, and is skipped while the button is
    // suspended.
    if (!thisButton.GetComponent<ButtonScript>().isSuspended) {
        audioMgr.GetComponent<AudioScript>().playNormalButtonClickUp(thisButton.GetComponent<ButtonScript>().mySoundUp, thisButton.GetComponent<ButtonScript>().myPitch);
    }
    
    // Clicks are allowed again only once the whole release, including its delay, has finished.
    releaseConfirmSeq.OnComplete(() => enableButton(thisButton));
      }

         int getRandomMinMax(int minNum, int maxNum) {

            // The upper bound is excluded and the sign is random, so (2, 5) gives 2, 3 or 4 or
            // their negatives.
            int returnNum = UnityEngine.Random.Range(minNum,maxNum);
               if (UnityEngine.Random.Range(0,2) == 0 ) {
                returnNum = -returnNum;
             }
            

            return returnNum;
        }

        public void peelSticker(bool off) {
          Sequence peelOff = DOTween.Sequence();
          // Hiding is instant: all three sticker parts fade to zero alpha with no duration.
          if (off) {
              peelOff.Append(back.GetComponent<Image>().DOFade(0f, 0f));
             peelOff.Join(front.GetComponent<Image>().DOFade(0f, 0f));
             peelOff.Join(stickerText.DOFade(0f, 0f));
          }
          else {
             // The back takes the cursor color of the first operator button; these zero-length
             // tweens reset the sticker before the visible animation.
             back.GetComponent<Image>().DOColor(gameMgr.GetComponent<ManagerScript>().buttons.allOperatorButtons[0].GetComponent<ButtonScript>().cursorButtonColor, 0f);
              back.GetComponent<Image>().DOFade(1f, 0f);
              front.GetComponent<Image>().DOFade(0f, 0f);
              front.GetComponent<RectTransform>().DOAnchorPos(endPos.anchoredPosition, 0f, false);
              stickerText.DOFade(1f, 0f);
              // The front fades in over 0.5 s where the end position puts it, waits 0.25 s, slides
              // to the start position over 0.5 s, then a 0.5 s pause is added at the end.
              peelOff.Append(front.GetComponent<Image>().DOFade(1f, 0.5f).SetEase(Ease.InOutQuad));
             peelOff.AppendInterval(0.25f);
             peelOff.Append(front.GetComponent<RectTransform>().DOAnchorPos(startPos.anchoredPosition, 0.5f, false).SetEase(Ease.OutQuad));
             peelOff.AppendInterval(0.5f);
          }

        }

    }
