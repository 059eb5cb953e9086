// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members this project calls, and PlayerLoop, which plays frames as the Unity player does. What a player
// would see or hear change is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started = false;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            Debug.Log("[" + name + (value ? " shown]" : " hidden]"));
        }

        /// <summary>
        /// Calls the new component's Awake at once, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { name = name, gameObject = this };
            components.Add(c);
            PlayerLoop.all.Add(c);
            PlayerLoop.call(c, "Awake");
            return c;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
    }

    /// <summary>
    /// The Unity player's loop. reset starts an empty scene at time 0; playFrame plays one frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<Component> all = new List<Component>();

        public static void reset()
        {
            all.Clear();
            Time.time = 0.0f;
            Application.quitCalled = false;
        }

        /// <summary>
        /// Time moves on by seconds, then Start runs once on each component not yet started, then
        /// Update, on active GameObjects only, in the order the components were added.
        /// </summary>
        public static void playFrame(float seconds)
        {
            Time.time += seconds;
            foreach (var c in all.ToArray())
            {
                if (!c.started && c.gameObject.activeSelf) { c.started = true; call(c, "Start"); }
            }
            foreach (var c in all.ToArray())
            {
                if (c.started && c.gameObject.activeSelf) call(c, "Update");
            }
        }

        /// <summary>
        /// Finds the message method on the component's class or its bases, private or not.
        /// </summary>
        internal static void call(Component c, string message)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); return; }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit, for the host loop to end.
        /// </summary>
        public static bool quitCalled { get; internal set; }

        public static void Quit()
        {
            quitCalled = true;
            Debug.Log("[Application quits]");
        }
    }

    public class TextAsset : Object
    {
        public string text = string.Empty;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop = false;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[" + name + " plays " + clip.name + "]");
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("[" + name + " stops " + clip.name + "]");
            isPlaying = false;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        static Resolution mode(int width, int height) { return new Resolution { width = width, height = height }; }

        /// <summary>
        /// A display's modes: one per size and refresh rate, not sorted.
        /// </summary>
        public static Resolution[] resolutions { get; } =
            { mode(1920, 1080), mode(1280, 720), mode(1920, 1080), mode(1024, 768), mode(1280, 1024), mode(1280, 720), mode(800, 600) };

        public static Resolution currentResolution { get; private set; } = mode(1920, 1080);
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = mode(width, height);
            fullScreen = fullscreen;
            Debug.Log("[Screen " + width + "x" + height + (fullscreen ? ", full screen]" : ", windowed]"));
        }
    }

    public static class QualitySettings
    {
        static int level = 3;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index)
        {
            level = index;
            Debug.Log("[Quality " + names[index] + "]");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Toggle : Component
    {
        public bool isOn = false;
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value = 0;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.Log("[Scene " + sceneName + " loads]"); }

        public static void LoadScene(int sceneBuildIndex) { Debug.Log("[Scene " + sceneBuildIndex + " loads]"); }
    }
}
