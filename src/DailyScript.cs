using System;
using UnityEngine;

/// <summary>
/// The daily challenge levels (ids 1 to 10) and the daily counter. "dailyLevel" 1 means the intro
/// has not been seen today, 11 means today's levels are done.
/// </summary>
public class DailyScript : MonoBehaviour
{
    public static DailyScript instance { get; private set; }

    public LevelsScript.oneFreeformLevel[] allDailyLevels;
    public string jsonTemplate;

    private void Awake()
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

        allDailyLevels = JsonHelper.FromJson<LevelsScript.oneFreeformLevel>(jsonTemplate);
    }

    void Start()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");

        // A new day starts the daily run again from the intro.
        if (PlayerPrefs.GetString("dailyDate") != today)
        {
            PlayerPrefs.SetInt("dailyLevel", 1);
            PlayerPrefs.SetString("dailyDate", today);
            CursorScript.Instance.reverseNoMoreLevels();
        }
        else if (PlayerPrefs.GetInt("dailyLevel") == 11)
        {
            CursorScript.Instance.actualNoMoreLevels();
        }
    }
}
