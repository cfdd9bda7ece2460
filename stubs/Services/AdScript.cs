// Stand-in for the ad network (interstitial and reward video ads). No ads are loaded or shown
// here: each call logs what would happen, and a reward video never pays out.
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public static AdScript Instance { get; private set; }

    [Header("My Attributes")]
    public int minimumLevelToShowAd;
    public int adLevelInterval;
    public bool neverShowAd;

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

        // Set once ads were removed (IAPScript.removingAds).
        neverShowAd = PlayerPrefs.GetInt("removeAds") == 1;
    }

    public void requestInterstitial()
    {
        Debug.Log("AdScript: no ad network, an interstitial ad would be requested now");
    }

    public void showInterstitial()
    {
        if (neverShowAd)
        {
            Debug.Log("AdScript: ads were removed, no interstitial ad is shown");
        }
        else
        {
            Debug.Log("AdScript: no ad network, an interstitial ad would be shown now");
        }
    }

    public void showReward()
    {
        Debug.Log("AdScript: no ad network, a reward video would be shown now; no reward is given");
    }
}
