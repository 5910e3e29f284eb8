/*
 * These tests drive the main menu the way a user would. Each one boots the Main_menu scene through
 * Play, clicks screen positions, and then checks the entries drawn in the last GUI frame and the
 * captured debug log. Bracketed entries such as "[InstructionTXTR 1]" are compared exactly like
 * plain text. Play.Boot resets the static_variables and Identity fields the menu reads, so each
 * test starts from the same state. The exceptions are XMLpowerups and LevelData, which a Main_menu
 * boot leaves filled.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuOpensHelpPagesDetailsAndLinks()
    {
        Play.Boot();
        Assert.True(Play.Shows("PLAY") && Play.Shows("INSTRUCTIONS") && Play.Shows("STUDIO.EXAMPLE"));

        Play.Click(512, 580);                       // INSTRUCTIONS
        Assert.True(Play.Shows("[InstructionTXTR 0]"));
        Play.Click(470, 660);                       // page 1
        Assert.True(Play.Shows("[InstructionTXTR 1]"));
        Play.Click(690, 660);                       // page 3: power-up details
        Assert.True(Play.Shows("[InstructionTXTR 3]"));
        Play.Click(267, 403);                       // first power-up icon
        Assert.True(Play.Shows("[PowerInfoTXTR 0]"));
        // A popup ignores a dismissing click made right after it opens. The same click closes it
        // once 30 frames have passed.
        Play.Click(500, 300);                       // too soon: stays open
        Assert.True(Play.Shows("[PowerInfoTXTR 0]"));
        Play.Frames(30);
        Play.Click(500, 300);
        Assert.False(Play.Shows("[PowerInfoTXTR 0]"));
        // Moving from page 3 to page 4 also moves the detail icons, so this click opens the third
        // score popup, not a power-up one.
        Play.Click(580, 660);                       // page 4: score details
        Play.Click(749, 396);
        Assert.True(Play.Shows("[ScoreInfoTXTR 2]"));
        Play.Frames(30);
        Play.Click(500, 300);
        // From page 4, going back two pages lands on page 2. Going forward two from there lands on
        // page 4 again.
        Play.Click(580, 700);                       // back two: page 2, then forward two
        Assert.True(Play.Shows("[InstructionTXTR 2]"));
        Play.Click(800, 564);
        Assert.True(Play.Shows("[InstructionTXTR 4]"));
        Play.Click(895, 80);                        // close
        Assert.True(Play.Shows("PLAY"));

        Play.Click(512, 680);                       // studio link
        // The host records OpenURL in the log instead of opening a browser.
        Assert.Contains("[log] OpenURL http://studio.example/", Play.Log);
        Play.Click(512, 486);                       // PLAY
        Assert.True(Play.Shows("ROOKIE"));
        // Play.Server is null here, so the high-score request goes to Boot's fallback address. The
        // request is still logged.
        Assert.Contains(Play.Log, l => l.Contains("dd_getHighScores.php"));
    }

    [Fact]
    public void SoundTogglesFlipMuteAndSaveAtOnce()
    {
        Play.Boot();
        var save = Path.Combine(Play.SaveDir, "SaveData.xml");
        // The audio sources are taken before any toggle so their playCount totals can be compared.
        var clicks = Play.Find<sfx_controller>("sfx_Player").myAudioSRC;
        Play.Click(50, 730);                        // options
        Assert.True(Play.Shows("[optionTXTR 2]") && Play.Shows("[optionTXTR 1]"));

        Play.Click(50, 600);                        // effects
        // The toggle writes SaveData.xml at once, with no separate save step.
        Assert.True(static_variables.sfxMute);
        Assert.True(Play.Shows("[optionTXTR 3]"));
        Assert.Contains("<sfxMute>true</sfxMute>", File.ReadAllText(save));
        int played = clicks.Sum(a => a.playCount);
        Play.Click(50, 670);                        // music, with effects muted: no click sound
        Assert.Equal(played, clicks.Sum(a => a.playCount));
        Assert.True(Play.Shows("[optionTXTR 4]"));
        Assert.Contains("<musicMute>true</musicMute>", File.ReadAllText(save));
        // The music player stops only on the next frame.
        Play.Frames(1);
        Assert.False(GameObject.Find("Music_Player").GetComponent<AudioSource>().isPlaying);

        // Boot sets both mutes back to false, so muted icons after this reboot can only come from
        // the kept save file.
        Play.Boot(keepSave: true);                  // a second start keeps the mutes
        Play.Click(50, 730);
        Assert.True(Play.Shows("[optionTXTR 3]") && Play.Shows("[optionTXTR 4]"));
    }

    [Fact]
    public void DifficultyScreenLocksShowsScoresAndLoadsTheLevel()
    {
        Play.Boot();
        Play.Click(512, 486);                       // PLAY
        // With HighestLevelReached at 0, two lock images are drawn and the VETERAN row is hidden.
        Assert.Equal(2, Play.Drawn.Count(e => e.Text == "[LockIMG]"));
        Assert.False(Play.Shows("VETERAN"));

        static_variables.HighestLevelReached = 1;
        static_variables.HighScore[0] = 1234567;
        // One frame redraws from the changed statics: one lock is removed, and 1234567 is drawn
        // with separators as "1,234,567".
        Play.Frames(1);
        Assert.True(Play.Shows("VETERAN") && Play.Shows("1,234,567"));
        Assert.Equal(1, Play.Drawn.Count(e => e.Text == "[LockIMG]"));

        Play.Click(157, 353);                       // level info of row 0
        Assert.True(Play.Shows("[LevelInfoTextures 0]"));
        Play.Frames(30);
        Play.Click(500, 300);
        Assert.False(Play.Shows("[LevelInfoTextures 0]"));

        // The host's jump command opens the debug picker, which shows the level range "0-4".
        Host.Command("jump");                       // debug level picker
        Assert.True(Play.Shows("0-4"));

        Play.Click(300, 370);                       // ROOKIE
        Assert.True(Play.Shows("LOADING LEVEL 1"));
        Assert.Equal("ObvaLia_E-Code_built", Engine.LoadedScene);
        Assert.Equal(0, static_variables.CurrentLevel);
        Assert.Equal(0, static_variables.CurrentDiffLVL);
        // ROOKIE starts at level 0 of difficulty 0, and the load order lists 5 levels.
        Assert.Equal(5, static_variables.LevelLoadOrder.length);
    }

    [Fact]
    public void LevelDataIsReadOnceAndHandedOutPerLevel()
    {
        Play.Boot();
        // The boot reads 3 difficulties, each with 5 levels.
        Assert.Equal(3, static_variables.XMLpowerups.length);
        Assert.Equal(3, static_variables.LevelData.length);
        Assert.All(Enumerable.Range(0, 3), d => Assert.Equal(5, ((UnityScript.Lang.Array)static_variables.LevelData[d]).length));

        static_variables.CurrentDiffLVL = 1;
        static_variables.CurrentLevel = 2;
        var powers = static_variables.GetPowerList();
        // Difficulty 1, level 2 gives 9 power entries, the first starting with "Speed~", and 8
        // level entries.
        Assert.Equal(9, powers.length);
        Assert.StartsWith("Speed~", (string)powers[0]);
        var level = static_variables.GetLevelData();
        Assert.Equal(8, level.length);

        // Boot clears XMLpowerups and LevelData only for scenes other than Main_menu. The filled
        // arrays therefore stop a second doXMLload2.
        Play.Boot(keepSave: true);                  // the menu again: no second read
        Assert.DoesNotContain("[log] doXMLload2", Play.Log);
    }
}
