// Stand-in for the Unity engine (UnityEngine): the members this project calls, and a frame loop the host drives.
// Nothing is drawn and no physics is solved; what the code reads and writes is kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                foreach (var behaviour in Engine.Behaviours(this)) behaviour.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// A method that no script has is silently ignored here, while Unity's SendMessage logs an
        /// error by default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value == null ? Array.Empty<object>() : new[] { value });
        }

        public static GameObject Find(string name) => Engine.roots.SelectMany(Engine.Active).FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        bool awake;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (Engine.Step(stack)) Engine.coroutines.Add((this, stack));
        }

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Call("Awake");
        }

        internal object Call(string method, params object[] args)
        {
            MethodInfo found = null;
            for (var type = GetType(); found == null && type != typeof(MonoBehaviour); type = type.BaseType)
                found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            return found?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // What the host does and Unity has no public call for: the scene builders by name, and running frames.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack)> coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        internal static string sceneToLoad;
        internal static string sceneName;

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); i > 0; i--) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var behaviours = roots.ToList().SelectMany(Behaviours).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.Wake();
                behaviour.started = true;
                if (behaviour.Call("Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            // FixedUpdate runs exactly once per frame here and LateUpdate is never called, whereas
            // Unity runs FixedUpdate zero or more times per frame and calls LateUpdate after
            // Update.
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy)) behaviour.Call(method);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (var routine in coroutines.ToList())
                if (!routine.owner.gameObject.activeInHierarchy || !Step(routine.stack)) coroutines.Remove(routine);
            if (sceneToLoad != null) LoadScene();
        }

        static void LoadScene()
        {
            sceneName = sceneToLoad;
            sceneToLoad = null;
            // Old objects are dropped without the OnDisable and OnDestroy calls Unity would make.
            roots.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            Scenes[sceneName]();
            SceneManager.Loaded(SceneManager.GetActiveScene());
        }

        internal static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext()) stack.Pop();
                else if (stack.Peek().Current is IEnumerator inner) stack.Push(inner);
                else return true;
            }
            return false;
        }

        internal static IEnumerable<GameObject> Active(GameObject root) =>
            root.activeSelf ? new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Active(c.gameObject))) : Enumerable.Empty<GameObject>();

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root) =>
            root.activeInHierarchy ? Active(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList() : Enumerable.Empty<MonoBehaviour>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The screen size is fixed here, while Unity takes it from the display or render target.
        /// </summary>
        public int pixelWidth = 1920, pixelHeight = 1080;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var centre = transform.position;
            return new Vector3(
                centre.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * pixelWidth / pixelHeight,
                centre.y + (p.y / pixelHeight * 2 - 1) * orthographicSize,
                p.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        /// <summary>
        /// The force changes velocity at once and nothing moves the body, whereas Unity applies
        /// forces in the next physics step and moves the body by its velocity.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = velocity + force * (Time.fixedDeltaTime / mass);
    }

    public class Collider2D : Component { }
    public class Collision2D { public Collider2D collider; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Every frame here lasts exactly fixedDeltaTime, unlike Unity, where deltaTime is the
        /// measured length of the frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
    }

    public enum KeyCode { A, D, LeftArrow, RightArrow }

    // SetKey, Tap and Click are the host's: a player's keys and mouse.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int tapFrame = -1;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>
        /// Only button 0 can report a press here, and only in the frame after Tap.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && tapFrame == Time.frameCount;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            tapFrame = Time.frameCount + 1;
        }

        public static void Click(GameObject target)
        {
            target.SendMessage("OnMouseUpAsButton");
            var button = target.GetComponent<UI.Button>();
            if (button != null && button.interactable && target.activeInHierarchy) button.onClick.Invoke();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the life of the process, while Unity saves PlayerPrefs to
        /// disk.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Resources
    {
        /// <summary>
        /// Any path yields a new empty object named after it, whereas Unity returns null when
        /// nothing is at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSeconds : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
        public override bool keepWaiting => Time.time < until - 0.0001f;
    }

    public class GUILayoutOption { }
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
    }

    public class SerializeField : Attribute { }
    public class SpaceAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}
