/*
 * Popup for rewards and low coins: claim, rewarded video, share, or jump to the shop. On enable it
 * shows the coin balance and, in the low-coins variant, picks a button set by whether a whole day
 * has passed since the "Today" date Menu seeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Analytics;


public class RewardPanel : MonoBehaviour {

	public GameObject rewardSuccessPopUp;

	public GameObject btnsWithFB;
	public GameObject btnsWithoutFB;
	public Text gamePlayCoinstext;
	public Button[] videoBtn;
	public string Scene;
	public bool LowcoinsPanel;
	public void claimBtn()
	{
		gameObject.SetActive (false);
		FirebaseAnalytics.LogEvent ("RewardChest", "Claim", 1);
		rewardSuccessPopUp.SetActive (true);
	}
	public void okBtn()
	{
		gameObject.SetActive (false);
		rewardSuccessPopUp.SetActive (false);
	}

	void OnEnable(){
		if (gamePlayCoinstext != null) {
			gamePlayCoinstext.text = PlayerPrefs.GetInt ("Coins").ToString ();
		}
		if (LowcoinsPanel) {
			DateTime _now = System.DateTime.Now;
			print ("Current date : " + _now);
			DateTime _lastshare = Convert.ToDateTime (PlayerPrefs.GetString ("Today"), System.Globalization.CultureInfo.InvariantCulture);
			print ("Pdate : " + _lastshare);
			TimeSpan _duration = _now - _lastshare;
			print ("Time Span : " + _duration.Days);
			// Days counts whole days; a stored date of yesterday or earlier gives at least 1.
			if (_duration.Days > 0) 
			{	
				btnsWithoutFB.SetActive (false);
				btnsWithFB.SetActive (true);
			} else {			
				btnsWithoutFB.SetActive (true);
				btnsWithFB.SetActive (false);
			}
			// Both video buttons follow whether a rewarded video is loaded, so videoBtn needs two
			// entries.
			if (VideoAds.instance.rewardBasedVideo.IsLoaded ()) {
				videoBtn [0].interactable = true;
				videoBtn [1].interactable = true;
			} else {
				videoBtn [0].interactable = false;
				videoBtn [1].interactable = false;
			}
		}
	}

	public void OpenShopPanel()
	{
		// Finds the object named "Menu" and opens the shop through its stack.
		transform.parent.gameObject.SetActive (false);
		gameObject.SetActive (false);
		GameObject.Find ("Menu").GetComponent<Menu> ().shopenterpressed ();
	}

	public void RewardVideo()
	{
		VideoAds.instance.showad (Scene);
		gameObject.SetActive (false);
	}
	public void facebookshare()
	{
		Social.instance.shareOnfacebook (Scene);
		gameObject.SetActive (false);
	}



}
