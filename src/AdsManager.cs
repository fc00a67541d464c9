/*
 * Keeps one ads object alive across scene loads, unless the NoAds save flag is set, and runs a
 * bottom banner plus one interstitial per configured id through the Google Mobile Ads API. Awake
 * seeds save defaults and picks the kept instance, and Start creates and loads the ads. The public
 * show and hide methods act only on ads already created, a closed interstitial is reloaded in
 * place, and every request comes from createAdRequest.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	[HideInInspector]
	public BannerView bannerView;

	[HideInInspector]
	public InterstitialAd[] interstitials;

	public string Banner_Id;
    public string[] Interstitial_Ids;
    public bool test_mode;

	[HideInInspector]
	public int scene_no = 1;

    void Awake()
	{
        // Ammo defaults of 25 shotgun and 15 sniper shells are written only on the first run;
        // later runs keep the saved counts.
        if (!PlayerPrefs.HasKey("ShotGunBullets"))
        {
            PlayerPrefs.SetInt("ShotGunBullets", 25);
        }
        if (!PlayerPrefs.HasKey("sniperBullets"))
        {
            PlayerPrefs.SetInt("sniperBullets", 15);
        }
        if (!PlayerPrefs.HasKey("NoAds"))
		{
			PlayerPrefs.SetInt("NoAds", 0);
		}


		// With NoAds set, instance stays unassigned and this object is not kept across scenes, so
		// callers of AdsManager.instance must expect null. A later load of this scene replaces the
		// kept copy, whose banner goes with it; the new copy's splash then opens the menu.
		if (PlayerPrefs.GetInt("NoAds") == 0)
		{
			if (instance != null)
			{
				instance.bannerView.Destroy();
				Destroy(instance.gameObject);
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
        // Counts every Awake of this component, including ones on copies that are about to replace
        // the kept instance.
        PlayerPrefs.SetInt("Played", PlayerPrefs.GetInt("Played") + 1);  
    }

	void Start()
	{
		if (PlayerPrefs.GetInt("NoAds") == 0)
		{
			requestBanner();
			
			// requestBanner must run first because it allocates the interstitials array that
			// requestInterstitial indexes.
			for (int i = 0; i < Interstitial_Ids.Length; i++) {
            requestInterstitial(i);
            }
		}
	}

	void loadlevel()
	{
		SceneManager.LoadScene(scene_no);
	}

	private void requestBanner()
	{
		interstitials = new InterstitialAd[Interstitial_Ids.Length];

		if (bannerView == null)
		{
			// The banner is created once; later calls only send a fresh load request.
			bannerView = new BannerView(Banner_Id, AdSize.SmartBanner, AdPosition.Bottom);
		}

		loadBanner();
	}

	private void loadBanner()
	{
		if (bannerView != null)
		{
			bannerView.LoadAd(createAdRequest());
		}
	}

	public void showBanner()
	{
		if (bannerView != null)
		{
			bannerView.Show();
		}
	}

	public void hideBanner()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	private void requestInterstitial(int index)
	{
		if (interstitials[index] == null)
		{
			interstitials[index] = new InterstitialAd(Interstitial_Ids[index]);

			interstitials[index].OnAdOpening += HandleInterstitialOpened;
			interstitials[index].OnAdClosed += HandleInterstitialClosed;
		}
		loadInterstitial(index);
	}

	public void loadInterstitial(int index)
	{
		if (interstitials[index] != null)
		{
			// A loaded ad is kept rather than replaced by a new request.
			if (!interstitials[index].IsLoaded())
			{
				interstitials[index].LoadAd(createAdRequest());
			}
		}
	}

	public void showInterstitial(int index)
	{
		// Nothing happens if the slot is empty or its ad has not finished loading, so a show can
		// be skipped silently.
		if (interstitials[index] != null)
		{
			if (interstitials[index].IsLoaded())
			{
				interstitials[index].Show();
			}
		}
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// The slot of the interstitial that raised the event is reloaded.
		int index = Array.IndexOf(interstitials, sender);
		loadInterstitial(index);
	}

	AdRequest createAdRequest()
	{
		// With test_mode off, the second test device entry is an empty string instead of this
		// device's hash.
		string AdMobDeviceId = GetAndroidAdMobID();
		return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(test_mode ? AdMobDeviceId : string.Empty).Build();
	}

	string GetAndroidAdMobID()
	{
		// Reads the Android secure setting android_id through the Java bridge from the current
		// Unity activity's content resolver, then returns its MD5 hash as uppercase hex.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
		string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");
		return Md5Sum(android_id).ToUpper();
	}

	string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		string hashString = "";
		// Each of the 16 hash bytes becomes two lowercase hex digits, with PadLeft keeping the
		// leading zero, so byte 10 gives a and then 0a, and the whole string is 32 characters.
		for (int i = 0; i < hashBytes.Length; i++) {
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
