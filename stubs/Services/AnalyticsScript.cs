// Stand-in for the analytics service. Nothing is sent anywhere: a level report is logged.
using UnityEngine;

/// <summary>
/// Keeps one instance alive across scene loads and destroys any later copy, while a completed
/// level's figures go only to Debug.Log.
/// </summary>
public class AnalyticsScript : MonoBehaviour
{
    public static AnalyticsScript Instance { get; private set; }

    [Header("My Attributes")]
    public float startTime;
    public float endTime;
    public float timeElapsed;
    public int numOfClear;
    public int numOfHints;
    public string lastSolution;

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

    public void reportLevelCompleted(int level, int clears, int hints, string solution, float seconds)
    {
        Debug.Log("Analytics: level " + level + " completed, clears " + clears + ", hints " + hints + ", solution " + solution + ", seconds " + seconds);
    }
}
