/*
 * Runs the in-level HUD: a countdown timer, per-animal hit tallies, and the pause and game-over
 * panels. Update derives the timer each frame from the time since the level loaded. When it
 * reaches zero, gameover stores a timestamp for the current level, and two seconds later
 * showgameoverpanel freezes time, shows the tallies and adds them to the running PlayerPrefs
 * totals. Gun reaches this object through the static instance to show the upgrade hint. Pause,
 * game over and the upgrade popup set Time.timeScale to 0, and every button that resumes play or
 * leaves the scene sets it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using Firebase.Analytics;

public class GameGUI : MonoBehaviour {
	//Time
	[Header("Time")]
	public float totaltime = 90;
	/// <summary>
	/// Seconds left, recomputed every frame; nothing clamps it, so it goes negative once the limit
	/// has passed.
	/// </summary>
	float remainingtime;
	/// <summary>
	/// Both values are truncated toward zero: 89.7 seconds gives minut 1 and second 29.
	/// </summary>
	int second;
	int minut;
	public Text timetext;
	
	//Score
	[Header("Score")]
	public Text scoretext;
	int score;
	int deercount;
	int eaglecount;
	int seagullcount;
	int duckcount;

 //States
	[Header("States")]
	public GameObject statespanel;
	public Text deertext;
	public Text eagletext;
	public Text seagulltext;
	public Text ducktext;
	public Text totaltext;

 //Pause
	[Header("Pause Panel")]
	public GameObject pausepanel;
	/// <summary>
	/// homepressed reads this flag to decide whether this run's tallies still need saving.
	/// </summary>
	public bool ispause;

 //Gameover
	[Header("Gameover Panel")]
	public GameObject timeuptext;
	public GameObject gameoverpanel;
	/// <summary>
	/// Update checks this flag so that gameover runs only once after the timer hits zero.
	/// </summary>
	bool isgameover;
	public GameObject overbtns;
	public GameObject continuebtns;
	
	//Sounds
	[Header("Sounds")]
	public AudioSource _musicsource;

	//Others
	[Header("Others")]
	public static GameGUI instance;
	public GameObject upgradepopup;
    public GameObject NotEnCoins, RewardedCoinsMessage;

    public GameObject upgradePopup;

    [Header(" Ducks,Deer Counters text")]
    public Text duckCountertext;
    public Text deerCounterText;
    public Text otherCounterText;
    public int killCounter;



    void Start(){
		// The instance is assigned in Start, not Awake, so other scripts can rely on it only after
		// this Start has run.
		instance=this;
		checkmusic();
        AdsManager.instance.hideBanner();
        killCounter = 0;
	}
	void Update(){
		// timeSinceLevelLoad restarts when a scene loads and stops advancing while timeScale is 0,
		// so a reload restarts the countdown and a pause halts it.
		remainingtime = totaltime - Time.timeSinceLevelLoad;
		minut = (int) (remainingtime / 60);
		second = (int) (remainingtime % 60);
		timetext.text = string.Format ("{0:00}:{1:00}", minut, second);
		// With totaltime 90, this fires once remainingtime drops below 1, because 0.9 truncates to
		// 0:00.
		if (second <= 0 && minut <= 0 && !isgameover) {
			gameover();
		}
	}
	void checkmusic(){
		// GetInt returns 0 for a missing key, so an unset preference mutes the music; values other
		// than 0 and 1 keep the volume set in the scene.
		if (PlayerPrefs.GetInt ("Music") == 0) {
			_musicsource.volume = 0;
		}else if(PlayerPrefs.GetInt("Music")==1){
			_musicsource.volume = 0.3f;
		}
	}
	//add score after hitting animal
	public void addscore(int _index){
		score++;
		scoretext.text = score.ToString ();
		
		// Indexes 0 to 3 are deer, eagle, seagull and duck; any other value still raises score and
		// killCounter. Eagles and seagulls share one label, which is incremented by parsing its
		// current text, so that label must start as an integer.
		if (_index == 0) {
			deercount++;
            deerCounterText.text = deercount.ToString();

        } else if (_index == 1) {
			eaglecount++;
            otherCounterText.text = (int.Parse(otherCounterText.text) + 1).ToString();
        } else if (_index == 2) {
			seagullcount++;
            otherCounterText.text = (int.Parse(otherCounterText.text) + 1).ToString();
        } else if (_index == 3) {
			duckcount++;
            duckCountertext.text = duckcount.ToString();
        }
        killCounter++;
    }
    //Execute when timer end
    public void gameover(){
		isgameover = true;
		timeuptext.SetActive(true);

        int levelNo = PlayerPrefs.GetInt("LevelNo");
        // The fixed format and the invariant culture make the stored string the same on every
        // device locale.
        PlayerPrefs.SetString("LevelTime"+ levelNo, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
        // Invoke runs on scaled time, which is still running here, so the time-up text shows for
        // two seconds first.
        Invoke("showgameoverpanel",2);
    }
	//show gameover panel after 2 seconds of timeover
	void showgameoverpanel(){

        PushNoti_LevelTimer(30);
        // Freezing time after the notification call stops both gameplay and the countdown.
        Time.timeScale = 0;
		timeuptext.SetActive(false);
		gameoverpanel.SetActive(true);
		showstates();
		savestates();
		// A missing Continue key reads as 0, which shows the continue buttons.
		if (PlayerPrefs.GetInt ("Continue") == 0) {
			continuebtns.SetActive(true);
			overbtns.SetActive(false);
		} else {
			continuebtns.SetActive(false);
			overbtns.SetActive(true);
		}
	}
	void showstates(){
		deertext.text = deercount.ToString();
		eagletext.text = eaglecount.ToString ();
		seagulltext.text = seagullcount.ToString ();
		ducktext.text = duckcount.ToString ();
		totaltext.text = score.ToString ();
		statespanel.SetActive(true);
	}
	/// <summary>
	/// Adds this run's counts to the stored totals: each deer adds one meat and one horn, and each
	/// bird adds one meat and one feather. Each call adds the counts again.
	/// </summary>
	void savestates(){
		//save total states
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + score);
		PlayerPrefs.SetInt ("DeerMeat", PlayerPrefs.GetInt ("DeerMeat") + deercount);
		PlayerPrefs.SetInt ("DeerHorn", PlayerPrefs.GetInt ("DeerHorn") + deercount);
		PlayerPrefs.SetInt ("EagleMeat", PlayerPrefs.GetInt ("EagleMeat") + eaglecount);
		PlayerPrefs.SetInt ("EagleFeather", PlayerPrefs.GetInt ("EagleFeather") + eaglecount);
		PlayerPrefs.SetInt ("SeagullMeat", PlayerPrefs.GetInt ("SeagullMeat") + seagullcount);
		PlayerPrefs.SetInt ("SeagullFeather", PlayerPrefs.GetInt ("SeagullFeather") + seagullcount);
		PlayerPrefs.SetInt ("DuckMeat", PlayerPrefs.GetInt ("DuckMeat") + duckcount);
		PlayerPrefs.SetInt ("DuckFeather", PlayerPrefs.GetInt ("DuckFeather") + duckcount);

	}
   public void PushNoti_LevelTimer(long rewardDelay)
   {
            // The current level number is passed as the notification id.
            LocalNotification.SendNotification(PlayerPrefs.GetInt("LevelNo"), rewardDelay, "Hunting Season is On!",
                    "Lets hunt more wild ducks", Color.clear, true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.ExactAndAllowWhileIdle);
        
   }
    public void continuegame(){
        NotEnCoins.SetActive(false);
        RewardedCoinsMessage.SetActive(true);

        // isgameover stays true, so Update does not call gameover again after play resumes.
        Time.timeScale=1;

    }

    public void continuefacebook(){
        Social.instance.shareOnfacebook("GamePlay");
    }

	public void pausepressed(){
		Time.timeScale = 0;
		ispause = true;
		showstates ();
		pausepanel.SetActive (true);
	}
	public void resumepressed(){
		Time.timeScale = 1;
		ispause = false;
		pausepanel.SetActive (false);
		statespanel.SetActive(false);
	}
	public void restrat(){
        // timeScale persists across scene loads, so it is reset before reloading.
        Time.timeScale = 1;
        AdsManager.instance.showInterstitial(0);
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
	}
	public void homepressed(){
		// After a game over the tallies were already saved by showgameoverpanel, so they are saved
		// here only when leaving from pause.
		if (ispause) {
			savestates();
		}
        Time.timeScale = 1;
        AdsManager.instance.showInterstitial(0);
		SceneManager.LoadScene (1);
	}
	public void okpressed(){
		upgradepopup.SetActive (false);
		Time.timeScale = 1;
	}
	public void showupgradepopup(){
		Time.timeScale = 0;
		upgradepopup.SetActive (true);
	}

    public void showUpgradeText()
    {
        upgradePopup.SetActive(true);
        // Invoke uses scaled time, so while timeScale is 0 the text stays up until time resumes.
        Invoke("upgradeTextOff", 1.5f);
    }
    void upgradeTextOff()
    {
        upgradePopup.SetActive(false);
    }
}
