/*
 * Shows the player's progress on a world map of ten regions, one per 20 levels, using DOTween on
 * UI images and text. triggerMap works out the access point from the player's level, clears the
 * fill of regions already passed, shows the map and blocks input, and then calls mapAnimation
 * after mapDelay. mapAnimation hands off to animateAccessPoint, then updateAccessPoint, then
 * animateNewCountry. Each step starts from the previous sequence's OnComplete. flipRaycast ends
 * the chain by letting input through again. The fields first, second and pauseFlashLoop hold state
 * between these calls.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;

public class MapManagerScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; any later copy destroys its own GameObject, so only the first one survives
    /// scene loads.
    /// </summary>
    public static MapManagerScript Instance { get; private set; }

    public GameObject worldMapPanel;
    public GameObject goalsPanel;
    public GameObject screenPanel;
    public Image blockScreen;

    public allCountries countries;
    /// <summary>
    /// Filled in Start, and triggerMap and mapAnimation loop over it, so those calls need Start to
    /// have run first. Regions are found by their number field, not by their position in this list.
    /// </summary>
    List<oneCountry> countriesList;

    [Serializable]
    public class oneCountry
    {
        public Image fill;
        public Image outline;
        public string name;
        public int number;
    }

    [Serializable]
    public class allCountries
    {
        public oneCountry northAmerica, northAfrica, southAmerica, southAfrica, europe, middleEast, russia, india, southEastAsia, australia;
    }

    public Image nameBack;
    public TextMeshProUGUI countryName;
    public TextMeshProUGUI accessPointNumber;

    /// <summary>
    /// Public, so it can be set from outside; the recomputation in triggerMap and mapAnimation caps
    /// it at 10 and skips only when it is 11 or more.
    /// </summary>
    public int currentAccessPoint;

    /// <summary>
    /// Length of one half of a single flash; flashLoopTime sets both the endless pulse and the text
    /// typing in DOText.
    /// </summary>
    public float flashTime;
    public float flashLoopTime;
    public float mapDelay;

    public Color screen, text;

    /// <summary>
    /// The endless pulse on the newest region; it is killed before any new pulse starts, so only
    /// one region pulses at a time.
    /// </summary>
    Sequence pauseFlashLoop;
    /// <summary>
    /// Found by mapAnimation: first has number equal to the access point and second has number one
    /// higher. If no region matches, the value from an earlier call stays.
    /// </summary>
    oneCountry first, second;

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

    /// <summary>
    /// With show false, the panels are swapped back but blockScreen is left as it is.
    /// </summary>
    public void triggerMap(bool show)
    {
        pauseFlashLoop.Kill();

        if (currentAccessPoint < 11)
        {
            float startingLevel = PlayerScript.Instance.currLevel;
            // Level maps to an access point in steps of 20 levels, e.g. level 137 gives 137/200*10
            // = 6.85, floored to 6; levels 0-19 give 0 and levels from 200 on give 10,
            // the last region.
            float f = (startingLevel / 200) * 10;
            currentAccessPoint = Mathf.Min(Mathf.FloorToInt(f), 10);

            if (currentAccessPoint == 0)
            {
                accessPointNumber.DOText(string.Empty, flashLoopTime, true);
                countryName.DOText(string.Empty, flashLoopTime, true);
            }
        }

        // Regions below the current access point drop to zero alpha at once (a duration of 0), so
        // the reached regions show only their outline.
        foreach (oneCountry country in countriesList)
        {
            if (country.number < currentAccessPoint)
                country.fill.DOFade(0, 0);
        }

        if (show == true)
        {
            // Input stays blocked until flipRaycast runs at the end of the animation chain.
            blockScreen.raycastTarget = true;
            goalsPanel.SetActive(false);
            screenPanel.SetActive(false);
            worldMapPanel.SetActive(true);
            // mapAnimation looks up first and second again and reads the level a second time, so
            // it does not depend on the values computed above.
            Invoke("mapAnimation", mapDelay);
        }
        else
        {
            goalsPanel.SetActive(true);
            screenPanel.SetActive(true);
            worldMapPanel.SetActive(false);
        }
    }

    public void mapAnimation()
    {
        if (currentAccessPoint < 11)
        {
            float startingLevel = PlayerScript.Instance.currLevel;
            float f = (startingLevel / 200) * 10;
            currentAccessPoint = Mathf.Min(Mathf.FloorToInt(f), 10);
        }

        if (currentAccessPoint == 0)
        {
            accessPointNumber.DOText(string.Empty, flashLoopTime, true);
            countryName.DOText(string.Empty, flashLoopTime, true);
        }

        // Example: with access point 3, first is region 3 and second is region 4.
        foreach (oneCountry country in countriesList)
        {
            if (country.number == currentAccessPoint)
                first = country;

            if (country.number == currentAccessPoint + 1)
                second = country;
        }

        // At 0 no region has been reached, so there is nothing to flash. Region 1 starts pulsing
        // and its caption is typed straight away.
        if (currentAccessPoint != 0)
            animateAccessPoint(first, second);

        else
        {
            animateNewCountry(second);
            Sequence s = DOTween.Sequence();
            s.Append(accessPointNumber.DOText("SATELLITE " + second.number + ":", flashLoopTime, true));
            s.Append(countryName.DOText(second.name, flashLoopTime, true));
        }
    }

    public void animateAccessPoint(oneCountry first, oneCountry second)
    {
        Sequence s = DOTween.Sequence();
        Sequence delay = DOTween.Sequence();
        // s runs four loops of 2 × flashTime each; the caption flash in delay runs three loops
        // alongside it. Both start on their own, without being chained.
        s.SetLoops(4);
        delay.SetLoops(3);

        s.Append(first.fill.DOFade(0, flashTime).SetEase(Ease.OutExpo));
        s.Append(first.fill.DOFade(1, flashTime).SetEase(Ease.OutExpo));

        delay.Append(nameBack.DOFade(1, flashTime).SetEase(Ease.OutExpo));
        delay.Join(countryName.DOColor(screen, flashTime).SetEase(Ease.OutExpo));
        delay.Join(accessPointNumber.DOColor(screen, flashTime).SetEase(Ease.OutExpo));
        delay.Append(nameBack.DOFade(0, flashTime).SetEase(Ease.OutExpo));
        delay.Join(countryName.DOColor(text, flashTime).SetEase(Ease.OutExpo));
        delay.Join(accessPointNumber.DOColor(text, flashTime).SetEase(Ease.OutExpo));

        // This runs at the same time as s and delay and types the caption for the reached region
        // while the flashes play.
        Sequence reset = DOTween.Sequence();
        reset.Append(accessPointNumber.DOText("SATELLITE " + first.number + ":", flashLoopTime, true));
        reset.Append(countryName.DOText("ONLINE", flashLoopTime, true));

        // At the last access point there is no next region, so the reached region is passed as
        // both arguments. flipRaycast is scheduled here because updateAccessPoint returns before
        // animateNewCountry, which would otherwise release input.
        if (currentAccessPoint == 10)
        {
            s.OnComplete(() =>
            {
                updateAccessPoint(first, first);
            });

            Invoke("flipRaycast", 1.25f);
        }

        else
        {
            s.OnComplete(() =>
            {
                // Example: with access point 3, the caption moves to region 4 and region 3's fill
                // fades away.
                updateAccessPoint(second, first);
            });
        }
    }

    /// <summary>
    /// Flashes the caption box while the text is wiped, writes the new caption, then fades
    /// reachedCountry's fill; country is the region whose name is shown.
    /// </summary>
    public void updateAccessPoint(oneCountry country, oneCountry reachedCountry)
    {
        Sequence s = DOTween.Sequence();

        s.Append(nameBack.DOFade(1, flashTime).SetEase(Ease.OutExpo));
        s.Join(countryName.DOColor(screen, flashTime).SetEase(Ease.OutExpo));
        s.Join(countryName.DOText(string.Empty, flashTime, true));
        s.Join(accessPointNumber.DOColor(screen, flashTime).SetEase(Ease.OutExpo));
        s.Join(accessPointNumber.DOText(string.Empty, flashTime, true));
        s.Append(nameBack.DOFade(0, flashTime).SetEase(Ease.OutExpo));
        s.Join(countryName.DOColor(text, flashTime).SetEase(Ease.OutExpo));
        s.Join(accessPointNumber.DOColor(text, flashTime).SetEase(Ease.OutExpo));

        // Both branches join the new number text onto the second flash step, so it types while the
        // box fades back; the name follows, and then the fill fade.
        if (currentAccessPoint == 10)
        {
            s.Join(accessPointNumber.DOText("WORLD INTERNET", flashLoopTime, true));
            s.Append(countryName.DOText(" STATUS: ONLINE", flashLoopTime, true));
            s.Append(reachedCountry.fill.DOFade(0, flashTime).SetEase(Ease.OutExpo));

        }

        else
        {
            s.Join(accessPointNumber.DOText("SATELLITE " + country.number + ":", flashLoopTime, true));
            s.Append(countryName.DOText(country.name, flashLoopTime, true));
            s.Append(reachedCountry.fill.DOFade(0, flashTime).SetEase(Ease.OutExpo));
        }

        print(currentAccessPoint + "current access point!");

        // At 10 the chain stops here, with no pulsing region after the final caption.
        if (currentAccessPoint == 10)
        {
            return;
        }

        else
        {
            s.OnComplete(() =>
            {
                animateNewCountry(country);
            });
        }
    }

    public void animateNewCountry(oneCountry country)
    {
        pauseFlashLoop.Kill();

        // SetLoops(-1) keeps this pulse running until it is killed in triggerMap or by the next
        // call here.
        pauseFlashLoop = DOTween.Sequence();
        pauseFlashLoop.Append(country.fill.DOFade(0, flashLoopTime).SetEase(Ease.OutExpo));
        pauseFlashLoop.Append(country.fill.DOFade(1, flashLoopTime).SetEase(Ease.OutExpo));
        pauseFlashLoop.SetLoops(-1);

        // The delay is fixed at 1.25 seconds, so input comes back while the pulse keeps going.
        Invoke("flipRaycast", 1.25f);
    }

    public void flipRaycast()
    {
        print("flipping raycast");
        blockScreen.raycastTarget = false;
    }

    void Start()
    {
        // The fixed order here does not matter to the lookups, which go by number.
        countriesList = new List<oneCountry>();
        countriesList.Add(countries.northAmerica);
        countriesList.Add(countries.northAfrica);
        countriesList.Add(countries.southAmerica);
        countriesList.Add(countries.southAfrica);
        countriesList.Add(countries.europe);
        countriesList.Add(countries.middleEast);
        countriesList.Add(countries.russia);
        countriesList.Add(countries.india);
        countriesList.Add(countries.southEastAsia);
        countriesList.Add(countries.australia);
    }

    void Update()
    {
    }
}
