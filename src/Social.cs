using UnityEngine;
using System;

/// <summary>
/// Persistent singleton for sharing the game on Facebook through its share page. A share grants the
/// daily share bonus.
/// </summary>
public class Social : MonoBehaviour
{
    public static Social instance;

    public string storelink;
    public int rewardcoins = 50;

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

    public void shareOnfacebook(string scene)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(storelink));
        // Today is the day of the last share, in Menu.Start's format. RewardPanel offers the share
        // again once a full day has passed.
        PlayerPrefs.SetString("Today", DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
        VideoAds.reward(scene, rewardcoins);
    }
}
