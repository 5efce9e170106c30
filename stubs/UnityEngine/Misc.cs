// Stand-in for Unity's engine (not Unity): time, input, screen, log, physics components without simulation,
// textures (PNG through StbImageSharp / StbImageWriteSharp), Resources, audio state, PlayerPrefs, Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance()
        {
            // Each frame advances time by a fixed 1/30 s in this stub. In Unity, deltaTime is the
            // measured length of the last frame.
            deltaTime = 1f / 30;
            time += deltaTime;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
    }

    public static class Input
    {
        static bool held;
        static int downFrame = -1, upFrame = -1;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => held ? new[] { new Touch { position = mousePosition } } : new Touch[0];
        public static int touchCount => held ? 1 : 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && held && downFrame == Engine.frame;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && upFrame == Engine.frame;

        internal static void Set(Vector2? point, int nextFrame)
        {
            if (point is Vector2 p)
            {
                mousePosition = p;
                if (!held) downFrame = nextFrame;
                held = true;
            }
            else if (held)
            {
                held = false;
                upFrame = nextFrame;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1334 by 750 here. Unity reports the size of the actual window or
        /// display.
        /// </summary>
        public static int width => 1334;
        public static int height => 750;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class RectTransformUtility
    {
        /// <summary>A plain linear map from screen pixels to the canvas plane, the centre of the screen at 0,0.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0);
            return true;
        }
    }

    // ---- physics: components and contacts only; the host moves bodies and reports contacts ----------------
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>An impulse on a body of mass 1: added to its velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    // ---- rendering: nothing is drawn ---------------------------------------------------------------------
    public class Camera : Behaviour { }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set here. In Unity it turns false when the animation ends.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        Color[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = Enumerable.Repeat(Color.clear, w * h).ToArray();
        }

        /// <summary>
        /// Outside the texture this stub gives a clear colour. Unity clamps or repeats the
        /// coordinates according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => x < 0 || y < 0 || x >= width || y >= height ? Color.clear : pixels[y * width + x];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public void Apply() { }

        /// <summary>No renderer: the texture keeps the pixels it has.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255);

        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            return true;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }

    // ---- Resources: the Resources folder beside the build -------------------------------------------------
    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public static class Resources
    {
        static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg" };

        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder)) return null;
            List<string> files = Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == name).ToList();
            if (typeof(T) == typeof(AudioClip))
                return files.Any(f => audioExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())) ? (T)(Object)new AudioClip { name = name } : null;
            if (typeof(T) == typeof(Texture2D))
            {
                string png = files.FirstOrDefault(f => Path.GetExtension(f).ToLowerInvariant() == ".png");
                if (png == null) return null;
                var texture = new Texture2D(2, 2) { name = name };
                return texture.LoadImage(File.ReadAllBytes(png)) ? (T)(Object)texture : null;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string file = files.FirstOrDefault(f => !audioExtensions.Contains(Path.GetExtension(f)) && Path.GetExtension(f) != ".png");
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = name };
            }
            return null;
        }
    }

    // ---- audio: no sound card; the state is kept and what would sound is printed --------------------------
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop. In Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
            Debug.Log("[audio] music " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[audio] stop " + clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot) => Debug.Log("[audio] effect " + oneShot?.name);
    }

    // ---- PlayerPrefs and Application ----------------------------------------------------------------------
    public static class Application
    {
        /// <summary>From the setting UNITY_DATA_PATH, else UserData under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "UserData") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(persistentDataPath, "Cache")).FullName;

        public static string dataPath => AppContext.BaseDirectory;
    }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l[..l.IndexOf('=')], l => l[(l.IndexOf('=') + 1)..])
                : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Read().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);

        /// <summary>
        /// This is empty because SetInt already writes the file at once. Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void Save() { }
    }
}
