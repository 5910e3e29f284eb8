/*
 * Checks level building from a layout, the power-up shop, steering, foot and ball actions, fouls
 * and pickups, the end dunk, the score tally, retry and restart, and the save written at the end
 * of a difficulty. Each fact starts with Round.Shop, which takes optional seed, level and
 * difficulty arguments, and usually then calls Round.Go to start the run. Assertions read counters
 * and values from static_variables and the text of on-screen TextMesh objects, so they depend on
 * the frames and presses that came before them in the same fact. Shots is public and static so it
 * can be run with another seed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Spawned copies of a prefab carry the "(Clone)" suffix, so this matches only copies of
    /// exactly the named prefab.
    /// </summary>
    static GameObject[] Copies(string name) => Engine.SceneObjects.Where(o => o.name == name + "(Clone)").ToArray();

    [Fact]
    public void LevelIsBuiltFromItsLayout()
    {
        Round.Shop();                               // ROOKIE level 1: 2 hoops, 10 pickups, 1 obstacle, 2 defenders, street
        // A hoop may be a left or a right hoop; only the total of two is fixed.
        Assert.Equal(2, Copies("hoop_left").Length + Copies("hoop_right").Length);
        Assert.Equal(10, Copies("pickup").Length);
        Assert.Single(Copies("obstacle"));
        var defenders = Copies("defender_pair").Concat(Copies("defender_jumper")).Concat(Copies("defender_split")).ToArray();
        Assert.Equal(2, defenders.Length);
        // The two defenders may be any mix of the three types, but each must lie between StartZ
        // and EndZ.
        Assert.All(defenders, d => Assert.InRange(d.transform.position.z, Scenes.StartZ, Scenes.EndZ));
        foreach (var pair in Copies("defender_pair"))
            Assert.Contains(Copies("teammate_left").Concat(Copies("teammate_right")), m => m.transform.position.z == pair.transform.position.z + 1);
        Assert.Single(Copies("street"));
        Assert.Contains(Engine.SceneObjects, o => o.name.StartsWith("wall_"));
        // The street floor must be shown on a street level.
        Assert.True(GameObject.Find("floor_street").renderer.enabled);

        // The farthest pickup's Bone collider is the one the dog reaches last.
        var far = Copies("pickup").OrderBy(p => p.transform.position.z).Last().transform.Find("Bone").collider;
        Assert.False(far.enabled);                  // asleep until the dog comes within 15
        Round.Go();
        // Waits until the gap is under 14, inside the wake distance, and then runs one more frame
        // for the collider to switch on.
        Round.Until(() => far.transform.position.z - Round.Dog.position.z < 14);
        Play.Frames(1);
        // The check also passes if the bone's object is already inactive.
        Assert.True(far.enabled || !far.gameObject.active);

        Round.Shop(level: 2);                       // ROOKIE level 3: clouds and an end blocker
        Assert.Empty(Copies("street"));
        // A cloud level is expected to build 30 cloud_ objects.
        Assert.Equal(30, Engine.SceneObjects.Count(o => o.name.StartsWith("cloud_")));
        Assert.True(GameObject.Find("floor_clouds").renderer.enabled);
        // A split defender placed at EndZ + 13 acts as the end blocker.
        Assert.Contains(Copies("defender_split"), d => d.transform.position.z == Scenes.EndZ + 13);

        var rookie = (UnityScript.Lang.Array)static_variables.LevelData[0];
        // The rookie layout row at index 1 is replaced with five in the fourth field, where level
        // 1 had two defenders, split between two defender types.
        rookie[1] = new UnityScript.Lang.Array("2,10,1,5,0-false-50;2-true-50,false,false,0".Split(','));
        Round.Shop(level: 1);                       // halves of five round to two each: the last type takes the rest
        // LevelData is replaced with an empty array once the level is built; the counts below read
        // the copies already spawned.
        static_variables.LevelData = new object[0];
        Assert.Equal(2, Copies("defender_pair").Length);
        Assert.Equal(3, Copies("defender_split").Length);
    }

    [Fact]
    public void ShopSellsReturnsAndAppliesPowers()
    {
        Round.Shop(seed: 2, level: 0);              // the debug picker gives 200 bones: four offers
        Play.Frames(100);
        // Four offers are drawn as powerUPt textures.
        Assert.Equal(4, Play.Drawn.Count(e => e.Kind == "Texture" && e.Text.StartsWith("[powerUPt")));
        // The Pass offer shows Teammates Required until Teammates has been bought.
        Assert.True(Play.Shows("Teammates Required"));
        int bones = static_variables.sBones;

        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 480);     // buy Speed (10)
        Assert.Equal(bones - 10, static_variables.sBones);
        Assert.Equal(10, static_variables.BonesSpent);
        Play.Press("RETURN");
        Assert.Equal(bones, static_variables.sBones);
        // RETURN refunds the purchase: the bones come back and BonesSpent falls to 0.
        Assert.Equal(0, static_variables.BonesSpent);

        Play.Click(Play.Entry("[powerUPt 1]").Rect.x + 90, 480);     // buy Teammates: the Pass offer can be bought
        Assert.False(Play.Shows("Teammates Required"));
        // This purchase and Teammates are the two whose effects are checked after START.
        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 480);     // and Speed again

        // The same column as the buy click, one row higher at y 414.
        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 414);     // info overlay
        Assert.True(Play.Shows("[powerUPit 0]"));
        Play.Frames(30);
        Play.Click(500, 300);
        // After 30 frames, a click away from the overlay closes it.
        Assert.False(Play.Shows("[powerUPit 0]"));

        Play.Click(900, 96);                        // X asks first
        Assert.True(Play.Shows("YES") && Play.Shows("NO"));
        Play.Press("NO");
        Assert.False(Play.Shows("YES"));

        Play.Press("START");
        Assert.Equal(150, static_variables.DefaultSpeed);
        Assert.True(GameObject.Find("speed_trail").renderer.enabled);
        Assert.All(Engine.SceneObjects.Where(o => o.name == "TeamMate_s"), m => Assert.True(m.renderer.enabled));
        // Two power icons, one for each of the two powers bought.
        Assert.Equal(2, Engine.SceneObjects.Count(o => o.name == "power_icon(Clone)"));
        Assert.Contains(Play.Find<sfx_controller>("sfx_Player").myAudioSRC, a => a.clip?.name == "RoundStart");
        // The tip is shown as the round starts.
        Assert.True(Play.Shows("[TipTexture]"));
    }

    [Fact]
    public void DogRunsAfterTheTipAndSteersWithinTheLanes()
    {
        Round.Shop();
        Play.Press("START");
        Play.Frames(20);
        Assert.True(Play.Shows("[TipTexture]"));
        Assert.Equal(0, Round.Dog.position.z);      // held until the tip is closed
        // Clicking away closes the tip and releases the dog.
        Play.Click(500, 300);
        Play.Frames(20);
        Assert.True(Round.Dog.position.z > 5);

        // The button's world position is turned into screen coordinates so the touch lands on it.
        var right = Host.OnScreen(GameObject.Find("r_button").transform.position);
        Host.Command($"touch {right.x} {right.y}");  // the on-screen r button
        Assert.True(Round.Dog.position.x > 0);

        float widest = 0;
        Input.SetAxis("Horizontal", -1);
        // widest keeps the largest |x| seen; holding left must reach 4, and holding right must
        // reach 4 on the positive side.
        Assert.True(Round.Until(() => (widest = Mathf.Max(widest, Mathf.Abs(Round.Dog.position.x))) >= 4, 300));
        Input.SetAxis("Horizontal", 1);
        Assert.True(Round.Until(() => (widest = Mathf.Max(widest, Mathf.Abs(Round.Dog.position.x))) >= 4 && Round.Dog.position.x > 0, 600));
        Input.SetAxis("Horizontal", 0);
        // Equality with 4 after both sweeps shows the dog never went beyond x = ±4.
        Assert.Equal(4, widest);
        Assert.Equal(static_variables.sBones.ToString(), GameObject.Find("Bone_ui").GetComponent<TextMesh>().text);
        // The HUD is expected to show the bone count, a fouls text of 5 and a bonus below 4000.
        Assert.Equal("5", GameObject.Find("Fouls_ui").GetComponent<TextMesh>().text);
        Assert.True(int.Parse(GameObject.Find("Bonus_ui").GetComponent<TextMesh>().text) < 4000);
    }

    static string Mesh(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;
    static Character_controller Dog => Round.Dog.GetComponent<Character_controller>();

    [Fact]
    public void FootMovesJumpSpinAndLockTheButton()
    {
        Round.Shop();
        Round.Go();
        Round.Dog.SendMessage("performJump");      // no defender near yet: a plain jump
        Assert.True(Round.Until(() => Round.Dog.position.y > 0, 10));
        Assert.True(Round.Until(() => Round.Dog.position.y == 0, 100));
        // The jumper ahead is recorded before the press so the dog's landing point can be compared
        // with it.
        var jumper = Round.Ahead("defender_jumper");
        Assert.True(Round.Until(() => Round.Glows("F_button")));
        Round.Foot();                               // Jump zone: over the defender
        // While the move runs, the button texture is textures 1.
        Assert.EndsWith("textures 1", Round.Button("F_button"));
        Assert.True(Round.Until(() => Round.Dog.position.y > 2, 60));
        Assert.True(Round.Until(() => Round.Dog.position.y == 0, 120));
        // The dog must land past the jumper with no foul counted.
        Assert.True(Round.Dog.position.z > jumper.position.z);
        Assert.Equal("0", Mesh("Foul_ui"));

        // The button returns to textures 0 once the move is over.
        Assert.True(Round.Until(() => Round.Button("F_button").EndsWith("textures 0"), 100));
        var button = Host.OnScreen(GameObject.Find("F_button").transform.position);
        Play.Click(button.x, button.y);             // an empty click on the button on the ground: spin in place
        Assert.True(Dog.doNeutral);
        // doNeutral is set by the click and cleared within 100.
        Assert.True(Round.Until(() => !Dog.doNeutral, 100));

        var pair = Round.Ahead("defender_pair");    // Fancy zone: points, then a spin past or a jump
        Assert.True(Round.Until(() => Round.Glows("F_button")));
        int score = static_variables.sScore;
        Round.Foot();
        // The Fancy move adds fancyValue at once on the press.
        Assert.Equal(score + static_variables.fancyValue, static_variables.sScore);
        // Passing the pair's z plus 1 takes the dog beyond the teammate placed there.
        Assert.True(Round.Until(() => Round.Dog.position.z > pair.position.z + 1, 200));
        Assert.Equal("0", Mesh("Foul_ui"));
    }

    /// <summary>
    /// Runs the shared shot sequence with seed 1.
    /// </summary>
    [Fact]
    public void ShotsScoreAtTheHoopAndMissesCost() => Shots(1);

    public static void Shots(int seed)
    {
        Round.Shop(seed: seed);
        Round.Go();
        var hoop = Round.Ahead("hoop_");
        // Steers to 2.5 on the hoop's side of the lane.
        Round.SteerTo(System.Math.Sign(hoop.position.x) * 2.5f);
        Assert.True(Round.Until(() => Round.Glows("B_button") && Round.Dog.position.z > hoop.position.z - 7, 300));
        // The ball button lights from 7 before the hoop to 3 past it.
        Assert.InRange(Round.Dog.position.z, hoop.position.z - 7, hoop.position.z + 3);
        int score = static_variables.sScore, bones = static_variables.sBones;
        Round.Ball();
        Assert.Equal(1, static_variables.ShotsMade);
        Assert.True(Round.Until(() => static_variables.ShotsS == 1, 200));
        Assert.Equal(score + static_variables.shotValue, static_variables.sScore);
        // A made shot counts in ShotsMade at once, ShotsS later, adds shotValue and one bone.
        Assert.Equal(bones + 1, static_variables.sBones);
        Assert.True(Round.Until(() => Dog.CharacterActive, 200));

        Round.Until(() => Round.Dog.position.z > hoop.position.z + 3);
        hoop = Round.Ahead("hoop_");                // the next hoop from its own lane: a side dunk
        // Steers to 4, the outermost lane, on the hoop's side.
        Round.SteerTo(System.Math.Sign(hoop.position.x) * 4);
        Assert.True(Round.Until(() => Round.Glows("B_button") && Round.Dog.position.z > hoop.position.z - 7));
        score = static_variables.sScore;
        Round.Ball();
        Assert.True(Round.Until(() => static_variables.ShotsD == 1, 200));
        // A side dunk counts in ShotsD and adds both shotValue and sDunkValue.
        Assert.Equal(score + static_variables.shotValue + static_variables.sDunkValue, static_variables.sScore);
        Assert.True(Round.Until(() => Dog.CharacterActive, 200));

        // The ball button returns to textures 0 when nothing is in range.
        Assert.True(Round.Until(() => Round.Button("B_button").EndsWith("textures 0"), 200));
        score = static_variables.sScore;
        Round.Ball();                               // nothing to shoot at: a miss
        Assert.Equal(1, static_variables.ShotsMissed);
        // A miss takes missValue off the score but never below zero: with a score of 100 and a
        // missValue of 250 the result is 0.
        Assert.Equal(System.Math.Max(0, score - static_variables.missValue), static_variables.sScore);
        Assert.True(Round.Until(() => Dog.CharacterActive, 200));
    }

    /// <summary>
    /// Clicks 90 to the right of the offer's entry on row 480, the buy click used in the shop test.
    /// </summary>
    static void Buy(int offer) => Play.Click(Play.Entry($"[powerUPt {offer}]").Rect.x + 90, 480);

    [Fact]
    public void TeammateCatchesAPassAndScores()
    {
        Round.Shop(seed: 7, level: 0);
        Play.Frames(100);
        // Buys offer 1, taken to be Teammates, in the shop opened with seed 7 on level index 0.
        Buy(1);                                     // Teammates
        Round.Go();
        // A non-null CurrentInteractiveP means a teammate is in range for a pass.
        Assert.True(Round.Until(() => Round.Glows("B_button") && static_variables.CurrentInteractiveP != null));
        int score = static_variables.sScore, bones = static_variables.sBones;
        Round.Ball();
        // NumAllowedPasses reads 3 right after the pass press.
        Assert.Equal(3, Round.UI.NumAllowedPasses);
        Assert.True(Round.Until(() => static_variables.PassesMade == 1, 200));
        Assert.Equal(score + static_variables.passValue, static_variables.sScore);
        // A caught pass adds passValue to the score and PassBones to the bones.
        Assert.Equal(bones + static_variables.PassBones, static_variables.sBones);
        // The sequence ends once the dog is active again and the ball is its child.
        Assert.True(Round.Until(() => Dog.CharacterActive && GameObject.Find("the_ball").transform.parent == Round.Dog, 300));
    }

    [Fact]
    public void DefendersFoulAndBonesCount()
    {
        Round.Shop();
        Round.Go();
        var referee = GameObject.Find("Ref_prefab").camera;
        int bones = static_variables.sBones, picked = 0;
        Assert.True(Round.Until(() =>
        {
            // Bones are re-read whenever a pickup happens, so the drop measured at the foul comes
            // only from the foul.
            if (static_variables.BonesPicked > picked) { picked = static_variables.BonesPicked; bones = static_variables.sBones; }
            return Mesh("Foul_ui") == "1";
        }));
        // The foul costs PassBones.
        Assert.Equal(bones - static_variables.PassBones, static_variables.sBones);
        Assert.True(referee.enabled);
        // The referee camera is on at the foul and off again within 100.
        Assert.True(Round.Until(() => !referee.enabled, 100));
        Assert.True(Round.Until(() => static_variables.BonesPicked > 0));

        // The first bone still active with a collider is one that can still be picked up.
        var large = Copies("pickup").Select(p => p.transform.Find("Bone")).First(b => b.gameObject.active && b.collider != null);
        large.SendMessage("setLarge");              // a large bone: five bones
        bones = static_variables.sBones;
        int score = static_variables.sScore;
        large.SendMessage("PickedUp");
        Assert.Equal(bones + 5, static_variables.sBones);
        // A large bone adds five bones, and pickValue plus LpickValue to the score.
        Assert.Equal(score + static_variables.pickValue + static_variables.LpickValue, static_variables.sScore);

        Round.Shop(seed: 2);                        // an obstacle in the dog's lane trips it
        Round.Go();
        Play.Frames(1);
        var obstacle = Round.Ahead("obstacle(");
        Round.SteerTo(obstacle.position.x);
        Assert.True(Round.Until(() => static_variables.ObstaclesHit == 1, 200));
        Assert.Equal(0, static_variables.sScore);   // 100 from a bone, less 250, kept at zero

        Round.Shop(difficulty: 2);                  // ALL-STAR allows two fouls
        Round.Go();
        Assert.True(Round.Until(() => Play.Shows("FOULED OUT")));
        // The round ends after exactly two fouls at this difficulty.
        Assert.Equal(2, Round.UI.m_fFouls);

        Round.Shop(seed: 7, level: 0);              // Foul Cancel spares the penalty
        Play.Frames(100);
        // Buys offer 2, taken to be Foul Cancel.
        Buy(2);
        Round.Go();
        // FoulCancelAMT dropping below 2 shows one cancel was used, and the foul counter stays at
        // 0.
        Assert.True(Round.Until(() => static_variables.FoulCancelAMT < 2));
        Assert.Equal("0", Mesh("Foul_ui"));
    }

    [Fact]
    public void EndDunkScoresOrIsMissed()
    {
        Round.Shop();
        Round.Go();
        Round.Until(() => Round.Dog.position.z > Scenes.EndZ + 12 && Round.Glows("F_button"));
        int score = static_variables.sScore;
        Round.Foot();                               // StartDunk
        // The foot press starts the dunk and adds dunkStartVal.
        Assert.Equal(score + static_variables.dunkStartVal, static_variables.sScore);
        Assert.True(Round.Until(() => Round.Glows("B_button") && Round.Dog.position.y > 5));
        // While the dog is above 5 with the ball button lit, the end hoop shows endHoopTextures 1.
        Assert.Equal("endHoopTextures 1", GameObject.Find("Hoop_end").renderer.sharedMaterial.mainTexture.name);
        score = static_variables.sScore;
        int bones = static_variables.sBones;
        Round.Ball();                               // Dunk
        Assert.Equal(score + static_variables.dunkEndVal, static_variables.sScore);
        Assert.True(Round.Until(() => Round.UI.currDisplay == "EndRound"));
        Assert.Equal(bones + static_variables.EndDunkBones, static_variables.sBones);
        // A finished dunk adds dunkEndVal, shows EndRound, adds EndDunkBones and advances
        // CurrentLevel to 1.
        Assert.Equal(1, static_variables.CurrentLevel);

        Round.Shop();                               // foot press, no ball press: the fall to the ground
        Round.Go();
        Round.Until(() => Round.Dog.position.z > Scenes.EndZ + 12 && Round.Glows("F_button"));
        Round.Foot();
        var body = Play.Find<PackedSprite>("body");
        Assert.True(Round.Until(() => body.GetCurAnim()?.name == "Dunk_stuffed"));
        // A started dunk without a ball press plays Dunk_stuffed and then FallLand on the ground,
        // staying on Game until DUNK MISSED appears.
        Assert.True(Round.Until(() => body.GetCurAnim()?.name == "FallLand" && Round.Dog.position.y == 0));
        Assert.Equal("Game", Round.UI.currDisplay);
        Assert.True(Round.Until(() => Play.Shows("DUNK MISSED")));

        Round.Shop();                               // no presses: the retry screen
        Round.Go();
        Assert.True(Round.Until(() => Play.Shows("DUNK MISSED")));
    }

    [Fact]
    public void TallyShowsRowsAddsTheTimeBonusOnceAndGoesOn()
    {
        Round.Shop();
        Round.Go();
        // Round.Dunk returns the score before the tally adds the time bonus.
        int score = Round.Dunk();
        Assert.Equal("EndRound", Round.UI.currDisplay);
        // The bonus is 40 minus yTime, rounded, times timeValue, floored at 0: yTime 32.6 gives 7
        // × timeValue, and yTime over 40 gives nothing.
        int bonus = System.Math.Max(0, (int)Mathf.Round(40 - Round.UI.yTime) * static_variables.timeValue);
        Assert.Equal(score + bonus, static_variables.sScore);
        Assert.False(Play.Shows("LEVEL BONUS"));
        Play.Frames(20);
        // Rows appear over frames: the level bonus shows by 20 frames, the totals not yet.
        Assert.True(Play.Shows("LEVEL BONUS") && !Play.Shows("ROOKIE TOTALS"));
        Play.Press("NEXT LEVEL");                   // first: the whole sheet
        Assert.True(Play.Shows("ROOKIE TOTALS"));
        // Showing the whole sheet does not add the bonus a second time.
        Assert.Equal(score + bonus, static_variables.sScore);
        score = static_variables.sScore;
        Play.Press("NEXT LEVEL");                   // then the next level, score carried
        Assert.True(Play.Shows("LOADING LEVEL 2"));
        // The carried score becomes hScore, the value a retry goes back to.
        Assert.Equal(score, static_variables.hScore);
        Play.Frames(2);
        Assert.Equal(1, static_variables.CurrentLevel);
        // Two frames later level index 1 is current in the loaded level scene.
        Assert.Equal("ObvaLia_E-Code_built", Engine.LoadedScene);
    }

    [Fact]
    public void RetryKeepsTheStartingScoreAndStartOverResets()
    {
        Round.Shop();
        Round.Go();
        // With no presses the run ends in DUNK MISSED.
        Assert.True(Round.Until(() => Play.Shows("DUNK MISSED")));
        Play.Press("RETRY LEVEL");
        Assert.Equal(static_variables.hScore, static_variables.sScore);
        // Retry restores the score and bones saved at the level's start.
        Assert.Equal(static_variables.hBones, static_variables.sBones);
        Play.Frames(2);
        Assert.Equal(0, static_variables.CurrentLevel);
        // The level index stays 0 and the shop opens again.
        Assert.Equal("PowerUPS", Round.UI.currDisplay);

        Round.Go();
        Assert.True(Round.Until(() => Play.Shows("DUNK MISSED")));
        Play.Press("START OVER");
        Play.Frames(2);
        Assert.Equal("Main_menu", Engine.LoadedScene);
        // START OVER loads the main menu with the score at 0.
        Assert.Equal(0, static_variables.sScore);

        Round.Shop();                               // the shop's X, then YES
        Play.Click(900, 96);
        Play.Press("YES");
        Play.Frames(2);
        Assert.Equal("Main_menu", Engine.LoadedScene);
        // Leaving through the shop also clears the bones.
        Assert.Equal(0, static_variables.sBones);
    }

    [Fact]
    public void EndOfDifficultyRecordsTheHighScore()
    {
        Round.Shop(level: 4);                       // the fifth level
        Round.Go();
        Round.Win();
        Play.Frames(20);
        Play.Press("NEXT");
        Play.Press("NEXT");
        // Two NEXT presses after the tally reach the end-of-difficulty screen.
        Assert.Equal("EndDiff", Round.UI.currDisplay);
        int score = static_variables.sScore;
        Play.Frames(15);
        Assert.True(Play.Shows("NEW HIGH SCORE!"));
        Assert.True(Play.Shows(static_variables.prettyNumbers(score)));
        // The banner shows with the formatted score and disappears within 100, so it blinks.
        Assert.True(Round.Until(() => !Play.Shows("NEW HIGH SCORE!"), 100));   // it blinks

        Play.Press("MAIN MENU");
        Play.Frames(2);
        Assert.Equal(score, static_variables.HighScore[0]);
        Assert.Equal(1, static_variables.HighScorePending[0]);
        // Slot 0 of the high scores gets the score and a pending flag, and HighestLevelReached
        // becomes 1.
        Assert.Equal(1, static_variables.HighestLevelReached);
        var save = File.ReadAllText(Path.Combine(Play.SaveDir, "SaveData.xml"));
        Assert.Contains("<HscoreEPending>true</HscoreEPending>", save);
        // The save file is expected to hold the pending flag and the same score.
        Assert.Contains($"<HscoreE>{score}</HscoreE>", save);
        Assert.Equal("Main_menu", Engine.LoadedScene);
    }
}
