// Stand-in for Unity's assets, rendering, sound, input, storage and logging: plain objects that keep
// what the game's scripts set, with nothing drawn or played. It is not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes; the size is read from a PNG header.
        public bool LoadImage(byte[] data)
        {
            this.data = data;
            // Anything but a PNG gives false in this stub, while Unity's LoadImage also reads JPG
            // data.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material { name = "material" };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> values = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;

        // A trigger is kept as a bool that stays set.
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out bool value) && value; }

        public string parameters { get { return string.Join(" ", values.Select(v => v.Key + ":" + v.Value)); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set in this stub, while in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class Resources
    {
        // A sprite named after the path when Resources/path.png lies beside the program.
        public static Object Load(string path, Type type)
        {
            // The type argument is ignored and a Sprite comes back whatever type is asked for,
            // unlike Unity, which returns an asset of that type.
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, a key and value a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file)) values[line.Split('\t')[0]] = line.Substring(line.IndexOf('\t') + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { File.WriteAllLines(file, Values.Select(v => v.Key + "\t" + v.Value)); }
    }

    /// <summary>
    /// Downloads when made, so a coroutine that yields it goes on next frame.
    /// </summary>
    public class WWW : IDisposable
    {
        private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private byte[] data;
        public string url;
        public string error;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                data = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (data == null) return null;
                Texture2D texture = new Texture2D(2, 2) { name = url.Split('/').Last() };
                texture.LoadImage(data);
                return texture;
            }
        }

        public void Dispose()
        {
            data = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The host sets the buttons and axes; GetButtonDown is true on the first frame a button is held.
    /// </summary>
    public static class Input
    {
        private static Dictionary<string, int> held_since = new Dictionary<string, int>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButton(string name, bool held)
        {
            if (!held) held_since.Remove(name);
            else if (!held_since.ContainsKey(name)) held_since[name] = Engine.frame_count + 1;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>
        /// A name never set reads as 0 or false in this stub, unlike Unity, which throws for a name
        /// missing from its input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
        public static bool GetButton(string name) { return held_since.ContainsKey(name); }
        public static bool GetButtonDown(string name) { return held_since.TryGetValue(name, out int frame) && frame == Engine.frame_count; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>
        /// (host) The builder that makes scene index.
        /// </summary>
        public static void Register(int index, Action build) { builders[index] = build; }

        // Every object goes at once, then the scene is built anew.
        public static void LoadScene(int index)
        {
            // In this stub the new scene is built before LoadScene returns, while Unity's
            // LoadScene finishes on the next frame.
            Engine.Clear();
            builders[index]();
        }
    }
}
