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
        static_variables.sScore = static_variables.sBones = static_variables.hScore = static_variables.hBones = 0;
        static_variables.ShotsMade = static_variables.ShotsS = static_variables.ShotsD = static_variables.ShotsMissed = 0;
        static_variables.ObstaclesHit = static_variables.PassesMade = static_variables.BonesPicked = static_variables.BonesSpent = 0;
        Identity.showLogin = Identity.showHighscore = false;
        Identity.playerID = Identity.key = string.Empty;
        Identity.displayName = "Guest";
        Identity.netPresent = true;
        if (scene != "Main_menu") static_variables.XMLpowerups = static_variables.LevelData = new object[0];  // as a fresh start
        Host.Start(scene);
    }

    /// <summary>Leaderboard address for the next Boot; null for an unreachable one.</summary>
    public static string Server;

    public static void Click(float x, float y) => Host.Command($"click {x} {y}");
    public static void Frames(int n) => Host.Run(n);
    public static IEnumerable<GUI.Entry> Drawn => GUI.LastFrame;
    public static bool Shows(string text) => GUI.LastFrame.Any(e => e.Text == text);
    public static GUI.Entry Entry(string text) => GUI.LastFrame.First(e => e.Text == text);
    /// <summary>Clicks the middle of the n-th drawn entry with this text.</summary>
    public static void Press(string text, int n = 0)
    {
        var r = GUI.LastFrame.Where(e => e.Text == text).ElementAt(n).Rect;
        Click(r.x + r.width / 2, r.y + r.height / 2);
    }
    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}

/// <summary>The level as a user plays it: from the menu, through the shop, then keys.</summary>
public static class Round
{
    public static Transform Dog => GameObject.Find("DunkDog").transform;
    public static Game_UI UI => Camera.main.GetComponent<Game_UI>();
    public static string Button(string name) => GameObject.Find(name).renderer.sharedMaterial.mainTexture.name;
    public static bool Glows(string name) => Button(name).EndsWith("textures 2");

    /// <summary>Menu, PLAY, ROOKIE (or the row given, unlocked first), then the shop; a level picked with the debug picker.</summary>
    public static void Shop(int seed = 7, int difficulty = 0, int? level = null, bool keepSave = false)
    {
        Play.Boot(seed: seed, keepSave: keepSave);
        static_variables.HighestLevelReached = Math.Max(static_variables.HighestLevelReached, difficulty);
        Play.Click(512, 486);
        if (level != null)
        {
            Host.Command("jump");
            Play.Click(60, 638);
            Host.Command("type " + level);
        }
        Play.Click(300, 370 + 115 * difficulty);
        Play.Frames(30);
    }

    /// <summary>START in the shop, then the click that closes the tip screen.</summary>
    public static void Go()
    {
        Play.Click(512, 628);
        Play.Click(500, 300);
    }

    public static bool Until(Func<bool> done, int frames = 2000)
    {
        for (int i = 0; i < frames; i++)
        {
            if (done()) return true;
            Play.Frames(1);
        }
        return done();
    }

    /// <summary>Holds an axis for some frames, then lets go.</summary>
    public static void Hold(string axis, float value, int frames = 1)
    {
        Input.SetAxis(axis, value);
        Play.Frames(frames);
        Input.SetAxis(axis, 0);
    }

    public static void Foot() => Hold("Vertical", 1);
    /// <summary>Steers across the lanes until the dog is near x.</summary>
    public static void SteerTo(float x)
    {
        float dir = Math.Sign(x - Dog.position.x);
        Input.SetAxis("Horizontal", dir);
        Until(() => (x - Dog.position.x) * dir < 0.4f, 300);
        Input.SetAxis("Horizontal", 0);
    }
    /// <summary>The nearest copied object ahead of the dog whose name starts so.</summary>
    public static Transform Ahead(string name) => Engine.SceneObjects
        .Where(o => o.active && o.name.StartsWith(name) && o.name.EndsWith("(Clone)") && o.transform.position.z > Dog.position.z)
        .OrderBy(o => o.transform.position.z).Select(o => o.transform).FirstOrDefault();
    public static void Ball() => Hold("Vertical", -1);

    /// <summary>Plays to the end of the round: a foot press whenever the foot button glows (jumps,
    /// spins, the StartDunk zone once past the end blockers), a ball press when it glows high in the air (the Dunk zone).
    /// Returns the score just before the round ends.</summary>
    public static int Dunk()
    {
        int score = 0;
        Until(() =>
        {
            if (Glows("F_button") && (Dog.position.z < Scenes.EndHoopZ - 23 || Dog.position.z > Scenes.EndZ + 14)) Foot();
            if (Glows("B_button") && Dog.position.y > 5) Ball();
            if (UI.currDisplay == "Game") score = static_variables.sScore;
            return UI.currDisplay != "Game";
        }, 4000);
        return score;
    }

    /// <summary>Plays the round to its tally, retrying a missed one as a player would.</summary>
    public static void Win()
    {
        Dunk();
        for (int tries = 0; UI.currDisplay == "Redo" && tries < 5; tries++)
        {
            Play.Press("RETRY LEVEL");
            Play.Frames(2);
            Go();
            Dunk();
        }
    }
}
