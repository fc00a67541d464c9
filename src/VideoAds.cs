using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent singleton holding the rewarded video. A reward adds coins and tells the screen it was
/// shown from, "Menu" or "GamePlay".
/// </summary>
public class VideoAds : MonoBehaviour
{
    public static VideoAds instance;

    [HideInInspector]
    public RewardBasedVideoAd rewardBasedVideo;

    public string Video_Id;
    public int rewardcoins = 50;

    private string scene;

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
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void Start()
    {
        requestVideo();
    }

    void requestVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), Video_Id);
    }

    public void showad(string _scene)
    {
        scene = _scene;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        reward(scene, rewardcoins);
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        requestVideo();
    }

    /// <summary>
    /// Adds the coins, then lets the screen go on: the menu shows its reward message, a round over
    /// marks Continue used and resumes.
    /// </summary>
    public static void reward(string _scene, int coins)
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coins);
        if (_scene == "Menu")
        {
            GameObject.Find("Menu").GetComponent<Menu>().continuegame();
        }
        else if (_scene == "GamePlay")
        {
            PlayerPrefs.SetInt("Continue", 1);
            GameGUI.instance.continuegame();
        }
    }
}
