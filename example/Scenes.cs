// The host's part, since engine scenes are not written: builds scene 0 (splash), 1 (main menu) and 2
// (hunting ground) with the scripts' components and the values their scenes hold.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The one store address both the Splash's Social.storelink and the menu's Menu.rateuslink are
    /// set to.
    /// </summary>
    public const string StoreLink = "https://store.example/hunting-game";
    /// <summary>Range in metres by level, for Shotgun1, Shotgun2, Snipergun1 and Snipergun2.</summary>
    static readonly int[][] ranges = { new[] { 30, 35, 40, 45, 50 }, new[] { 35, 40, 45, 50, 55 }, new[] { 60, 70, 80, 90, 100 }, new[] { 70, 80, 90, 100, 110 } };
    /// <summary>
    /// The gun order is shared by ranges and rangeLabels: indices 0 and 1 are the shotguns, 2 and 3
    /// the snipers. The names also build object names and the pref keys "Shotgun1Range",
    /// "Shotgun1Capacity" and the gun-lock key, so changing one renames saved data.
    /// </summary>
    static readonly string[] guns = { "Shotgun1", "Shotgun2", "Snipergun1", "Snipergun2" };
    /// <summary>
    /// Prefixes of the range labels' object names, for example "sniper1RangeShop". Those names must
    /// match GunShop field names, because MainMenu wires the labels by name.
    /// </summary>
    static readonly string[] rangeLabels = { "shotgun1", "shotgun2", "sniper1", "sniper2" };

    /// <summary>
    /// Play.Start calls this before Host.LoadScene(0), so every scene builder is in place before
    /// the first load.
    /// </summary>
    public static void Register()
    {
        Host.Scenes[0] = Splash;
        Host.Scenes[1] = MainMenu;
        Host.Scenes[2] = HuntingGround;
        Host.Layers["Default"] = 0;
        // Layer 8 is the layer HuntingGround puts the guns on. A gun's mask of 1 selects only bit
        // 0, which is Default here.
        Host.Layers["Player"] = 8;
    }

    /// <summary>
    /// Play.Start finds "AdsManager" by name to end the splash, and VideoAds.reward finds "Menu",
    /// so these object names must stay.
    /// </summary>
    static void Splash()
    {
        AdsManager ads = Add<AdsManager>("AdsManager");
        ads.Banner_Id = "banner";
        ads.Interstitial_Ids = new[] { "interstitial" };
        Add<VideoAds>("VideoAds").Video_Id = "video";
        Add<Social>("Social").storelink = StoreLink;
        Add<Leaderboard>("Leaderboard").leaderboardId = "best-hunters";
    }

    static void MainMenu()
    {
        // VideoAds.reward looks up the object named "Menu" to give the menu its reward, so this
        // object must keep that name.
        Menu menu = Add<Menu>("Menu");
        GameObject m = menu.gameObject;
        menu.menupanel = Obj("MenuPanel", m);
        menu.rateuslink = StoreLink;
        menu.inventorybtn = At("InventoryButton", menu.menupanel, -200, 0, 0).transform;
        menu.shopbtn = At("ShopButton", menu.menupanel, -100, 0, 0).transform;
        menu.levelsbtns = new Transform[4];
        menu.levelenterbtns = new GameObject[4];
        menu.levelclocks = new GameObject[4];
        menu.levelanimator = new Animator[4];
        menu.timetext = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // The locations sit at x 100, 200, 300 and 400, to the right of the inventory and shop
            // buttons at -200 and -100.
            GameObject location = At("Location" + i, menu.menupanel, 100 * (i + 1), 0, 0);
            menu.levelsbtns[i] = location.transform;
            menu.levelanimator[i] = location.AddComponent<Animator>();
            menu.levelenterbtns[i] = Obj("Enter" + i, location, false);
            menu.levelclocks[i] = Obj("Clock" + i, location, false);
            menu.timetext[i] = Add<Text>("ClockText" + i, menu.levelclocks[i]);
        }
        menu.skipPopUp = Add<SkipPopup>("SkipPopup", m, false).gameObject;
        menu.meatinventorypanel = Obj("meatinventorypanel", m, false);
        menu.artifactinventorypanel = Obj("artifactinventorypanel", m, false);
        Texts(menu, menu.meatinventorypanel, "deermeattext", "eaglemeattext", "seagullmeattext", "duckmeattext");
        Texts(menu, menu.artifactinventorypanel, "deerartifacttext", "eagleartifacttext", "seagullartifacttext", "duckartifacttext");
        // Ammo builds its own top-level BulletsModelManager, with no message object. The menu
        // keeps only that manager's panel.
        menu.bulletModelPanel = Ammo(null).BulletModelPanel;
        // Only the shotgun shop's low-coin popup becomes Menu.NotEnCoins; the other three screens
        // discard theirs. The selection keys "ShotgunSelection" and "SnipergunnSelection" are the
        // ones GunsManager.DefaultGun reads, spelling included.
        menu.shotgunshoppanel = GunPanels("Shotgun Shop", m, 0, "ShotgunSelection", false, out menu.NotEnCoins);
        menu.snipershoppanel = GunPanels("Sniper Shop", m, 2, "SnipergunnSelection", false, out _);
        menu.shotguninventorypanel = GunPanels("Shotgun Inventory", m, 0, "ShotgunSelection", true, out _);
        menu.sniperinventorypanel = GunPanels("Sniper Inventory", m, 2, "SnipergunnSelection", true, out _);
        // Every GunShop points at the same eight range labels, one on each gun's shop and inventory panel.
        Text[] labels = Host.Objects.Select(g => g.GetComponent<Text>()).Where(t => t && typeof(GunShop).GetField(t.name) != null).ToArray();
        // The shops are collected into an array first, so the loop walks a fixed set while Fill
        // creates more objects.
        foreach (GunShop shop in Host.Objects.Select(g => g.GetComponent<GunShop>()).Where(s => s).ToArray())
        {
            foreach (Text label in labels) typeof(GunShop).GetField(label.name).SetValue(shop, label);
            // Fill comes after the labels are set, because Fill only replaces fields that are
            // still null.
            Fill(shop);
        }
        // Menu is filled last, so only the references not wired above get blanks.
        Fill(menu);
    }

    static void HuntingGround()
    {
        // The canvas starts inactive; Player and CameraFollow both hold it.
        GameObject canvas = Obj("Canvas", null, false);
        GameObject hud = Obj("GamePlay Panel", canvas);
        GameGUI gui = Add<GameGUI>("GameGUI");
        gui.totaltime = 180;
        gui.otherCounterText = Add<Text>("otherCounterText", hud);
        gui.otherCounterText.text = "0";
        gui.statespanel = Obj("statespanel", gui.gameObject, false);
        Texts(gui, gui.statespanel, "deertext", "eagletext", "seagulltext", "ducktext", "totaltext");
        Texts(gui, hud, "timetext", "scoretext", "duckCountertext", "deerCounterText");
        gui.continuebtns = Obj("continuebtns", gui.gameObject, false);
        // The low-coin panel is active but sits under the inactive continuebtns, so it appears
        // with them. Its scene "GamePlay" is the case in which VideoAds.reward resumes through
        // GameGUI.instance.
        gui.NotEnCoins = LowCoins(gui.continuebtns, "GamePlay", true).gameObject;
        Fill(gui);
        for (int level = 0; level < 4; level++) Level(level);

        Player player = Add<Player>("Player", null, false);
        // The camera is tagged MainCamera and is a child of the inactive Player, so it only
        // renders once Player is active.
        GameObject cam = Obj("Main Camera", player.gameObject, true, "MainCamera");
        cam.AddComponent<Camera>();
        ThirdPersonWalking walker = At("Player3D", null, 0, 0, -8).AddComponent<ThirdPersonWalking>();
        walker.gameObject.AddComponent<Animation>();
        // At 30 frames a second, Player3D moves 1.5 / 30 = 0.05 m along +z each frame while Stop
        // is false.
        walker.speed = 1.5f;
        Fill(walker);
        // Aim starts inactive. GameObject.Find only finds active objects, so Play.Drag fails until
        // something activates Aim.
        ScreenTouch aim = Add<ScreenTouch>("Aim", null, false);
        aim.player = player;
        player.horizontalsensitivity = player.verticalsensitivity = 3;
        player.maxverticalangle = 30;
        player.fpscamera = cam.transform;
        player.canvas = canvas;
        player.player3D = walker.gameObject;
        player.gamegui = gui;
        player.touch = aim;
        CameraFollow intro = At("Intro Camera", null, 0, 5, -15).AddComponent<CameraFollow>();
        intro.gameObject.AddComponent<Camera>();
        intro.speed = 10;
        intro.targetpoint = At("IntroTarget", null, 0, 2, -1).transform;
        intro.canvas = canvas;
        intro.Aim = aim.gameObject;
        intro.player3D = walker.gameObject;
        intro.firstperson = player.gameObject;

        VisualCamera visual = Add<VisualCamera>("VisualCamera");
        visual.cam = At("KillCam", visual.gameObject, 6, 4, 8);
        visual.cam.AddComponent<Camera>();
        // The kill cam is hidden until VisualCamera.showcam turns it on.
        visual.cam.SetActive(false);
        GameObject dog = Obj("Dog");
        dog.AddComponent<AudioSource>();
        Host.Prefab(dog);
        Detector detector = Add<Detector>("RangeDetector");
        detector.range = 10;
        Host.Prefab(detector.gameObject);
        // The hunting ground builds a second BulletsModelManager, and this one reports empty ammo
        // through the inactive NoAmmoMessage.
        GameObject noAmmo = Obj("NoAmmoMessage", hud, false);
        Ammo(noAmmo);

        // On Start, GunsManager activates one of the guns below, chosen from the bullet and
        // selection prefs.
        GunsManager manager = cam.AddComponent<GunsManager>();
        // The HUD that the four guns share: crosshair and the fire and switch buttons shown, the zoom
        // and binocular views hidden.
        string[] views = { "crosshair", "fireBtn", "switchBtn", "zoomcrosshair", "binoculars", "binoImage", "binoCrosshair" };
        Gun[] all = new Gun[4];
        for (int i = 0; i < 4; i++)
        {
            // Each gun is an inactive child of the camera, so only GunsManager decides which one
            // shows.
            Gun gun = all[i] = Add<Gun>(guns[i], cam, false);
            gun.gameObject.tag = "Gun";
            gun.gameObject.layer = 8;
            gun.gameObject.AddComponent<Animation>();
            gun.gameObject.AddComponent<AudioSource>();
            gun.isSpiner = i >= 2;
            // This is the same key GunPanels gives GunShop.rangepref, so a range bought in the
            // shop reaches this gun.
            gun.rangepref = guns[i] + "Range";
            gun.capacitypref = guns[i] + "Capacity";
            // Levels 0 to 4 pick an entry, so Snipergun1 at level 2 has a raycast length of 80.
            gun.raycastlength = ranges[i].Select(r => (float)r).ToArray();
            gun.raycastradius = new[] { 1f, 1.25f, 1.5f, 1.75f, 2f };
            gun.magzinesize = new[] { 2, 3, 4, 5, 6 };
            gun.mask = 1;
            gun.visualcam = visual;
            gun.dog = dog;
            gun.rangeDetectorAI = detector.gameObject;
            gun.message = noAmmo;
            if (i == 0)
            {
                Texts(gun, hud, "distText", "BulletText");
                // Only the first three views (crosshair, fireBtn, switchBtn) start active.
                for (int v = 0; v < views.Length; v++) typeof(Gun).GetField(views[v]).SetValue(gun, Obj(views[v], hud, v < 3));
                gun.dogposition = Obj("dogposition", hud).transform;
            }
            else
            {
                // The later guns copy gun 0's references, so all four toggle the same HUD objects.
                // This depends on gun 0 being built first.
                foreach (string shared in views.Concat(new[] { "dogposition", "distText", "BulletText" }))
                {
                    FieldInfo f = typeof(Gun).GetField(shared);
                    f.SetValue(gun, f.GetValue(all[0]));
                }
            }
            // Fill runs after the shared fields are copied, so those fields are not replaced with
            // blanks.
            Fill(gun);
        }
        // Array order matches each GunShop's gunindex, which the selection prefs store.
        manager.shotguns = new[] { all[0].gameObject, all[1].gameObject };
        manager.snipers = new[] { all[2].gameObject, all[3].gameObject };
    }

    /// <summary>One location: its flocks, its other animals and three stands. Stand 0 looks along +z
    /// across the flocks' path, 20 m ahead.</summary>
    static void Level(int levelno)
    {
        // The name carries the level number because all four managers are top-level objects.
        DuckManager manager = Add<DuckManager>("DuckManager" + levelno);
        GameObject m = manager.gameObject;
        manager.levelno = levelno;
        // The stands are at x 0, 20 and -20, all at eye height 1.6.
        manager.playerpositions = new[] { At("Stand0", m, 0, 1.6f, 0), At("Stand1", m, 20, 1.6f, 0), At("Stand2", m, -20, 1.6f, 0) }
            .Select(s => s.transform).ToArray();
        manager.square = Obj("Square", m).transform;
        // This makes a 3 by 3 grid in the flock's plane. For example, i 0 gives offsets (-1.5,
        // -1.5), i 4 gives the centre, and i 8 gives (1.5, 1.5).
        manager.squareducks = Enumerable.Range(0, 9).Select(i => Duck(manager.square, (i % 3 - 1) * 1.5f, (i / 3 - 1) * 1.5f, 0, true)).ToArray();
        manager.V = Obj("V", m).transform;
        // This makes a V pointing along the flight direction +x. Duck 4 leads at (0, 0), while
        // ducks 0 and 8 trail at dx -6 with dz -6 and +6. This flock starts inactive.
        manager.Vducks = Enumerable.Range(0, 9).Select(i => Duck(manager.V, -Math.Abs(i - 4) * 1.5f, 0, (i - 4) * 1.5f, false)).ToArray();
        GameObject others = manager.otheranimals = Obj("OtherAnimals", m, false);
        // The countindex values are 0 for deer, 1 for eagle, 2 for seagull and 3 for duck, the
        // same order as the deertext to ducktext fields in HuntingGround.
        Animal<Animals>("Deer", others, "Deer", 1, 0, new Vector3(0, 1.6f, 15), new Vector3(-0.5f, 1.6f, 15), new Vector3(0.5f, 1.6f, 15));
        Animal<Animals>("Deer", others, "Deer", 1, 0, new Vector3(5.5f, 1.6f, 15), new Vector3(5, 1.6f, 15), new Vector3(6, 1.6f, 15));
        Animal<Birds>("Eagle", others, "Bird", 0.5f, 1, new Vector3(-10, 8, 30), new Vector3(10, 8, 30), new Vector3(-10, 8, 30));
        Animal<Birds>("Seagull", others, "Bird", 0.5f, 2, new Vector3(10, 6, 25), new Vector3(-10, 6, 25), new Vector3(10, 6, 25));
        Fill(manager);
    }

    /// <summary>A duck of a flock: it starts 30 m left of stand 0's line of sight, flies across it and
    /// leaves 40 m to the right.</summary>
    static Duck Duck(Transform flock, float dx, float dy, float dz, bool active)
    {
        // For example, the square's corner duck i 0 starts at (-31.5, 0.1, 20).
        Duck duck = Animal<Duck>("Duck", flock.gameObject, "Duck", 0.5f, 3, new Vector3(-30 + dx, 1.6f + dy, 20 + dz),
            new Vector3(dx, 1.6f + dy, 20 + dz), new Vector3(40 + dx, 1.6f + dy, 20 + dz));
        duck.gameObject.SetActive(active);
        return duck;
    }

    /// <summary>
    /// The first point, at, is where the animal stands; points is its path.
    /// </summary>
    static T Animal<T>(string name, GameObject parent, string tag, float radius, int countindex, Vector3 at, params Vector3[] points) where T : Component
    {
        GameObject go = At(name, parent, at.x, at.y, at.z);
        go.tag = tag;
        go.AddComponent<SphereCollider>().radius = radius;
        go.AddComponent<Animation>();
        // The body is kinematic with no gravity, so only scripts move the animal, not physics.
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        T animal = go.AddComponent<T>();
        // The path points are siblings of the animal rather than its children, so they stay put
        // while it moves. T must have public fields named points and countindex, or GetField
        // returns null and the call throws.
        typeof(T).GetField("points").SetValue(animal, points.Select(p => At("Point", parent, p.x, p.y, p.z).transform).ToArray());
        typeof(T).GetField("countindex").SetValue(animal, countindex);
        return Fill(animal);
    }

    /// <summary>The ammo cart "BulletsModelManager" and its panel "BulletModel".</summary>
    static BulletManager Ammo(GameObject message)
    {
        BulletManager manager = Add<BulletManager>("BulletsModelManager");
        GameObject panel = manager.BulletModelPanel = Add<BulletGUIModel>("BulletModel", null, false).gameObject;
        // Index 0 is the shotgun and index 1 the sniper, in both arrays.
        manager.BulletsTxt = new[] { Add<Text>("ShotgunBullets", panel), Add<Text>("SniperBullets", panel) };
        manager.BulletPrice = new[] { Add<Text>("ShotgunPrice", panel), Add<Text>("SniperPrice", panel) };
        manager.TotalCoins = Add<Text>("TotalCoins", panel);
        manager.message = message;
        return Fill(manager);
    }

    /// <summary>The low-coin panel, with a video button in each of its two button sets.</summary>
    static RewardPanel LowCoins(GameObject parent, string scene, bool active)
    {
        RewardPanel panel = Add<RewardPanel>("LowCoinsPanel", parent, active);
        panel.LowcoinsPanel = true;
        // Must be "Menu" or "GamePlay", the two scenes VideoAds.reward handles.
        panel.Scene = scene;
        panel.btnsWithFB = Obj("btnsWithFB", panel.gameObject, false);
        panel.btnsWithoutFB = Obj("btnsWithoutFB", panel.gameObject, false);
        // The two buttons share a name, one in each button set, and both sets start inactive.
        panel.videoBtn = new[] { Add<Button>("VideoButton", panel.btnsWithFB), Add<Button>("VideoButton", panel.btnsWithoutFB) };
        return Fill(panel);
    }

    /// <summary>A shop or inventory screen holding the GunShop panels of one kind of gun, each with its
    /// range label, linked by next and previous, and its own low-coin popup, which OpenShopPanel closes
    /// with the screen; a shop's screen shows the saved choice (DefaultSelectedGun).</summary>
    static GameObject GunPanels(string name, GameObject parent, int first, string selection, bool inventory, out GameObject lowcoins)
    {
        GameObject screen = Obj(name, parent, false);
        lowcoins = LowCoins(screen, "Menu", false).gameObject;
        GunShop[] shops = new GunShop[2];
        for (int i = 0; i < 2; i++)
        {
            // Only the first panel starts active, so the screen shows one gun at a time; next and
            // previous switch between the two.
            GunShop shop = shops[i] = Add<GunShop>(guns[first + i] + (inventory ? "Inventory" : "Shop"), screen, i == 0);
            shop.gunlockpref = guns[first + i];
            shop.gunprice = 1000;
            shop.lowcoinpopup = lowcoins;
            shop.isinventory = inventory;
            shop.gunselectionpref = selection;
            // The index is stored in the selection pref and used to index GunsManager's arrays.
            shop.gunindex = i;
            shop.rangepref = guns[first + i] + "Range";
            shop.range = Enumerable.Range(0, 5).Select(n => Obj("Range" + n, shop.gameObject, false)).ToArray();
            shop.rangeprice = new[] { 100, 200, 300, 400, 500 };
            shop.capacitypref = guns[first + i] + "Capacity";
            shop.capacity = Enumerable.Range(0, 5).Select(n => Obj("Capacity" + n, shop.gameObject, false)).ToArray();
            shop.capacityprice = new[] { 150, 250, 350, 450, 550 };
            shop.shot1_rangeValues = ranges[0];
            shop.shot2_rangeValues = ranges[1];
            shop.sniper1_rangeValues = ranges[2];
            shop.sniper2_rangeValues = ranges[3];
            // With first 2, i 1 and inventory true, this makes "sniper2RangeInventory". MainMenu's
            // wiring only works while this matches a GunShop field.
            Add<Text>(rangeLabels[first + i] + "Range" + (inventory ? "Inventory" : "Shop"), shop.gameObject);
            shop.isnext = i == 0;
            shop.isprevious = i == 1;
        }
        shops[0].nextpanel = shops[1].gameObject;
        shops[1].previouspanel = shops[0].gameObject;
        // Only shop screens get DefaultSelectedGun.
        if (!inventory) screen.AddComponent<DefaultSelectedGun>().weaponsList = shops.Select(s => s.gameObject).ToArray();
        return screen;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.SetActive(active);
        // Passing false keeps the local transform, so positions set later through At are relative
        // to the parent.
        if (parent is object) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject At(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = Obj(name, parent);
        // With no parent, this local position is the world position.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>Sets each named Text field of the script to a Text of that name on the given screen.</summary>
    static void Texts(Component c, GameObject screen, params string[] fields)
    {
        // A name with no matching field makes GetField return null, and SetValue then throws.
        foreach (string f in fields) c.GetType().GetField(f).SetValue(c, Add<Text>(f, screen));
    }

    /// <summary>Fills each reference field left unset, as a scene whose references are all set would: a
    /// GameObject with an inactive blank child, a component with an active child holding one, a clip
    /// with a blank half-second clip.</summary>
    static T Fill<T>(T c) where T : Component
    {
        // Only public instance fields are filled. Arrays, strings and value types are left as they
        // are.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Fields already set are kept, and fields marked HideInInspector are skipped, such as
            // VideoAds.rewardBasedVideo.
            if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector))) continue;
            object blank = t == typeof(GameObject) ? Obj(f.Name, c.gameObject, false)
                : t == typeof(Transform) ? Obj(f.Name, c.gameObject).transform
                : t == typeof(AnimationClip) ? new AnimationClip { name = f.Name, length = 0.5f }
                : t == typeof(AudioClip) ? new AudioClip { name = f.Name }
                : typeof(Component).IsAssignableFrom(t) ? Obj(f.Name, c.gameObject).AddComponent(t)
                : null;
            if (blank != null) f.SetValue(c, blank);
        }
        return c;
    }
}
