// Stand-in for Unity's engine (UnityEngine): the player loop and scenes (EngineHost), Time, Input, Debug, Application, PlayerPrefs, Resources, Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // What Unity's player does around the scripts: scenes, frames, messages, invokes, coroutines, triggers, destroys.
    public static class EngineHost
    {
        class InvokeEntry { public MonoBehaviour target; public string method; public float due, rate; public bool done; }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static HashSet<long> overlaps = new HashSet<long>();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        static readonly List<(KeyCode key, bool down)> keyEvents = new List<(KeyCode, bool)>();
        static string pendingScene;
        internal static bool building;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();

        public static List<GameObject> objects { get; } = new List<GameObject>();
        public static List<string> log { get; } = new List<string>();
        public static List<Exception> exceptions { get; } = new List<Exception>();
        public static bool quit { get; internal set; }
        public static string sceneName { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Destroys every live object now, builds the registered scene, then runs Awake of every active object.
        public static void LoadScene(string name)
        {
            var build = scenes[name];
            DestroyAll();
            sceneName = name;
            building = true;
            try { build(); } finally { building = false; }
            foreach (var go in objects.ToList()) if (!go.destroyed) GameObject.AwakeObject(go);
            DestroyDue(); // singletons that destroyed themselves in Awake go before the first frame
        }

        internal static void QueueLoad(string name) => pendingScene = name;

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NewFrame(keyEvents);
            keyEvents.Clear();

            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in behaviours.ToList())
                    if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = any = true; Send(b, "Start"); }
            }
            foreach (var b in behaviours.Where(b => b.started && b.isActiveAndEnabled).ToList())
                if (b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            foreach (var c in coroutines.ToList())
            {
                coroutines.Remove(c);
                if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy) Step(c);
            }
            foreach (var b in behaviours.Where(b => b.started && b.isActiveAndEnabled).ToList())
                if (b.isActiveAndEnabled) Send(b, "LateUpdate");
            // Triggers are checked here, after LateUpdate, whereas Unity runs its 2D physics and
            // sends OnTriggerEnter2D in the fixed-step phase before Update.
            Triggers();
            DestroyDue();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Debug.Log("[scene] " + name);
                LoadScene(name);
            }
        }

        // Frames of 1/60 s until the seconds have passed; stops once Application.Quit was called.
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n && !quit; i++) RunFrame(1f / 60f);
        }

        public static void PressKey(KeyCode key) => keyEvents.Add((key, true));
        public static void ReleaseKey(KeyCode key) => keyEvents.Add((key, false));

        public static void Reset()
        {
            DestroyAll();
            sceneName = null;
            log.Clear();
            exceptions.Clear();
            keyEvents.Clear();
            Input.held.Clear();
            Input.NewFrame(keyEvents);
            quit = false;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        static void DestroyAll()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            overlaps.Clear();
            pendingScene = null;
        }

        // ---- messages ----
        // Found by name, private or public, walking up the base classes; the most derived wins.
        static (MethodInfo m, int args) FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = (m, m?.GetParameters().Length ?? 0);
        }

        // Calls a message or an invoked method, as Unity does; an exception is logged and counted.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var (m, n) = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : new[] { arg }, null) is IEnumerator e) StartCoroutine(b, e);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- invokes (scaled time) ----
        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float rate) =>
            invokes.Add(new InvokeEntry { target = b, method = method, due = Time.time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            foreach (var e in invokes.Where(e => e.target == (object)b && (method == null || e.method == method))) e.done = true;
            invokes.RemoveAll(e => e.done);
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.OrderBy(e => e.due).ToList())
            {
                if (e.done || e.due > Time.time) continue;
                if (e.target.destroyed) { e.done = true; continue; }
                if (e.rate > 0) e.due += e.rate; else e.done = true;
                Send(e.target, e.method);
            }
            invokes.RemoveAll(e => e.done);
        }

        // ---- coroutines: run to the first yield at once; a finished WWW goes on at once, anything else waits a frame ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                while (c.routine.MoveNext())
                    if (!(c.routine.Current is WWW w && w.isDone)) { coroutines.Add(c); return; }
            }
            catch (Exception e) { Report(e); }
        }

        // ---- triggers: colliders whose world boxes begin to overlap, at least one a trigger ----
        static void Triggers()
        {
            var live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(c => (c, b: c.bounds)).ToList();
            var now = new HashSet<long>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, ab) = live[i];
                    var (b, bb) = live[j];
                    // Only the trigger flag is checked here, while Unity also needs a Rigidbody2D
                    // on one of the two colliders. Only enter messages are ever sent: this host
                    // has no OnTriggerStay2D or OnTriggerExit2D.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    // Every collider counts as its axis-aligned bounds, so circles and rotated
                    // shapes report overlaps that Unity's physics, which tests the real shapes,
                    // would not.
                    if (ab.min.x >= bb.max.x || bb.min.x >= ab.max.x || ab.min.y >= bb.max.y || bb.min.y >= ab.max.y) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    if (!overlaps.Contains(key)) enters.Add((a, b));
                }
            overlaps = now;
            foreach (var (a, b) in enters)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed) return;
            foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (!mb.destroyed) Send(mb, "OnTriggerEnter2D", other);
        }

        // ---- destroys ----
        internal static void QueueDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void DestroyDue()
        {
            var due = destroys.Where(d => d.due <= Time.time).ToList();
            destroys.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) Remove(c, false);
                go.destroyed = true;
                objects.Remove(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c) { if (!(c is Transform)) Remove(c, true); } // a transform goes only with its object
            else obj.destroyed = true;
        }

        static void Remove(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            c.destroyed = true;
            if (detach) c.gameObject.components.Remove(c);
            if (c is MonoBehaviour b) behaviours.Remove(b);
            if (c is Collider2D col) colliders.Remove(col);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { A, D, E, Q, S, W, Space, UpArrow, LeftArrow, RightArrow, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void NewFrame(List<(KeyCode key, bool down)> events)
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in events)
            {
                if (press) { down.Add(key); held.Add(key); }
                else { up.Add(key); held.Remove(key); }
            }
        }

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var line = message?.ToString() ?? "Null";
            Console.WriteLine(line);
            EngineHost.log.Add(line);
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whereas Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed identifier here. Unity returns the bundle identifier set in the player settings.
        /// </summary>
        public static string identifier => "com.example.game";
        /// <summary>
        /// Always reports a local network here, unlike Unity, which reports the device's current
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only logs the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[url] " + url);
        /// <summary>
        /// Logs and sets the flag that makes EngineHost.Run stop, while Unity closes the player
        /// application.
        /// </summary>
        public static void Quit() { Debug.Log("[quit]"); EngineHost.quit = true; }
    }

    // In memory; kept in the file that the PLAYERPREFS environment variable names, when it is set.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string file;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                file = Environment.GetEnvironmentVariable("PLAYERPREFS");
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var value = Unescape(p[2]);
                        data[Unescape(p[0])] = p[1] == "int" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return data;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }

        static void Save()
        {
            if (string.IsNullOrEmpty(file)) return;
            File.WriteAllLines(file, data.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int ? "int" : "string") + "\t"
                + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    /// <summary>
    /// Load ignores the requested type and can only give a Sprite, or null when no PNG of that path
    /// ships beside the program. Unity returns an asset of the requested type from the build's
    /// Resources folders.
    /// </summary>
    public static class Resources
    {
        // A Sprite named after the path when Resources/PATH.png ships beside the program.
        public static Object Load(string path, Type systemTypeInstance) =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        /// <summary>
        /// The maximum is never returned here because NextDouble stays below 1, while Unity's float
        /// Range includes both ends.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the current frame.
        public static void LoadScene(string sceneName) => EngineHost.QueueLoad(sceneName);
    }
}
