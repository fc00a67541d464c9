// The start: `dotnet run --project example [PREFS-FILE]`. Opens the menu as the splash does, then takes
// one typed command a line (README) and runs frames at 30 a second after each.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

Play.Start(args.FirstOrDefault());
Console.WriteLine("commands: tap OBJECT METHOD [ARG] | key F|Z|Q|Escape | drag DX DY | wait SECONDS | show | prefs | quit");
string line;
while (!Host.Quit && (line = Console.ReadLine()) != null)
{
    // Names with spaces are quoted: tap "Shotgun Shop" ...
    string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(x => x.Value.Trim('"')).ToArray();
    string command = w.FirstOrDefault();
    if (command == "quit") break;
    try
    {
        if (command == "tap" && w.Length is 3 or 4) Play.Tap(w[1], w[2], w.ElementAtOrDefault(3));
        else if (command == "key" && w.Length == 2 && Enum.TryParse(w[1], out KeyCode key)) Play.Key(key);
        else if (command == "drag" && w.Length == 3 && float.TryParse(w[1], out float dx) && float.TryParse(w[2], out float dy)) Play.Drag(dx, dy);
        else if (command == "wait" && w.Length == 2 && float.TryParse(w[1], out float seconds)) Play.Wait(seconds);
        else if (command == "show") Console.WriteLine(Play.Show());
        else if (command == "prefs") Console.WriteLine(string.Join("\n", Host.Prefs));
        else if (command != null) Console.WriteLine("cannot read: " + line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
    }
}
PlayerPrefs.Save();
