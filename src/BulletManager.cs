/*
 * Runs the bullet shop, where the player adds or removes shotgun and sniper rounds for coins
 * before starting or continuing a level. Additions change only the fields here: price and
 * sniperprice total the cost of rounds added in this visit, and totalCoinsTemp shows the coins
 * left. PlayBtn and ContinueBtn write the counts and the coin deduction to PlayerPrefs, and the
 * two refresh methods reset the visit from saved values.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class BulletManager : MonoBehaviour {
    [Header("UI Fields")]
    public Text TotalCoins;
    public Text[] BulletsTxt;
    public Text[] BulletPrice;
    public GameObject notEnoughBulletMessage;
    public GameObject notEnoughCoinsMessage;
    public GameObject bulletLimitMessage;
    public GameObject BulletModelPanel;
    public GameObject message;

    [Header("Shotgun Bullets/Price")]
    public int shotgunBullets;
    public int price;

    [Header("Sniper Bullets/Price")]
    public int sniperBullets;
    public int sniperprice;

    /// <summary>
    /// Coins shown as remaining after this visit's additions; it is set from saved Coins only by
    /// UpdateBulletGUIOutside.
    /// </summary>
    public int totalCoinsTemp;

    void Start()
    {
        shotgunBullets = PlayerPrefs.GetInt("ShotGunBullets");
        sniperBullets = PlayerPrefs.GetInt("sniperBullets");
    }

    void Update() { }

    #region Menu
    public void AddShotgunBullets()
    {
        // Shotgun rounds cap at 25 and cost 2 coins each.
        if (shotgunBullets < 25)
        {
            // The check covers everything added so far plus this round: with 10 coins, price 4 and
            // sniperprice 3, one more shotgun round needs 9 and passes, and the next needs 11 and
            // fails.
            if (PlayerPrefs.GetInt("Coins") >= (price + sniperprice + 2))
            {
                shotgunBullets++;
                price += 2;
                totalCoinsTemp -= 2;
                UpdateBulletGUI();
            }
            else
            {
                print("NotEnoughCoins Shot");
                notEnoughCoinsMessage.SetActive(true);
            }
        }
        else
        {
            print("NotEnoughBullets Shot");
            bulletLimitMessage.SetActive(true);
        }
    }

    public void RemoveShotgunBullets()
    {
        // Guarding on price rather than the count means only rounds added in this visit can be
        // removed, never saved ones.
        if (price > 0)
        {
            shotgunBullets--;
            price -= 2;
            totalCoinsTemp += 2;
            UpdateBulletGUI();
        }
    }

    public void AddSniperBullets()
    {
        // Sniper rounds cap at 15 and cost 3 coins each, checked against the same combined total.
        if (sniperBullets < 15)
        {
            if (PlayerPrefs.GetInt("Coins") >= (price + sniperprice + 3))
            {
                sniperBullets++;
                sniperprice += 3;
                totalCoinsTemp -= 3;
                UpdateBulletGUI();
            }
            else
            {
                print("NotEnoughCoins Sniper");
                notEnoughCoinsMessage.SetActive(true);
            }
        }
        else
        {
            print("NotEnoughBullets Sniper");
            bulletLimitMessage.SetActive(true);
        }
    }

    public void RemoveSniperBullets()
    {
        if (sniperprice > 0)
        {
            sniperBullets--;
            sniperprice -= 3;
            totalCoinsTemp += 3;
            UpdateBulletGUI();
        }
    }

    public void UpdateBulletGUI()
    {
        // The coin text stops updating if totalCoinsTemp drops below zero.
        if (totalCoinsTemp > -1)
        {
            TotalCoins.text = "" + totalCoinsTemp;
        }

        BulletsTxt[0].text = shotgunBullets.ToString();
        BulletsTxt[1].text = sniperBullets.ToString();
        BulletPrice[0].text = price.ToString();
        BulletPrice[1].text = sniperprice.ToString();
    }

    public void UpdateBulletGUIOutside()
    {
        // Starts a fresh visit: pending costs are cleared, and counts and coins are reloaded from
        // the save.
        price = 0;
        sniperprice = 0;

        shotgunBullets = PlayerPrefs.GetInt("ShotGunBullets");
        sniperBullets = PlayerPrefs.GetInt("sniperBullets");

        BulletsTxt[0].text = shotgunBullets.ToString();
        BulletsTxt[1].text = sniperBullets.ToString();
        BulletPrice[0].text = price.ToString();
        BulletPrice[1].text = sniperprice.ToString();

        totalCoinsTemp = PlayerPrefs.GetInt("Coins");

        TotalCoins.text = "" + totalCoinsTemp;
    }

    public void UpdateBulletActivePanel()
    {
        // Opens the panel and resets the visit like UpdateBulletGUIOutside, but leaves
        // totalCoinsTemp and the coin text as they were.
        BulletModelPanel.SetActive(true);

        price = 0;
        sniperprice = 0;

        shotgunBullets = PlayerPrefs.GetInt("ShotGunBullets");
        sniperBullets = PlayerPrefs.GetInt("sniperBullets");

        BulletsTxt[0].text = shotgunBullets.ToString();
        BulletsTxt[1].text = sniperBullets.ToString();
        BulletPrice[0].text = price.ToString();
        BulletPrice[1].text = sniperprice.ToString();
    }

    public void PlayBtn()
    {
        // At least one weapon must end up with rounds, and the coin check is repeated before
        // anything is saved.
        if (shotgunBullets > 0 || sniperBullets > 0)
        {
            int totalprice = price + sniperprice;
            if (PlayerPrefs.GetInt("Coins") >= totalprice)
            {
                PlayerPrefs.SetInt("ShotGunBullets", shotgunBullets);
                PlayerPrefs.SetInt("sniperBullets", sniperBullets);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - totalprice);
                PlayerPrefs.Save();
                BulletModelPanel.SetActive(false);
                // GameObject.Find sees only active objects, so a Menu object must be active for
                // this call.
                GameObject.Find("Menu").GetComponent<Menu>().levelenterpressed();
            }
            else
            {
                notEnoughCoinsMessage.SetActive(true);
            }
        }
        else
        {
            notEnoughBulletMessage.SetActive(true);
        }
    }
    #endregion

    #region GamePlay

    public void ContinueBtn()
    {
        if ((shotgunBullets > 0) || (sniperBullets > 0))
        {
            int totalprice = price + sniperprice;
            if (PlayerPrefs.GetInt("Coins") >= totalprice)
            {
                PlayerPrefs.SetInt("ShotGunBullets", shotgunBullets);
                PlayerPrefs.SetInt("sniperBullets", sniperBullets);
                PlayerPrefs.SetInt("Coins", (PlayerPrefs.GetInt("Coins") - totalprice));
                PlayerPrefs.Save();
                GameObject.Find("BulletModel").SetActive(false);
                // A zoomed sniper has zoom called before the default gun is restored; then the gun
                // display is refreshed and time resumes at normal speed.
                if (GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().isSpiner)
                {
                    if (GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().iszoom)
                    {
                        GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().zoom();
                    }
                }
                Camera.main.GetComponent<GunsManager>().DefaultGun();
                GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().updateGui();
                Time.timeScale = 1;

                // Logs one ContinueGamePlay event with BuyBullets set to 1.
                FirebaseAnalytics.LogEvent("ContinueGamePlay", "BuyBullets", 1);
            }
            else
            {
                notEnoughCoinsMessage.SetActive(true);
            }
        }
        else
        {
            notEnoughBulletMessage.SetActive(true);
        }
    }

    public void cancelBtn()
    {
        BulletModelPanel.SetActive(false);
        if (message != null)
        {
            message.SetActive(true);
        }
    }

    public void PlaymodeCancelBtn()
    {
        // Leaves the level through GameGUI without buying, then hides the bullet panel.
        GameGUI.instance.ispause = true;
        GameGUI.instance.homepressed();
        GameObject.Find("BulletModel").SetActive(false);
    } 
    #endregion
}
