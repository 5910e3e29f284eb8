using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the host's scenes with a fresh save folder and drives them as a user would.</summary>
public static class Play
{
    public static readonly List<string> Log = new List<string>();
    public static string SaveDir;

    public static void Boot(string scene = "Main_menu", bool keepSave = false, int seed = 7)
    {
        if (!keepSave) SaveDir = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("DUNK_SAVE_DIR", SaveDir);
        Environment.SetEnvironmentVariable("DUNK_SEED", seed.ToString());
        Environment.SetEnvironmentVariable("DUNK_SERVER", Server ?? "http://127.0.0.1:9/");
        Log.Clear();
        Debug.Sink = s => Log.Add(s);
        static_variables.CurrentLevel = -1;
        static_variables.HighestLevelReached = 0;
        static_variables.HighScore = new int[3];
        static_variables.HighScorePending = new int[3];
        static_variables.sfxMute = static_variables.musicMute = static_variables.soundToggle = false;
        static_variables.sScore = static_variables.sBones = 0;
        Identity.showLogin = Identity.showHighscore = false;
        Identity.playerID = Identity.key = string.Empty;
        Identity.displayName = "Guest";
        Identity.netPresent = true;
        Host.Start(scene);
    }

    /// <summary>Leaderboard address for the next Boot; null for an unreachable one.</summary>
    public static string Server;

    public static void Click(float x, float y) => Host.Command($"click {x} {y}");
    public static void Frames(int n) => Host.Run(n);
    public static string Screen => Host.Screen();
    public static IEnumerable<GUI.Entry> Drawn => GUI.LastFrame;
    public static bool Shows(string text) => GUI.LastFrame.Any(e => e.Text == text);
    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
