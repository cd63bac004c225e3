// Stand-in for Unity's player services: Time, Input (set by the host), Screen (1080 x 1920), Camera
// (orthographic, size 5), Application, PlayerPrefs (kept in a file under persistentDataPath), Debug,
// Resources, WWW, SceneManager and the coroutine yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that a long run of 1/60 s frames adds up to whole seconds.
        internal static double clock, fixedClock;
        public static float time => (float)clock;
        public static float fixedTime => (float)fixedClock;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { clock = 0; deltaTime = 0; fixedClock = 0; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274 }

    /// <summary>The host sets the pointer and keys; the frame loop turns them into this frame's edges.</summary>
    public static class Input
    {
        static bool held, heldBefore;
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static bool down, up;
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>The host presses or lets go of the pointer (button 0); the change shows from the next frame.</summary>
        public static void SetPointer(bool pressed, Vector3 position) { held = pressed; mousePosition = position; }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) keysHeld.Add(key); else keysHeld.Remove(key); }
        internal static void Reset() { held = heldBefore = down = up = false; keysHeld.Clear(); keysBefore.Clear(); keysUp.Clear(); }
        internal static void BeginFrame()
        {
            down = held && !heldBefore; up = !held && heldBefore; heldBefore = held;
            keysUp = new HashSet<KeyCode>(keysBefore.Except(keysHeld));
            keysBefore.Clear(); keysBefore.UnionWith(keysHeld);
        }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        /// <summary>The camera tagged MainCamera, as Unity's; the host's scenes carry one.</summary>
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z + transform.position.z);
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>Set by the host: what opening an address or quitting does.</summary>
        public static Action<string> URLOpened = url => Console.WriteLine("[url] " + url);
        public static Action Quitting = () => Console.WriteLine("[quit]");
        public static void OpenURL(string url) => URLOpened(url);
        public static void Quit() => Quitting();
    }

    /// <summary>Kept as "key=value" lines in PlayerPrefs.txt under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }
        public static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
    }

    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;
        public static void Log(object message) => Output("[log] " + message);
        public static void LogError(object message) => Output("[error] " + message);
        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        public static void LogException(Exception e) => Output("[exception] " + e);
    }

    public static class Resources
    {
        public static Object Load(string path, Type type) => type == typeof(Sprite) ? new Sprite { name = path }
            : type == typeof(AudioClip) ? new AudioClip { name = path } : type == typeof(Texture2D) ? new Texture2D(1, 1) { name = path }
            : new Font { name = path };
    }

    public class WWW
    {
        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
        /// <summary>Form encoding, as Unity's: letters, digits and -_. stay, a space is +, the rest %XX of its bytes.</summary>
        public static string EscapeURL(string s, Encoding e)
        {
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if (c < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.')) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds, due; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        internal static string active = "";
        /// <summary>At the end of the frame the scene's objects go (but the kept ones) and the host builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
