// The start: builds the scene and plays it, reading one command a line from standard input (see
// README). The screen goes to standard output and the log to standard error.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "prefs.json";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            // --redirect FROM=TO points the game's fixed web address FROM at TO on this machine.
            else if (args[i] == "--redirect" && i + 1 < args.Length)
            {
                string[] pair = args[++i].Split(new[] { '=' }, 2);
                if (pair.Length == 2) WWW.redirects[pair[0]] = pair[1];
            }
        }
        PlayerPrefs.Load(Path.GetFullPath(prefs));

        Scene.Build();
        // The app opens: its first second plays before the player acts.
        Device.Wait(1f);

        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            if (!Device.Run(line)) Console.Error.WriteLine("unknown command: " + line);
        }
        // Closing the input ends the app as quitting does.
        if (!Application.hasQuit) Device.Run("quit");
        return 0;
    }
}
