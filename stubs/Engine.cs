// Stand-in for the Unity engine: the members the game's scripts call, and PlayerLoop, the frame loop that
// calls their messages. No rendering, no audio output and no physics beyond moving boxes and telling overlaps.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        internal bool Ready { get { return started && enabled && gameObject.activeInHierarchy; } }

        public void StartCoroutine(string methodName, object value = null)
        {
            PlayerLoop.Begin(this, methodName, (IEnumerator)PlayerLoop.Send(this, methodName, value));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Begin(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.Stop(r => r.owner == this && r.name == methodName);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value && PlayerLoop.started)
            {
                foreach (GameObject go in Tree())
                {
                    PlayerLoop.Wake(go);
                }
            }
            if (!value)
            {
                foreach (MonoBehaviour b in Tree().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.onEnabled))
                {
                    b.onEnabled = false;
                    PlayerLoop.Send(b, "OnDisable");
                }
                PlayerLoop.Stop(r => !r.owner.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return Tree().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null); }

        public T GetComponentInParent<T>()
        {
            T component = GetComponent<T>();
            return component != null || transform.parent == null ? component : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                // A method that no behaviour has is skipped silently here, unlike Unity, whose
                // default RequireReceiver option logs an error.
                PlayerLoop.Send(b, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToArray().SelectMany(child => child.gameObject.Tree()));
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                    world = world - value.position;
                }
                localPosition = world;
            }
        }

        public Vector3 position { get { return _parent == null ? localPosition : _parent.position + localPosition; } }

        public Transform Find(string name) { return children.FirstOrDefault(child => child.gameObject.name == name); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 360) % 360;
            return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
        /// <summary>
        /// Here deltaTime is always 0.02 times timeScale, and each frame runs exactly one
        /// FixedUpdate. Unity instead measures real frame time in Update and may run several fixed
        /// steps in a frame, or none.
        /// </summary>
        public static float deltaTime { get { return PlayerLoop.Frame * timeScale; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying and makes no sound, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            // Every collider is tested as an axis-aligned box of the given size centred on its
            // object, ignoring rotation. Unity's Collider base class has no size and takes its
            // shape from subclasses such as BoxCollider.
            return System.Math.Abs(d.x) * 2 < size.x + other.size.x && System.Math.Abs(d.y) * 2 < size.y + other.size.y && System.Math.Abs(d.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run, unlike Unity, which saves them between sessions.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public class Sprite
    {
    }

    public static class PlayerLoop
    {
        internal const float Frame = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool started;
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator body;
            internal float due;
            internal int frame;
            internal bool done;

            internal void Next()
            {
                frame = PlayerLoop.frame;
                done = done || !body.MoveNext();
                if (done)
                {
                    routines.Remove(this);
                }
                else
                {
                    due = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                }
            }
        }

        // One frame: wake and start new behaviours, then FixedUpdate and physics, Update, due coroutines
        public static void Step()
        {
            started = true;
            frame++;
            foreach (GameObject go in objects.ToArray())
            {
                Wake(go);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics();
            }
            Time.time += Time.deltaTime;
            Broadcast("Update");
            foreach (Routine r in routines.ToArray().Where(r => r.frame < frame && r.due <= Time.time))
            {
                r.Next();
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / Frame); i++)
            {
                Step();
            }
        }

        public static void Unload()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            started = false;
            Time.timeScale = 1;
        }

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (!b.onEnabled && b.enabled)
                {
                    b.onEnabled = true;
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void Begin(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            routine.Next();
        }

        internal static void Stop(System.Predicate<Routine> match)
        {
            foreach (Routine r in routines.Where(r => match(r)))
            {
                r.done = true;
            }
            routines.RemoveAll(match);
        }

        internal static object Send(object target, string name, object value = null)
        {
            for (System.Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == name && count <= 1)
                    {
                        return method.Invoke(target, count == 0 ? null : new[] { value });
                    }
                }
            }
            return null;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.Ready))
            {
                Send(b, message);
            }
        }

        static void Physics()
        {
            foreach (Rigidbody body in objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic).ToArray())
            {
                // Bodies move only by velocity and drag, with no gravity and no collision
                // response, unlike Unity's physics.
                body.velocity = body.velocity * Mathf.Clamp01(1 - body.drag * Time.deltaTime);
                body.transform.localPosition = body.transform.localPosition + body.velocity * Time.deltaTime;
            }
            Collider[] boxes = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Collider a = boxes[i], b = boxes[j];
                    if (a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        // Enter messages go out for any newly overlapping pair and need no
                        // Rigidbody, unlike Unity, which needs one on at least one of the two
                        // objects; no Stay or Exit messages are sent.
                        if (a.isTrigger || b.isTrigger)
                        {
                            a.gameObject.SendMessage("OnTriggerEnter", b);
                            b.gameObject.SendMessage("OnTriggerEnter", a);
                        }
                        else
                        {
                            a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                            b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                        }
                    }
                }
            }
            touching = now;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// Empty here, while Unity's UnityEvent has AddListener and Invoke.
    /// </summary>
    public class UnityEvent
    {
    }
}
