/*
 * Drives the menu scene through Game's taps, Escape presses and PlayerPrefs writes, then checks
 * what each screen shows and what it saves. It covers launch seeding, settings, the Escape screen
 * stack, the inventory and shop screens, gun upgrades paid in coins, location cooldowns, the ammo
 * cart, and the rate, share and reward prompts. Each test relies on Game's constructor having just
 * started the game from scene 0 into the menu. The menu reads prefs when it starts or when a
 * screen opens, so tests write a pref and then reopen or tap. Ads, analytics and opened links are
 * checked through the console lines they print, captured with Printed.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Game
{
    /// <summary>
    /// Launching from scene 0 seeds both ammo counts and writes NoAds. It counts the launch in
    /// Played and loads the banner, an interstitial and a rewarded video. It then moves on to scene
    /// 1, the menu.
    /// </summary>
    [Fact]
    public void LaunchSeedsAmmoCountsPlayedRequestsAdsAndOpensTheMenu()
    {
        Assert.Equal(25, Pref("ShotGunBullets"));
        Assert.Equal(15, Pref("sniperBullets"));
        Assert.True(PlayerPrefs.HasKey("NoAds"));
        Assert.Equal(1, Pref("Played"));
        Assert.NotNull(AdsManager.instance.bannerView);
        Assert.True(AdsManager.instance.interstitials[0].IsLoaded());
        Assert.True(VideoAds.instance.rewardBasedVideo.IsLoaded());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Reloading scene 0 must keep an existing ammo count rather than reseed it, so 3 stays 3,
        // while Played still rises from 1 to 2.
        Set("ShotGunBullets", 3);
        Host.LoadScene(0);
        Assert.Equal(3, Pref("ShotGunBullets"));
        Assert.Equal(2, Pref("Played"));
        // The ad objects must come through the reload as single instances, with no duplicate of
        // either.
        Assert.Single(Host.Objects, g => g.GetComponent<AdsManager>() != null);
        Assert.Single(Host.Objects, g => g.GetComponent<VideoAds>() != null);
        // The level change asked for by this message is complete after one more frame.
        GameObject.Find("AdsManager").SendMessage("loadlevel");
        Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// The first start shows the welcome popup and both on buttons, with the pointer on the shop.
    /// Today holds yesterday's date in MM/dd/yyyy.
    /// </summary>
    [Fact]
    public void MenuStartAppliesSettingsShowsTotalsAndPromptsByPlayCount()
    {
        Menu m = Menu;
        Assert.True(m.musiconbtn.activeSelf && m.soundonbtn.activeSelf);
        Assert.True(m.welcomepopup.activeSelf);
        Assert.Equal(m.shopbtn.position, m.pointer.position);
        Assert.Equal(DateTime.Now.AddDays(-1).ToString("MM/dd/yyyy"), PlayerPrefs.GetString("Today"));
        Assert.False(m.EnjoyPanel.activeSelf);
        Set("Score", 7);
        Set("Coins", 9);
        // With Played at 10, the next start shows the enjoy and social panels, which the first
        // start did not. The same start resets Continue from 1 to 0.
        Set("Played", 10);
        Set("Continue", 1);
        // lastlevelclicked holds a location index as text. On reopen, the pointer and the enter
        // button follow entry 2 of the level lists.
        PlayerPrefs.SetString("lastlevelclicked", "2");
        Reopen();
        m = Menu;
        Assert.Equal("7", m.scoretext.text);
        Assert.Equal("9", m.cointext.text);
        Assert.False(m.welcomepopup.activeSelf);
        Assert.True(m.EnjoyPanel.activeSelf && m.SocialPanel.activeSelf);
        Assert.Equal(0, Pref("Continue"));
        Assert.Equal(m.levelsbtns[2].position, m.pointer.position);
        Assert.True(m.levelenterbtns[2].activeSelf);
    }

    /// <summary>
    /// Escape closes the top screen first: the welcome popup, then settings back to the menu panel.
    /// With nothing left open it raises the exit panel, where no returns to the menu and yes quits.
    /// </summary>
    [Fact]
    public void BackPopsScreensThenAsksToExit()
    {
        Menu m = Menu;
        Play.Key(KeyCode.Escape);
        Assert.False(m.welcomepopup.activeSelf);
        Play.Tap("Menu", "settingpressed");
        Play.Key(KeyCode.Escape);
        Assert.True(m.menupanel.activeSelf && !m.settingpanel.activeSelf);
        Play.Key(KeyCode.Escape);
        Assert.True(m.exitpanel.activeSelf && !m.menupanel.activeSelf);
        Play.Tap("Menu", "nopressed");
        Assert.True(m.menupanel.activeSelf && !m.exitpanel.activeSelf);
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "yespressed");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void SettingsToggleSoundAndMusic()
    {
        Menu m = Menu;
        Play.Tap("Menu", "settingpressed");
        Assert.True(m.settingpanel.activeSelf);
        // Each tap flips its saved flag between 1 and 0 and sets the matching source volume to 0
        // or 1. A second sound tap therefore restores volume 1.
        Play.Tap("Menu", "soundpressed");
        Assert.Equal(0, Pref("Sound"));
        Assert.True(m.soundoffbtn.activeSelf && !m.soundonbtn.activeSelf);
        Assert.Equal(0f, m._soundsource.volume);
        Play.Tap("Menu", "musicpressed");
        Assert.Equal(0, Pref("Music"));
        Assert.Equal(0f, m._musicsource.volume);
        Play.Tap("Menu", "soundpressed");
        Assert.Equal(1f, m._soundsource.volume);
        // Music off is read back from prefs on reopen, shown by the off button and a zero music
        // volume.
        Reopen();
        Assert.True(Menu.musicoffbtn.activeSelf);
        Assert.Equal(0f, Menu._musicsource.volume);
    }

    /// <summary>
    /// The counts are read when each inventory screen opens, so writing them after the menu has
    /// started still shows them without a reopen.
    /// </summary>
    [Fact]
    public void InventoryShowsTheSavedTotals()
    {
        Set("DuckMeat", 4);
        Set("DeerHorn", 2);
        Menu m = Menu;
        Play.Tap("Menu", "homepressed");
        Assert.Equal(m.inventorybtn.position, m.pointer.position);
        Assert.True(m.inventoryenterbtn.activeSelf && !m.shopenterbtn.activeSelf);
        // Entering the inventory prints the interstitial line and opens the home popup over the
        // inventory panel.
        Assert.Contains("interstitial interstitial shown", Printed(() => Play.Tap("Menu", "homeenterpressed")));
        Assert.True(m.inventorypanel.activeSelf && m.homepopup.activeSelf);
        // Each Escape closes the current subscreen, so the next category button is tapped from the
        // inventory panel.
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "meatinventorypressed");
        Assert.Equal("4", m.duckmeattext.text);
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "artifactinventorypressed");
        Assert.Equal("2", m.deerartifacttext.text);
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "weaponinventorypressed");
        Play.Tap("Menu", "sniperinventorypressed");
        Assert.True(m.sniperinventorypanel.activeSelf && !m.weaponinventorypanel.activeSelf);
        // After a reopen, entering the inventory no longer shows the home popup.
        Reopen();
        Play.Tap("Menu", "homeenterpressed");
        Assert.False(Menu.homepopup.activeSelf);
    }

    [Fact]
    public void ShopOpensItsScreensHidesTheBannerInTheMeatShopAndShowsTheSavedGun()
    {
        Menu m = Menu;
        Play.Tap("Menu", "shoppressed");
        Assert.True(m.shopenterbtn.activeSelf);
        Assert.Contains("interstitial interstitial shown", Printed(() => Play.Tap("Menu", "shopenterpressed")));
        Assert.True(m.shoppanel.activeSelf && m.marketpopup.activeSelf);
        Play.Key(KeyCode.Escape);
        // The meat shop hides the banner and Escape shows it again. Both screens also print an
        // analytics event named after the screen.
        string meat = Printed(() => Play.Tap("Menu", "meatshoppressed"));
        Assert.Contains("[analytics] MeatShop", meat);
        Assert.Contains("banner hidden", meat);
        Assert.Contains("banner shown", Printed(() => Play.Key(KeyCode.Escape)));
        Assert.Contains("[analytics] ArtifactShop", Printed(() => Play.Tap("Menu", "artifactshoppressed")));
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "weaponshoppressed");
        // ShotgunSelection is written before the shotgun screen opens. That screen uses it to
        // decide that Shotgun2Shop, not Shotgun1Shop, is the active one.
        Set("ShotgunSelection", 1);
        Play.Tap("Menu", "shotgunshoppressed");
        Assert.NotNull(GameObject.Find("Shotgun2Shop"));
        Assert.Null(GameObject.Find("Shotgun1Shop"));
    }

    [Fact]
    public void GunShopSpendsCoinsOnUnlockRangeAndCapacityElseOpensTheLowCoinPanel()
    {
        Set("Coins", 1300);
        // Shotgun1Range belongs to the first gun only. The second gun still shows its own base
        // range of 35m., and its level is kept under Shotgun2Range.
        Set("Shotgun1Range", 2);
        Menus("shopenterpressed", "weaponshoppressed", "shotgunshoppressed");
        // Next, previous, next walks from the first gun's screen to the second and back again,
        // leaving Shotgun2Shop active behind its lock panel.
        Play.Tap("Shotgun1Shop", "nextbtnpressed");
        Play.Tap("Shotgun2Shop", "previousbtnpressed");
        Play.Tap("Shotgun1Shop", "nextbtnpressed");
        GunShop shop = Get<GunShop>("Shotgun2Shop");
        Assert.True(shop.lockpanel.activeSelf);
        Assert.Equal("35m.", shop.shotgun2RangeShop.text);
        // Unlocking costs 1000 here, so 1300 drops to 300, and range level 0 is then marked.
        Assert.Contains("[analytics] Shotgun2_Unlock", Printed(() => Play.Tap("Shotgun2Shop", "buygunpressed")));
        Assert.Equal(300, Pref("Coins"));
        Assert.True(shop.unlockpanel.activeSelf && shop.range[0].activeSelf);
        // One range step costs 100 (300 to 200). It sets Shotgun2Range to 1, moves the marker from
        // range[0] to range[1] and shows 40m.
        Play.Tap("Shotgun2Shop", "rangeupdatepressed");
        Assert.Equal(200, Pref("Coins"));
        Assert.Equal(1, Pref("Shotgun2Range"));
        Assert.True(shop.range[1].activeSelf && !shop.range[0].activeSelf);
        Assert.Equal("40m.", shop.shotgun2RangeShop.text);
        // A capacity step costs 150 here, taking 200 down to 50.
        Play.Tap("Shotgun2Shop", "capacityupdatepressed");
        Assert.Equal(50, Pref("Coins"));
        Assert.True(shop.capacity[1].activeSelf);
        // The next range step costs more than the 50 left. No coins are taken, and the low-coin
        // screen goes on top of the menu's screenholder stack.
        Play.Tap("Shotgun2Shop", "rangeupdatepressed");
        Assert.Equal(50, Pref("Coins"));
        Assert.Same(Menu.NotEnCoins, Menu.screenholder.Peek());
        Assert.True(Menu.NotEnCoins.activeSelf);
        Play.Tap("Shotgun2Shop", "previousbtnpressed");
        Assert.NotNull(GameObject.Find("Shotgun1Shop"));
    }

    /// <summary>
    /// The next button is set when the first gun's inventory screen opens. Setting Shotgun2 to 1
    /// takes effect only after leaving that screen and opening it again.
    /// </summary>
    [Fact]
    public void InventoryOffersTheNextGunOnlyOnceItIsUnlocked()
    {
        Menus("homeenterpressed", "weaponinventorypressed", "shotguninventorypressed");
        GunShop first = Get<GunShop>("Shotgun1Inventory");
        Assert.False(first.nextbtn.activeSelf);
        Set("Shotgun2", 1);
        Play.Key(KeyCode.Escape);
        Play.Tap("Menu", "shotguninventorypressed");
        Assert.True(first.nextbtn.activeSelf);
    }

    [Fact]
    public void LocationsCoolDownWithAClockUnlessSkippedFor200Coins()
    {
        Menu m = Menu;
        // levelpressed takes the location index as its argument and saves it as text in
        // lastlevelclicked.
        Play.Tap("Menu", "levelpressed", "1");
        Assert.Equal("1", PlayerPrefs.GetString("lastlevelclicked"));
        Assert.Equal(m.levelsbtns[1].position, m.pointer.position);
        Assert.True(m.levelenterbtns[1].activeSelf);
        // A stamp 20 minutes old leaves about 40 minutes of cooldown. Some seconds have already
        // passed, so the clock reads 00:39:ss and only that prefix is checked. The short wait lets
        // the menu's update pick up the new stamp.
        PlayerPrefs.SetString("LevelTime2", Stamp(20));
        Play.Wait(0.1f);
        Assert.True(m.levelclocks[2].activeSelf);
        Assert.StartsWith("00:39:", m.timetext[2].text);
        // Tapping a location that is cooling down opens the lock popup instead of the enter
        // button.
        Play.Tap("Menu", "levelpressed", "2");
        Assert.True(m.locationlockpopup.activeSelf && !m.levelenterbtns[2].activeSelf);
        // Skipping costs 200 coins. With 199, OK opens the not-enough popup and its OK hides both
        // popups, while cancel just closes the skip popup.
        Set("Coins", 199);
        Play.Tap("Menu", "SkipPressed", "2");
        Play.Tap("Menu", "SkipPopupOk");
        Assert.True(m.notEnoughPopup.activeSelf);
        Play.Tap("Menu", "NotEnoughPopupOk");
        Assert.False(m.skipPopUp.activeSelf || m.notEnoughPopup.activeSelf);
        Play.Tap("Menu", "SkipPressed", "2");
        Play.Tap("Menu", "SkipPopupCancel");
        Assert.False(m.skipPopUp.activeSelf);
        // With exactly 200, the skip takes every coin, empties the stamp and hides the clock.
        Set("Coins", 200);
        Play.Tap("Menu", "SkipPressed", "2");
        Play.Tap("Menu", "SkipPopupOk");
        Assert.Equal(0, Pref("Coins"));
        Assert.Equal("", PlayerPrefs.GetString("LevelTime2"));
        Assert.False(m.levelclocks[2].activeSelf);
    }

    /// <summary>
    /// A stamp 61 minutes old is past the 60 minute cooldown. The next update clears it, and the
    /// location can then be entered.
    /// </summary>
    [Fact]
    public void CooldownEndsAfterAnHour()
    {
        PlayerPrefs.SetString("LevelTime3", Stamp(61));
        Play.Wait(0.1f);
        Assert.Equal("", PlayerPrefs.GetString("LevelTime3"));
        Assert.False(Menu.levelclocks[3].activeSelf);
        Play.Tap("Menu", "levelpressed", "3");
        Assert.True(Menu.levelenterbtns[3].activeSelf);
    }

    /// <summary>
    /// Location 0 is cooling down, so Play goes to the next free one, which is saved as LevelNo 1.
    /// </summary>
    [Fact]
    public void GoHuntingBuysAmmoAndPlaysTheFirstFreeLocation()
    {
        PlayerPrefs.SetString("LevelTime0", Stamp(1));
        Set("ShotGunBullets", 20);
        Set("Coins", 10);
        Play.Tap("Menu", "gohuntingpressed");
        Assert.True(Menu.bulletModelPanel.activeSelf);
        // Add, add, remove leaves one extra shotgun round, 20 to 21. It is priced 2 coins, so the
        // cart shows 8 of the 10 left.
        Play.Tap(Cart, "AddShotgunBullets");
        Play.Tap(Cart, "AddShotgunBullets");
        Play.Tap(Cart, "RemoveShotgunBullets");
        // sniperBullets is still at its launch value of 15, the cap reached in the next test, so
        // this add shows the limit message.
        Play.Tap(Cart, "AddSniperBullets");
        Assert.True(Ammo.bulletLimitMessage.activeSelf);
        Assert.Equal("21", Ammo.BulletsTxt[0].text);
        Assert.Equal("2", Ammo.BulletPrice[0].text);
        Assert.Equal("8", Ammo.TotalCoins.text);
        // Play saves the cart as 21 rounds and 8 coins, then loads scene 2.
        Play.Tap(Cart, "PlayBtn");
        Assert.Equal(21, Pref("ShotGunBullets"));
        Assert.Equal(8, Pref("Coins"));
        Assert.Equal(1, Pref("LevelNo"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AmmoCartChecksTheWholeCartAgainstCoinsAndRefusesPlayWithoutAmmoOrCoins()
    {
        Set("ShotGunBullets", 10);
        Set("sniperBullets", 14);
        Set("Coins", 7);
        Play.Tap("Menu", "gohuntingpressed");
        // The whole cart is checked, not each item. One sniper round at 3 plus two shotgun rounds
        // at 2 each makes 7, exactly the coins. A third shotgun round would make 9, so it is
        // refused and the counts stay at 12 and 15.
        Play.Tap(Cart, "AddSniperBullets");
        Play.Tap(Cart, "AddShotgunBullets");
        Play.Tap(Cart, "AddShotgunBullets");
        Assert.False(Ammo.notEnoughCoinsMessage.activeSelf);
        Play.Tap(Cart, "AddShotgunBullets");
        Assert.True(Ammo.notEnoughCoinsMessage.activeSelf);
        Assert.Equal("12", Ammo.BulletsTxt[0].text);
        Assert.Equal("15", Ammo.BulletsTxt[1].text);
        // Play checks the cart against coins again, so lowering coins to 6 after the cart was
        // built is refused.
        Ammo.notEnoughCoinsMessage.SetActive(false);
        Set("Coins", 6);
        Play.Tap(Cart, "PlayBtn");
        Assert.True(Ammo.notEnoughCoinsMessage.activeSelf);
        // The panel is closed by hand so the cart reopens. With no ammo saved and an empty cart,
        // Play shows the no-ammo message and the menu scene stays loaded.
        Set("ShotGunBullets", 0);
        Set("sniperBullets", 0);
        Menu.bulletModelPanel.SetActive(false);
        Play.Tap("Menu", "gohuntingpressed");
        Play.Tap(Cart, "PlayBtn");
        Assert.True(Ammo.notEnoughBulletMessage.activeSelf);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// When all four locations carry a fresh stamp, there is nowhere to hunt, so the all-locked
    /// popup opens instead of the ammo cart.
    /// </summary>
    [Fact]
    public void GoHuntingWithEveryLocationCoolingDownShowsTheAllLockedPopup()
    {
        for (int i = 0; i < 4; i++) PlayerPrefs.SetString("LevelTime" + i, Stamp(1));
        Play.Tap("Menu", "gohuntingpressed");
        Assert.True(Menu.alllocationlockpopup.activeSelf);
        Assert.False(Menu.bulletModelPanel.activeSelf);
    }

    /// <summary>
    /// Rate opens the store link and sets Rate to 1.
    /// </summary>
    [Fact]
    public void RateUsAndFeedbackSetRateAndOpenTheirLinks()
    {
        Menu m = Menu;
        Play.Tap("Menu", "EnjoyYes");
        Assert.True(m.rateuspanel.activeSelf);
        Assert.Contains("[open] " + Scenes.StoreLink, Printed(() => Play.Tap("Menu", "rateuspressed")));
        Assert.Equal(1, Pref("Rate"));
        Play.Tap("Menu", "EnjoyNotReally");
        Assert.True(m.FeedBackPanel.activeSelf);
        // The feedback mail link has its subject and body percent-encoded, with spaces as %20 and
        // never as plus signs. The feedback panel then closes.
        string mail = Printed(() => Play.Tap("Menu", "FeedOkSure"));
        Assert.Contains("[open] mailto:feedback@studio.example?subject=Feedback%3A%20Wild%20Duck%20Hunter%20Android&body=Please%20Enter", mail);
        Assert.DoesNotContain("+", mail);
        Assert.False(m.FeedBackPanel.activeSelf);
    }

    /// <summary>
    /// The share opens the sharer link with the store link URL-encoded. It pays 50 coins, sets
    /// Share to 1 and records today's date in Today.
    /// </summary>
    [Fact]
    public void FacebookShareGrantsTheDailyBonus()
    {
        string url = Printed(() => Play.Tap("Menu", "FacebookShare"));
        Assert.Contains("[open] https://www.facebook.com/sharer/sharer.php?u=" + WebUtility.UrlEncode(Scenes.StoreLink), url);
        Assert.Equal(50, Pref("Coins"));
        Assert.Equal(1, Pref("Share"));
        Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), PlayerPrefs.GetString("Today"));
        Assert.True(Menu.RewardedCoinsMessage.activeSelf);
        // Declining puts Share back to 0, and the other share button sets it to 1 again.
        Play.Tap("Menu", "SocialNothanks");
        Assert.Equal(0, Pref("Share"));
        Play.Tap("Menu", "TwitterShare");
        Assert.Equal(1, Pref("Share"));
    }

    /// <summary>
    /// The leaderboard prints a rank, a name matched as any run of non-space characters, and the
    /// saved score.
    /// </summary>
    [Fact]
    public void LeaderboardShowsTheSavedScore()
    {
        Set("Score", 42);
        Assert.Matches(@"1\. \S+ 42", Printed(() => Play.Tap("Menu", "leaderboardpressed")));
    }

    [Fact]
    public void LowCoinPanelOffersTheShareOnceADayAndAVideoThatRewards()
    {
        // Trying to buy the locked second gun with no coins opens LowCoinsPanel.
        Menus("shopenterpressed", "weaponshoppressed", "shotgunshoppressed");
        Play.Tap("Shotgun1Shop", "nextbtnpressed");
        Play.Tap("Shotgun2Shop", "buygunpressed");
        RewardPanel panel = Get<RewardPanel>("LowCoinsPanel");
        Assert.True(panel.btnsWithFB.activeSelf && !panel.btnsWithoutFB.activeSelf);
        Assert.True(panel.videoBtn[0].interactable && panel.videoBtn[1].interactable);
        // The video pays 50 and closes the panel. The share then pays another 50, making 100 in
        // all.
        Play.Tap("LowCoinsPanel", "RewardVideo");
        Assert.Equal(50, Pref("Coins"));
        Assert.True(Menu.RewardedCoinsMessage.activeSelf && !panel.gameObject.activeSelf);
        Play.Tap("Shotgun2Shop", "buygunpressed");
        Play.Tap("LowCoinsPanel", "facebookshare");
        Assert.Equal(100, Pref("Coins"));
        // With today's share used, the next opening shows the buttons without it.
        Play.Tap("Shotgun2Shop", "buygunpressed");
        Assert.True(panel.btnsWithoutFB.activeSelf && !panel.btnsWithFB.activeSelf);
        Play.Tap("LowCoinsPanel", "claimBtn");
        Assert.True(panel.rewardSuccessPopUp.activeSelf);
        // Moving Today two days back makes the share available again on the next opening.
        PlayerPrefs.SetString("Today", DateTime.Now.AddDays(-2).ToString("MM/dd/yyyy"));
        Play.Tap("Shotgun2Shop", "buygunpressed");
        Assert.True(panel.btnsWithFB.activeSelf);
        Play.Tap("LowCoinsPanel", "okBtn");
        Assert.False(panel.gameObject.activeSelf || panel.rewardSuccessPopUp.activeSelf);
        Play.Tap("Shotgun2Shop", "buygunpressed");
        Play.Tap("LowCoinsPanel", "OpenShopPanel");
        Assert.True(Menu.shoppanel.activeSelf && !panel.gameObject.activeSelf);
    }
}
