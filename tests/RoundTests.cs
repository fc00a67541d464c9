/*
 * Plays whole rounds from the menu through Hunt and checks gun choice, the intro walk, view
 * limits, shooting and reloading, the ammo cart inside a round, flock and animal timing, moving
 * between stands, pause, and time running out. Rounds advance through Play.Wait seconds and keys:
 * F fires, Z zooms and Q moves on. Results are read from GameGUI texts, saved prefs, animation
 * names and the object tagged Gun. Many checks rely on the waits lining up with the round's own
 * timers. Changing an intro, flock, reload or round length shifts these tests too.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : Game
{
    /// <summary>
    /// gunselectpressed saves the shown gun as ShotgunSelection 1 and leaves the weapon inventory
    /// open. The next round then arms Shotgun2 with the launch default of 25 rounds.
    /// </summary>
    [Fact]
    public void ChosenShotgunStartsTheNextRound()
    {
        Set("Shotgun2", 1);
        Menus("homeenterpressed", "weaponinventorypressed", "shotguninventorypressed");
        Play.Tap("Shotgun1Inventory", "nextbtnpressed");
        Play.Tap("Shotgun2Inventory", "gunselectpressed");
        Assert.Equal(1, Pref("ShotgunSelection"));
        Assert.True(Menu.weaponinventorypanel.activeSelf);
        Hunt();
        Assert.Equal("Shotgun2", ActiveGun.name);
        Assert.Equal("25 / 25", ActiveGun.BulletText.text);
    }

    /// <summary>
    /// Locations 0 and 1 are cooling down, so the round goes to location 2. Analytics reports it as
    /// Location_2, and DuckManager holds it as levelno 2.
    /// </summary>
    [Fact]
    public void RoundStartsAtItsLocationAndTheIntroHandsOverToFirstPerson()
    {
        PlayerPrefs.SetString("LevelTime0", Stamp(1));
        PlayerPrefs.SetString("LevelTime1", Stamp(1));
        Play.Tap("Menu", "gohuntingpressed");
        Assert.Contains("[analytics] Location_2 Played=1", Printed(() =>
        {
            Play.Tap(Cart, "PlayBtn");
            Play.Wait(0.1f);
        }));
        // During the intro the walker moves forward along z. By 3 s it has stopped and been
        // hidden, and its camera is gone. The player then stands at the first stand with the
        // gameplay panel and the aim in place.
        ThirdPersonWalking walker = Get<ThirdPersonWalking>("Player3D");
        float z = walker.transform.position.z;
        Play.Wait(0.5f);
        Assert.True(walker.transform.position.z > z);
        Play.Wait(2.5f);
        Assert.Null(GameObject.Find("DuckManager0"));
        Assert.Equal(2, DuckManager.instance.levelno);
        Assert.True(walker.Stop && !walker.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Intro Camera"));
        Assert.NotNull(GameObject.Find("Canvas/GamePlay Panel"));
        Assert.NotNull(GameObject.Find("Aim"));
        Assert.Equal(DuckManager.instance.playerpositions[0].position, Get<Player>("Player").transform.position);
        Assert.Equal("Shotgun1", ActiveGun.name);
        Assert.Equal("25 / 25", ActiveGun.BulletText.text);
        Assert.Equal(0.3f, Gui._musicsource.volume);
    }

    [Fact]
    public void DragTurnsTheViewWithinItsLimits()
    {
        Hunt();
        Player player = Get<Player>("Player");
        // Turning is 0.1 degree per pixel: 100 across gives yaw 10, and 50 up gives pitch 355,
        // that is minus 5.
        Play.Drag(100, 0);
        Assert.Equal(10f, player.transform.eulerAngles.y, 2);
        Play.Drag(0, 50);
        Assert.Equal(355f, player.fpscamera.localEulerAngles.x, 2);
        // A 2 pixel drag leaves yaw at 10, so moves that small are ignored.
        Play.Drag(2, 0);
        Assert.Equal(10f, player.transform.eulerAngles.y, 2);
        // A huge drag stops at the limits: yaw 90 and pitch 330, that is minus 30.
        Play.Drag(10000, 10000);
        Assert.Equal(90f, player.transform.eulerAngles.y, 2);
        Assert.Equal(330f, player.fpscamera.localEulerAngles.x, 2);
        // The aim area follows the touch whose pointerId it got on press. Moving that touch 100 to
        // the left turns yaw back from 90 to 80.
        ScreenTouch aim = Get<ScreenTouch>("Aim");
        Host.SetTouches(Vector2.zero, Vector2.zero);
        aim.OnPointerDown(new PointerEventData { pointerId = 1, position = Vector2.zero });
        Host.SetTouch(1, new Vector2(-100, 0));
        Host.Frame();
        Assert.Equal(80f, player.transform.eulerAngles.y, 2);
        // After a restart, the player starts from the stand's rotation. With the stand at minus
        // 10, a 100 pixel drag to the left ends at 340.
        Play.Tap("GameGUI", "restrat");
        DuckManager.instance.playerpositions[0].rotation = Quaternion.Euler(0, -10, 0);
        Play.Wait(3);
        Play.Drag(-100, 0);
        Assert.Equal(340f, Get<Player>("Player").transform.eulerAngles.y, 2);
    }

    /// <summary>
    /// Three seconds after the intro, the crossing flock is in the line of fire. One shot scores
    /// every duck it hits and spends one of 25 rounds. It also brings a dog onto the gameplay
    /// panel, which is gone 2 s later.
    /// </summary>
    [Fact]
    public void ShotgunHitsTheCrossingFlockAndSpendsARound()
    {
        Hunt();
        Play.Wait(3);
        Play.Key(KeyCode.F);
        int hits = int.Parse(Gui.scoretext.text);
        Assert.True(hits > 0);
        Assert.Equal(hits.ToString(), Gui.duckCountertext.text);
        Assert.Equal(24, Pref("ShotGunBullets"));
        Assert.Equal("24 / 25", ActiveGun.BulletText.text);
        Assert.NotNull(GameObject.Find("Canvas/GamePlay Panel/Dog(Clone)"));
        // The score must equal the number of ducks playing their death animation.
        Assert.Equal(hits, DuckManager.instance.squareducks.Count(d => d.GetComponent<Animation>().playing == "deathanim"));
        Play.Wait(2);
        Assert.Null(GameObject.Find("Dog(Clone)"));
    }

    /// <summary>
    /// By 88 s after the intro the deer are out. The shot kills the first deer but not the second.
    /// </summary>
    [Fact]
    public void ShootingADeerShowsTheKillCamAndAlertsTheDeerNearby()
    {
        Hunt();
        Play.Wait(88);
        Animals[] deer = Host.Objects.Where(g => g.tag == "Deer").Select(g => g.GetComponent<Animals>()).ToArray();
        Play.Key(KeyCode.F);
        Assert.Equal("1", Gui.deerCounterText.text);
        Assert.True(deer[0].isdead && !deer[1].isdead);
        GameObject cam = Get<VisualCamera>("VisualCamera").cam;
        Assert.True(cam.activeSelf);
        // A dot product above 0.99 means the kill camera points at the dead deer within about 8
        // degrees.
        Assert.True(Vector3.Dot((deer[0].transform.position - cam.transform.position).normalized, cam.transform.forward) > 0.99f);
        // One second later the other deer is alert, and about 2.2 s after the shot the kill camera
        // is off.
        Play.Wait(1);
        Assert.True(deer[1].isAlert);
        Play.Wait(1.2f);
        Assert.False(cam.activeSelf);
    }

    [Fact]
    public void UpgradeHintShowsOnTheThirdMissOnlyAtLowRange()
    {
        Hunt();
        // A 300 pixel upward drag reaches the pitch limit, so every shot misses. The 1.2 s waits
        // let each shot finish.
        Play.Drag(0, 300);
        Play.Key(KeyCode.F);
        Play.Wait(1.2f);
        Play.Key(KeyCode.F);
        Play.Wait(1.2f);
        Assert.False(Gui.upgradePopup.activeSelf);
        Play.Key(KeyCode.F);
        Assert.True(Gui.upgradePopup.activeSelf);
        // At range 3, three more misses bring no hint. Shells go 25, less three and less three,
        // leaving 19.
        Set("Shotgun1Range", 3);
        Play.Tap("GameGUI", "restrat");
        Play.Wait(3);
        Play.Drag(0, 300);
        for (int i = 0; i < 3; i++)
        {
            Play.Key(KeyCode.F);
            Play.Wait(1.2f);
        }
        Assert.Equal(19, Pref("ShotGunBullets"));
        Assert.False(Gui.upgradePopup.activeSelf);
    }

    /// <summary>
    /// Shots 0.7 s apart: the second is still firing, and 0.6 s later the gun is playing
    /// reloadanim.
    /// </summary>
    [Fact]
    public void ShotgunReloadsAfterItsMagazineAndZoomsOnZ()
    {
        Hunt();
        Play.Drag(0, 300);
        Animation gun = ActiveGun.GetComponent<Animation>();
        Play.Key(KeyCode.F);
        Play.Wait(0.7f);
        Play.Key(KeyCode.F);
        Assert.Equal("fireanim", gun.playing);
        Play.Wait(0.6f);
        Assert.Equal("reloadanim", gun.playing);
        Play.Wait(1);
        // Z zooms the field of view from 60 to 40 and swaps the crosshairs. The mask ~(1 << 8)
        // keeps every layer but layer 8. Pressing Z again restores 60.
        Play.Key(KeyCode.Z);
        Assert.Equal(40f, Camera.main.fieldOfView);
        Assert.True(ActiveGun.zoomcrosshair.activeSelf && !ActiveGun.crosshair.activeSelf);
        Assert.Equal(~(1 << 8), Camera.main.cullingMask);
        Play.Key(KeyCode.Z);
        Assert.Equal(60f, Camera.main.fieldOfView);
        // Binoculars hide the fire button and leave no enabled camera tagged as main, so
        // Camera.main is null.
        Play.Tap("Shotgun1", "bino");
        Assert.True(ActiveGun.binoculars.activeSelf && !ActiveGun.fireBtn.activeSelf);
        Assert.Null(Camera.main);
    }

    /// <summary>
    /// With no shotgun rounds, the round arms Snipergun1. Its single shot at 3 s kills one duck and
    /// spends one of 15 rounds.
    /// </summary>
    [Fact]
    public void SniperKillsTheDuckItsRayMeets()
    {
        Set("ShotGunBullets", 0);
        Hunt();
        Assert.Equal("Snipergun1", ActiveGun.name);
        Play.Wait(3);
        Play.Key(KeyCode.F);
        Assert.Equal("1", Gui.scoretext.text);
        Assert.Equal("14 / 15", ActiveGun.BulletText.text);
    }

    [Fact]
    public void AmmoBoughtInARoundArmsTheChosenSniper()
    {
        Set("ShotGunBullets", 1);
        Set("sniperBullets", 0);
        Set("Coins", 3);
        Set("SnipergunnSelection", 1);
        Hunt();
        // The one shotgun round goes into the sky, so the second F finds the gun empty and shows
        // its message.
        Play.Drag(0, 300);
        Play.Key(KeyCode.F);
        Play.Wait(1);
        Play.Key(KeyCode.F);
        Assert.True(ActiveGun.message.activeSelf);
        // Continue with an empty cart shows the no-ammo message. Cancel closes the cart but keeps
        // the gun's message.
        Play.Tap(Cart, "UpdateBulletActivePanel");
        Play.Tap(Cart, "ContinueBtn");
        Assert.True(Ammo.notEnoughBulletMessage.activeSelf);
        Play.Tap(Cart, "cancelBtn");
        Assert.True(ActiveGun.message.activeSelf && !Ammo.BulletModelPanel.activeSelf);
        Play.Tap(Cart, "UpdateBulletActivePanel");
        // A sniper round costs 3 here, so 2 coins are refused and 3 are enough.
        Play.Tap(Cart, "AddSniperBullets");
        Set("Coins", 2);
        Play.Tap(Cart, "ContinueBtn");
        Assert.True(Ammo.notEnoughCoinsMessage.activeSelf);
        Set("Coins", 3);
        // Time is frozen first, showing that continuing resumes it at 1. The round arms
        // Snipergun2, from SnipergunnSelection 1, with 1 of 15 rounds and 0 coins left.
        Time.timeScale = 0;
        Play.Tap(Cart, "ContinueBtn");
        Assert.Equal("Snipergun2", ActiveGun.name);
        Assert.Equal("1 / 15", ActiveGun.BulletText.text);
        Assert.Equal(0, Pref("Coins"));
        Assert.Equal(1f, Time.timeScale);
        // Cancelling the cart from play mode leaves the round for the menu scene.
        Play.Tap(Cart, "UpdateBulletActivePanel");
        Play.Tap(Cart, "PlaymodeCancelBtn");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Twelve seconds in, the first flock has left and the approach popup is up. One whole flock,
    /// square or V, is active.
    /// </summary>
    [Fact]
    public void FlockLeavesANewOneApproachesAndTheOtherAnimalsComeOutAfter90Seconds()
    {
        Hunt();
        DuckManager manager = DuckManager.instance;
        Play.Wait(12);
        Assert.True(manager.approachDuckPopup.activeSelf);
        Assert.True(manager.squareducks.All(d => d.gameObject.activeSelf) || manager.Vducks.All(d => d.gameObject.activeSelf));
        Assert.False(manager.otheranimals.activeSelf);
        // Hunt's 3 s plus 12 and 76 makes 91 s since Play, when the other animals first show. The
        // eagle then moves more than 4 units in one second.
        Play.Wait(76);
        Assert.True(manager.otheranimals.activeSelf);
        Transform eagle = GameObject.FindGameObjectWithTag("Bird").transform;
        Vector3 at = eagle.position;
        Play.Wait(1);
        Assert.True(Vector3.Distance(at, eagle.position) > 4);
    }

    /// <summary>
    /// After one shot and a second of falling, a hit duck is found as the first body that is not
    /// kinematic.
    /// </summary>
    [Fact]
    public void ADuckShotJustBeforeItsFlockRespawnsFliesOnInTheNewFlock()
    {
        Hunt();
        Play.Wait(3);
        Play.Key(KeyCode.F);
        Play.Wait(1);
        DuckManager manager = DuckManager.instance;
        Rigidbody shot = manager.squareducks.Select(d => d.GetComponent<Rigidbody>()).First(b => !b.isKinematic);
        // countducks is called in batches of nine until that body turns kinematic. Three seconds
        // later the same duck is active again.
        while (!shot.isKinematic)
            for (int i = 0; i < 9; i++) manager.countducks();
        Play.Wait(3);
        Assert.True(shot.gameObject.activeSelf);
    }

    /// <summary>
    /// Q hides the first-person camera and canvas during the walk. After 5 s the player is at the
    /// second stand, facing its minus 20 rotation, so a 100 pixel drag gives 350.
    /// </summary>
    [Fact]
    public void QOrSixKillsWalkThePlayerToTheNextStand()
    {
        Hunt();
        Player player = Get<Player>("Player");
        DuckManager.instance.playerpositions[1].rotation = Quaternion.Euler(0, -20, 0);
        Play.Key(KeyCode.Q);
        Assert.False(player.fpscamera.gameObject.activeSelf || player.canvas.activeSelf);
        Play.Wait(5);
        Assert.Equal(DuckManager.instance.playerpositions[1].position, player.transform.position);
        Assert.True(player.fpscamera.gameObject.activeSelf && player.canvas.activeSelf);
        Play.Drag(100, 0);
        Assert.Equal(350f, player.transform.eulerAngles.y, 2);
        // Six addscore calls of 3 each also start the walk to the next stand, seen 2.2 s later as
        // the first-person camera turning off.
        for (int i = 0; i < 6; i++) Gui.addscore(3);
        Play.Wait(2.2f);
        Assert.False(player.fpscamera.gameObject.activeSelf);
    }

    /// <summary>
    /// Pausing freezes the clock text over 2 s. Resume, the upgrade popup and its OK switch
    /// timeScale between 1 and 0. Going home from pause adds the hits to Score (5 plus hits) and to
    /// DuckMeat, then loads scene 1.
    /// </summary>
    [Fact]
    public void PauseFreezesTheRoundAndHomeFromPauseSavesItsTotals()
    {
        Set("Score", 5);
        Hunt();
        Play.Wait(3);
        Play.Key(KeyCode.F);
        int hits = int.Parse(Gui.scoretext.text);
        Play.Tap("GameGUI", "pausepressed");
        Assert.True(Gui.pausepanel.activeSelf && Gui.statespanel.activeSelf);
        string clock = Gui.timetext.text;
        Play.Wait(2);
        Assert.Equal(clock, Gui.timetext.text);
        Play.Tap("GameGUI", "resumepressed");
        Assert.True(Time.timeScale == 1 && !Gui.pausepanel.activeSelf);
        Play.Tap("GameGUI", "showupgradepopup");
        Assert.True(Time.timeScale == 0 && Gui.upgradepopup.activeSelf);
        Play.Tap("GameGUI", "okpressed");
        Assert.True(Time.timeScale == 1 && !Gui.upgradepopup.activeSelf);
        Play.Tap("GameGUI", "pausepressed");
        Play.Tap("GameGUI", "homepressed");
        Assert.Equal(5 + hits, Pref("Score"));
        Assert.Equal(hits, Pref("DuckMeat"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Running under the de-DE culture checks that the round's totals and its cooldown stamp still
    /// read back in the menu.
    /// </summary>
    [Fact]
    public void TimeUpEndsTheRoundSavesItsTotalsOnceAndCoolsTheLocationDown()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Set("Score", 5);
        Hunt();
        Play.Wait(3);
        Play.Key(KeyCode.F);
        string hits = Gui.scoretext.text;
        // Hunt's 3 s, 3 more and 173.5 make 179.5 s, when the time-up text shows. About 2 s later
        // the game over panel is up and time is stopped.
        Play.Wait(173.5f);
        Assert.True(Gui.timeuptext.activeSelf);
        Play.Wait(2.1f);
        Assert.True(Gui.gameoverpanel.activeSelf && !Gui.timeuptext.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(hits, Gui.totaltext.text);
        Assert.Equal(hits, Gui.ducktext.text);
        // The totals are saved at game over: Score becomes 5 plus hits, and DuckFeather becomes
        // hits. A notification with id 0 is also pending.
        Assert.Equal(5 + int.Parse(hits), Pref("Score"));
        Assert.Equal(int.Parse(hits), Pref("DuckFeather"));
        Assert.True(LocalNotification.Pending.ContainsKey(0));
        Assert.True(Gui.continuebtns.activeSelf && !Gui.overbtns.activeSelf);
        // Going home after game over must not add the hits a second time. The menu then shows
        // location 0 with a clock just under 60 minutes.
        Play.Tap("GameGUI", "homepressed");
        Host.Frame();
        Assert.Equal(5 + int.Parse(hits), Pref("Score"));
        Assert.True(Menu.levelclocks[0].activeSelf);
        Assert.StartsWith("00:59:", Menu.timetext[0].text);
    }

    /// <summary>
    /// After 180 s the round is over with the continue buttons up. The reward video pays 50, sets
    /// Continue to 1 and resumes time, and the share continue pays another 50.
    /// </summary>
    [Fact]
    public void VideoOrShareContinuesTheRoundOnceThenOnlyGameOverButtons()
    {
        Hunt();
        Play.Wait(180);
        Play.Tap("LowCoinsPanel", "RewardVideo");
        Assert.Equal(50, Pref("Coins"));
        Assert.Equal(1, Pref("Continue"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Gui.RewardedCoinsMessage.activeSelf && !Gui.NotEnCoins.activeSelf);
        Play.Tap("GameGUI", "continuefacebook");
        Assert.Equal(100, Pref("Coins"));
        // After a restart and another full round, the continue option is gone and only the game
        // over buttons show.
        Play.Tap("GameGUI", "restrat");
        Play.Wait(183);
        Assert.True(Gui.overbtns.activeSelf && !Gui.continuebtns.activeSelf);
    }
}
