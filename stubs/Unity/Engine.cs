// Stand-in for the Unity engine's player loop: not part of Unity's API but the part a host program
// drives. It keeps the scene's objects, wakes and starts behaviours, steps one fixed frame of 0.02 s
// (FixedUpdate, trigger overlaps, mouse, Update, coroutines, invokes, OnGUI), copies prefabs and loads scenes
// through a loader the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>While true, new GameObjects are prefabs: kept out of the scene until Instantiate copies them.</summary>
        public static bool BuildingPrefab;
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneLoader;
        public static string LoadedScene { get; private set; }
        internal static string pendingLoad;
        static bool loading;
        static readonly List<Component> toWake = new List<Component>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, Coroutine handle)> coroutines = new List<(MonoBehaviour, IEnumerator, Coroutine)>();
        static readonly List<(MonoBehaviour owner, string method, float next, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        public static IEnumerable<GameObject> SceneObjects => Objects;

        /// <summary>Empties the scene and builds the named one; Awake runs once the whole scene is built.</summary>
        public static void LoadScene(string name)
        {
            // Every object is dropped here, including ones Unity would keep across a load through
            // DontDestroyOnLoad; all pending coroutines, invokes and trigger contacts go with
            // them.
            Objects.Clear(); coroutines.Clear(); invokes.Clear(); touching.Clear(); toWake.Clear();
            LoadedScene = name;
            loading = true;
            try { SceneLoader?.Invoke(name); }
            finally { loading = false; }
            foreach (var c in toWake.ToArray()) Wake(c);
            toWake.Clear();
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || !c.gameObject.inScene || !c.gameObject.active) return;
            if (loading) { if (!toWake.Contains(c)) toWake.Add(c); return; }
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static IEnumerable<MonoBehaviour> Live() => Objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
        static bool Runs(MonoBehaviour mb) => mb.enabled && mb.gameObject.active && mb.gameObject.inScene;

        /// <summary>One frame: Start for new behaviours, FixedUpdate, triggers, Update, coroutines, invokes, OnGUI, then a pending level load.</summary>
        public static void Step()
        {
            foreach (var mb in Live()) if (!mb.started && mb.awoken && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in Live()) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate");
            Triggers();
            if (GUI.ClickPoint is Vector2 mouse) MouseDrag(mouse);
            // Unity follows the Update pass with a LateUpdate pass; this loop has no LateUpdate
            // pass, so a script's LateUpdate is never called.
            foreach (var mb in Live()) if (mb.started && Runs(mb)) Call(mb, "Update");
            StepCoroutines();
            StepInvokes();
            // As in Unity, a click is handled in an event pass of OnGUI before the repaint pass that is recorded.
            if (GUI.HasClick) { GUI.BeginFrame(); foreach (var mb in Live()) if (mb.started && Runs(mb)) Call(mb, "OnGUI"); GUI.DropClick(); }
            GUI.BeginFrame();
            foreach (var mb in Live()) if (mb.started && Runs(mb)) Call(mb, "OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            Time.Advance();
            if (pendingLoad != null) { var n = pendingLoad; pendingLoad = null; LoadScene(n); }
        }

        static MethodInfo[] Methods(Type t, string name)
        {
            if (!methodCache.TryGetValue((t, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var tt = t; tt != null && tt != typeof(MonoBehaviour); tt = tt.BaseType)
                    list.AddRange(tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[(t, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls a lifecycle method by name; one returning IEnumerator runs as a coroutine.</summary>
        static void Call(MonoBehaviour mb, string name)
        {
            var m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            Run(mb, m, new object[0]);
        }

        static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator routine) StartCoroutine(mb, routine);
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                var ms = Methods(mb.GetType(), name);
                MethodInfo m = null;
                if (hasValue && value != null)
                    m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Convertible(value, x.GetParameters()[0].ParameterType));
                if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null && hasValue && value == null) m = ms.FirstOrDefault(x => !x.GetParameters()[0].ParameterType.IsValueType);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? new object[0]
                    : new[] { value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value is Enum ? Convert.ToInt32(value) : value, m.GetParameters()[0].ParameterType) };
                Run(mb, m, args);
            }
            // Unity's SendMessage, with its default of requiring a receiver, reports a missing
            // receiver as an error; this stub only writes a plain log line and goes on.
            if (!received) Debug.Log($"SendMessage {name} has no receiver on {go.name}");
        }

        static bool Convertible(object v, Type t) =>
            (v is IConvertible) && (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)) && !(v is string && t != typeof(string));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var handle = new Coroutine();
            coroutines.Add((owner, routine, handle));
            if (!Advance(routine)) { handle.done = true; coroutines.RemoveAt(coroutines.Count - 1); }
            return handle;
        }

        static bool Advance(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        /// <summary>
        /// Only a WWW still loading or a Coroutine not yet done holds a routine back; any other
        /// yielded value, including a timed wait that Unity would honour, lets the routine resume
        /// on the next frame.
        /// </summary>
        static bool Waiting(object current) => current switch
        {
            WWW w => !w.isDone,
            Coroutine c => !c.done,
            _ => false
        };

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner.gameObject.inScene || !c.owner.gameObject.active || Waiting(c.routine.Current)) continue;
                if (!Advance(c.routine)) { c.handle.done = true; coroutines.Remove(c); }
            }
        }

        /// <summary>True while a coroutine waits on a web request in flight; the host lets it finish before the next frame.</summary>
        public static bool Busy => coroutines.Any(c => c.routine.Current is WWW w && !w.isDone);

        internal static void Invoke(MonoBehaviour mb, string name, float delay, float rate) => invokes.Add((mb, name, Time.time + delay, rate));

        static void StepInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (Time.time + 1e-4f < inv.next || !Runs(inv.owner)) continue;
                invokes[i] = (inv.owner, inv.method, inv.next + Math.Max(inv.rate, FrameTime), inv.rate);
                Call(inv.owner, inv.method);
            }
        }

        // ---- physics: box triggers ----

        internal static IEnumerable<BoxCollider> LiveBoxes() =>
            Objects.Where(o => o.active).SelectMany(o => o.components).OfType<BoxCollider>().Where(b => b.enabled);

        static void Triggers()
        {
            var boxes = LiveBoxes().Select(b => (box: b, min: b.worldMin, max: b.worldMax)).OrderBy(b => b.min.z).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length && boxes[j].min.z <= boxes[i].max.z; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    // Unity sends trigger messages only when one of the two colliders has a
                    // Rigidbody; this stub asks for no Rigidbody, only that one box is a trigger.
                    // Here the overlap is tested as axis-aligned boxes between BoxColliders only.
                    if (!a.box.isTrigger && !b.box.isTrigger) continue;
                    if (a.box.gameObject == b.box.gameObject) continue;
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                    now.Add(Key(a.box, b.box));
                }
            foreach (var p in now.ToArray())
            {
                string msg = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(p.Item1, p.Item2, msg);
            }
            foreach (var p in touching.ToArray())
                if (!now.Contains(p) && p.Item1.enabled && p.Item2.enabled && p.Item1.gameObject.active && p.Item2.gameObject.active)
                    Notify(p.Item1, p.Item2, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetHashCode() <= b.GetHashCode() ? (a, b) : (b, a);

        static void Notify(Collider a, Collider b, string msg)
        {
            CallWith(a.gameObject, msg, b);
            CallWith(b.gameObject, msg, a);
        }

        static void CallWith(GameObject go, string msg, Collider other)
        {
            if (!go.active) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.enabled) continue;
                var m = Methods(mb.GetType(), msg).FirstOrDefault(x => x.GetParameters().Length == 1);
                if (m != null) Run(mb, m, new object[] { other });
            }
        }

        /// <summary>A click is the mouse held for a frame: OnMouseDrag to the object whose collider the main camera's ray through the point (top-left layout) meets first.</summary>
        static void MouseDrag(Vector2 point)
        {
            var cam = Camera.main;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(new Vector3(point.x, Screen.height - point.y, 0)), out var hit, 1000f)) return;
            // A click here sends OnMouseDrag alone, for a single frame; Unity would also send
            // OnMouseDown and OnMouseUp around it, and this stub never sends them.
            foreach (var mb in hit.collider.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToArray()) Call(mb, "OnMouseDrag");
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(src.transform, null, map).gameObject;
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position ?? src.transform.position;
            copy.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var t in copy.transform.SelfAndDescendants().ToArray())
            {
                Objects.Add(t.gameObject);
                t.gameObject.inScene = true;
            }
            foreach (var t in copy.transform.SelfAndDescendants().ToArray())
                foreach (var c in t.gameObject.components.ToArray()) Wake(c);
            return original is Component ? (Object)map[original] : copy;
        }

        static Transform Clone(Transform src, Transform parent, Dictionary<object, object> map)
        {
            bool prefab = BuildingPrefab;
            BuildingPrefab = true;
            var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            BuildingPrefab = prefab;
            go.active = src.gameObject.active;
            map[src.gameObject] = go;
            map[src] = go.transform;
            go.transform.localPosition = src.localPosition;
            go.transform.rotation = src.rotation;
            go.transform.localScale = src.localScale;
            if (parent != null) { go.transform.parent = parent; go.transform.localPosition = src.localPosition; }
            foreach (var c in src.gameObject.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.children) Clone(child, go.transform, map);
            return go.transform;
        }

        /// <summary>Engine types copy every field; scripts copy what Unity serializes (public, not NonSerialized).</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly || IsStubAssembly(from.GetType());
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour)) continue;
                    bool serialized = f.IsPublic && !f.IsNotSerialized || f.GetCustomAttribute<SerializeField>() != null;
                    if (!engineType && !serialized && t != typeof(Behaviour)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool IsStubAssembly(Type t) => t.Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Any(a => a.Key == "EngineStandIn");

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is System.Array arr && !(v is string))
            {
                var n = (System.Array)arr.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(arr.GetValue(i), map), i);
                return n;
            }
            // Only ICloneable values get their own copy. A plain serializable class instance that
            // is not ICloneable, such as a GUIStyle, is kept by reference, so the copy and the
            // prefab share it. In Unity, Instantiate gives the copy its own instance of such a
            // value.
            if (v is ICloneable c && !(v is string) && !(v is Object)) return map[v] = c.Clone();
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
