// A plain stand-in for the Unity engine, which these machines lack: only the members that src/ and
// Play/ call. It draws, plays and opens nothing; what the engine would do is one line on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Holds its components and the objects it holds; a hidden object hides what it holds.
    /// </summary>
    public class GameObject
    {
        public string name;
        private readonly GameObject parent;
        private readonly List<GameObject> children = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            parent?.children.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponentInChildren(Type type) =>
            components.FirstOrDefault(type.IsInstanceOfType)
            ?? children.Select(c => c.GetComponentInChildren(type)).FirstOrDefault(c => c != null);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the coroutine to its end at once; each wait passes at once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }

        /// <summary>Coroutines have already run to their end, so nothing is left to stop.</summary>
        public void StopAllCoroutines() { }

        /// <summary>Calls this script's method of that name, public or not, as the engine calls Awake and Start.</summary>
        public void SendMessage(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class AudioSource : Component
    {
        public string clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("(sound " + (clip ?? gameObject.name) + ")");
        }
    }

    public class Animation : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("(animation " + gameObject.name + ")");
        }
    }

    public class TextAsset
    {
        public string text;
    }

    public class Sprite
    {
        public string name;
    }

    /// <summary>Reads the Resources folder copied beside the build output; a missing file gives null.</summary>
    public static class Resources
    {
        public static object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt"))
                return new TextAsset { text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".png"))
                return new Sprite { name = Path.GetFileName(path) };
            return null;
        }

        public static T Load<T>(string path) where T : class => Load(path) as T;
    }

    /// <summary>Keeps its values in memory for the run; a missing key reads as 0 or "".</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url) => Console.WriteLine("(open " + url + ")");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action listener) => listeners.Add(listener);
            public void RemoveAllListeners() => listeners.Clear();

            /// <summary>Runs the listeners as the list stood when the tap began.</summary>
            public void Invoke()
            {
                foreach (var listener in listeners.ToList())
                    listener();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>LoadScene only records the request; the host loads that scene after the current tap.</summary>
    public static class SceneManager
    {
        public static string requested;

        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Shows nothing: always ready, and hands the callback the result it holds, Finished
    /// unless a test sets another.</summary>
    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show() => Console.WriteLine("(ad)");

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("(rewarded ad: " + result + ")");
            options.resultCallback(result);
        }
    }
}
