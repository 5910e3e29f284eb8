// The scenes the game loads, built in code as a Unity scene would hold them: the objects the scripts
// look up by name, tag and field, with blank placeholder art named after its field.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Main_menu": MainMenu(); break;
            case "ObvaLia_E-Code_built": case "ObvaLia_M-Code_built": case "ObvaLia_H-Code_built": Level(); break;
            default: Console.WriteLine("scene asked for: " + scene); break;
        }
    }

    // ---- helpers ----

    /// <summary>An object with a name, parent, tag and local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Texture Tex(string name) => new Texture(name);
    public static Texture[] Tex(string field, int count) => Enumerable.Range(0, count).Select(i => new Texture($"{field} {i}")).ToArray();
    public static Font[] Fonts(string field, int count) => Enumerable.Range(0, count).Select(i => new Font($"{field} {i}")).ToArray();
    public static AudioClip Clip(string name) => new AudioClip(name);
    public static GUIStyle Style(string name) => new GUIStyle { name = name };

    /// <summary>The sound-effects player: round-robin over four sources.</summary>
    static void SfxPlayer()
    {
        var sfx = Obj("sfx_Player");
        var sources = Enumerable.Range(0, 4).Select(_ => sfx.Add<AudioSource>()).ToArray();
        sfx.Add<sfx_controller>(s => s.myAudioSRC = sources);
    }

    static void Music()
    {
        var music = Obj("Music_Player");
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
        var camera = Obj("Main Camera", tag: "MainCamera", z: -10);
        camera.Add<Camera>();
        camera.Add<FontManager>(f => f.fonts = Fonts("fonts", 4));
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
    }
}
