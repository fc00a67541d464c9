/*
 * Keeps only the manager whose levelno matches the saved level, then counts ducks reported through
 * countducks and, on every ninth one, resets a whole flock and shows an approach popup for 4
 * seconds. The matching manager also turns on the other animals 90 seconds after it wakes.
 */
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.SceneManagement;

public class DuckManager : MonoBehaviour
{
    public static DuckManager instance;

    private int duckcounter;
    public GameObject approachDuckPopup;

    [Header("Square Ducks")]
    public Transform square;
    public Duck[] squareducks;

    [Header("V Ducks")]
    public Transform V;
    public Duck[] Vducks;

    [Header("Level Setting")]
    public int levelno;
    public GameObject otheranimals;

    [Header("Player Setting")]
    public Transform[] playerpositions;

    void Awake()
    {
        if (levelno == PlayerPrefs.GetInt("LevelNo"))
        {
            instance = this;
            Invoke("activateanimals", 90);
        }
        else
        {
            // Managers for other levels remove their own objects.
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        duckcounter = 0;
        FirebaseAnalytics.LogEvent("Location_" + levelno, "Played", 1);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void activateanimals()
    {
        otheranimals.SetActive(true);
    }

    public void countducks()
    {
        duckcounter++;
        // The ninth call triggers a respawn; the count resets there, so the next respawn takes
        // nine more calls.
        if (duckcounter >= 9)
        {
           respawnduck();
        }
    }

    void respawnduck()
    {
        // A coin flip picks the square or the V flock, and only that flock is reset.
        if (Random.Range(0, 2) == 0)
        {
            for (int i = 0; i < squareducks.Length; i++)
            {
                squareducks[i].resetduck();
            }
            duckcounter = 0;
        }
        else
        {
            for (int i = 0; i < Vducks.Length; i++)
            {
                Vducks[i].resetduck();
            }
            duckcounter = 0;
        }

        showApproachingText();
    }

    public void showApproachingText()
    {
        approachDuckPopup.SetActive(true);
        Invoke("approachingTextOff", 4f);
    }

    void approachingTextOff()
    {
        approachDuckPopup.SetActive(false);
    }
}
