using UnityEngine;

/// <summary>
/// Lives in "FinaleScene v2" (tag FinaleManager). Shows the world map once the story is over,
/// then goes back to the menu.
/// </summary>
public class FinaleScript : MonoBehaviour
{
    public static FinaleScript Instance { get; private set; }

    [Header("My Attributes")]
    public float mapTime = 8f;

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

    public void initMe()
    {
        LevelsScript.Instance.sawEnding = true;
        PlayerPrefs.SetInt("sawEnding", 1);

        MapManagerScript.Instance.triggerMap(true);
        // endGame is invoked by name once the map has played.
        Invoke("endGame", mapTime);
    }

    public void endGame()
    {
        MapManagerScript.Instance.triggerMap(false);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<ManagerScript>().triggerMenuPanel(true);
    }
}
