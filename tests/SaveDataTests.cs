/*
 * One test saves progress through xml_link into a fresh folder named by DUNK_SAVE_DIR, scrambles
 * the statics, and loads them back. The assembly attribute turns off parallel runs because every
 * test shares static_variables, Identity and process environment variables.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
    [Fact]
    public void SavedProgressComesBackOnLoad()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("DUNK_SAVE_DIR", dir);
        // The replaced loader makes loading "save" create only the xml_link object.
        Engine.SceneLoader = _ => new GameObject("xml_link").AddComponent<xml_link>();
        Engine.LoadScene("save");
        var link = GameObject.Find("xml_link").GetComponent<xml_link>();

        static_variables.HighestLevelReached = 2;
        static_variables.HighScore = new int[] { 1200, 3400, 0 };
        static_variables.HighScorePending = new int[] { 1, 0, 1 };
        static_variables.sfxMute = true;
        static_variables.musicMute = false;
        link.SaveGame();
        Assert.True(File.Exists(Path.Combine(dir, "SaveData.xml")));

        // Each field is set to a value other than the saved one, so only LoadGame can restore it.
        static_variables.HighestLevelReached = 0;
        static_variables.HighScore = new int[3];
        static_variables.HighScorePending = new int[3];
        static_variables.sfxMute = false;
        static_variables.musicMute = true;
        link.LoadGame();

        Assert.Equal(2, static_variables.HighestLevelReached);
        // The values are boxed into object arrays so each set compares in a single assertion.
        Assert.Equal(new object[] { 1200, 3400, 0 }, new object[] { static_variables.HighScore[0], static_variables.HighScore[1], static_variables.HighScore[2] });
        Assert.Equal(new object[] { 1, 0, 1 }, new object[] { static_variables.HighScorePending[0], static_variables.HighScorePending[1], static_variables.HighScorePending[2] });
        Assert.True(static_variables.sfxMute);
        Assert.False(static_variables.musicMute);
    }
}
