// Stand-in for Unity's runtime services (not the real engine): Time, Input, Screen, Camera, PlayerPrefs,
// Resources, TextAsset, SceneManager, Application, Debug, Event - only what the game's scripts call -
// plus the stand-in-only class Runtime, through which the player and the tests run scenes and frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Runtime
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static string pendingScene;
        private static HashSet<GameObject> hovered = new HashSet<GameObject>();

        // Set by the player: builds the named scene's objects.
        public static Action<string> SceneBuilder;
        public static string ActiveSceneName { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        // At once: destroys the current scene's objects (OnDisable/OnDestroy), then builds the named scene.
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (var go in Engine.SceneObjects())
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.lcEnabled) { Engine.StopCoroutines(mb, x => true); mb.lcEnabled = false; Engine.Call(mb, "OnDisable"); }
            foreach (var go in Engine.SceneObjects())
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Call(mb, "OnDestroy");
            DropScene();
            ActiveSceneName = name;
            SceneBuilder?.Invoke(name);
        }
        internal static void RequestLoadScene(string name)
        {
            if (Engine.inFrame) pendingScene = name; else LoadScene(name);
        }

        // The prefab (and its children) leaves the scene: never updated, found or destroyed by a scene load.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.transform.parentT != null) { prefab.transform.parentT.children.Remove(prefab.transform); prefab.transform.parentT = null; }
            Engine.RemoveRoot(prefab);
            foreach (var g in Engine.Tree(prefab))
            {
                g.inScene = false;
                foreach (var c in g.comps) if (c is MonoBehaviour mb) Engine.StopCoroutines(mb, x => true);
            }
            Engine.Prune();
            prefabs[path] = prefab;
        }
        internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out var p) ? p : null;

        public static void Frame(float deltaTime)
        {
            Engine.inFrame = true;
            try
            {
                Time.frameCount++;
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                // Start, in creation order, until no new behaviour needs it.
                for (bool any = true; any;)
                {
                    any = false;
                    foreach (var mb in Engine.toStart.ToArray())
                    {
                        if (mb.started || !Engine.Alive(mb) || !mb.enabled || !mb.go.activeInHierarchy || !mb.awoken) continue;
                        mb.started = true;
                        any = true;
                        Engine.Call(mb, "Start");
                    }
                    Engine.toStart.RemoveAll(mb => mb.started);
                }
                foreach (var mb in Engine.behaviours.ToArray())
                    if (mb.started && Engine.Method(mb.GetType(), "Update") != null && Engine.Alive(mb) && mb.enabled && mb.go.activeInHierarchy)
                        Engine.Call(mb, "Update");
                Gui(new Event { type = EventType.Repaint });
                Engine.StepCoroutines(false);
                Engine.StepCoroutines(true);
                Engine.ProcessDestroys();
                Engine.Prune();
                if (pendingScene != null) LoadScene(pendingScene);
            }
            finally
            {
                Engine.inFrame = false;
                Input.mouseDown = Input.mouseUp = false;
            }
        }

        public static void MouseDown(float x, float y)
        {
            Input.mouseDown = Input.mouseHeld = true;
            Input.mousePos = new Vector3(x, y, 0);
        }
        public static void MouseUp(float x, float y)
        {
            Input.mouseUp = true;
            Input.mouseHeld = false;
            Input.mousePos = new Vector3(x, y, 0);
        }
        // Also dispatches pointer enter/exit and OnMouseOver/OnMouseExit to UI objects whose screen rectangle
        // the point is over/leaves.
        public static void MouseMove(float x, float y)
        {
            Input.mousePos = new Vector3(x, y, 0);
            var p = new Vector2(x, y);
            var now = new HashSet<GameObject>();
            foreach (var go in Engine.SceneObjects())
                if (go.transform is RectTransform rt && go.activeInHierarchy && rt.ScreenRect().Contains(p)) now.Add(go);
            var data = new PointerEventData(EventSystem.currentOrNull) { position = p };
            foreach (var go in hovered)
                if (!now.Contains(go) && go != null && go.activeInHierarchy)
                {
                    foreach (var h in go.GetComponents<IPointerExitHandler>()) if (Usable(h)) h.OnPointerExit(data);
                    foreach (var mb in go.GetComponents<MonoBehaviour>()) if (Usable(mb)) Engine.Call(mb, "OnMouseExit");
                }
            foreach (var go in Engine.SceneObjects())
                if (now.Contains(go))
                {
                    if (!hovered.Contains(go))
                        foreach (var h in go.GetComponents<IPointerEnterHandler>()) if (Usable(h)) h.OnPointerEnter(data);
                    foreach (var mb in go.GetComponents<MonoBehaviour>()) if (Usable(mb)) Engine.Call(mb, "OnMouseOver");
                }
            hovered = now;
        }
        private static bool Usable(object h) => !(h is Behaviour b) || (b.enabled && b.gameObject.activeInHierarchy);

        // Delivers a KeyDown then a KeyUp event to OnGUI of every active and enabled behaviour.
        public static void Key(KeyCode key, bool shift)
        {
            foreach (var type in new[] { EventType.KeyDown, EventType.KeyUp })
                Gui(new Event { type = type, keyCode = key, shift = shift });
        }

        // OnGUI of every active and enabled behaviour with this event; as in Unity, each frame has a Repaint.
        private static void Gui(Event e)
        {
            Event.current = e;
            foreach (var mb in Engine.behaviours.ToArray())
                if (Engine.Alive(mb) && mb.enabled && mb.go.activeInHierarchy && Engine.Method(mb.GetType(), "OnGUI") != null)
                    Engine.Call(mb, "OnGUI");
            Event.current = null;
        }

        public static IEnumerable<GameObject> AllSceneObjects() => Engine.SceneObjects();

        // For tests: drops the scene without calling anything; prefabs stay registered.
        public static void Reset()
        {
            DropScene();
            ActiveSceneName = "";
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.mouseDown = Input.mouseUp = Input.mouseHeld = false;
            Input.mousePos = Vector3.zero;
            QuitRequested = false;
            Event.current = null;
        }

        private static void DropScene()
        {
            foreach (var go in Engine.SceneObjects())
            {
                go.destroyed = true;
                foreach (var c in go.comps) c.destroyed = true;
            }
            Engine.roots.Clear();
            Engine.behaviours.Clear();
            Engine.toStart.Clear();
            Engine.cameras.Clear();
            foreach (var c in Engine.coroutines) c.done = true;
            Engine.coroutines.Clear();
            Engine.toDestroy.Clear();
            pendingScene = null;
            hovered = new HashSet<GameObject>();
            EventSystem.ClearCurrent();
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool mouseDown, mouseHeld, mouseUp;
        internal static Vector3 mousePos;
        /// <summary>
        /// Only the left button (0) is simulated. Buttons 1 and 2, which Unity reports for the
        /// right and middle buttons, always give false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static Vector3 mousePosition => mousePos;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 pixels, while Unity reports the current window or
        /// display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    // Orthographic only; looks along +z, no rotation.
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Setting orthographic to false changes nothing here, since every conversion below still
        /// uses orthographic math. Unity switches to a perspective projection.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public static Camera main
        {
            get
            {
                // Unity's Camera.main returns only an enabled camera tagged MainCamera and gives
                // null otherwise. This stub falls back to a camera named "Main Camera" and then to
                // any active, enabled camera.
                Camera named = null, any = null;
                foreach (var c in Engine.cameras)
                {
                    if (c.destroyed || !c.go.inScene || !c.isActiveAndEnabled) continue;
                    if (c.go.CompareTag("MainCamera")) return c;
                    if (named == null && c.go.name == "Main Camera") named = c;
                    if (any == null) any = c;
                }
                return named ?? any;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;
        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2f * orthographicSize) + 0.5f, w.z - c.z);
        }
    }

    // Kept in a JSON file so they survive a restart.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;
        private static string filePath;

        // Stand-in only: where the prefs are kept. Setting it drops the in-memory cache.
        public static string FilePath
        {
            get
            {
                if (filePath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                    filePath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "ArithmeticConstructor", "playerprefs.json");
                }
                return filePath;
            }
            set { filePath = value; data = null; }
        }

        private static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                        foreach (var kind in new[] { "ints", "floats", "strings" })
                            if (doc.RootElement.TryGetProperty(kind, out var sect))
                                foreach (var p in sect.EnumerateObject())
                                    data[p.Name] = kind == "ints" ? p.Value.GetInt32() : kind == "floats" ? p.Value.GetSingle() : (object)p.Value.GetString();
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return data;
            }
        }

        public static void Save()
        {
            var ints = new SortedDictionary<string, int>();
            var floats = new SortedDictionary<string, float>();
            var strings = new SortedDictionary<string, string>();
            foreach (var kv in Data)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else if (kv.Value is float f) floats[kv.Key] = f;
                else strings[kv.Key] = (string)kv.Value;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            var opts = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(new Dictionary<string, object> { ["ints"] = ints, ["floats"] = floats, ["strings"] = strings }, opts));
            File.Move(tmp, FilePath, true);
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        private static void Set(string key, object value) { Data[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
        public override string ToString() => content;
    }

    // Text assets come from Assets/Resources next to the program (or src/Assets/Resources above the current
    // directory); prefabs from Runtime.RegisterPrefab. A Sprite that is not there is a blank sprite.
    public static class Resources
    {
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        private static readonly string[] exts = { ".txt", ".json", ".xml", ".csv", ".bytes" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Runtime.Prefab(path);
            if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                o = LoadText(path);
                if (o != null) return o;
            }
            // Any sprite path without a registered prefab gives a new blank sprite here, while
            // Unity returns null for a missing asset.
            if (systemTypeInstance == typeof(Sprite)) return new Sprite(Path.GetFileName(path));
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            if (texts.TryGetValue(path, out var t)) return t;
            var dirs = new List<string> { Path.Combine(AppContext.BaseDirectory, "Assets", "Resources") };
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                dirs.Add(Path.Combine(d.FullName, "src", "Assets", "Resources"));
                dirs.Add(Path.Combine(d.FullName, "Assets", "Resources"));
            }
            foreach (var dir in dirs)
                foreach (var ext in exts)
                {
                    string f = Path.Combine(dir, path + ext);
                    if (File.Exists(f))
                    {
                        t = new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                        texts[path] = t;
                        return t;
                    }
                }
            return null;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Quitting only sets Runtime.QuitRequested and ignores any exit code. Unity shuts the
        /// player down instead.
        /// </summary>
        public static void Quit() => Runtime.QuitRequested = true;
        public static void Quit(int exitCode) => Runtime.QuitRequested = true;
    }

    // Writes one line per message to standard output.
    public static class Debug
    {
        private static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Warnings and errors go to standard output exactly like Log, with no level marker and no
        /// stack trace, and every context argument is ignored.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine(Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public sealed class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public bool shift { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        // At the end of the current frame (at once outside a frame). Additive loading is not supported: always Single.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Runtime.RequestLoadScene(sceneName);
    }
}
