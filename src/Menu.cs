/*
 * Drives the main menu: screen navigation, exclusive selection among the inventory, shop and level
 * buttons, audio settings, rating and sharing prompts, and a one-hour cooldown per level slot,
 * with state kept in PlayerPrefs. Screens are opened by pushing them onto screenholder, and
 * backpressed pops them, so anything pushed depends on backpressed to close it. While a slot's
 * "LevelTime"+index start time is stored, Update calls timecheck every frame to show its
 * countdown, and levelpressed, gohuntingpressed and Start treat that level as locked. SkipPopupOk
 * clears a slot for 200 coins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using Firebase;
using Firebase.Analytics;


public class Menu : MonoBehaviour 
{  
	[Header("Menu")]
	public GameObject menupanel;
	public Transform pointer;
	public GameObject welcomepopup;
	public Text scoretext;
	public Text cointext;
	/// <summary>
	/// Navigation history: the top is the visible screen and the bottom is menupanel, pushed in
	/// Start and never popped because backpressed stops at one entry.
	/// </summary>
	public Stack<GameObject> screenholder;
	public GameObject NotEnCoins;
	public GameObject RewardedCoinsMessage;
	[Header("Rate US")]
	public GameObject EnjoyPanel;
	public GameObject FeedBackPanel;
	public GameObject rateuspanel;
	public string rateuslink;
	[Header("Inventory")]
	public GameObject homepopup;
	public Transform inventorybtn;
	public GameObject inventoryenterbtn;
	public Animator inventoryanimator;
	public GameObject inventorypanel;
	public GameObject meatinventorypanel;
	public GameObject artifactinventorypanel;
	public GameObject weaponinventorypanel;
	public GameObject shotguninventorypanel;
	public GameObject sniperinventorypanel;
	public Text deermeattext;
	public Text eaglemeattext;
	public Text seagullmeattext;
	public Text duckmeattext;
	public Text deerartifacttext;
	public Text eagleartifacttext;
	public Text seagullartifacttext;
	public Text duckartifacttext;
	[Header("Setting")]
	public GameObject settingpanel;
	public GameObject soundonbtn;
	public GameObject soundoffbtn;
	public GameObject musiconbtn;
	public GameObject musicoffbtn;
	public AudioSource _musicsource;
	public AudioSource _soundsource;
	public AudioClip btnpress,sellbtnpress;
	[Header("Exit")]
	public GameObject exitpanel;
	[Header("Shop")]
	public GameObject marketpopup;
	public Transform shopbtn;
	public GameObject shopenterbtn;
	public GameObject shoppanel;
	public GameObject meatshoppanel;
	public GameObject artifactshoppanel;
	public GameObject weaponshoppanel;
	public GameObject shotgunshoppanel;
	public GameObject snipershoppanel;
	public Animator shopanimator;
	[Header("Bullet Model")]
	public GameObject bulletModelPanel;
	[Header("Levels")]
	public GameObject locationpopup;
	public GameObject locationlockpopup;
	public GameObject alllocationlockpopup;
	public Transform[] levelsbtns;
	public GameObject[] levelenterbtns;
	public GameObject[] levelclocks;
	public Animator[] levelanimator;
	public Text[] timetext;
	/// <summary>
	/// Currently selected level slot; homepressed, shoppressed and levelpressed use it to reset
	/// that slot's enter button and animator before changing selection.
	/// </summary>
	int levelindex;
	[Header("Loading")]
	public GameObject loadingpanel;
	[Header("Skip Timer")]
	public GameObject skipPopUp;
	public GameObject notEnoughPopup;

	[Header("Social")]
	public GameObject SocialPanel;

	void Start ()
	{
		checkmusic();
		// Created before the selection below, since levelpressed can push the location popup onto
		// it.
		screenholder = new Stack<GameObject>();
		screenholder.Push(menupanel);
		// Reselects the level picked last time if its timer is clear; otherwise, or when none was
		// picked, the shop button starts selected.
		if (PlayerPrefs.GetString("lastlevelclicked")!=string.Empty) {
			if (PlayerPrefs.GetString("LevelTime" + PlayerPrefs.GetString("lastlevelclicked")) == string.Empty) {
				levelpressed(int.Parse(PlayerPrefs.GetString("lastlevelclicked")));
			} else {
				shoppressed ();
			}
		} else {
			shoppressed ();
		}

		scoretext.text = PlayerPrefs.GetInt("Score").ToString();
		cointext.text= PlayerPrefs.GetInt("Coins").ToString();
	
		AdsManager.instance.showBanner();

		PlayerPrefs.SetInt("Continue",0);

		// First launch only: the welcome popup is pushed so back closes it, and the flag keeps it
		// from showing again.
		if (PlayerPrefs.GetInt("Welcome")==0) {
			welcomepopup.SetActive(true);
			screenholder.Push(welcomepopup);
			PlayerPrefs.SetInt("Welcome",1);
		}



		// With Rate still 0 the enjoy prompt shows on every even Played count, including 0, and
		// the share prompt below on every multiple of 5, so at 10 both appear.
		if (PlayerPrefs.GetInt("Rate")==0 && (PlayerPrefs.GetInt("Played") % 2 == 0)) {
			EnjoyPanel.SetActive (true);
		}
		print ("Played : " + PlayerPrefs.GetInt ("Played"));
	
		if (PlayerPrefs.GetInt ("Share") == 0 && (PlayerPrefs.GetInt ("Played") % 5 == 0)) {
			SocialPanel.SetActive (true);
		}

		#region DailyBonus
		// Seeds "Today" with yesterday's date in invariant MM/dd/yyyy form, which RewardPanel
		// parses back; being a day old, it already counts as a full day passed there.
		if (!PlayerPrefs.HasKey("Today"))
		{
			DateTime now = DateTime.Now;
			now = now.AddDays (-1);
			print (now);
			PlayerPrefs.SetString("Today", now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
		}

		#endregion
	}

	void Update ()
	{
		#region Timer
		// Each of the four slots is checked only while its start time is stored, so levelclocks
		// and timetext need at least four entries.
		if (PlayerPrefs.GetString("LevelTime0")!=string.Empty) {
			timecheck("LevelTime0",0);
		}
		if (PlayerPrefs.GetString("LevelTime1")!=string.Empty) {
			timecheck("LevelTime1",1);
		}
		if (PlayerPrefs.GetString("LevelTime2")!=string.Empty) {
			timecheck("LevelTime2",2);
		}
		if (PlayerPrefs.GetString("LevelTime3")!=string.Empty) {
			timecheck("LevelTime3",3);
		}
		#endregion

		// Escape is also the Android back button, so hardware back follows the same stack as the
		// on-screen back.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			backpressed();
		}


		#region Show Banner

		// Runs every frame: the banner is hidden while the meat or artifact shop is open and
		// requested again on every other frame.
		if(meatshoppanel.activeSelf || artifactshoppanel.activeSelf)
		{
			AdsManager.instance.bannerView.Hide();

		}
		else
		{
			AdsManager.instance.showBanner();

		}

		#endregion


	}
	/// <summary>
	/// Counts down one hour from the start time stored under prefname. Example: started 10:00, now
	/// 10:20 gives 00:40:00 on timetext[_index]; at 11:05 the span is minus five minutes, every
	/// component is at or below zero, so the slot is cleared, its clock hidden, and Update stops
	/// calling this for it.
	/// </summary>
	public void timecheck(string prefname, int _index)
	{
		DateTime _now = System.DateTime.Now;
		// The stored string must parse under the invariant culture, or Convert throws.
		DateTime _started = Convert.ToDateTime (PlayerPrefs.GetString (prefname), System.Globalization.CultureInfo.InvariantCulture);
		DateTime _added = _started.AddHours(1);
		TimeSpan _duration = _added-_now;
		if (_duration.Hours < 1 && _duration.Minutes<= 0 && _duration.Seconds<= 0) {
			PlayerPrefs.SetString (prefname, string.Empty);
			levelclocks [_index].SetActive (false);
		} else {
			if (!levelclocks [_index].activeSelf) {
				levelclocks [_index].SetActive (true);
			}
			timetext[_index].text = string.Format ("{0:00}:{1:00}:{2:00}", _duration.Hours, _duration.Minutes, _duration.Seconds);
		}

	}

	/// <summary>
	/// Only hides obj; screenholder is left as it is.
	/// </summary>
	public void okpressed(GameObject obj)
	{
		obj.SetActive(false);
	}

	/// <summary>
	/// Hides and pops the top screen and shows the one beneath, e.g. menu, shop, meat shop goes
	/// back to shop; with only menupanel left it opens the exit panel instead. The coin text is
	/// reread from PlayerPrefs on every back press.
	/// </summary>
	public void backpressed()
	{
		if(screenholder.Count > 1)
		{
			screenholder.Peek().SetActive(false);
			screenholder.Pop();
			screenholder.Peek().SetActive(true);
		}
		else
		{

			exitpressed();
		}
		_soundsource.PlayOneShot(btnpress);
		cointext.text = PlayerPrefs.GetInt("Coins").ToString();
	}

	public void leaderboardpressed()
	{
		Leaderboard.instance.openLeaderboard ();
	}

	#region Rate Us
	/// <summary>
	/// Setting Rate to 1 stops Start from showing the enjoy prompt again.
	/// </summary>
	public void nothankspressed()
	{
		rateuspanel.SetActive(false);
		PlayerPrefs.SetInt("Rate",1);
	}

	public void rateuspressed()
	{
		PlayerPrefs.SetInt("Rate",1);
		Application.OpenURL(rateuslink);
		rateuspanel.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Leaves Rate at 0, so the prompt can return on a later even Played count.
	/// </summary>
	public void laterpressed()
	{
		EnjoyPanel.SetActive(false);
	}

	#region Inventory
	/// <summary>
	/// Selection is exclusive among inventory, shop and the current level: the chosen one shows its
	/// enter button and stops its animator, the others keep animating with enter buttons hidden.
	/// shoppressed and levelpressed do the same for their targets.
	/// </summary>
	public void homepressed()
	{
		pointer.position = inventorybtn.position;
		levelenterbtns[levelindex].SetActive(false);
		levelanimator[levelindex].enabled = true;
		shopanimator.enabled = true;
		shopenterbtn.SetActive(false);
		inventoryenterbtn.SetActive(true);
		inventoryanimator.enabled = false;
		_soundsource.PlayOneShot(btnpress);
	}
	
	/// <summary>
	/// Opens the inventory on top of the stack; the first visit also pushes the home popup above
	/// it, so the first back press closes only the popup.
	/// </summary>
	public void homeenterpressed () 
	{
		menupanel.SetActive(false);
		inventorypanel.SetActive(true);
		screenholder.Push(inventorypanel);
		_soundsource.PlayOneShot(btnpress);
		setinventorytext();
		if (PlayerPrefs.GetInt("Home")==0) {
			homepopup.SetActive(true);
			screenholder.Push(homepopup);
			PlayerPrefs.SetInt("Home",1);
		}		

		AdsManager.instance.showInterstitial (0);
	}

	/// <summary>
	/// Missing keys read as 0.
	/// </summary>
	void setinventorytext()
	{
		deermeattext.text = PlayerPrefs.GetInt("DeerMeat").ToString();
		eaglemeattext.text = PlayerPrefs.GetInt("EagleMeat").ToString();
		seagullmeattext.text = PlayerPrefs.GetInt("SeagullMeat").ToString();
		duckmeattext.text = PlayerPrefs.GetInt("DuckMeat").ToString();

		deerartifacttext.text = PlayerPrefs.GetInt("DeerHorn").ToString();
		eagleartifacttext.text = PlayerPrefs.GetInt("EagleFeather").ToString();
		seagullartifacttext.text = PlayerPrefs.GetInt("SeagullFeather").ToString();
		duckartifacttext.text = PlayerPrefs.GetInt("DuckFeather").ToString();
	}

	/// <summary>
	/// Each sub-panel hides its parent and pushes itself, so back restores the parent.
	/// </summary>
	public void meatinventorypressed()
	{
		inventorypanel.SetActive(false);
		meatinventorypanel.SetActive(true);
		screenholder.Push(meatinventorypanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	public void artifactinventorypressed()
	{
		inventorypanel.SetActive(false);
		artifactinventorypanel.SetActive(true);
		screenholder.Push(artifactinventorypanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	public void weaponinventorypressed()
	{
		inventorypanel.SetActive(false);
		weaponinventorypanel.SetActive(true);
		screenholder.Push(weaponinventorypanel);
		_soundsource.PlayOneShot(btnpress);
	}
	/// <summary>
	/// Shotgun and sniper panels open from the weapon panel, which they hide.
	/// </summary>
	public void shotguninventorypressed()
	{
		weaponinventorypanel.SetActive(false);
		shotguninventorypanel.SetActive(true);
		screenholder.Push(shotguninventorypanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	public void sniperinventorypressed()
	{
		weaponinventorypanel.SetActive(false);
		sniperinventorypanel.SetActive(true);
		screenholder.Push(sniperinventorypanel);
		_soundsource.PlayOneShot(btnpress);
	}
	#endregion

	#region Setting
	public void settingpressed()
	{
		menupanel.SetActive(false);
		settingpanel.SetActive(true);
		screenholder.Push(settingpanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	
	/// <summary>
	/// Missing keys default to on (1). Values other than 0 or 1 leave buttons and volumes as the
	/// scene set them.
	/// </summary>
	void checkmusic()
	{
		if(!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetInt("Music",1);
		}
		if(!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetInt("Sound",1);
		}

		if(PlayerPrefs.GetInt("Music")==0)
		{
			musicoffbtn.SetActive(true);
			musiconbtn.SetActive(false);
			_musicsource.volume = 0;
		}
		else if(PlayerPrefs.GetInt("Music")==1)
		{
			musicoffbtn.SetActive(false);
			musiconbtn.SetActive(true);
			_musicsource.volume = 1.0f;
		}
		
		if(PlayerPrefs.GetInt("Sound")==0)
		{
			soundoffbtn.SetActive(true);
			soundonbtn.SetActive(false);
			_soundsource.volume = 0;
		}
		else if(PlayerPrefs.GetInt("Sound")==1)
		{
			soundoffbtn.SetActive(false);
			soundonbtn.SetActive(true);
			_soundsource.volume = 1.0f;
		}
		
	}
	
	/// <summary>
	/// The click plays only when turning sound on, after the volume is back at 1.
	/// </summary>
	public void soundpressed()
	{
		if(PlayerPrefs.GetInt("Sound")==0)
		{
			PlayerPrefs.SetInt("Sound",1);
			soundoffbtn.SetActive(false);
			soundonbtn.SetActive(true);
			_soundsource.volume = 1.0f;
			_soundsource.PlayOneShot(btnpress);
		}
		else if(PlayerPrefs.GetInt("Sound")==1)
		{
			PlayerPrefs.SetInt("Sound",0);
			soundoffbtn.SetActive(true);
			soundonbtn.SetActive(false);
			_soundsource.volume = 0;
		}
	}
	
	/// <summary>
	/// Music has its own source, so the click from the sound source plays in both branches.
	/// </summary>
	public void musicpressed()
	{
		if(PlayerPrefs.GetInt("Music")==0)
		{
			PlayerPrefs.SetInt("Music",1);
			musicoffbtn.SetActive(false);
			musiconbtn.SetActive(true);
			_musicsource.volume = 1.0f;
			_soundsource.PlayOneShot(btnpress);
		}
		else if(PlayerPrefs.GetInt("Music")==1)
		{
			PlayerPrefs.SetInt("Music",0);
			musicoffbtn.SetActive(true);
			musiconbtn.SetActive(false);
			_musicsource.volume = 0;
			_soundsource.PlayOneShot(btnpress);
		}
	}
	#endregion
	#region Exit
	/// <summary>
	/// Pushed like any screen, so nopressed can pop it back to the menu.
	/// </summary>
	public void exitpressed()
	{
		menupanel.SetActive(false);
		exitpanel.SetActive(true);
		screenholder.Push(exitpanel);
		_soundsource.PlayOneShot(btnpress);
	}
	public void yespressed()
	{
		Application.Quit();
		_soundsource.PlayOneShot(btnpress);
		
	}
	public void nopressed()
	{
		backpressed();
	}
	#endregion
	#region Levels
	/// <summary>
	/// A level with a stored start time is on cooldown and only shows the lock popup. Otherwise it
	/// becomes the selection: the old levelindex is reset before being replaced, and the index is
	/// saved as text so Start can reselect it.
	/// </summary>
	public  void levelpressed(int _index)
	{
		if (PlayerPrefs.GetString("LevelTime" + _index) == string.Empty) {
			// The location popup appears on the first free level press only.
			if(PlayerPrefs.GetInt("Location")==0)
			{
				locationpopup.SetActive(true);
				screenholder.Push(locationpopup);
				PlayerPrefs.SetInt("Location",1);
			}
			PlayerPrefs.SetString ("lastlevelclicked", _index.ToString ());
			inventoryenterbtn.SetActive (false);
			shopenterbtn.SetActive(false);
			inventoryanimator.enabled = true;
			shopanimator.enabled = true;
			levelenterbtns [levelindex].SetActive (false);
			levelanimator [levelindex].enabled = true;
			pointer.position = levelsbtns [_index].position;
			levelindex = _index;
			levelenterbtns [levelindex].SetActive (true);
			levelanimator [levelindex].enabled = false;
		}
		else
		{
			locationlockpopup.SetActive(true);
			screenholder.Push(locationlockpopup);
		}
		_soundsource.PlayOneShot(btnpress);
	}

	public void openBulletModel()
	{
		bulletModelPanel.SetActive(true);
	}

	/// <summary>
	/// Stores the selected slot as LevelNo, then loads build index 2 after showing the loading
	/// panel.
	/// </summary>
	public void levelenterpressed()
	{

		PlayerPrefs.SetInt("LevelNo",levelindex);
		_soundsource.PlayOneShot(btnpress);
		AdsManager.instance.showInterstitial(0);
		loadingpanel.SetActive(true);
		SceneManager.LoadScene(2);
	}
	/// <summary>
	/// Picks the first slot with no running timer. Example: slot 0 on cooldown and slot 1 free
	/// gives count 1, which becomes levelindex as the bullet model panel opens. If every slot is
	/// timed, count ends at levelenterbtns.Length and the all-locked popup is pushed after a back
	/// press.
	/// </summary>
	public void gohuntingpressed()
	{


		_soundsource.PlayOneShot(btnpress);

		bool isfound = false;
		int count = 0;
		while (!isfound && count < levelenterbtns.Length) 
		{
			if(PlayerPrefs.GetString("LevelTime"+count)==string.Empty)
			{
				isfound = true;
			}
			if(!isfound)
			{
				count++;
			}
		}

		if (isfound) 
		{
			openBulletModel();
			levelindex = count;
		}
		else
		{
			backpressed();
			alllocationlockpopup.SetActive(true);
			screenholder.Push(alllocationlockpopup);
		}


	}
	#endregion
	#region Shop
	public void shoppressed()
	{
		pointer.position = shopbtn.position;
		levelenterbtns[levelindex].SetActive(false);
		levelanimator[levelindex].enabled = true;
		inventoryanimator.enabled = true;
		inventoryenterbtn.SetActive(false);
		shopenterbtn.SetActive(true);
		shopanimator.enabled = false;
		_soundsource.PlayOneShot(btnpress);
	}
	
	/// <summary>
	/// Same pattern as homeenterpressed, with the market popup and "Market" flag.
	/// </summary>
	public void shopenterpressed()
	{
		menupanel.SetActive(false);
		shoppanel.SetActive(true);
		screenholder.Push(shoppanel);
		_soundsource.PlayOneShot(btnpress);
		if(PlayerPrefs.GetInt("Market")==0)
		{
			marketpopup.SetActive(true);
			screenholder.Push(marketpopup);
			PlayerPrefs.SetInt("Market",1);
		}		
		
		AdsManager.instance.showInterstitial (0);
	}

	/// <summary>
	/// One of the two panels during which Update hides the banner; the visit is logged to
	/// analytics.
	/// </summary>
	public void meatshoppressed()
	{
		shoppanel.SetActive(false);
		meatshoppanel.SetActive(true);
		screenholder.Push(meatshoppanel);
		_soundsource.PlayOneShot(btnpress);

		FirebaseAnalytics.LogEvent ("MeatShop", "Shop", 1);
	}

	public void artifactshoppressed()
	{
		shoppanel.SetActive(false);
		artifactshoppanel.SetActive(true);
		screenholder.Push(artifactshoppanel);
		_soundsource.PlayOneShot(btnpress);

		FirebaseAnalytics.LogEvent ("ArtifactShop", "Shop", 1);

	}
	
	public void weaponshoppressed()
	{
		shoppanel.SetActive(false);
		weaponshoppanel.SetActive(true);
		screenholder.Push(weaponshoppanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	public void shotgunshoppressed()
	{
		shotgunshoppanel.SetActive(true);
		weaponshoppanel.SetActive(false);
		
		screenholder.Push(shotgunshoppanel);
		_soundsource.PlayOneShot(btnpress);
	}
	
	public void snipershoppressed()
	{
		snipershoppanel.SetActive(true);
		weaponshoppanel.SetActive(false);
		screenholder.Push(snipershoppanel);
		_soundsource.PlayOneShot(btnpress);
	}
	#endregion

	#region Skippanel
	/// <summary>
	/// Remembers which slot to skip on the popup's SkipPopup component, read back by SkipPopupOk.
	/// </summary>
	public void SkipPressed(int sendedindex)
	{
		skipPopUp.GetComponent<SkipPopup>().Index = sendedindex;
		skipPopUp.SetActive(true);

	}
	public void SkipPopupCancel()
	{
		skipPopUp.SetActive(false);
	}
	/// <summary>
	/// Example: 250 coins become 50, the slot's start time is cleared so Update stops timing it,
	/// and its clock is hidden here since timecheck won't run for it again. Below 200 the
	/// not-enough popup opens over the skip popup.
	/// </summary>
	public void SkipPopupOk() 
	{
		// The balance must cover the 200 coins deducted.
		if (PlayerPrefs.GetInt ("Coins") >= 200) {
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - 200);
			PlayerPrefs.SetString ("LevelTime" + skipPopUp.GetComponent<SkipPopup> ().Index, string.Empty);
			levelclocks [skipPopUp.GetComponent<SkipPopup> ().Index].SetActive (false);
			skipPopUp.SetActive (false);
			cointext.text = PlayerPrefs.GetInt ("Coins").ToString ();
			FirebaseAnalytics.LogEvent ("Level_" + skipPopUp.GetComponent<SkipPopup> ().Index, "TimeSkip", 1);
		} else {
			notEnoughPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Closes both popups left open by a failed skip.
	/// </summary>
	public void NotEnoughPopupOk() {
		skipPopUp.SetActive (false);
		notEnoughPopup.SetActive (false);
	}

	#endregion

	#region Social
	public void FacebookShare(){
		SocialPanel.SetActive (false);

		// Share set to 1 stops the share prompt in Start; SocialNothanks sets 0 so it keeps
		// appearing on multiples of 5.
		PlayerPrefs.SetInt("Share",1);
		Social.instance.shareOnfacebook("Menu");
	}

	public void TwitterShare(){
		SocialPanel.SetActive (false);

		PlayerPrefs.SetInt("Share",1);
	}
	public void SocialNothanks(){
		SocialPanel.SetActive (false);
		PlayerPrefs.SetInt("Share",0);
	}
	#endregion

	#region Rate_Us
	/// <summary>
	/// Not really leads to the feedback panel and yes to the rate panel; each of those sets Rate to
	/// 1 on its final choice.
	/// </summary>
	public void EnjoyNotReally(){
		EnjoyPanel.SetActive (false);
		FeedBackPanel.SetActive (true);
	}

	public void EnjoyYes(){
		EnjoyPanel.SetActive (false);
		rateuspanel.SetActive (true);
	}

	public void FeedNoThanks(){
		
		PlayerPrefs.SetInt("Rate",1);
		FeedBackPanel.SetActive (false);
	}

	public void FeedOkSure(){

		PlayerPrefs.SetInt("Rate",1);
		EmailUs ();
		FeedBackPanel.SetActive (false);
	}
		
	/// <summary>
	/// Opens a mailto link with escaped subject and body, the body carrying the device model and
	/// OS.
	/// </summary>
	public void EmailUs(){

		string email = "feedback@studio.example";
		string subject = MyEscapeURL("Feedback: Wild Duck Hunter Android");
		string body = MyEscapeURL("Please Enter your message here\n\n\n\n________\n\nPlease Do Not Modify This\n\nModel: "+SystemInfo.deviceModel+"\n\nOS: "+SystemInfo.operatingSystem + "\n\n________");
		Application.OpenURL ("mailto:"+email+"?subject="+subject+"&body="+body);

	}

	string MyEscapeURL (string url){
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	#endregion

	/// <summary>
	/// Swaps the not-enough-coins panel for the rewarded coins message.
	/// </summary>
	public void continuegame()
	{
		NotEnCoins.SetActive(false);
		RewardedCoinsMessage.SetActive(true);
	}
	
}
