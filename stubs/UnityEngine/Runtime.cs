// Stand-in for Unity: values, assets, audio, animation and the player's services (no device, renderer or window).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator -(Vector2 a) => new Vector2(0 - a.x, 0 - a.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double end, remaining;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying => playing && Engine.Time < end;

        public void Play()
        {
            end = Engine.Time + (clip?.length ?? 0);
            playing = true;
        }

        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity.
        /// </summary>
        public void Play(ulong delay) => Play();

        public void Stop() => playing = false;

        public void Pause()
        {
            if (!isPlaying) return;
            remaining = end - Engine.Time;
            playing = false;
        }

        public void UnPause()
        {
            if (playing || remaining <= 0) return;
            end = Engine.Time + remaining;
            playing = true;
        }
    }

    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }

        /// <summary>
        /// Only the state name is recorded; nothing animates.
        /// </summary>
        public void Play(string stateName) => CurrentState = stateName;
    }

    public class SpriteRenderer : Component { }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            // Reads a loose file from a Resources folder beside the running assembly and always
            // returns its text as a TextAsset, whatever the file type; Unity loads built assets as
            // their own types.
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string persistentDataPath => Directory.CreateDirectory(Engine.PersistentDataPath).FullName;

        public static void Quit() => Engine.HasQuit = true;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }

        /// <summary>
        /// Only the fullscreen flag is kept; width and height are ignored, unlike Unity.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) => fullScreen = fullscreen;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D CurrentTexture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => CurrentTexture = texture;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode { None = 0, Keypad9 = 265 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class AsyncOperation
    {
        internal readonly string scene;

        internal AsyncOperation(string scene) => this.scene = scene;

        public event Action<AsyncOperation> completed;

        internal void Complete() => completed?.Invoke(this);
    }
}
