// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI and
// UnityEngine.UIElements): only the members that the game's scripts and the host in example/ call.
// Engine runs the scripts as Unity does: scenes that the host builds, Awake, Start, FixedUpdate and
// Update in frames of 0.02 s, the input that the host sets, and PlayerPrefs kept in a file.
// No physics engine or renderer: the host says when the player runs into something or it leaves the view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new();
        internal static readonly List<GameObject> objects = new();
        internal static int scene;
        internal static int? pending;

        // The objects of the running scenes that are active, in the order they were made.
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy);

        // An object that is no part of a scene, as a prefab: only copies of it are live.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Load(int index)
        {
            pending = null;
            foreach (var g in objects) g.destroyed |= !g.kept;
            objects.RemoveAll(g => g.destroyed);
            scene = index;
            Time.sinceLevelLoad = 0;
            scenes[index].build();
        }

        // One frame; input, when given, comes in after the physics step, where Unity's trigger messages
        // come, and before the Updates, where its event system hands on the clicks.
        public static void Frame(Action input = null)
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.sinceLevelLoad += Time.deltaTime;
            foreach (var m in Behaviours())
                if (!m.started && Runs(m))
                {
                    m.started = true;
                    m.Call("Start");
                }
            if (Time.timeScale > 0) Each("FixedUpdate");
            foreach (var g in Objects.ToList())
            {
                var body = g.GetComponent<Rigidbody2D>();
                var p = g.transform.position;
                if (body != null) g.transform.position = new Vector3(p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
            }
            if (input != null) Guard(input);
            Each("Update");
            Input.Next();
            objects.RemoveAll(g => g.destroyed);
            if (pending is int index) Load(index);
        }

        // Calls a message by name on each behaviour of the object, as Unity's SendMessage does.
        public static void Send(GameObject g, string method, params object[] args)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) m.Call(method, args);
        }

        // An exception is printed, as Unity's console does, and the frame goes on.
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var error = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine(error.GetType().Name + ": " + error.Message);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.live || !g.activeInHierarchy) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                if (!m.awoken && !g.destroyed)
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour m) => m.enabled && m.gameObject.activeInHierarchy;

        static void Each(string method)
        {
            foreach (var m in Behaviours())
                if (m.started && Runs(m)) m.Call(method);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be the original here, and a component gives a
        /// NullReferenceException, while Unity also clones the GameObject of a component and
        /// returns the copy's component. The rotation argument is ignored, where Unity sets it on
        /// the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = original as GameObject;
            var copy = new GameObject(o.name + "(Clone)") { tag = o.tag, activeSelf = o.activeSelf };
            copy.transform.position = position;
            copy.components.AddRange(o.components.Select(c => c.Clone(copy)));
            Engine.Wake(copy);
            return copy as T;
        }

        /// <summary>
        /// A component argument throws an InvalidCastException in this stub, while Unity's Destroy
        /// removes just that component and leaves its GameObject.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;

        /// <summary>
        /// A component argument throws an InvalidCastException here, while Unity keeps the
        /// component's GameObject across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool destroyed, kept, live;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = new Transform { gameObject = this };
            if (live) Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component Clone(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is MonoBehaviour m) m.awoken = m.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public Transform parent;

        /// <summary>
        /// The angles are added without wrapping, unlike Unity, where eulerAngles reads back within
        /// 0 to 360 degrees.
        /// </summary>
        public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        // Unity finds its callbacks by name, private ones too.
        internal void Call(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && !gameObject.destroyed) Engine.Guard(() => m.Invoke(this, args));
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour { }

    public class Animator : Behaviour
    {
        public readonly SortedDictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        // The screen is 1920 by 1080 pixels, origin bottom left; orthographic, 5 units from the centre to the top.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x - 960) * 5 / 540f, c.y + (position.y - 540) * 5 / 540f, c.z + position.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static bool operator ==(Vector3 a, Vector3 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z) < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new();
        static readonly HashSet<KeyCode> keys = new();
        public static Vector3 acceleration;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void Press(KeyCode key) => keys.Add(key);

        // A finger goes down (Began), moves (Moved) or lifts (Ended) at a screen pixel.
        public static void SetTouch(int finger, Vector2 position, TouchPhase phase)
        {
            var i = touches.FindIndex(t => t.fingerId == finger);
            var touch = new Touch { fingerId = finger, position = position, phase = phase };
            if (i < 0) touches.Add(touch);
            else touches[i] = touch;
        }

        internal static void Next()
        {
            keys.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++) touches[i] = touches[i] with { phase = TouchPhase.Stationary };
        }
    }

    public static class Time
    {
        public static float timeScale = 1f, deltaTime;
        internal static double sinceLevelLoad;

        public static float timeSinceLevelLoad => (float)sinceLevelLoad;
    }

    // Kept in memory, written on Save() and on Application.Quit() to the file that PLAYERPREFS_FILE names.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, string> Values => values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && float.TryParse(v, CultureInfo.InvariantCulture, out var f) ? f : 0f;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only the flag is set and the process keeps running, while a built Unity player closes.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            quitRequested = true;
        }
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, unlike Unity's attribute, which keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => Engine.scenes[buildIndex].name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.UIElements
{
    // Spawner.cs imports this namespace and uses nothing from it; a namespace with no type isn't seen.
    internal class VisualElement { }
}
