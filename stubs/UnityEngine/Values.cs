// Stand-in for the Unity engine (UnityEngine): not Unity. Values, plain components, and the engine services that
// these scripts call: logging, randomness, time, input, PlayerPrefs, Resources and audio without a sound device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
        /// <summary>
        /// Prints only x and y, to at most two decimals, where Unity's Vector3 prints z as well.
        /// </summary>
        public override string ToString() { return FormattableString.Invariant($"({x:0.##}, {y:0.##})"); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        internal static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    /// <summary>Blank placeholder art: a sprite is only its name.</summary>
    public class Sprite : Object { }
    public class Canvas : Behaviour { }
    public class CanvasGroup : Component { public float alpha = 1; }
    public class Rigidbody2D : Component { }
    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class TextAsset : Object { public string text; }
    public class AudioClip : Object { }

    /// <summary>There is no sound device: Play prints the clip, and a source that does not loop has finished by the next frame.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        int playedAt;
        public bool isPlaying { get { return playing && (loop || playedAt == Host.frameCount); } }

        public void Play()
        {
            playing = true;
            playedAt = Host.frameCount;
            if (clip) Console.WriteLine("♪ " + clip.name);
        }

        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, where Unity gives the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only Escape is defined here, where Unity's KeyCode has a value for each key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag on Host, where Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { Host.quit = true; }
    }

    /// <summary>
    /// Kept as JSON in the file that PLAYERPREFS_FILE names, by default ~/.config/shape-match/PlayerPrefs.json, so that
    /// they last from one run to the next. Ints and floats are kept as JSON numbers, strings as strings.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "shape-match", "PlayerPrefs.json");
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                return values ?? (values = file != null && File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                    : new Dictionary<string, object>());
            }
        }

        /// <summary>Empty prefs that no file keeps, for the tests.</summary>
        internal static void Clear()
        {
            file = null;
            values = new Dictionary<string, object>();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // Each Set writes the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, (long)value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>Loads Resources/&lt;path&gt;.&lt;any extension&gt; from the program's folder: a TextAsset holds the text, an AudioClip is named by the path.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(typeof(T));
            asset.name = path;
            return (T)asset;
        }
    }
}
