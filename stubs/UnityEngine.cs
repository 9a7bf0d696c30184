// A plain stand-in for the Unity engine: only the members that src/ calls, and what example/ needs
// to build scenes and run frames. It prints one line for each change that a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: scene builders by name and the frame step, which Unity's player does.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneToLoad;
        static readonly List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();
        static bool building;

        internal static void Set<T>(ref T field, T value, string what)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value)) Log(FormattableString.Invariant($"{what} = {value}"));
            field = value;
        }

        internal static void Log(string line)
        {
            if (!building) Console.WriteLine(line);
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds counts scaled time.</summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>
        /// One frame of dt seconds: Start once on each new behaviour that is enabled and active, then
        /// Update, then the coroutines that are due, then the scene load asked for. True when it loaded one.
        /// </summary>
        public static bool Frame(float dt)
        {
            Time.time += dt * Time.timeScale;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                // Only Start and Update are called on behaviours here. Unity also calls Awake and
                // OnEnable, which this stub never invokes.
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Call(behaviour, "Update");
            foreach (var due in coroutines.Where(c => c.resumeAt <= Time.time).ToList())
            {
                coroutines.Remove(due);
                Step(due.routine);
            }
            if (sceneToLoad == null) return false;
            string scene = sceneToLoad;
            sceneToLoad = null;
            objects.Clear();
            coroutines.Clear();
            building = true;
            scenes[scene]();
            building = false;
            Log("scene " + scene + " loaded");
            return true;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
        }
    }

    public class GameObject
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value) Engine.Log(name + (value ? " shown" : " hidden"));
            active = value;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>The components of type T on the objects that are active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set => Engine.Set(ref on, value, gameObject.name + ": " + GetType().Name + " enabled"); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            if (!bools.TryGetValue(name, out bool old) || old != value) Engine.Log(gameObject.name + ": Animator " + name + " = " + value);
            bools[name] = value;
        }

        public void SetTrigger(string name) => Engine.Log(gameObject.name + ": Animator trigger " + name);
    }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public float volume { get => level; set => Engine.Set(ref level, value, gameObject.name + ": volume"); }
    }

    public class Sprite
    {
        public string name;
        public override string ToString() => name;
    }

    public static class Time
    {
        static float scale = 1;
        public static float timeScale { get => scale; set => Engine.Set(ref scale, value, "Time.timeScale"); }
        public static float time { get; internal set; }
    }

    /// <summary>Keeps its ints in a small file, so they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var ints = Read();
            if (!ints.TryGetValue(key, out int old) || old != value) Engine.Log("PlayerPrefs " + key + " = " + value);
            ints[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each SetInt rewrites the file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(path, ints.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        /// <summary>The package id, as the player settings set it.</summary>
        public static string identifier { get; set; }
        public static event Action quitting;
        public static void OpenURL(string url) => Engine.Log("open URL " + url);

        /// <summary>
        /// Unlike Unity, whose Quit ends the player, this only logs and raises quitting; the
        /// process keeps running.
        /// </summary>
        public static void Quit()
        {
            Engine.Log("quit");
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";
        public string text { get => shown; set => Engine.Set(ref shown, value, gameObject.name + ": text"); }
    }

    public class Slider : Component
    {
        float at;
        /// <summary>
        /// Unlike Unity's Slider, which clamps value to minValue..maxValue (0 to 1 by default) and
        /// raises onValueChanged, this stores any float.
        /// </summary>
        public float value { get => at; set => Engine.Set(ref at, value, gameObject.name + ": value"); }
    }

    public class Button : Component
    {
        bool on = true;
        public bool interactable { get => on; set => Engine.Set(ref on, value, gameObject.name + ": interactable"); }
    }

    public class Image : Component
    {
        Sprite shown;
        public Sprite sprite { get => shown; set => Engine.Set(ref shown, value, gameObject.name + ": sprite"); }
    }
}
