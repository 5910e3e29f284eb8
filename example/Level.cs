// The level scenes (ObvaLia_E/M/H-Code_built): one builder for the three names. Code_built_level
// takes the level's counts from level_layouts; this builds what it and the other level scripts look
// up: camera and UI, the dog and its ball, the bumpers that trail the camera, lanes, buttons, the end
// hoop, and the prefabs the level copies. Box colliders are placed so that running forward meets
// the zones: the bumpers reach from 1 behind the dog to 3 (foot zones) and 5 (ball zones) ahead.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// StartZ and EndZ go to Code_built_level and bound the lamp row below; EndHoopZ is 150 + 30 =
    /// 180, where Hoop_end is placed.
    /// </summary>
    public const float StartZ = 10, EndZ = 150, EndHoopZ = EndZ + 30;

    /// <summary>Placeholder art, styles and clips for every public field of those types still empty.</summary>
    static T Art<T>(T c) where T : Component
    {
        // Only public instance fields whose value is still null are visited. The Add callback has
        // already run, so values set there are kept. Only fields of exactly Texture, GUIStyle or
        // AudioClip get a placeholder named after the field; array fields such as Texture[] match
        // none of the three, which is why the callers fill those with Tex(field, count).
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
        {
            if (f.FieldType == typeof(Texture)) f.SetValue(c, Tex(f.Name));
            else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, Style(f.Name));
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(f.Name));
        }
        return c;
    }

    /// <summary>
    /// Boxes are triggers unless trigger: false is passed, as for the dog and the 3D buttons. Size
    /// and centre are in the object's local units.
    /// </summary>
    static BoxCollider Box(GameObject go, float sx, float sy, float sz, float cx = 0, float cy = 0, float cz = 0, bool trigger = true) =>
        go.Add<BoxCollider>(b => { b.size = new Vector3(sx, sy, sz); b.center = new Vector3(cx, cy, cz); b.isTrigger = trigger; });

    /// <summary>A zone: a child with a tagged trigger box, on the Ignore Raycast layer so that it does not take clicks and touches meant for the buttons.</summary>
    static GameObject Zone(string name, GameObject parent, string tag, float x, float z, float sx, float sz, float sy = 20)
    {
        // The box is centred on the zone's own origin, so a zone at z -3 that is 6 deep spans
        // local z -6 to 0 of its parent. The default height of 20 reaches 10 above and 10 below.
        var go = Obj(name, parent, tag, x, 0, z);
        go.layer = 2;
        Box(go, sx, sy, sz);
        return go;
    }

    /// <summary>
    /// Each call makes a new material named after the object, with a texture of the same name. No
    /// two renderers share a material unless it is replaced afterwards, as on Hoop_end.
    /// </summary>
    static Renderer Rend(GameObject go, bool enabled = true) =>
        go.Add<Renderer>(r => { r.sharedMaterial = new Material(go.name) { mainTexture = Tex(go.name) }; r.enabled = enabled; });

    /// <summary>
    /// A renderer is added before the PackedSprite. Each tuple becomes a UVAnimation with the same
    /// fixed third argument 15, and -1 for looping or 0 otherwise. For example, ("Dribble", 8,
    /// true) gives UVAnimation("Dribble", 8, 15f, -1).
    /// </summary>
    static PackedSprite Sprite(GameObject go, params (string name, int frames, bool loop)[] anims)
    {
        Rend(go);
        return go.Add<PackedSprite>(s => s.animations = anims.Select(a => new UVAnimation(a.name, a.frames, 15f, a.loop ? -1 : 0)).ToArray());
    }

    /// <summary>The level; with earlier, the dog carries the earlier BasketballController and a plain defender block stands in lane 5.</summary>
    static void Level(bool earlier)
    {
        // ---- prefabs: kept out of the scene until Code_built_level (and the others) copy them ----
        Engine.BuildingPrefab = true;
        // Everything created from here until BuildingPrefab is cleared is a prefab template; the
        // scene proper starts after that.
        var powerIcon = Obj("power_icon");
        Rend(Obj("power_up", powerIcon));
        // The two side hoops mirror each other at x -4 and x 4, the same x as lanes 1 and 9 and
        // the two teammates.
        var hoops = new[] { Hoop("hoop_left", -4), Hoop("hoop_right", 4) };
        var pickup = Pickup();
        var obstacle = Obj("obstacle");
        // There are eight obstacle shapes, all tagged Obstacle: indices 0-4 are 1 wide and 5-7 are
        // 2.5 wide, all 2 high and 0.6 deep.
        var shapes = Enumerable.Range(0, 8).Select(i =>
        {
            var shape = Obj($"obstacle_{i}", tag: "Obstacle");
            Box(shape, i > 4 ? 2.5f : 1f, 2f, 0.6f);
            Rend(shape);
            return shape;
        }).ToArray();
        obstacle.Add<Obstacle_controller>(o => o.obstacles = shapes);
        // The order here is the order OpponentsT receives: index 0 is the pairing defender, 1 the
        // jumper, 2 the split defender, matching the type numbers in their summaries.
        var defenders = new[] { Defender("defender_pair", "Fancy", false), Defender("defender_jumper", "Jump", true), SplitDefender() };
        var mates = new[] { TeamMate("teammate_left", -4), TeamMate("teammate_right", 4) };
        var city = Obj("street");
        // The city set has 3 walls, 3 upper walls, 8 floors and one divider, each a renderer-only
        // Piece.
        city.Add<Generate_city>(g =>
        {
            g.Walls = Enumerable.Range(0, 3).Select(i => Piece($"wall_{i}")).ToArray();
            g.upWalls = Enumerable.Range(0, 3).Select(i => Piece($"upwall_{i}")).ToArray();
            g.Floors = Enumerable.Range(0, 8).Select(i => Piece($"floor_{i}")).ToArray();
            g.FloorDivider = Piece("floor_divider");
        });
        var backdrop = Piece("city_backdrop");
        // Each cloud gets a MeshFilter and renderer before its Cloud_controller; CloudSetup
        // receives their transforms.
        var clouds = Enumerable.Range(0, 3).Select(i =>
        {
            var cloud = Obj($"cloud_{i}");
            cloud.Add<MeshFilter>();
            Rend(cloud);
            cloud.Add<Cloud_controller>();
            return cloud.transform;
        }).ToArray();
        Engine.BuildingPrefab = false;

        // ---- camera and UI ----
        var cam = Obj("Main Camera", tag: "MainCamera", y: 1.75f, z: -4.1f);
        cam.Add<Camera>();
        cam.Add<FontManager>(f => f.fonts = Fonts("fonts", 4));
        Obj("UI", cam);
        // Art wraps the Add, so the callback's textures come first and only still-empty Texture,
        // GUIStyle and AudioClip fields are filled after. This Game_UI instance is shared by
        // GUI_tmp, both bumpers and Character_controller.
        var game = Art(cam.Add<Game_UI>(g =>
        {
            g.currDisplay = "PowerUPS";
            g.showTip = true;
            g.customSkin = new GUISkin { name = "customSkin" };
            g.powerUPt = Tex("powerUPt", 9);
            g.powerUPit = Tex("powerUPit", 9);
            g.powerBTTNt = Tex("powerBTTNt", 2);
            g.BG_levelEnds = Tex("BG_levelEnds", 4);
            g.GuestLoginMsg = Tex("GuestLoginMsg", 2);
            g.instPowerUP = powerIcon.transform;
            g.powerMaterials = Enumerable.Range(0, 6).Select(i => new Material($"powerMaterials {i}")).ToArray();
            g.altFonts = Fonts("altFonts", 4);
        }));
        Art(cam.Add<GUI_tmp>(g =>
        {
            g.RefParent = game;
            g.optionTXTR = Tex("optionTXTR", 5);
            g.LevelInfoTextures = Tex("LevelInfoTextures", 3);
        }));
        Art(cam.Add<Audio_library_script>());
        // Identity, music and the sound-effects player are built exactly as on the main menu.
        Identity_(cam);
        Music();
        SfxPlayer();
        Obj("xml_link").Add<xml_link>();
        // These five TextMesh objects sit at the scene root with no text set here.
        foreach (var ui in new[] { "Bone_ui", "Score_ui", "Foul_ui", "Fouls_ui", "Bonus_ui" }) Obj(ui).Add<TextMesh>();
        // The buttons are children of the camera, so they move with it, at x -2, -1.2, 1.2 and 2.
        // Their solid boxes stay on the default layer, unlike zones, so clicks can reach them.
        // Each gets three textures, such as "F_button textures 0" to "F_button textures 2".
        foreach (var (name, x) in new[] { ("F_button", -1.2f), ("B_button", 1.2f), ("l_button", -2f), ("r_button", 2f) })
        {
            var b = Obj(name, cam, "buttons", x, -0.9f, 2.5f);
            Rend(b);
            Box(b, 0.5f, 0.5f, 0.1f, trigger: false);
            b.Add<Button_controller>(c => c.textures = Tex(name + " textures", 3));
        }
        // The lanes lie at x = i - 5, so lanes 1 to 9 run from x -4 to 4 and lane 5 is at x 0.
        for (int i = 1; i <= 9; i++) Obj($"lane_{i}", tag: "Lane", x: i - 5);

        // ---- the dog, its ball, the bumpers and the referee ----
        var dog = Obj("DunkDog");
        // The dog stays at the origin, z 0. Its solid box is 0.8 wide and 1 high, centred there,
        // so its bottom is at y -0.5.
        Box(dog, 0.8f, 1f, 0.8f, trigger: false);
        var body = Obj("body", dog);
        // The body carries sixteen animations; only Dribble, Trip and Run loop.
        Sprite(body, ("Dribble", 8, true), ("Shoot", 6, false), ("Jump", 6, false), ("Dunk", 9, false), ("Fall", 4, false),
            ("Land", 8, false), ("Dunk_stuffed", 6, false), ("Trip", 6, true), ("FakeDunk", 6, false), ("FallLand", 8, false),
            ("Spin", 6, false), ("Run", 6, true), ("Dunk_start_small", 6, false), ("Dunk_end_small", 6, false),
            ("Pass", 6, false), ("Recieve", 6, false));
        Obj("recieveSpot", body, x: 0.5f, y: 0.5f, z: 0.3f);
        Sprite(Obj("head", dog, y: 0.6f), ("Spin", 7, false));
        Obj("focalPoint", dog, y: 0.5f);
        Obj("drop_bones", dog).Add<ParticleSystem>();
        // The shadow sits at y -0.5, the bottom of the dog's box.
        var shadow = Obj("shadow", dog, y: -0.5f);
        Rend(shadow);
        // The speed trail's renderer starts disabled.
        var trail = Obj("speed_trail", dog, z: -0.5f);
        Rend(trail, false);
        // The ball is a root object, not a child of the dog; it starts at (0.55, -0.55, 0.15).
        var ball = Obj("the_ball", x: 0.55f, y: -0.55f, z: 0.15f);
        ball.Add<ball_ctrl>();
        Sprite(Obj("ball_s", ball), ("Dribble", 8, true), ("Dunk", 4, true));

        // The trailer starts at the camera's position, (0, 1.75, -4.1).
        var trailer = Obj("Bumper_trailer", y: 1.75f, z: -4.1f);
        // This one material instance is used by both bumpers and by the Hoop_end renderer.
        var hoopMaterial = new Material("end_hoop") { mainTexture = Tex("endHoopTextures 0") };
        // The bumpers are centred at 3.1 + length/2 from the trailer. The foot bumper (length 4)
        // is centred at local 5.1, world z 1, spanning -1 to 3. The ball bumper (length 6) is
        // centred at local 6.1, world z 2, spanning -1 to 5.
        foreach (var (name, main, length) in new[] { ("bumper_foot", true, 4f), ("bumper_ball", false, 6f) })
        {
            var bumper = Obj(name, trailer, "bumper", z: 3.1f + length / 2);
            // At 12 wide, each bumper covers x -6 to 6, past both hoops at ±4.
            Box(bumper, 12, 1.3f, length);
            bumper.Add<Bumper_controller>(b =>
            {
                b.UI_link = game;
                b.isMainTrigger = main;
                b.endHoopMaterial = hoopMaterial;
                b.endHoopTextures = Tex("endHoopTextures", 2);
            });
        }
        // P_0 is offset by Math.Sign(x), so right_targs' P_0 lands at x 3 + 1 = 4 and left_targs'
        // at -4, the hoop positions.
        foreach (var (side, x) in new[] { ("right_targs", 3f), ("left_targs", -3f) })
        {
            var targs = Obj(side, trailer, x: x);
            Obj("P_0", targs, x: Math.Sign(x), y: 1.5f, z: 10);
            Obj("P_1", targs, y: -1f, z: 7);
        }
        // Relative to the trailer, (0, -1.75, 4.1) puts groundPT at world (0, 0, 0), the dog's
        // start.
        Obj("groundPT", trailer, y: -1.75f, z: 4.1f);
        trailer.Add<miss_shot_ctrl>();

        // The referee starts 20 behind the origin, and its camera starts disabled.
        var referee = Obj("Ref_prefab", y: 1.5f, z: -20);
        referee.Add<Camera>(c => c.enabled = false);
        referee.Add<Ref_controller>();
        Sprite(Obj("Ref_animation", Obj("Ref", referee)), ("issue_foul", 8, false));

        // The earlier controller is given the dog's transform as Character, and gets no speed
        // trail or UI link. Character_controller gets both instead.
        if (earlier)
            dog.Add<BasketballController>(c =>
            {
                c.MainCamera = cam.transform;
                c.Bumper_trailer = trailer.transform;
                c.InteractiveBall = ball.transform;
                c.Character = dog.transform;
                c.Shadow = shadow.transform;
            });
        else
            dog.Add<Character_controller>(c =>
            {
                c.MainCamera = cam.transform;
                c.Bumper_trailer = trailer.transform;
                c.InteractiveBall = ball.transform;
                c.Shadow = shadow.transform;
                c.SpeedTrail = trail.transform;
                c.UI_link = game;
            });
        Watch.Add(dog.transform);

        // ---- the end hoop ----
        var end = Obj("Hoop_end", z: EndHoopZ);
        Rend(end).sharedMaterial = hoopMaterial;
        // The indicator is at local z -20, world 160, where the StartDunk zone begins.
        var indicator = Obj("DunkStart_indicator", end, z: -20);
        var label = Obj("dunk_label", indicator);
        label.Add<TextMesh>(t => t.text = "DUNK");
        Rend(label);
        var floors = new[] { Obj("floor_clouds", indicator), Obj("floor_street", indicator) };
        foreach (var f in floors) Rend(f);
        indicator.Add<DunkIndicator_control>(d => { d.textFields = new[] { label.GetComponent<TextMesh>() }; d.floorIND = floors.Select(f => f.transform).ToArray(); });
        Obj("TargetPT", end, y: 6.6f, z: -4);
        Obj("Dunk_End", end, y: 4f, z: 2);
        Obj("Particle System", end, y: 3).Add<ParticleSystem>();
        // The zones reach local z 30 at most (KillZone 21 ± 9), so the bone at 31 is just past the
        // last of them, at world z 211.
        Bone(end, true).transform.localPosition = new Vector3(0, 0, 31);   // past the zones: it switches off Hoop_end once passed
        // StartDunk is centred at -14 and 12 deep, so it spans local -20 to -8 (world 160 to 172).
        Zone("StartDunk", end, "StartDunk", 0, -14, 10, 12);
        // Dunk spans local -5 to 5 and KillZone begins at 12. The gap of 7 is longer than the ball
        // bumper's 6.
        Zone("Dunk", end, "Dunk", 0, 0, 10, 10);             // ends more than a bumper length before the KillZone, so leaving it comes first
        Zone("KillZone", end, "KillZone", 0, 21, 10, 18);

        // ---- the level: built by Code_built_level ----
        var root = Obj("root");
        var pickups = Obj("pickups", root);
        // The Interaction_controller lives on a child of root and is handed to Code_built_level.
        var interaction = Obj("interaction", root).Add<Interaction_controller>();
        root.Add<Code_built_level>(l =>
        {
            l.InteractionC = interaction;
            l.StartZ = StartZ;
            l.EndZ = EndZ;
            // The earlier variant places no opponents and passes an empty type list; the other
            // places two, with two type entries.
            l.NumberHoops = 2; l.NumberPickups = 10; l.NumberObstacles = 1; l.NumberOpponents = earlier ? 0 : 2;
            l.OpponentType = earlier ? new string[0] : new[] { "0-false-50", "1-true-50" };
            l.Generate_city = city.transform;
            l.CityScape = backdrop;
            l.pickupPar = pickups.transform;
            l.HoopsT = hoops.Select(h => h.transform).ToArray();
            l.PickupsT = pickup.transform;
            l.ObstaclesT = obstacle.transform;
            l.OpponentsT = defenders.Select(d => d.transform).ToArray();
            l.TeamatesT = mates.Select(m => m.transform).ToArray();
            l.hoopIndicators = new[] { new Material("hoopIndicators 0"), new Material("hoopIndicators 1") };
        });
        root.Add<CloudSetup>(c =>
        {
            c.baseMC = clouds;
            // The base mesh has four vertices and four UVs, all zero.
            c.baseMesh = new Mesh { vertices = new Vector3[4], uv = new Vector2[4] };
        });

        if (earlier)
        {
            // The block sits at x 0 (lane 5), z 30. It has a box the same as a defender's, but no
            // controller, sprite or zone.
            var block = Obj("defender_block", tag: "Oponent", z: 30);
            Box(block, 1, 2, 1, cy: 1);
            Rend(block);
        }

        // scenery culled behind the dog
        var scenery = Obj("scenery");
        // Lamps go at z 20, 40 … 140, seven in all at x -6, tagged Environmental; the loop stops
        // before EndZ 150.
        for (float z = 20; z < EndZ; z += 20) Rend(Obj($"lamp_{z}", scenery, "Environmental", -6, 0, z));
        scenery.Add<Evironment_controller>();
    }

    static Transform Piece(string name)
    {
        var go = Obj(name);
        Rend(go);
        return go.transform;
    }

    /// <summary>A bone pickup; placed ones (at a hoop) stay where they are built.</summary>
    static GameObject Bone(GameObject parent, bool placed)
    {
        // A placed bone gets no tag and layer 0; a loose one is tagged Pickup on layer 8.
        var bone = Obj("Bone", parent, placed ? null : "Pickup");
        bone.layer = placed ? 0 : 8;
        Rend(bone);
        Rend(Obj("Plane", bone));
        Obj("Particle System", bone).Add<ParticleSystem>();
        // The spot stays null for placed bones, so their Pickup_controller gets no jump spot.
        Collider spot = null;
        if (!placed)
        {
            // The JumpSpot zone is centred 3 behind the bone, 6 deep, so it spans local z -6 to 0,
            // ending at the bone. It starts disabled.
            Box(bone, 0.8f, 1f, 0.8f);
            spot = Zone("JumpSpot", bone, "Jump", 0, -3, 9, 6).GetComponent<BoxCollider>();
            spot.enabled = false;
        }
        bone.Add<Pickup_controller>(p =>
        {
            p.placed = placed;
            p.boneMaterials = new[] { new Material("boneMaterials 0"), new Material("boneMaterials 1") };
            p.jumpSpot = spot;
        });
        return bone;
    }

    static GameObject Pickup()
    {
        // The template handed to Code_built_level is this parent object; the bone is its child.
        var pickup = Obj("pickup");
        Bone(pickup, false);
        return pickup;
    }

    /// <summary>A side hoop at x; its Shoot zone carries Hoop_controller and the ball's path points.</summary>
    static GameObject Hoop(string name, float x)
    {
        var hoop = Obj(name, x: x);
        Rend(hoop);
        // inward points toward the centre: the hoop at x -4 gives 1, the one at 4 gives -1.
        float inward = -Math.Sign(x);
        var spot = Zone("Shoot_spot", hoop, "Shoot", 0, 0, 0.5f, 4);
        var points = Obj("ShotPoints", spot);
        // For the hoop at x -4 the points are (1, 1.5, -3), (2, 1.5, -2) and (3, 1.5, -1) from the
        // Shoot spot, which spans z -2 to 2.
        for (int i = 1; i <= 3; i++) Obj($"P_{i}", points, x: inward * i, y: 1.5f, z: i - 4);
        Obj("HoopP", points, y: 3);
        Obj("LandP", points, x: inward * 0.5f, z: 0.5f);
        Obj("DunkP", points, y: 3.2f, z: -0.2f);
        Obj("Particle System", spot, y: 3).Add<ParticleSystem>();
        var shot = Obj("shot_plane_scaler", hoop, x: inward);
        Rend(Obj("shot_Plane", shot));
        var dunk = Obj("dunk_plane_scaler", hoop);
        Rend(Obj("dunk_Plane", dunk));
        // The hoop's bone is a placed one, held 3 up, the height of HoopP.
        var bone = Bone(Obj("Bone_holder", hoop, y: 3), true);
        spot.Add<Hoop_controller>(h => { h.ShotInd = shot.transform; h.DunkInd = dunk.transform; h.BoneT = bone.transform; });
        return hoop;
    }

    /// <summary>A chasing defender (type 0 pairs with a teammate; type 1 jumps) with its foot-move zone.</summary>
    static GameObject Defender(string name, string zone, bool jumper)
    {
        var defender = Obj(name, tag: "Oponent");
        // The box is centred 1 up and 2 high, so it spans y 0 to 2.
        Box(defender, 1, 2, 1, cy: 1);
        Sprite(Obj("oponent_s", defender, y: 1), ("Jump", 6, false));
        // The zone takes its name and tag from the argument ("Fancy" or "Jump") and spans local z
        // -6 to 0, ahead of the defender's box.
        Zone(zone, defender, zone, 0, -3, 9, 6);
        defender.Add<Oponent_controller>(o => o.jumper = jumper);
        return defender;
    }

    /// <summary>Type 2: two hands that hand their messages to the root, and a Score_up gap between them.</summary>
    static GameObject SplitDefender()
    {
        // The root itself has no tag and no collider.
        var defender = Obj("defender_split");
        foreach (var (hand, x) in new[] { ("left_hand", -0.8f), ("right_hand", 0.8f) })
        {
            // The hands are at x ±0.8 and 0.6 wide, so their inner edges are at ±0.5. The 0.8-wide
            // Score_up box (±0.4) fits between them with 0.1 to spare on each side.
            var h = Obj(hand, defender, "Oponent", x, 1);
            Box(h, 0.6f, 2, 1);
            Rend(h);
            h.Add<Dual_Indicator_control>();
        }
        var gap = Obj("Score_up", defender, "Score_up", y: 0.5f);
        Box(gap, 0.8f, 1, 1);
        Zone("Fancy", defender, "Fancy", 0, -3, 9, 6);
        defender.Add<Dual_Oponent_controller>();
        return defender;
    }

    static GameObject TeamMate(string name, float x)
    {
        var mate = Obj(name, tag: "TeamMate", x: x);
        // The teammate's sprite renderer starts disabled.
        Sprite(Obj("TeamMate_s", mate, y: 1), ("Catch", 6, false)).GetComponent<Renderer>().enabled = false;
        // The pass zone is 1 wide and spans local z -5 to 1.
        Zone("Pass_spot", mate, "Pass", 0, -2, 1, 6);
        Obj("PassTarget", mate, y: 1.5f);
        mate.Add<TeamMate_controller>();
        return mate;
    }
}
