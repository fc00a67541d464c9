/*
 * Runs one gun panel in the shop or inventory menu. Each instance is configured in the Inspector
 * with the PlayerPrefs keys for its lock state, its range and capacity upgrade levels and the
 * selected gun. Each time a panel is enabled it refreshes its lock state, upgrade indicators,
 * navigation buttons and coin balance. Purchases compare the stored Coins with a price, subtract
 * it through updatecointext, save the new state, log a Firebase Analytics event and refresh the
 * panel. When coins are short, a popup is pushed onto the Menu's screen stack. Panels form a
 * chain: next and previous hide the current panel and enable a neighbour, whose OnEnable refreshes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class GunShop : MonoBehaviour {
	//gun lock/unlock
	[Header("Lock/Unlock")]
	public GameObject lockpanel;
	public GameObject unlockpanel;
	public string gunlockpref;
	public int gunprice;
	public Text cointext;
	public GameObject lowcoinpopup;

	//gun selection in mainmenu
	[Header("Gun Selection")]
	public string gunselectionpref;
	public int gunindex;
	public GameObject selectbtn;
	public GameObject selecttext;

	//range
	[Header("Range")]
	public GameObject[] range;
	public int[] rangeprice;
	public string rangepref;

    public int[] shot1_rangeValues;
    public int[] shot2_rangeValues;
    public int[] sniper1_rangeValues;
    public int[] sniper2_rangeValues;

    public Text shotgun1RangeShop, shotgun1RangeInventory;
    public Text shotgun2RangeShop, shotgun2RangeInventory;
    public Text sniper1RangeShop, sniper1RangeInventory;
    public Text sniper2RangeShop, sniper2RangeInventory;

    //capacity
    [Header("Capacity")]
	public GameObject[] capacity;
	public int[] capacityprice;
	public string capacitypref;

	//next/previous button
	[Header("Next/Previous Button")]
	public bool isnext;
	public GameObject nextbtn;
	public GameObject nextpanel;
	public bool isprevious;
	public GameObject previousbtn;
	public GameObject previouspanel;
	public bool isinventory;

	//sounds
	[Header("Sounds")]
	public AudioSource soundsource;
	public AudioClip btnpresssound;


    void Awake()
    {
        // On first launch, Shotgun1 and Snipergun1 are unlocked, so the player starts with both
        // guns.
        if (!PlayerPrefs.HasKey("Shotgun1"))
        {
            PlayerPrefs.SetInt("Shotgun1", 1);
            PlayerPrefs.SetInt("Snipergun1", 1);
        }

        //update range in views
        if (gunlockpref == "Shotgun1") {
            // Each label is looked up in this gun's table by its range level: level 2 with a table
            // of {20, 30, 40} shows "40m.". Only the branch that matches gunlockpref writes its
            // labels.
            shotgun1RangeShop.text         = "" + shot1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            shotgun1RangeInventory.text    = "" + shot1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Shotgun2") {
            shotgun2RangeShop.text         = "" + shot2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            shotgun2RangeInventory.text    = "" + shot2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Snipergun1") {
            sniper1RangeShop.text          = "" + sniper1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            sniper1RangeInventory.text     = "" + sniper1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Snipergun2") {
            sniper2RangeShop.text          = "" + sniper2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            sniper2RangeInventory.text     = "" + sniper2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        }

    }

    /// <summary>
    /// OnEnable runs every time the panel is shown, including through next or previous, so changes
    /// made on another panel appear here.
    /// </summary>
    void OnEnable () {
		//check all necessary fuction
		checkgunlock ();
		checknextpreviousbtn ();
		checkselectbtn ();
		// Passing 0 re-reads the balance without changing it.
		updatecointext (0);
	}

// if gun is lock then show lock panel else show unlock panel
	void checkgunlock(){
		// A value of 0 or a missing key means locked. Range and capacity indicators are set only
		// for unlocked guns.
		if (PlayerPrefs.GetInt (gunlockpref) == 0) {
			lockpanel.SetActive (true);
			unlockpanel.SetActive (false);
		} else {
			lockpanel.SetActive (false);
			unlockpanel.SetActive (true);
			checkrange();
			checkcapacity();
		}
	}
	//buy and unlock on lockpanel button pressed
	public void buygunpressed(){
		// The comparison is greater-or-equal, so an exact balance buys the gun and leaves 0 coins.
		if (PlayerPrefs.GetInt ("Coins") >= gunprice) {
			soundsource.PlayOneShot (btnpresssound);
			updatecointext(-gunprice);
			PlayerPrefs.SetInt (gunlockpref, 1);
			checkgunlock ();
            //analytics if gun is unlocked
            FirebaseAnalytics.LogEvent(gunlockpref + "_Unlock",
                    "Buy",
                    1);
        } else {
			showlowcoinpopup();
		}
	}
	void showlowcoinpopup(){
		lowcoinpopup.SetActive (true);
		GameObject _menu = GameObject.Find ("Menu");
		if (_menu) {
			// Pushing the popup onto the Menu's screenholder lets Menu handle closing it; the push
			// is skipped when no object named Menu exists.
			_menu.GetComponent<Menu> ().screenholder.Push (lowcoinpopup);
		}
	}
	//update cointext
	void updatecointext(int price){
		// A negative price spends coins and 0 only refreshes the label.
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + price);
		cointext.text = PlayerPrefs.GetInt("Coins").ToString();
	}
	// select gun in main menu
	void checkselectbtn(){
		if (isinventory) {
			// Only inventory panels show selection: the panel whose gunindex matches the stored
			// selection shows the selected text instead of the button.
			if (PlayerPrefs.GetInt (gunselectionpref) == gunindex) {
				selectbtn.SetActive (false);
				selecttext.SetActive (true);
			}
			else {
				selectbtn.SetActive (true);
				selecttext.SetActive (false);
			}
		}
	}
	public void gunselectpressed(){
		PlayerPrefs.SetInt (gunselectionpref, gunindex);
		checkselectbtn ();
		soundsource.PlayOneShot (btnpresssound);
		GameObject _menu = GameObject.Find ("Menu");
		// The result of Find is not null-checked, so an object named Menu must exist in the scene.
		_menu.GetComponent<Menu> ().backpressed ();
	}
	void checkrange(){
		int index = PlayerPrefs.GetInt (rangepref);
		// Turns on the indicator for the current level; earlier indicators are turned off by
		// rangeupdatepressed.
		range [index].SetActive (true);
        if (gunlockpref == "Shotgun1") {
            shotgun1RangeShop.text = "" + shot1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            shotgun1RangeInventory.text = "" + shot1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Shotgun2") {
            shotgun2RangeShop.text = "" + shot2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            shotgun2RangeInventory.text = "" + shot2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Snipergun1") {
            sniper1RangeShop.text = "" + sniper1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            sniper1RangeInventory.text = "" + sniper1_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        } else if (gunlockpref == "Snipergun2") {
            sniper2RangeShop.text = "" + sniper2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
            sniper2RangeInventory.text = "" + sniper2_rangeValues[PlayerPrefs.GetInt(rangepref)] + "m.";
        }
    }
	public void rangeupdatepressed(){
		int index = PlayerPrefs.GetInt (rangepref);
		// The price depends on the current level: at level 0 it charges rangeprice[0], turns off
		// indicator 0 and saves level 1.
		if (PlayerPrefs.GetInt ("Coins") >= rangeprice [index]) {
			soundsource.PlayOneShot (btnpresssound);
			updatecointext (-rangeprice [index]);
			range [index].SetActive (false);
			index++;
            //analytics if gun is Range_Upgrade
            FirebaseAnalytics.LogEvent(gunlockpref + "_R",
                            "Upgrade",
                            1);
            PlayerPrefs.SetInt (rangepref, index);
			checkrange ();
		} else {
			showlowcoinpopup();
		}
	}
	void checkcapacity(){
		int index = PlayerPrefs.GetInt (capacitypref);
		// Same indexing as the range indicators, using the capacity level.
		capacity [index].SetActive (true);
	}

	public void capacityupdatepressed(){
		int index = PlayerPrefs.GetInt (capacitypref);
		// Works like the range upgrade: the current level picks the price and the indicator to
		// turn off, then the level is increased and saved.
		if (PlayerPrefs.GetInt ("Coins") >= capacityprice [index]) {
			soundsource.PlayOneShot (btnpresssound);
			updatecointext (-capacityprice [index]);
			capacity [index].SetActive (false);
			index++;
            //analytics if gun is Capacity_Upgrade
            FirebaseAnalytics.LogEvent(gunlockpref + "_C",
                            "Upgrade",
                            1);
            PlayerPrefs.SetInt (capacitypref, index);
			checkcapacity ();
		} else {
			showlowcoinpopup();
		}
	}
	//if next pannel activate then acivate next btn for next panel
	void checknextpreviousbtn(){
		if (isnext) {
			if (isinventory) {
				// In the inventory, the next button appears only if the next panel's gun is
				// unlocked; this local variable holds that panel's key and hides this panel's own
				// field. Shop panels show the button whenever isnext is set.
				string gunlockpref = nextpanel.GetComponent<GunShop> ().gunlockpref;
				if (PlayerPrefs.GetInt (gunlockpref) == 1) {
					nextbtn.SetActive (true);
				} else {
					nextbtn.SetActive (false);
				}
			} else {
				nextbtn.SetActive (true);
			}
		} else {
			nextbtn.SetActive (false);
		}
		if (isprevious) {
			previousbtn.SetActive (true);
		} else {
			previousbtn.SetActive (false);
		}
	}
	public void nextbtnpressed(){
		if (isnext) {
			soundsource.PlayOneShot (btnpresssound);
			// The current panel is turned off before its neighbour is turned on, and the
			// neighbour's OnEnable then refreshes it.
			gameObject.SetActive (false);
			nextpanel.SetActive (true);
		}
	}
	public void previousbtnpressed(){
		if (isprevious) {
			soundsource.PlayOneShot(btnpresssound);
			gameObject.SetActive (false);
			previouspanel.SetActive (true);
		}
	}
}
