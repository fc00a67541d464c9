using UnityEngine;

/// <summary>
/// Persistent singleton for the games service's leaderboard. The saved Score is reported each time
/// the board is opened.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public static Leaderboard instance;

    public string leaderboardId;

    void Awake()
    {
        // A later load of scene 0 brings a copy; the kept one stays.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void openLeaderboard()
    {
        UnityEngine.Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                UnityEngine.Social.ReportScore(PlayerPrefs.GetInt("Score"), leaderboardId, (bool reported) => { });
                UnityEngine.Social.ShowLeaderboardUI();
            }
        });
    }
}
