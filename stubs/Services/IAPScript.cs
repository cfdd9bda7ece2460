// Stand-in for app store billing (in-app purchases). There is no store here: every purchase
// fails unpaid and a restore finds nothing. removingAds is what a completed purchase of the
// remove-ads product would call.
using System;
using UnityEngine;

public class IAPScript : MonoBehaviour
{
    public static IAPScript Instance { get; private set; }

    [Serializable]
    public class oneIAP
    {
        public string productID;
    }

    // Slot 5 is the remove-ads product.
    public oneIAP[] allIAPs;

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

    public void BuyProductID(string productId)
    {
        Debug.Log("IAPScript: no store, the purchase of " + productId + " failed (unpaid)");
    }

    public void RestorePurchases()
    {
        Debug.Log("IAPScript: no store, restore found no purchases");
    }

    public void removingAds()
    {
        AdScript.Instance.neverShowAd = true;
        PlayerPrefs.SetInt("removeAds", 1);
        Debug.Log("IAPScript: ads removed");
    }
}
