// The start: a short console host that does the engine's part. It builds the scene the game asks for
// (Scenes.cs), steps the stand-in engine's frames, takes typed commands and prints what the GUI drew.
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
    /// <summary>Points the game at the leaderboard setting and loads the first scene.</summary>
    public static void Start(string scene)
    {
        Identity.serverLocation = Environment.GetEnvironmentVariable("DUNK_SERVER") ?? "http://127.0.0.1:8787/";
        var seed = Environment.GetEnvironmentVariable("DUNK_SEED");
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.seed = int.Parse(seed);
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadScene(scene);
        Run(1);
    }

    /// <summary>Steps n frames; before each, web requests in flight are let finish, so a run goes the same way every time.</summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            var clock = Stopwatch.StartNew();
            while (Engine.Busy && clock.ElapsedMilliseconds < 15000) Thread.Sleep(2);
            Engine.Step();
        }
    }

    /// <summary>One typed command; false for quit.</summary>
    public static bool Command(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1] : string.Empty;
        switch (parts[0])
        {
            case "click":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                GUI.Click(xy[0], xy[1]);
                Run(1);
                break;
            case "type": GUI.Type(arg); Run(1); break;
            case "axis":
                var av = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.SetAxis(av[0], float.Parse(av[1], System.Globalization.CultureInfo.InvariantCulture));
                Run(1);
                break;
            case "tilt":
                var tilt = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                Input.acceleration = new Vector3(tilt[0], tilt[1], 0);
                Run(1);
                break;
            case "jump": Input.PressButton("Jump"); Run(1); break;
            case "touch":
                var txy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                Input.touches = new[] { new Touch { position = new Vector2(txy[0], UnityEngine.Screen.height - txy[1]) } };
                Run(1);
                Input.touches = new Touch[0];
                break;
            case "send":
                // the object's name may hold spaces: the longest run of leading words that names an object
                var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int n = Enumerable.Range(1, words.Length - 1).Reverse().First(k => k == 1 || GameObject.Find(string.Join(" ", words.Take(k))) != null);
                var target = GameObject.Find(string.Join(" ", words.Take(n)));
                var sv = words.Skip(n).ToArray();
                if (sv.Length > 1) target.SendMessage(sv[0], Value(string.Join(" ", sv.Skip(1)))); else target.SendMessage(sv[0]);
                Run(1);
                break;
            case "run": Run(arg == string.Empty ? 1 : int.Parse(arg)); break;
            case "quit": return false;
            default: Console.WriteLine("commands: click X Y | type TEXT | axis NAME VALUE | tilt X Y | jump | touch X Y | send OBJECT MESSAGE [VALUE] | run N | quit"); break;
        }
        return true;
    }

    static object Value(string text) =>
        bool.TryParse(text, out var b) ? b : int.TryParse(text, out var i) ? i
        : float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : (object)text;

    /// <summary>What the GUI drew in the last frame and the text meshes that are shown.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine($"--- {Engine.LoadedScene}  frame {Time.frameCount}  t={Time.time:0.00}s");
        foreach (var e in GUI.LastFrame) sb.AppendLine("  " + e);
        foreach (var w in Scenes.Watch.Where(w => w.gameObject.active))
        {
            var sprite = w.GetComponent<PackedSprite>();
            var box = sprite != null ? w.GetComponent<BoxCollider>() : null;
            sb.AppendLine($"  {w.name} at {w.position}" + (sprite != null ? $" playing {sprite.GetCurAnim()?.name ?? "-"}" : "") + (box != null ? $" box {box.size}" : ""));
        }
        foreach (var go in Engine.SceneObjects.Where(o => o.active))
        {
            var tm = go.GetComponent<TextMesh>();
            if (tm != null && (go.renderer == null || go.renderer.enabled)) sb.AppendLine($"  TextMesh {go.name}: {tm.text}");
            if (go.tag == "buttons") sb.AppendLine($"  3D button {go.name}: {go.renderer.sharedMaterial.mainTexture.name} at {OnScreen(go.transform.position)}");
        }
        return sb.ToString();
    }

    /// <summary>Where a point shows in the main camera, in the same top-left layout coordinates as click and touch.</summary>
    public static Vector2 OnScreen(Vector3 point)
    {
        var cam = Camera.main;
        var q = cam.transform.rotation;
        var d = new Quaternion(-q.x, -q.y, -q.z, q.w) * (point - cam.transform.position);
        float t = (float)Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
        return new Vector2((d.x / d.z / (t * aspect) + 1) / 2 * UnityEngine.Screen.width, (1 - (d.y / d.z / t + 1) / 2) * UnityEngine.Screen.height);
    }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Main_menu");
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            bool go;
            try { go = Command(line); }
            catch (Exception e) { Console.WriteLine("bad command: " + e.Message); continue; }
            if (!go) break;
            Console.Write(Screen());
        }
    }
}
