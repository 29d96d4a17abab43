// Stand-in for the Unity engine's components, assets and services (UnityEngine): rendering, sound and
// physics keep their state and do no drawing or playing; sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5;
        public float aspect = 9f / 16;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.gameObject.tag == "MainCamera");

        // Orthographic: the viewport's (0, 0)-(1, 1) spans 2 * orthographicSize in height.
        public Vector3 ViewportToWorldPoint(Vector3 point) => transform.position + transform.rotation * new Vector3(
            (point.x - .5f) * 2 * orthographicSize * aspect, (point.y - .5f) * 2 * orthographicSize, point.z);
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color) => _colors[name] = color;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color color) ? color : default;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    // The sound device's stand-in: it logs what it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Debug.Log("Audio: " + clip?.name + (loop ? " (loop)" : ""));
        public void PlayOneShot(AudioClip clip) => Debug.Log("Audio: " + clip?.name);
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = .5f;
    }

    public static class Physics2D
    {
        // Active colliders on a layer of the mask whose circle meets the given one.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Object.FindObjectsOfType<CircleCollider2D>().Where(collider => (layerMask & 1 << collider.gameObject.layer) != 0
                && Vector2.Distance(point, collider.transform.position) <= radius + collider.radius).ToArray<Collider2D>();
    }

    public static class LayerMask
    {
        internal static List<string> userLayers = new List<string>();

        // An unknown name gets the next free user layer (8 and up).
        public static int NameToLayer(string layerName)
        {
            if (layerName == "Default")
            {
                return 0;
            }
            if (!userLayers.Contains(layerName))
            {
                userLayers.Add(layerName);
            }
            return 8 + userLayers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A prefab is a text file under the output's Resources/ folder: a line an object, its path
        // from the root and then its component types. It is read once and kept out of the scene.
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                asset = loaded[path] = File.Exists(file) ? ReadPrefab(File.ReadAllLines(file)) : null;
            }
            return asset as T;
        }

        static GameObject ReadPrefab(string[] lines)
        {
            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            GameObject root = null;
            foreach (string[] words in lines.Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(words => words.Length > 0))
            {
                int slash = words[0].LastIndexOf('/');
                GameObject go = objects[words[0]] = new GameObject(words[0].Substring(slash + 1), false);
                go.transform.SetParent(slash < 0 ? null : objects[words[0].Substring(0, slash)].transform);
                root = root ?? go;
                foreach (string type in words.Skip(1))
                {
                    go.AddComponent(Type.GetType("UnityEngine." + type, true));
                }
            }
            return root;
        }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message.ToString());
        public static void LogError(object message) => Engine.Write("Error: " + message);
    }

    public static class Time
    {
        public static float time => Engine.frame * deltaTime;
        /// <summary>
        /// Fixed at 1/60 s here, unlike Unity, where it is the measured frame time, so Time.time is
        /// simply frames / 60.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
