// Stand-in for the Unity engine: assets, rendering components, animation, input, application and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Font : Object { }
    public class AudioClip : Object { }

    public enum TextureFormat { ARGB32 }

    /// <summary>Pixels are kept for real (made on first use).</summary>
    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        Color[] Pixels => pixels ??= new Color[width * height];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) => Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, textureRect = rect };
    }

    /// <summary>TextAssets come from the program's Resources folder; art that has no file is a blank placeholder named after its path.</summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> art = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            if (type != typeof(Sprite) && type != typeof(Font) && type != typeof(AudioClip) && type != typeof(Texture2D)) return null;
            if (!art.TryGetValue((type, path), out Object o))
            {
                o = type == typeof(Sprite) ? Sprite.Create(new Texture2D(96, 90), new Rect(0, 0, 96, 90), new Vector2(0.5f, 0.5f), 100)
                    : type == typeof(Texture2D) ? new Texture2D(96, 90) : (Object)Activator.CreateInstance(type);
                o.name = path;
                art[(type, path)] = o;
            }
            return o;
        }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteDrawMode drawMode;
    }

    public class Collider2D : Behaviour { }
    public class PolygonCollider2D : Collider2D { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Plays nothing; takes a null clip.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        /// <summary>Seconds; settable in this stand-in (the clip has no curves to give it).</summary>
        public float length;
        public void AddEvent(AnimationEvent evt)
        {
            int i = events.FindLastIndex(e => e.time <= evt.time);
            events.Insert(i + 1, evt);
        }
    }

    /// <summary>Plays one clip at a time at 60 frames a second: an event at time t is sent round(t*60) frames after Play.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip current;
        int elapsed, next;

        public bool isPlaying => current != null;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out AnimationClip clip)) return false;
            current = clip;
            elapsed = next = 0;
            return true;
        }

        static int Frames(float t) => (int)Math.Round(t * 60);

        /// <summary>Sends the events due in this frame, then advances a frame.</summary>
        internal void Tick()
        {
            while (current != null)
            {
                if (next < current.events.Count && Frames(current.events[next].time) <= elapsed)
                {
                    SendMessage(current.events[next++].functionName);
                    continue;
                }
                if (next >= current.events.Count && elapsed >= Frames(current.length)) current = null;
                else elapsed++;
                break;
            }
        }
    }

    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly bool[] mouseUp = new bool[3];

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        /// <summary>Stand-in only: the key goes down in the next frame and stays held.</summary>
        public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        /// <summary>Stand-in only: the key goes up in the next frame.</summary>
        public static void Release(KeyCode key) { up.Add(key); held.Remove(key); }
        /// <summary>Stand-in only: the mouse button comes up in the next frame.</summary>
        public static void Click(int button) => mouseUp[button] = true;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            Array.Clear(mouseUp);
        }
    }

    public static class Application
    {
        static string Folder => AppContext.BaseDirectory.TrimEnd('/', '\\');
        static string Env(string name) => Environment.GetEnvironmentVariable(name) is string s && s.Length > 0 ? s : null;

        /// <summary>The program's folder, or DATA_PATH when set.</summary>
        public static string dataPath => Env("DATA_PATH") ?? Folder;

        /// <summary>PERSISTENT_DATA_PATH when set, else a "persistent" folder beside the program; created on use.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(Env("PERSISTENT_DATA_PATH") ?? Path.Combine(Folder, "persistent")).FullName;

        public static int targetFrameRate;
        /// <summary>Stand-in only: set by Quit; the Player ends when it sees it.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message) { }
    }

    /// <summary>Public fields by name (System.Text.Json with fields only); a field the JSON lacks keeps its initial value; enums as numbers.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    ti =>
                    {
                        if (ti.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = ti.Properties.Count - 1; i >= 0; i--)
                            if (!(ti.Properties[i].AttributeProvider is FieldInfo)) ti.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }
}
