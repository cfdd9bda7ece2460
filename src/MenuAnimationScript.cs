/*
 * Runs the animated intro of the main menu as a coroutine timeline. Every 2 seconds it starts the
 * next stage: logo, city, body shadow, shadow flash, and then the final unlock. The shadow flash
 * chains into showClicky, which fades the button placeholders, reveals the real buttons and starts
 * the title and explosion flashes. skipIntro stops all of this and sets the finished state
 * directly. The PlayerPrefs key "seenIntro" records whether the full intro has played; the logo
 * stage reads it to decide whether screenBlock takes raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class MenuAnimationScript : MonoBehaviour
{
    public static MenuAnimationScript Instance { get; private set; }

    [Header("My Menu Animation Objects")]
    public GameObject worldMap;
    public GameObject cityParent;
    public GameObject bodyShadowParent;
    public GameObject buttonsParent;

    public GameObject city, cover, explosionBack, logo, clickyParent;
    public Image bodyShadow, explosion;
    public GameObject buttons, editButtons, buttonsBack, title;

    [Header("My Other Objects")]
    public GameObject editButton;
    public Image screenBlock;
    public GameObject dailyButtons;

    [Header("Colors")]
    public Color white, black;

    [Header("Timings")]
    public float flashTime;
    public float explosionTime;
    public float delayTime;

    [Header("Other")]
    public bool showedIntro;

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

    private void Start()
    {
        // The button count depends on levelEdit, the same flag that later picks editButtons or
        // buttons.
        CursorScript.Instance.showMenuButton(false);
        if (PlayerScript.Instance.levelEdit)
            CursorScript.Instance.buttonLength = 4;
        else
            CursorScript.Instance.buttonLength = 2;

        showedIntro = false;
    }

    public void introAnimationStart()
    {
        StartCoroutine(introAnimation());
    }

    public void skipIntro()
    {
        // Once the world map is open, skipping does nothing.
        if (worldMap.activeSelf)
            return;

        StopAllCoroutines();
        CancelInvoke();
        // DOTween.KillAll stops every running tween, including those started by other scripts, not
        // only this menu's tweens.
        DOTween.KillAll();

        //putting back up everything that fades in the intro:
        TransitionManagerScript.Instance.fadeOut(0);
        TransitionManagerScript.Instance.fadeIn(0.1f);

        // These reuse the intro's fade helpers with zero stagger, so all children fade at once.
        actualFadeIn(cityParent, 0);
        actualFadeIn(bodyShadowParent, 0);

        logo.SetActive(false);
        cover.SetActive(false);
        clickyParent.SetActive(true);
        city.SetActive(false);
        bodyShadow.gameObject.SetActive(false);
        // The explosion pulse starts at once here, while the full intro starts it one second after
        // showClicky.
        explosionFlash();

        showedIntro = true;

        // The placeholder buttons are swapped for the real set directly, without the staggered
        // fades in fadeButtons. Unlike the full intro, this path does not write "seenIntro".
        buttonsBack.SetActive(false);
        if (PlayerScript.Instance.levelEdit)
            editButtons.SetActive(true);
        else
            buttons.SetActive(true);

        title.GetComponent<Image>().DOFade(1, flashTime);

        screenBlock.raycastTarget = false;
        screenBlock.GetComponent<Button>().interactable = false;

        CursorScript.Instance.showArrows(true, false);
        CursorScript.Instance.showMenuButton(true);
    }

    IEnumerator introAnimation()
    {
        // The stages start at 2, 4, 6 and 8 seconds, and the unlock at 10. The coroutines started
        // here run in parallel with this timeline and are not awaited.
        yield return new WaitForSeconds(2);

        StartCoroutine(fadeLogo());
        yield return new WaitForSeconds(2);

        StartCoroutine(fadeCity());
        yield return new WaitForSeconds(2);

        StartCoroutine(fadeShadow());
        yield return new WaitForSeconds(2);

        // A plain call rather than a coroutine; its OnComplete reaches showClicky after three
        // loops of 2 × flashTime.
        clickyShadowFlash();
        yield return new WaitForSeconds(2);

        showedIntro = true;
        screenBlock.raycastTarget = false;

        CursorScript.Instance.showArrows(true, false);
        CursorScript.Instance.showMenuButton(true);
        PlayerPrefs.SetInt("seenIntro", 1);
    }

    IEnumerator fadeLogo()
    {
        logo.GetComponent<Image>().DOFade(1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The six TransitionManager calls alternate fadeOut and fadeIn with growing arguments;
        // skipIntro repeats only the first pair.
        AudioScript.Instance.playLogoSound();

        TransitionManagerScript.Instance.fadeOut(0);
        TransitionManagerScript.Instance.fadeIn(0.1f);
        TransitionManagerScript.Instance.fadeOut(0.4f);
        TransitionManagerScript.Instance.fadeIn(0.5f);
        TransitionManagerScript.Instance.fadeOut(1);
        TransitionManagerScript.Instance.fadeIn(1.5f);

        yield return new WaitForSeconds(1.4f);

        // On the first run the key is created as 0. It becomes 1 only when introAnimation
        // finishes, and from then on screenBlock takes raycasts at this point.
        if (!PlayerPrefs.HasKey("seenIntro"))
            PlayerPrefs.SetInt("seenIntro", 0);
        else if (PlayerPrefs.GetInt("seenIntro") == 1)
            screenBlock.raycastTarget = true;

        logo.SetActive(false);
    }

    IEnumerator fadeCity()
    {
        // The city image starts fully transparent, and the cityParent children are then raised one
        // by one.
        city.GetComponent<Image>().DOFade(0, 0);
        actualFadeOut(cityParent, 0.15f);

        yield return new WaitForSeconds(0.15f);
        actualFadeIn(cityParent, 0.15f);
    }

    IEnumerator fadeShadow()
    {
        bodyShadow.DOFade(0, 0);
        actualFadeOut(bodyShadowParent, 0.1f);

        yield return new WaitForSeconds(delayTime);
        actualFadeIn(bodyShadowParent, 0.1f);
    }

    IEnumerator fadeButtons()
    {
        fadeButtonsOut();

        yield return new WaitForSeconds(delayTime);
        fadeButtonsIn();

        yield return new WaitForSeconds(1);
        buttonsBack.SetActive(false);

        if (PlayerScript.Instance.levelEdit)
            editButtons.SetActive(true);
        else
            buttons.SetActive(true);
    }

    void clickyShadowFlash()
    {
        //Making Clicky Shadow Show Up
        Sequence s = DOTween.Sequence();
        // Three loops of fading in and out, and then showClicky runs from OnComplete.
        s.SetLoops(3);
        s.Append(bodyShadow.DOFade(1, flashTime).SetEase(Ease.OutExpo));
        s.Append(bodyShadow.DOFade(0, flashTime).SetEase(Ease.OutExpo));
        s.OnComplete(showClicky);
    }

    void titleFlash()
    {
        Sequence s = DOTween.Sequence();
        // A single pass: the title fades out and then back in.
        s.SetLoops(1);
        s.Append(title.GetComponent<Image>().DOFade(0, flashTime).SetEase(Ease.OutExpo));
        s.Append(title.GetComponent<Image>().DOFade(1, flashTime).SetEase(Ease.OutExpo));
    }

    void explosionFlash()
    {
        Sequence s = DOTween.Sequence();
        s.Append(explosion.DOFade(1, explosionTime).SetEase(Ease.OutExpo));
        s.Append(explosion.DOFade(0, explosionTime).SetEase(Ease.OutExpo));
        // Loops forever, until a KillAll such as the one in skipIntro.
        s.SetLoops(-1);
    }

    void showClicky()
    {
        cover.SetActive(false);
        clickyParent.SetActive(true);
        city.SetActive(false);
        bodyShadow.gameObject.SetActive(false);
        showButtons();
        Invoke("titleFlash", 0.25f);
        Invoke("explosionFlash", 1);
    }

    void showButtons()
    {
        StartCoroutine(fadeButtons());
    }

    /// <summary>
    /// The fade goes to alpha 1 (visible) over 0.1 s. It starts from the last child, and each
    /// earlier child waits one more delay. Example: with 4 children and delay 0.15, children 3, 2,
    /// 1 and 0 start at 0, 0.15, 0.3 and 0.45 s.
    /// </summary>
    void actualFadeOut(GameObject parent, float delay)
    {
        for (int i = parent.transform.childCount - 1; i > -1; i--)
        {
            parent.transform.GetChild(i).GetComponent<Image>().DOFade(1, 0.1f).SetEase(Ease.OutExpo).SetDelay((parent.transform.childCount - 1 - i) * delay);
        }
    }

    /// <summary>
    /// This mirrors actualFadeOut but fades to alpha 0 over flashTime. The loop stops at index 1,
    /// so child 0 keeps its alpha.
    /// </summary>
    void actualFadeIn(GameObject parent, float delay)
    {
        for (int i = parent.transform.childCount - 1; i > 0; i--)
        {
            parent.transform.GetChild(i).GetComponent<Image>().DOFade(0, flashTime).SetEase(Ease.OutExpo).SetDelay((parent.transform.childCount - 1 - i) * delay);
        }
    }

    /// <summary>
    /// Each child of buttonsParent must have at least three children, each with an Image; all three
    /// parts share one delay per button, in steps of delayTime.
    /// </summary>
    void fadeButtonsOut()
    {
        for (int i = buttonsParent.transform.childCount - 1; i > -1; i--)
        {
            buttonsParent.transform.GetChild(i).GetChild(0).GetComponent<Image>().DOFade(1, 0.1f).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
            buttonsParent.transform.GetChild(i).GetChild(1).GetComponent<Image>().DOFade(1, 0.1f).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
            buttonsParent.transform.GetChild(i).GetChild(2).GetComponent<Image>().DOFade(1, 0.1f).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
        }
    }

    void fadeButtonsIn()
    {
        // As in actualFadeIn, the button at index 0 is left out of the fade to zero.
        for (int i = buttonsParent.transform.childCount - 1; i > 0; i--)
        {
            buttonsParent.transform.GetChild(i).GetChild(0).GetComponent<Image>().DOFade(0, flashTime).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
            buttonsParent.transform.GetChild(i).GetChild(1).GetComponent<Image>().DOFade(0, flashTime).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
            buttonsParent.transform.GetChild(i).GetChild(2).GetComponent<Image>().DOFade(0, flashTime).SetEase(Ease.OutExpo).SetDelay((buttonsParent.transform.childCount - 1 - i) * delayTime);
        }
    }

    private void Update()
    {
    }
}
