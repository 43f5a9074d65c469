// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Advertisements and
// UnityEngine.SocialPlatforms): only the members that the game's scripts and the host call, and a
// small frame loop (Engine) in place of the engine's player. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Destroyed objects leave the scene, so GameObject.Find gives null and this gives false.
        public static implicit operator bool(Object obj) => obj is not null;

        /// <summary>
        /// Copies only the components after the Transform, each as a shallow copy, and no children;
        /// the copy is always active. Unity's Instantiate clones the whole hierarchy and keeps the
        /// original's active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            foreach (var component in original.components.Skip(1))
            {
                copy.AddComponent((Component)component.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removes the object and its children at once, and a component passed in fails the cast.
        /// Unity delays destruction until after the current Update loop and also accepts
        /// components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gone = (GameObject)obj;
            foreach (var child in gone.transform.children)
            {
                Destroy(child.gameObject);
            }
            GameObject.all.Remove(gone);
        }
    }

    public class GameObject : Object
    {
        // The scene's objects in the order they were made.
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(new Transform());
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag. Unity also sends OnEnable or OnDisable, and Awake on first
        /// activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Matches a bare name only. Unity's GameObject.Find also walks a '/' path.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(made => made.name == name && made.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        internal List<Transform> children => GameObject.all.Select(made => made.transform).Where(child => child.parent == this).ToList();
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Unity turns by z, then x, then y; this is (1, 0, 0) so turned.
        public Vector3 right
        {
            get
            {
                var (x, y, z) = (rotation.eulerAngles.x * MathF.PI / 180, rotation.eulerAngles.y * MathF.PI / 180, rotation.eulerAngles.z * MathF.PI / 180);
                return new Vector3(MathF.Cos(z) * MathF.Cos(y) + MathF.Sin(z) * MathF.Sin(x) * MathF.Sin(y), MathF.Sin(z) * MathF.Cos(x), MathF.Sin(z) * MathF.Sin(x) * MathF.Cos(y) - MathF.Cos(z) * MathF.Sin(y));
            }
        }

        // A child by name, active or not, or a path of names joined by '/'.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var name in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == name);
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) => Engine.Step((IEnumerator)Method(methodName).Invoke(this, null));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(time, Repeat(Method(methodName), repeatRate));

        IEnumerator Repeat(MethodInfo method, float repeatRate)
        {
            while (true)
            {
                method.Invoke(this, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>
    /// The engine's player loop. Loading builds the scene with BuildScene, then calls Awake and Start.
    /// A frame calls Update, then runs the coroutines and repeating calls that are due, on scaled time.
    /// </summary>
    internal static class Engine
    {
        internal static Action BuildScene;
        internal static int frame;
        internal static bool loadPending;
        static double clock;
        static List<(double due, IEnumerator routine)> waiting = new List<(double, IEnumerator)>();

        internal static void Load()
        {
            GameObject.all.Clear();
            waiting.Clear();
            loadPending = false;
            BuildScene();
            Send("Awake");
            Send("Start");
        }

        internal static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            Send("Update");
            foreach (var due in waiting.Where(entry => entry.due <= clock).ToList())
            {
                waiting.Remove(due);
                Step(due.routine);
            }
            if (loadPending)
            {
                Load();
            }
        }

        internal static void Schedule(float delay, IEnumerator routine) => waiting.Add((clock + delay, routine));

        // Runs a coroutine to its next yield.
        internal static void Step(IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0, routine);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.InnerException ?? e);
            }
        }

        static void Send(string message)
        {
            // Disabled scripts are skipped for Awake too. Unity calls Awake even on a disabled
            // script of an active object.
            var scripts = GameObject.all.Where(made => made.activeInHierarchy).SelectMany(made => made.components).OfType<MonoBehaviour>();
            foreach (var script in scripts.Where(script => script.enabled).ToList())
            {
                try
                {
                    script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine(e.InnerException);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + a * -1) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
        public override string ToString() => eulerAngles.ToString();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    /// <summary>
    /// Kept in memory, read from PlayerPrefs.txt in the working folder on first use and written there by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static SortedDictionary<string, int> stored;

        internal static SortedDictionary<string, int> values => stored ??= new SortedDictionary<string, int>(
            File.Exists(file) ? File.ReadLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>());

        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => stored = new SortedDictionary<string, int>();
        public static void Save() => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.GetValueOrDefault(path);
    }

    public static class Application
    {
        /// <summary>
        /// LoadLevel below ignores its index, never changes loadedLevel and rebuilds the same
        /// scene. Unity loads the scene with that index.
        /// </summary>
        public static int loadedLevel;

        // As in Unity, the scene is loaded again at the end of the frame.
        public static void LoadLevel(int index) => Engine.loadPending = true;
    }

    public class Animator : Behaviour
    {
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float pitch = 1, volume = 1;
        public AudioClip oneShot;

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShot = clip;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Rigidbody : Component
    {
        public Vector3 force;
        /// <summary>
        /// Only sums the forces; nothing moves. In Unity, physics moves the body.
        /// </summary>
        public void AddForce(Vector3 force) => this.force = this.force + force;
    }

    public class Rigidbody2D : Component
    {
    }

    public class BoxCollider : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class ParticleRenderer : Behaviour
    {
    }

    public class LineRenderer : Component
    {
        public Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill;
        /// <summary>
        /// fill starts at 0 here. Unity's Image starts fillAmount at 1.
        /// </summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
}

namespace UnityEngine.Advertisements
{
    // An ad service's stand-in: it shows nothing and only says so.
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static void Show() => Console.WriteLine("Advertisement shown");
    }
}
