// Stand-in for the Unity engine: only the members that the scripts call, the lifecycle as Unity
// runs it, and the frame step that the host calls. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object { public string name; }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        bool awake, started;

        void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void Enable()
        {
            if (!awake) { awake = true; Call("Awake"); }
            Call("OnEnable");
        }

        internal void Disable() => Call("OnDisable");

        /// <summary>The host's frame: Start once, then Update, for every behaviour active in the hierarchy.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (GameObject g in GameObject.all.ToArray())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.activeInHierarchy) break;
                    if (!m.started) { m.started = true; m.Call("Start"); }
                    m.Call("Update");
                }
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object made, for the host's frames and screen.</summary>
        public static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string can be set as the tag here, whereas Unity throws for a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
            return component;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Notify(value);
        }

        void Notify(bool active)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                if (active) m.Enable(); else m.Disable();
            foreach (Transform child in transform.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Notify(active);
        }
    }

    /// <summary>position is the world position, kept as it is when the parent changes.</summary>
    public class Transform : Component, IEnumerable<Transform>
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position, localEulerAngles, localScale = Vector3.one;
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Find also follows paths such as
        /// "a/b".
        /// </summary>
        public Transform Find(string name) => children.Find(child => child.name == name);
        public IEnumerator<Transform> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Resources
    {
        /// <summary>The file at path, with any extension, under Resources/ beside the binaries; null where there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new Sprite();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return (T)asset;
        }
    }

    public class Sprite : Object { }
    public class TextAsset : Object { public string text; }
    public class Canvas : Component { public int sortingOrder; }

    public class Animator : Component
    {
        /// <summary>The last trigger set, until an Update plays it.</summary>
        public string trigger { get; private set; }
        /// <summary>
        /// Only records the name for Print to show. Unity passes the trigger to the controller's
        /// state machine, and no animation runs here.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
        public void Update(float deltaTime) => trigger = null;
    }

    public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional, French }

    public static class Application
    {
        public static SystemLanguage systemLanguage = Language(CultureInfo.CurrentUICulture.Name);
        /// <summary>
        /// This is the folder of the binaries, so save.json is written beside them; Unity uses a
        /// per-user data folder.
        /// </summary>
        public static string persistentDataPath => AppContext.BaseDirectory;

        static SystemLanguage Language(string culture) =>
            !culture.StartsWith("zh") ? SystemLanguage.English
            : culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK") || culture.EndsWith("MO") ? SystemLanguage.ChineseTraditional
            : SystemLanguage.ChineseSimplified;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time { public static float deltaTime; }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Straight lines between the keys, flat outside them.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Unity interpolates along each key's tangents instead, so values between keys can differ
        /// from these straight lines.
        /// </summary>
        public float Evaluate(float time)
        {
            for (int i = 1; i < keys.Length; i++)
                if (time < keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * Math.Max(0, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public class PointerEventData { public GameObject pointerEnter; }
}
