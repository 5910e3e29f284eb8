/*
 * Runs scenes through the Play, Round, Scenes, Engine, Host and GUI helpers and checks audio,
 * scenery culling, sprite, camera-capture and UI behaviour by reading scene objects and static
 * values after each step. Each fact boots its own scene or shop, advances frames, then asserts on
 * positions, clips, scores or files. Assertions within a fact depend on the order of the steps
 * before them, because they read state left by earlier clicks and frames. Round.Until waits on a
 * condition, sometimes with a bound as its second argument, and returns whether the condition was
 * met.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests
{
    /// <summary>
    /// Re-evaluated on every access, so assertions see the current play counts and clips of the
    /// sfx_Player sources rather than an earlier snapshot.
    /// </summary>
    static AudioSource[] Effects => Play.Find<sfx_controller>("sfx_Player").myAudioSRC;
    /// <summary>
    /// Looks up Music_Player again on each access, for the same reason as Effects.
    /// </summary>
    static AudioSource Music => GameObject.Find("Music_Player").GetComponent<AudioSource>();

    [Fact]
    public void AudioTakesTurnsMutesAndFollowsTheLevel()
    {
        Play.Boot();
        for (int i = 0; i < 4; i++) Play.Click(50, 730);            // four clicks: one on each source in turn
        // A count of exactly 1 on every source after four clicks holds only if the clicks rotate
        // over four sources without reusing one.
        Assert.All(Effects, a => Assert.Equal(1, a.playCount));
        Play.Click(50, 730);
        // The fifth click is expected to leave the music player on clip audioLibrary 0 and
        // playing.
        Assert.Equal("audioLibrary 0", Music.clip.name);
        Assert.True(Music.isPlaying);
        Play.Click(50, 670);                                       // music off, then on again
        // A frame is run before isPlaying is read, so the toggle only has to take effect by the
        // next update, not inside the click.
        Play.Frames(1);
        Assert.False(Music.isPlaying);
        Play.Click(50, 670);
        Play.Frames(1);
        Assert.True(Music.isPlaying);
        Play.Click(50, 600);                                       // effects off: nothing more is played
        // The total across all sources is taken after muting, and the later click must leave it
        // unchanged, so muting is checked by play count.
        int played = Effects.Sum(a => a.playCount);
        Play.Click(50, 730);
        Assert.Equal(played, Effects.Sum(a => a.playCount));

        Round.Shop();
        // Entering the shop switches the music to audioLibrary 1.
        Assert.Equal("audioLibrary 1", Music.clip.name);
        Round.Go();
        // Round.Go is expected to have just played RoundStart, then Dribble and RefWhistle during
        // the run.
        Assert.Contains(Effects, a => a.clip?.name == "RoundStart");
        Assert.True(Round.Until(() => Effects.Any(a => a.clip?.name == "Dribble")));
        Assert.True(Round.Until(() => Effects.Any(a => a.clip?.name == "RefWhistle")));
        Round.Shop(level: 2);
        Round.Go();
        // On level index 2 the start cue is RoundStartD instead.
        Assert.Contains(Effects, a => a.clip?.name == "RoundStartD");
    }

    [Fact]
    public void SceneryIsHiddenBehindTheDogAndTheLooseBallFlies()
    {
        Play.Boot();
        var cloud = Scenes.Watch[1];                               // intro clouds drift and wrap
        Assert.True(Round.Until(() => cloud.position.x < 0, 400));
        // The cloud is expected to reappear at x = -90, compared to one decimal place.
        Assert.Equal(-90, cloud.position.x, 1);

        Round.Shop();
        Round.Go();
        Round.Until(() => Round.Dog.position.z > 100);
        // Spawned clones other than street, city and power scenery are the ones checked for hiding
        // once the dog is past them.
        var behind = Engine.SceneObjects.Where(o => o.name.EndsWith("(Clone)") && !o.name.StartsWith("street") && !o.name.StartsWith("city") && !o.name.StartsWith("power"));
        // A hoop must be active exactly when the dog is at most 22.5 ahead of it in z: with the
        // dog at 130, a hoop at 110 gives 20 and stays active, while one at 100 gives 30 and is
        // hidden.
        Assert.All(behind.Where(o => o.name.StartsWith("hoop_")), h => Assert.Equal(Round.Dog.position.z - h.transform.position.z <= 22.5f, h.active));
        // Obstacles and defenders more than 4.5 behind the dog must be inactive; closer ones may
        // be either.
        Assert.All(behind.Where(o => o.name.StartsWith("obstacle") || o.name.StartsWith("defender")),
            o => Assert.False(Round.Dog.position.z - o.transform.position.z > 4.5f && o.active));
        // Environmental-tagged objects follow the same rule as hoops with a limit of 10.5.
        Assert.All(Engine.SceneObjects.Where(o => o.tag == "Environmental"), l => Assert.Equal(Round.Dog.position.z - l.transform.position.z <= 10.5f, l.active));

        // The same start point the end-dunk test uses: 12 past the level's end with the foot
        // button glowing.
        Round.Until(() => Round.Dog.position.z > Scenes.EndZ + 12 && Round.Glows("F_button"));
        Round.Foot();                                              // start the dunk, then a ball press with no code: a fake
        Round.Until(() => Round.Dog.position.y > 1);
        var ball = GameObject.Find("the_ball").transform;
        Round.Ball();
        // The ball's height is sampled right after the press, so five frames later it must have
        // risen.
        float y = ball.position.y;
        Play.Frames(5);
        Assert.True(ball.position.y > y);                          // the loose ball flies off

        Play.Boot(scene: "SmoothFollow2D");
        // Watch[0] is treated as the target and Watch[1] as its follower.
        var target = Scenes.Watch[0];
        var follower = Scenes.Watch[1];
        Play.Frames(50);
        // After 50 frames the follower must be strictly between 0.1 and 0.1 short of the target in
        // x, so it has moved toward the target without catching it, while y already matches to one
        // decimal place.
        Assert.InRange(follower.position.x, 0.1f, target.position.x - 0.1f);
        Assert.Equal(target.position.y, follower.position.y, 1);
    }

    [Fact]
    public void SplitDefenderHandsPassMessagesToTheRoot()
    {
        Round.Shop(level: 2);
        var split = Engine.SceneObjects.First(o => o.name == "defender_split(Clone)");
        var dual = split.GetComponent<Dual_Oponent_controller>();
        // The message goes to the right_hand child, yet the root's Dual_Oponent_controller must
        // end up holding the dog as Target.
        split.transform.Find("right_hand").SendMessage("setTarget", Round.Dog);
        Assert.Same(Round.Dog, dual.Target);
        split.transform.Find("left_hand").SendMessage("deactivate");
        int score = static_variables.sScore;
        dual.ScoreUP();
        dual.ScoreUP();
        // After deactivate on the left hand, two ScoreUP calls add splitDefValS only once in
        // total.
        Assert.Equal(score + static_variables.splitDefValS, static_variables.sScore);
    }

    [Fact]
    public void EarlierControllerRunsSteersJumpsAndFouls()
    {
        Play.Boot(scene: "BasketballController");
        Round.Go();
        Play.Frames(10);
        Assert.True(Round.Dog.position.z > 2);
        // LanePointer is a non-public instance field, so it is read through reflection.
        var lanes = typeof(BasketballController).GetField("LanePointer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var controller = Round.Dog.GetComponent<BasketballController>();
        Round.Hold("Horizontal", 1);
        Assert.Equal(5, lanes.GetValue(controller));               // one lane a press
        float x = Round.Dog.position.x;
        Host.Command("tilt 0.1 0.1");                              // a tilt inside the dead zone does not steer
        Assert.Equal(x, Round.Dog.position.x);
        Host.Command("tilt 0.1 -0.5");                             // beyond it, it steers as the keys do
        // The tilt is reset to zero so it does not keep steering during the later steps.
        Host.Command("tilt 0 0");
        Assert.True(Round.Dog.position.x < x);
        Round.Until(() => Round.Dog.position.z > 31);
        Assert.Equal(1, Round.UI.m_fFouls);                        // ran into the defender block
        var hoop = Round.Ahead("hoop_");
        // The Horizontal axis is held with the sign of the hoop's x, so the dog steers toward the
        // hoop's side.
        Round.Hold("Horizontal", System.Math.Sign(hoop.position.x), 10);
        // A non-null CurrentInteractiveS is taken to mean a hoop is in range for the shot.
        Assert.True(Round.Until(() => static_variables.CurrentInteractiveS != null, 400));
        Round.Dog.SendMessage("ShootBasket");                      // a free throw at the hoop in range
        Assert.True(Round.Until(() => static_variables.ShotsS == 1, 200));
        // The jump is only sent once the controller is active again after the shot.
        Assert.True(Round.Until(() => controller.CharacterActive, 200));
        Round.Dog.SendMessage("performJump");
        Play.Frames(1);
        Assert.Equal(1.5f, Round.Dog.position.y);                  // the first step up
        Assert.True(Round.Until(() => Round.Dog.position.y == 3, 2));  // then the top, and back on the ground
        Assert.True(Round.Until(() => Round.Dog.position.y == 0, 4));
        int score = static_variables.sScore;
        Round.Dog.SendMessage("performDunkP1");
        // performDunkP1 adds 10000, and performDunkP2 adds a further 100000, for 110000 above the
        // saved score.
        Assert.Equal(score + 10000, static_variables.sScore);
        Round.Dog.SendMessage("performDunkP2");
        Assert.Equal(score + 110000, static_variables.sScore);
        float z = Round.Dog.position.z;
        Play.Frames(5);
        Assert.Equal(z, Round.Dog.position.z);                     // a dunk stops the forward run
    }

    [Fact]
    public void SpriteDemoPosesLoopsPulsesAndRefits()
    {
        Play.Boot(scene: "SM2_Demo_CS");
        var demo = Play.Find<SM2_Demo_CS>("demo");
        Play.Frames(51);
        // After 51 frames the label must read Posed sprite with a pose numbered 1 to 4 on the next
        // line.
        Assert.Matches(@"^Posed sprite\nPose [1-4]$", demo.posedSpriteLabel.text);
        Assert.Equal("Look up", demo.funkySprite.GetCurAnim().name);
        // The animation is expected to cycle from Look up to Munch and back, each within 100.
        Assert.True(Round.Until(() => demo.funkySprite.GetCurAnim()?.name == "Munch", 100));
        Assert.True(Round.Until(() => demo.funkySprite.GetCurAnim()?.name == "Look up", 100));
        var color = demo.funkySprite.color;
        Play.Frames(10);
        // The red channel changes within 10 frames, so the colour pulses.
        Assert.NotEqual(color.r, demo.funkySprite.color.r);

        var box = (BoxCollider)demo.resizingSprite.collider;       // its frames grow it from 1 by 0.5 a frame
        // The collider reaches size 2 on both axes with depth 0.1, and its centre shifts by half
        // the growth, -0.5 in x and +0.5 in y, so it extends left and up from a fixed corner.
        Assert.True(Round.Until(() => box.size.x == 2, 20));
        Assert.Equal(new Vector3(2, 2, 0.1f), box.size);
        Assert.Equal(new Vector3(-0.5f, 0.5f, 0), box.center);
    }

    [Fact]
    public void ScreenshotTakesRecordFramesAndStop()
    {
        var cwd = Environment.CurrentDirectory;
        // Screens are written relative to the working directory, so it points at a fresh temp
        // directory and is restored in finally, leaving other tests unaffected.
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Play.Boot(scene: "take_screen_caps");
            Play.Frames(500);
            Assert.Equal(100, Directory.GetFiles("screens/seq_2").Length);     // up to endShot
            Assert.Equal(28, Directory.GetFiles("screens/seq_1").Length);      // panned 2.2 back, then stopped
            Assert.True(File.Exists("screens/seq_0/test_0.png"));
            var focus = Camera.main.transform;
            // The camera must end at z -7.3 or further back and at y 6.2 or higher.
            Assert.True(focus.position.z <= -7.3f && focus.position.y >= 6.2f);
            int shots = Directory.GetFiles("screens/seq_0").Length;
            // Multiplying the file count by Engine.FrameTime treats each file in seq_0 as one
            // frame.
            Assert.InRange(shots * Engine.FrameTime, 5f, 6f);                  // 5 s after backing off
            Assert.Equal("Customization_Idle", GameObject.Find("dancers").animation.playing);
        }
        finally { Environment.CurrentDirectory = cwd; }
    }

    [Fact]
    public void ArcTravelsInASecondAndBack()
    {
        Play.Boot(scene: "test_slerp");
        var arc = Scenes.Watch[0];
        Play.Frames(25);
        Assert.True(arc.position.y > 1);                           // over the top of the arc
        Assert.True(Round.Until(() => arc.position.x > 2.99f, 30));
        Assert.True(Round.Until(() => arc.position.x < -2.99f, 60)); // the ends swapped and it came back
    }

    [Fact]
    public void FontsBySizeAndFieldsWithinTheirLength()
    {
        Play.Boot();
        Assert.Equal("fonts 0", FontManager.getFont(12).name);
        Assert.Equal("fonts 2", FontManager.getFont(24).name);
        // Sizes 12, 24 and 90 map to fonts 0, 2 and 3; fonts 1 is not checked here.
        Assert.Equal("fonts 3", FontManager.getFont(90).name);

        var rect = new Rect(0, 0, 100, 20);
        // The click at (10, 10) falls inside rect, so the fields drawn there receive the typed
        // text.
        GUI.Click(10, 10);
        GUI.Type(new string('a', 70));
        // Seventy typed characters are cut to 64 in the e-mail field.
        Assert.Equal(64, iOSUI.EMailField(1, rect, string.Empty).Length);
        GUI.Type("secret");
        Assert.Equal("secret", iOSUI.PWField(2, rect, string.Empty, 10));
        GUI.Type("a long name");
        // A limit of 5 keeps the first five characters, "a lon".
        Assert.Equal("a lon", iOSUI.NameField(3, rect, string.Empty, 5));
        Play.Frames(1);
    }
}
