// Stand-in for the Android local-notification plug-in (LocalNotification), a device feature: it keeps
// one pending notification per id, a new one replacing the old, and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }

    /// <summary>Pending notifications by id: when they are due and what they say.</summary>
    public static readonly Dictionary<int, string> Pending = new Dictionary<int, string>();

    public static void SendNotification(int id, long delay, string title, string message, Color bgColor, bool sound = true,
        bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        Pending[id] = DateTime.Now.AddSeconds(delay).ToString("HH:mm:ss") + " " + title + ": " + message;
        Console.WriteLine("[notification " + id + "] at " + Pending[id]);
    }
}
