using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A full-screen cover over everything. Callers pair the calls, e.g. fadeOut(0) and fadeIn(1f):
/// the screen goes dark at once, panels are swapped while it is covered, then it clears.
/// </summary>
public class TransitionManagerScript : MonoBehaviour
{
    public static TransitionManagerScript Instance { get; private set; }

    [Header("UI Objects")]
    public Image cover;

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

    // The fades take 0.1s, the shortest gap between two calls in the intro's flicker.
    public void fadeOut(float delay)
    {
        cover.DOFade(1f, 0.1f).SetDelay(delay);
    }

    public void fadeIn(float delay)
    {
        cover.DOFade(0f, 0.1f).SetDelay(delay);
    }
}
