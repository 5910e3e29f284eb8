// Stand-in for the Unity engine's services (Time, Input, Screen, Application, Debug, PlayerPrefs,
// Resources, WWW, WWWForm, Physics) and its plain components (Renderer, Material, Texture, Font,
// AudioClip, AudioSource, TextMesh, TextAsset, Mesh, MeshFilter, ParticleSystem, Animation, Camera,
// Collider, BoxCollider, the iPhoneKeyboard types). Unity cannot be had here; nothing is rendered
// or heard: these hold the state that the game's scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// A fixed step from the engine, not the measured length of the last frame as in Unity.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Setting this changes nothing in this stub, where steps are always fixed; in Unity it
        /// makes time advance by 1/captureFramerate per frame.
        /// </summary>
        public static int captureFramerate;
        internal static void Advance() { frameCount++; time = frameCount * Engine.FrameTime; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>Axes and buttons are set by the host; a button press lasts one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void PressButton(string name) => down.Add(name);
        /// <summary>
        /// An axis never set gives 0 here; Unity throws an ArgumentException for an axis not set up
        /// in its input settings.
        /// </summary>
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        /// <summary>
        /// A name never pressed gives false here, where Unity throws for a button not set up in its
        /// input settings.
        /// </summary>
        public static bool GetButtonDown(string name) => down.Contains(name);
        internal static void EndFrame() => down.Clear();
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>From the setting DUNK_SAVE_DIR, else a folder under the temp directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("DUNK_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "dunk-save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); Engine.pendingLoad = name; }
        /// <summary>
        /// Only logs the URL in this stub; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        /// <summary>Writes a blank placeholder PNG (nothing is rendered here).</summary>
        public static void CaptureScreenshot(string filename)
        {
            var dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, BlankPng);
        }
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    }

    public static class Debug
    {
        /// <summary>Where log lines go; standard output unless the host points it elsewhere.</summary>
        public static Action<string> Sink = s => Console.WriteLine(s);
        public static void Log(object message) => Sink("[log] " + message);
        public static void LogError(object message) => Sink("[error] " + message);
        public static void LogException(Exception e) => Sink("[exception] " + e);
    }

    /// <summary>Kept in prefs.txt in the persistent folder, so a second start remembers them.</summary>
    public static class PlayerPrefs
    {
        static string File_ => Path.Combine(Application.persistentDataPath, "prefs.txt");
        static Dictionary<string, string> Load()
        {
            var d = new Dictionary<string, string>();
            if (File.Exists(File_))
                foreach (var line in File.ReadAllLines(File_))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) d[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                }
            return d;
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m =>
            m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
        static void Set(string key, string value)
        {
            var d = Load();
            d[key] = value;
            File.WriteAllLines(File_, d.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
        /// <summary>
        /// Each get reads the whole file and each set rewrites it at once, where Unity keeps prefs
        /// in memory until Save or quit.
        /// </summary>
        public static string GetString(string key, string defaultValue) => Load().TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// Values are stored as text, so a numeric string saved with SetString reads back as an int
        /// here, where Unity's GetInt gives the default for a key holding a string.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Load().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;name&gt;.xml (or .txt) beside the program; null when missing.</summary>
        public static Object Load(string path)
        {
            foreach (var ext in new[] { ".xml", ".txt" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
        public Hashtable headers => new Hashtable { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    /// <summary>A real HTTP form POST in the background.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    var content = new ByteArrayContent(postData);
                    // Only Content-Type is taken from headers here; Unity sends every header in
                    // the table.
                    content.Headers.TryAddWithoutValidation("Content-Type", (headers?["Content-Type"] as string) ?? "application/x-www-form-urlencoded");
                    var r = await client.PostAsync(url, content);
                    text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }
    }

    // ---- plain components and assets ----

    public class Texture : Object
    {
        public int width = 1, height = 1;
        public Texture() { }
        public Texture(string name) { this.name = name; }
    }
    public class Font : Object { public Font() { } public Font(string name) { this.name = name; } }
    public class AudioClip : Object { public float length = 1f; public AudioClip() { } public AudioClip(string name) { this.name = name; } }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material() { }
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material("default");
        bool instanced;
        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial.name) { mainTexture = sharedMaterial.mainTexture, color = sharedMaterial.color };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class TextMesh : Component { public string text = string.Empty; }

    /// <summary>Records what was played: nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public int playCount;
        float endsAt = -1;
        public bool isPlaying => endsAt >= 0 && (loop || Time.time < endsAt);
        public void Play() { endsAt = Time.time + (clip?.length ?? 0f); playCount++; }
        public void Stop() => endsAt = -1;
    }

    /// <summary>isPlaying stays true for duration seconds after Play.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float endsAt = -1;
        public bool isPlaying => endsAt >= 0 && Time.time < endsAt;
        public void Play() => endsAt = Time.time + duration;
        public void Stop() => endsAt = -1;
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Always true in this stub; Unity returns false when the object has no clip of that name.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects.Where(o => o.active && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        /// <summary>A pinhole camera looking down its forward axis; screen (0,0) is the lower left.</summary>
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (screen.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height;
            float ny = (screen.y / Screen.height * 2 - 1) * t;
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 worldCenter => transform.position + Vector3.Scale(center, transform.lossyScale);
        internal Vector3 worldSize { get { var s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal Vector3 worldMin => worldCenter - worldSize / 2;
        internal Vector3 worldMax => worldCenter + worldSize / 2;
    }

    public static class Physics
    {
        /// <summary>Slab test against the enabled box colliders of active objects; the nearest hit wins. As in Unity, layer 2 (Ignore Raycast) is left out.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            float best = distance;
            bool found = false;
            foreach (var b in Engine.LiveBoxes())
            {
                Vector3 min = b.worldMin, max = b.worldMax;
                if (b.gameObject.layer == 2) continue;
                // tmin starts at 0, so a ray whose origin lies inside a box hits it at distance 0;
                // Unity's raycast does not detect a collider that contains the ray's origin.
                float tmin = 0, tmax = best;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) miss = true; continue; }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss) continue;
                best = tmin; found = true;
                hit = new RaycastHit { collider = b };
            }
            return found;
        }
    }

    public enum iPhoneKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
    public class iPhoneKeyboard
    {
        public string text = string.Empty;
        public bool active, done;
    }
}
