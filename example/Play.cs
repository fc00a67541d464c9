// The player's side of the example: starts the game as the host does and turns commands into taps,
// keys, drags and time. The command loop (Program.cs) and the tests both play through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Play
{
    /// <summary>Prefs from the file if one is named, scene 0 for a frame, then the splash's end
    /// (its animation event, AdsManager.loadlevel) opens the menu, which starts on the next frame.</summary>
    public static void Start(string prefsFile = null)
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset(prefsFile);
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
        GameObject.Find("AdsManager").SendMessage("loadlevel");
        Host.Frame();
        Host.Frame();
    }

    /// <summary>A button press: the public method of a script on the active object of that name, with
    /// an int, string or object-name argument where the button passes one; then a frame.</summary>
    public static void Tap(string objectName, string method, string arg = null)
    {
        GameObject go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
        MonoBehaviour script = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null)
            ?? throw new ArgumentException(objectName + " has no " + method);
        MethodInfo m = script.GetType().GetMethod(method);
        object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(arg)
            : p.ParameterType == typeof(GameObject) ? GameObject.Find(arg) : (object)arg).ToArray();
        try { m.Invoke(script, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        Host.Frame();
    }

    public static void Key(KeyCode key)
    {
        Host.PressKey(key);
        Host.Frame();
    }

    /// <summary>A touch drag on the aim area: pointer down, the touch moved by dx, dy over a frame, pointer up.</summary>
    public static void Drag(float dx, float dy)
    {
        ScreenTouch aim = GameObject.Find("Aim").GetComponent<ScreenTouch>();
        aim.OnPointerDown(new PointerEventData { pointerId = 0, position = Vector2.zero });
        Host.SetTouches(new Vector2(dx, dy));
        Host.Frame();
        aim.OnPointerUp(new PointerEventData { pointerId = 0, position = new Vector2(dx, dy) });
        Host.SetTouches();
    }

    public static void Wait(float seconds) => Host.Run(seconds);

    /// <summary>The screen as text: each active object holding a Text, with its text; then, by name, each
    /// active object that a script on an active object points to through a GameObject or GameObject[]
    /// field: the popups, panels and buttons that the scripts open and close.</summary>
    public static string Show()
    {
        GameObject[] active = Host.Objects.Where(g => g.activeInHierarchy).ToArray();
        HashSet<GameObject> pointed = new HashSet<GameObject>(active.SelectMany(g => g.GetComponents<MonoBehaviour>())
            .SelectMany(b => b.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(b)))
            .SelectMany(v => v as GameObject[] ?? new[] { v as GameObject }));
        return string.Join("\n", active.Where(g => g.GetComponent<Text>() != null).Select(g => g.name + ": " + g.GetComponent<Text>().text)
            .Concat(active.Where(pointed.Contains).Select(g => g.name)));
    }
}
