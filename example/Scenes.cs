// The scenes the game loads, built in code as a Unity scene would hold them: the objects the scripts
// look up by name, tag and field, with blank placeholder art named after its field.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Objects whose position the host prints after each command.</summary>
    public static readonly System.Collections.Generic.List<Transform> Watch = new System.Collections.Generic.List<Transform>();

    public static void Build(string scene)
    {
        // Watch is emptied first, so after each scene load the host prints only the new scene's
        // objects.
        Watch.Clear();
        switch (scene)
        {
            case "Main_menu": MainMenu(); break;
            // All three difficulty scenes are built identically; only the scene name differs.
            case "ObvaLia_E-Code_built": case "ObvaLia_M-Code_built": case "ObvaLia_H-Code_built": Level(false); break;
            case "BasketballController": Level(true); break;
            case "SM2_Demo_CS": SpriteDemo(); break;
            case "take_screen_caps": ScreenCaps(); break;
            case "test_slerp": Arc(); break;
            case "SmoothFollow2D": Follow(); break;
            // An unknown name is printed and nothing is built.
            default: Console.WriteLine("scene asked for: " + scene); break;
        }
    }

    // ---- helpers ----

    /// <summary>An object with a name, parent, tag and local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The tag is set only when one is given; otherwise the object keeps its default tag.
        if (tag != null) go.tag = tag;
        // The parent is set before localPosition, so x, y and z are relative to the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        // The callback runs on the new component before it is returned, so wrappers such as Art
        // see the values it set.
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Texture Tex(string name) => new Texture(name);
    /// <summary>
    /// Array names are the field plus an index: Tex("powerUPt", 9) gives "powerUPt 0" to "powerUPt
    /// 8".
    /// </summary>
    public static Texture[] Tex(string field, int count) => Enumerable.Range(0, count).Select(i => new Texture($"{field} {i}")).ToArray();
    public static Font[] Fonts(string field, int count) => Enumerable.Range(0, count).Select(i => new Font($"{field} {i}")).ToArray();
    public static AudioClip Clip(string name) => new AudioClip(name);
    public static GUIStyle Style(string name) => new GUIStyle { name = name };

    /// <summary>The sound-effects player: round-robin over four sources.</summary>
    static void SfxPlayer()
    {
        var sfx = Obj("sfx_Player");
        // All four sources sit on the same object and go to sfx_controller in creation order.
        var sources = Enumerable.Range(0, 4).Select(_ => sfx.Add<AudioSource>()).ToArray();
        sfx.Add<sfx_controller>(s => s.myAudioSRC = sources);
    }

    static void Music()
    {
        var music = Obj("Music_Player");
        // A single looping AudioSource plays music, with four clips named "audioLibrary 0" to
        // "audioLibrary 3".
        music.Add<AudioSource>(a => a.loop = true);
        music.Add<Music_controller>(m => m.audioLibrary = Enumerable.Range(0, 4).Select(i => Clip($"audioLibrary {i}")).ToArray());
    }

    static void Identity_(GameObject camera) => camera.Add<Identity>(i =>
    {
        i.loginBkg = Tex("loginBkg");
        i.highScoreBkg = Tex("highScoreBkg");
        i.rankTextures = Tex("rankTextures", 3);
    });

    // ---- Main_menu ----

    static void MainMenu()
    {
        // The menu camera stands at z -10, unlike the level camera at (0, 1.75, -4.1).
        var camera = Obj("Main Camera", tag: "MainCamera", z: -10);
        camera.Add<Camera>();
        camera.Add<FontManager>(f => f.fonts = Fonts("fonts", 4));
        // Menu_UI is not wrapped in Art, so any of its fields not set here keep their defaults.
        camera.Add<Menu_UI>(m =>
        {
            m.ClickClip = Clip("ClickClip");
            m.customAltGuiStyle = Style("customAltGuiStyle");
            m.mainGuiStyle = Style("mainGuiStyle");
            m.customSkin = new[] { new GUISkin { name = "customSkin 0" } };
            m.MainBG = Tex("MainBG");
            m.DiffBG = Tex("DiffBG");
            m.BGcover = Tex("BGcover");
            m.LockIMG = Tex("LockIMG");
            m.buttons = Tex("buttons", 1);
            m.InstructionTXTR = Tex("InstructionTXTR", 5);
            m.PowerInfoTXTR = Tex("PowerInfoTXTR", 9);
            m.ScoreInfoTXTR = Tex("ScoreInfoTXTR", 6);
            m.optionTXTR = Tex("optionTXTR", 5);
            m.LevelInfoTextures = Tex("LevelInfoTextures", 3);
            m.altFonts = Fonts("altFonts", 4);
        });
        Identity_(camera);
        Music();
        SfxPlayer();
        Obj("xml_link").Add<xml_link>();
        // Two intro clouds start at x -60 and 30, y 6, z 20; both are watched.
        foreach (var x in new[] { -60f, 30f }) Watch.Add(Obj("intro_cloud", x: x, y: 6, z: 20).Add<intro_cloud_ctrl>().transform);
    }

    // ---- scenes of their own, for the scripts no game scene loads ----

    static GameObject Camera_(float x = 0, float y = 0, float z = -10)
    {
        var cam = Obj("Main Camera", tag: "MainCamera", x: x, y: y, z: z);
        cam.Add<Camera>();
        return cam;
    }

    /// <summary>The sprite demo: a posed sprite and its label, a resizing sprite with a box, a funky sprite.</summary>
    static void SpriteDemo()
    {
        Camera_();
        // Four single-frame looping poses.
        var posed = Sprite(Obj("posed_sprite", x: -2), ("Pose 1", 1, true), ("Pose 2", 1, true), ("Pose 3", 1, true), ("Pose 4", 1, true));
        var label = Obj("posed_label", x: -2, y: -1.5f).Add<TextMesh>(t => t.text = "Posed sprite");
        var resizing = Obj("resizing_sprite", x: 2);
        Box(resizing, 1, 1, 0.1f, trigger: false);
        var grow = Sprite(resizing, ("Grow", 4, true));          // played on start; its frames differ in size
        // There is one size per frame of Grow's four frames: it grows from 1 to 2 and back to 1.5.
        grow.animations[0].frameSizes = new[] { new Vector2(1, 1), new Vector2(1.5f, 1.5f), new Vector2(2, 2), new Vector2(1.5f, 1.5f) };
        grow.playAnimOnStart = true;
        var funky = Sprite(Obj("funky_sprite", y: 2), ("Look up", 6, false), ("Munch", 8, false));
        Obj("demo").Add<SM2_Demo_CS>(d =>
        {
            d.posedSprite = posed;
            d.posedSpriteLabel = label;
            d.resizingSprite = grow;
            d.funkySprite = funky;
        });
        Watch.AddRange(new[] { posed.transform, funky.transform, resizing.transform });
    }

    /// <summary>The screenshot recorder: a focused take, a panning take and a panning take to a second position.</summary>
    static void ScreenCaps()
    {
        Rend(Obj("DiscoBall_Prefab", y: 4));
        Obj("dancers").Add<Animation>();
        var focus = Camera_(y: 1, z: -2);
        // The three takes share the class but differ in flags. The focused one drives the dancer;
        // the two panning ones write to seq_1 and seq_2, and only the last sets endShot.
        focus.Add<take_screen_caps>(t => { t.isActiveTake = true; t.isFocused = true; t.activateDancer = true; });
        Obj("pan_camera", z: -2).Add<take_screen_caps>(t => { t.isActiveTake = true; t.panningOpening = true; t.depotSite = "seq_1"; });
        Obj("pan_end_camera", x: -12, y: 1, z: -6).Add<take_screen_caps>(t =>
        {
            t.isActiveTake = true; t.panningOpening = true; t.panningOpenEnd = true; t.depotSite = "seq_2"; t.endShot = 100;
        });
        // The two panning cameras were not kept in variables, so they are found by their names,
        // which are unique in this scene.
        Watch.AddRange(new[] { focus.transform, GameObject.Find("pan_camera").transform, GameObject.Find("pan_end_camera").transform });
    }

    /// <summary>An object travelling an arc between two ends.</summary>
    static void Arc()
    {
        Camera_();
        var arc = Obj("arc");
        // The arc runs between rise at x -3 and set at x 3.
        arc.Add<test_slerp>(a => { a.riseT = Obj("rise", x: -3).transform; a.setT = Obj("set", x: 3).transform; });
        Watch.Add(arc.transform);
    }

    /// <summary>A follower easing after a drifting cloud.</summary>
    static void Follow()
    {
        Camera_();
        // The target drifts through intro_cloud_ctrl from (0, 2, 0); the follower starts at the
        // origin.
        var target = Obj("target", y: 2).Add<intro_cloud_ctrl>().transform;
        var follower = Obj("follower").Add<SmoothFollow2D>(f => f.target = target).transform;
        Watch.AddRange(new[] { target, follower });
    }
}
