// Stand-in for the Unity engine (UnityEngine value types, time, input, application settings,
// PlayerPrefs, logging, audio and JSON helpers) so the game's scripts can run without it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here; in Unity touchCount is read-only and counts real touches.
        /// </summary>
        public static int touchCount { get; set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Unlike Unity, where GetKeyUp follows a real release, this is true exactly for the keys
        /// pressed in the previous frame.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // Host side: the key is down during the next frame and up during the frame after.
        public static void PressKey(KeyCode key) { down.Add(key); }

        internal static void EndFrame()
        {
            up = down;
            down = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            down.Clear();
            up.Clear();
            touchCount = 0;
        }
    }

    public static class Application
    {
        static string dataPath;
        static SystemLanguage? language;

        public static int targetFrameRate { get; set; } = 30;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".local", "share", "calculator-puzzle");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (language == null)
                {
                    SystemLanguage parsed;
                    // Read from GAME_LANGUAGE, case-insensitively, and English when that is unset
                    // or unknown; Unity reports the device language.
                    language = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out parsed) ? parsed : SystemLanguage.English;
                }
                return language.Value;
            }
        }

        /// <summary>
        /// Only prints the URL to standard output; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        internal static void Clear()
        {
            dataPath = null;
            language = null;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Every setter, DeleteKey and DeleteAll writes the whole store to disk at once, while
        /// Unity writes on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }

        internal static void Clear() { store = null; }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float value) { return Math.Abs(value); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        /// <summary>
        /// Fixed seed 1, so every run and every Reseed give the same sequence; Unity seeds
        /// differently on each launch.
        /// </summary>
        static System.Random rng = new System.Random(1);

        public static int Range(int minInclusive, int maxExclusive) { return rng.Next(minInclusive, maxExclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive); }

        internal static void Reseed() { rng = new System.Random(1); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color gray { get { return grey; } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }

        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object other) { return other is Color c && this == c; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator *(float d, Vector2 a) { return a * d; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        /// <summary>
        /// Always false here, and PlayOneShot only records the clip; Unity plays the sound and
        /// reports true while it plays.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public List<AudioClip> playedClips = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { playedClips.Add(clip); }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), plain); }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, plain); }
    }
}
