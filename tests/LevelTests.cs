using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static GameObject[] Copies(string name) => Engine.SceneObjects.Where(o => o.name == name + "(Clone)").ToArray();

    [Fact]
    public void LevelIsBuiltFromItsLayout()
    {
        Round.Shop();                               // ROOKIE level 1: 2 hoops, 10 pickups, 1 obstacle, 2 defenders, street
        Assert.Equal(2, Copies("hoop_left").Length + Copies("hoop_right").Length);
        Assert.Equal(10, Copies("pickup").Length);
        Assert.Single(Copies("obstacle"));
        var defenders = Copies("defender_pair").Concat(Copies("defender_jumper")).Concat(Copies("defender_split")).ToArray();
        Assert.Equal(2, defenders.Length);
        Assert.All(defenders, d => Assert.InRange(d.transform.position.z, Scenes.StartZ, Scenes.EndZ));
        foreach (var pair in Copies("defender_pair"))
            Assert.Contains(Copies("teammate_left").Concat(Copies("teammate_right")), m => m.transform.position.z == pair.transform.position.z + 1);
        Assert.Single(Copies("street"));
        Assert.Contains(Engine.SceneObjects, o => o.name.StartsWith("wall_"));
        Assert.True(GameObject.Find("floor_street").renderer.enabled);

        var far = Copies("pickup").OrderBy(p => p.transform.position.z).Last().transform.Find("Bone").collider;
        Assert.False(far.enabled);                  // asleep until the dog comes within 15
        Round.Go();
        Round.Until(() => far.transform.position.z - Round.Dog.position.z < 14);
        Play.Frames(1);
        Assert.True(far.enabled || !far.gameObject.active);

        Round.Shop(level: 2);                       // ROOKIE level 3: clouds and an end blocker
        Assert.Empty(Copies("street"));
        Assert.Equal(30, Engine.SceneObjects.Count(o => o.name.StartsWith("cloud_")));
        Assert.True(GameObject.Find("floor_clouds").renderer.enabled);
        Assert.Contains(Copies("defender_split"), d => d.transform.position.z == Scenes.EndZ + 13);
    }

    [Fact]
    public void ShopSellsReturnsAndAppliesPowers()
    {
        Round.Shop(seed: 2, level: 0);              // the debug picker gives 200 bones: four offers
        Play.Frames(100);
        Assert.Equal(4, Play.Drawn.Count(e => e.Kind == "Texture" && e.Text.StartsWith("[powerUPt")));
        Assert.True(Play.Shows("Teammates Required"));
        int bones = static_variables.sBones;

        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 480);     // buy Speed (10)
        Assert.Equal(bones - 10, static_variables.sBones);
        Assert.Equal(10, static_variables.BonesSpent);
        Play.Press("RETURN");
        Assert.Equal(bones, static_variables.sBones);
        Assert.Equal(0, static_variables.BonesSpent);

        Play.Click(Play.Entry("[powerUPt 1]").Rect.x + 90, 480);     // buy Teammates: the Pass offer can be bought
        Assert.False(Play.Shows("Teammates Required"));
        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 480);     // and Speed again

        Play.Click(Play.Entry("[powerUPt 0]").Rect.x + 90, 414);     // info overlay
        Assert.True(Play.Shows("[powerUPit 0]"));
        Play.Frames(30);
        Play.Click(500, 300);
        Assert.False(Play.Shows("[powerUPit 0]"));

        Play.Click(900, 96);                        // X asks first
        Assert.True(Play.Shows("YES") && Play.Shows("NO"));
        Play.Press("NO");
        Assert.False(Play.Shows("YES"));

        Play.Press("START");
        Assert.Equal(150, static_variables.DefaultSpeed);
        Assert.True(GameObject.Find("speed_trail").renderer.enabled);
        Assert.All(Engine.SceneObjects.Where(o => o.name == "TeamMate_s"), m => Assert.True(m.renderer.enabled));
        Assert.Equal(2, Engine.SceneObjects.Count(o => o.name == "power_icon(Clone)"));
        Assert.Contains(Play.Find<sfx_controller>("sfx_Player").myAudioSRC, a => a.clip.name == "RoundStart");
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
        Play.Click(500, 300);
        Play.Frames(20);
        Assert.True(Round.Dog.position.z > 5);

        float widest = 0;
        Input.SetAxis("Horizontal", -1);
        Assert.True(Round.Until(() => (widest = Mathf.Max(widest, Mathf.Abs(Round.Dog.position.x))) >= 4, 300));
        Input.SetAxis("Horizontal", 1);
        Assert.True(Round.Until(() => (widest = Mathf.Max(widest, Mathf.Abs(Round.Dog.position.x))) >= 4 && Round.Dog.position.x > 0, 600));
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(4, widest);
        Assert.Equal(static_variables.sBones.ToString(), GameObject.Find("Bone_ui").GetComponent<TextMesh>().text);
        Assert.Equal("5", GameObject.Find("Fouls_ui").GetComponent<TextMesh>().text);
        Assert.True(int.Parse(GameObject.Find("Bonus_ui").GetComponent<TextMesh>().text) < 4000);
    }
}
