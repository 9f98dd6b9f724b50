// Stand-in for the Unity engine's services and components that the game's scripts call
// (UnityEngine, UnityEngine.SceneManagement): time, touch input, random numbers, resources,
// PlayerPrefs, the application, the camera, sprites and sounds. Art, fonts and sounds are blank
// placeholders named after the path asked for; text assets come from the game's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.tap;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// A float from min to max, both inclusive.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + random.Next(1000001) / 1000000f * (max - min);
        }

        /// <summary>
        /// An int from min to max, max exclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min < max ? random.Next(min, max) : min;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                var files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
                return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Engine.prefabs?.Invoke(path);
                return type == typeof(GameObject) ? prefab : prefab?.components.Find(type.IsInstanceOfType);
            }
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = path;
            return placeholder;
        }
    }

    /// <summary>
    /// Ints and strings kept in a file under Application.persistentDataPath, read at first use and
    /// written by Save and when the program quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> load()
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                    {
                        values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return load().TryGetValue(key, out var value) && value is int found ? found : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            load()[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            return load().TryGetValue(key, out var value) && value is string found ? found : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            load()[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(load()));
        }

        internal static void forget()
        {
            values = null;
        }
    }

    public enum RuntimePlatform
    {
        Android,
    }

    public static class Application
    {
        /// <summary>
        /// The folder of the save data: PERSISTENT_DATA_PATH, or a folder in the user's local data.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "player");

        public static string version => "1.0";

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class ScreenCapture
    {
        static readonly List<string> asked = new List<string>();

        /// <summary>
        /// Asks for a blank placeholder image in persistentDataPath, written at the end of the frame.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            asked.Add(filename);
        }

        internal static void endOfFrame()
        {
            foreach (var filename in asked)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
            }
            asked.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 640;
        public static int height => 1136;
    }

    /// <summary>
    /// An orthographic camera that shows 10 units of height over the screen's height.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects())
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pixelsPerUnit = Screen.height / 10f;
            var offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, 0f);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Asks for the scene to be loaded after the current frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.requestedScene = sceneName;
        }
    }
}
