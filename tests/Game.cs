using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh as the example does (scene 0, then the menu) and plays
/// it through the example's taps, keys, drags and time.</summary>
public abstract class Game
{
    protected const string Cart = "BulletsModelManager";

    protected Game() => Play.Start();

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static Menu Menu => Get<Menu>("Menu");
    protected static BulletManager Ammo => Get<BulletManager>(Cart);
    protected static Gun ActiveGun => GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>();
    protected static GameGUI Gui => GameGUI.instance;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static void Set(string key, int value) => PlayerPrefs.SetInt(key, value);
    protected static string Stamp(double minutesAgo) => DateTime.Now.AddMinutes(-minutesAgo).ToString("MM/dd/yyyy HH:mm:ss");

    /// <summary>Presses the menu's buttons in turn.</summary>
    protected static void Menus(params string[] buttons)
    {
        foreach (string button in buttons) Play.Tap("Menu", button);
    }

    /// <summary>Back to the menu, as coming home from a round does.</summary>
    protected static void Reopen()
    {
        Host.LoadScene(1);
        Host.Frame();
    }

    /// <summary>From the menu: the ammo cart, Play, and 3 s of the round, by which the intro is over.</summary>
    protected static void Hunt()
    {
        Play.Tap("Menu", "gohuntingpressed");
        Play.Tap(Cart, "PlayBtn");
        Play.Wait(3);
    }

    protected static string Printed(Action play)
    {
        TextWriter was = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(was); }
        return output.ToString();
    }
}
