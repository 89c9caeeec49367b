// Stand-in for the Unity engine: only the members that src/ and stubs/ call, and the little the
// host (example/ and the tests) needs to register scenes, set the screen and input, and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return (object)a == b || (!Alive(a) && !Alive(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            // The copy keeps the original's name, where Unity's Instantiate appends (Clone), so
            // GameObject.Find by that name can match the copies too.
            GameObject clone = Engine.Clone(source, map);
            clone.transform.position = source.transform.position;

            // References into the original's hierarchy point into the clone's.
            foreach (var b in map.Values.OfType<MonoBehaviour>())
            {
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(b) is Object o && map.TryGetValue(o, out Object mapped))
                        {
                            f.SetValue(b, mapped);
                        }
                    }
                }
            }

            Engine.Refresh(clone);
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Engine.dying.Add(go);
            }
            else
            {
                // The component is only flagged and stays in its object's list, so GetComponent
                // still returns it (equal to null); Unity removes it after the frame's update.
                obj.destroyed = true;
            }
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started, live;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    public class GameObject : Object
    {
        public string name;

        public string tag = "Untagged";

        internal bool activeSelf = true;

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which runs them at once on an active
            // object. The behaviour gets messages only after SetActive, a parent change or a level
            // load refreshes its object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public void SendMessage(string methodName)
        {
            // A name that no behaviour defines is skipped silently, whereas Unity's default
            // SendMessage logs an error when nothing receives it.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(b, methodName);
            }
        }

        /// <summary>
        /// Only a plain name is matched; a path with slashes, which Unity walks down the hierarchy,
        /// finds nothing here.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 localPosition;

        public Vector3 eulerAngles { get; internal set; }

        public Vector3 position
        {
            // Only parent positions add up; parent rotation and scale, which Unity applies, are
            // ignored.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                Engine.Refresh(gameObject);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Angles are summed without wrapping, so two turns of 200 give 400, where Unity
            // reports 40.
            eulerAngles = eulerAngles + axis * angle;
        }
    }

    // Runs the scenes: object list, messages, frames, coroutines, physics and level loads.
    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<GameObject> dying = new List<GameObject>();

        internal static bool loading;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static List<(MonoBehaviour, IEnumerator)> nextFrame = new List<(MonoBehaviour, IEnumerator)>();

        static List<(MonoBehaviour, IEnumerator)> endOfFrame = new List<(MonoBehaviour, IEnumerator)>();

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Finds a message by name, public or private, static or not.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            }

            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Awake and OnEnable when a behaviour becomes active, OnDisable when it stops being active.
        internal static void Refresh(GameObject go)
        {
            if (loading)
            {
                return;
            }

            bool on = go.activeInHierarchy;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.live == on)
                {
                    continue;
                }

                b.live = on;
                if (on && !b.awake)
                {
                    b.awake = true;
                    Send(b, "Awake");
                }

                Send(b, on ? "OnEnable" : "OnDisable");
            }

            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.eulerAngles = source.transform.eulerAngles;

            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)c.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour b)
                {
                    b.awake = b.started = b.live = false;
                }

                clone.components.Add(copy);
                map[c] = copy;
            }

            foreach (var child in source.transform.children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.parentTransform = clone.transform;
                clone.transform.children.Add(t);
            }

            return clone;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
            {
                (routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add((owner, routine));
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();
        }

        internal static void Frame()
        {
            var resumed = nextFrame;
            nextFrame = new List<(MonoBehaviour, IEnumerator)>();

            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }

            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (var b in Live())
                {
                    if (b.live && b.started)
                    {
                        Send(b, message);
                    }
                }
            }

            // Physics runs after LateUpdate, where Unity steps it in the fixed update before
            // Update.
            if (Time.timeScale > 0f)
            {
                Physics();
            }

            // Every yield other than WaitForEndOfFrame, null included, resumes here after the
            // frame's LateUpdate and physics; Unity resumes a null yield after Update and before
            // LateUpdate.
            foreach (var (owner, routine) in resumed)
            {
                Step(owner, routine);
            }

            var ends = endOfFrame;
            endOfFrame = new List<(MonoBehaviour, IEnumerator)>();
            foreach (var (owner, routine) in ends)
            {
                Step(owner, routine);
            }

            foreach (var go in dying.ToList())
            {
                Remove(go);
            }

            dying.Clear();
        }

        // When two active boxes begin to overlap, each side hears of the other.
        static void Physics()
        {
            var boxes = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var begun = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Vector3 d = boxes[i].transform.position - boxes[j].transform.position;
                    // Touching edges, where the distance equals half the sizes' sum, don't count.
                    // No Rigidbody2D is needed, where Unity needs one on a side, and only enter
                    // messages are sent, never stay or exit.
                    if (Math.Abs(d.x) * 2f < boxes[i].size.x + boxes[j].size.x && Math.Abs(d.y) * 2f < boxes[i].size.y + boxes[j].size.y)
                    {
                        now.Add((boxes[i], boxes[j]));
                        if (!touching.Contains((boxes[i], boxes[j])))
                        {
                            begun.Add((boxes[i], boxes[j]));
                        }
                    }
                }
            }

            touching = now;
            foreach (var (a, b) in begun)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Hit(a, b, trigger);
                Hit(b, a, trigger);
            }
        }

        static void Hit(Collider2D self, Collider2D other, bool trigger)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.live)
                {
                    Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D(other));
                }
            }
        }

        static void Remove(GameObject go)
        {
            go.SetActive(false);
            go.transform.parent?.children.Remove(go.transform);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }

            foreach (var child in go.transform.children)
            {
                Mark(child.gameObject);
            }
        }

        internal static void Load(Action build)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
            {
                Remove(go);
            }

            nextFrame.Clear();
            endOfFrame.Clear();
            touching.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
            {
                Refresh(go);
            }
        }
    }

    public static class Application
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        static Action pending;

        public static bool isPlaying = true;

        // Host: registers a scene by name; its index is the order of registration.
        public static void AddScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0)
            {
                scenes.Add((name, build));
            }
            else
            {
                scenes[i] = (name, build);
            }
        }

        // Host: runs one frame, then the level load asked for during it.
        public static void Frame()
        {
            Engine.Frame();
            Action build = pending;
            pending = null;
            if (build != null)
            {
                Engine.Load(build);
            }
        }

        public static void LoadLevel(int index)
        {
            pending = scenes[index].build;
        }

        public static void LoadLevel(string name)
        {
            pending = scenes.First(s => s.name == name).build;
        }

        public static void Quit()
        {
            isPlaying = false;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public static Vector2 zero
        {
            get { return new Vector2(); }
        }

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void Set(float newX, float newY)
        {
            x = newX;
            y = newY;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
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

        public static Vector3 zero
        {
            get { return new Vector3(); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1E-05f ? this * (1f / m) : zero;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0f ? target : current + d * (maxDistanceDelta / m);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Matrix4x4
    {
        public float m00, m03, m11, m13, m22, m23, m33;

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
        }

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            return new Matrix4x4
            {
                m00 = 2f / (right - left),
                m03 = -(right + left) / (right - left),
                m11 = 2f / (top - bottom),
                m13 = -(top + bottom) / (top - bottom),
                m22 = -2f / (zFar - zNear),
                m23 = -(zFar + zNear) / (zFar - zNear),
                m33 = 1f
            };
        }
    }

    public class Camera : Component
    {
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;

        public float orthographicSize = 5f;

        public float nearClipPlane = 0.3f;

        public float farClipPlane = 1000f;

        // Screen pixels to the world, through the projection and the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // This reads only projectionMatrix, identity by default, and ignores orthographicSize,
            // which Unity uses. A pointer at (720, 1280) on a 720 by 1280 screen gives x = (2 - 1
            // - 0) / 1 = 1, one unit right of the camera.
            float x = (position.x / Screen.width * 2f - 1f - projectionMatrix.m03) / projectionMatrix.m00;
            float y = (position.y / Screen.height * 2f - 1f - projectionMatrix.m13) / projectionMatrix.m11;
            return transform.position + new Vector3(x, y, position.z);
        }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        // Set by the host for one frame.
        public static int touchCount;

        public static bool mouseDown, escape;

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return escape && key == KeyCode.Escape;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseDown && button == 0;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float unscaledDeltaTime
        {
            // A fixed 1/60 second whatever the real time, unlike Unity, which measures each frame.
            get { return 1f / 60f; }
        }

        public static float deltaTime
        {
            get { return timeScale * unscaledDeltaTime; }
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this never returns max, while Unity's float Range can.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red
        {
            get { return new Color { r = 1f, a = 1f }; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    // Prints what the editor would draw.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Console.WriteLine("Gizmo: " + color + " wire cube at " + center + " size " + size);
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine("Gizmo: " + color + " wire sphere at " + center + " radius " + radius);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine("Gizmo: " + color + " line " + from + " to " + to);
        }
    }

    // A box centred on its object.
    public class Collider2D : Component
    {
        public Vector2 size;

        public bool isTrigger;
    }

    public class Collision2D
    {
        public Transform transform;

        public GameObject gameObject;

        internal Collision2D(Collider2D other)
        {
            transform = other.transform;
            gameObject = other.gameObject;
        }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;

        public Vector3 size;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    // Plain renderer stand-in: the screen it reads is blank, so its bytes are all zero.
    public class Texture2D : Object
    {
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            // These are raw pixel bytes, not PNG data: a 720 by 1280 texture gives 720 * 1280 * 3
            // = 2,764,800 bytes.
            return pixels;
        }
    }

    public class WWWForm
    {
        internal readonly List<string> parts = new List<string>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            parts.Add(fieldName + "=" + fileName + " (" + contents.Length + " bytes)");
        }

        public void AddField(string fieldName, string value)
        {
            parts.Add(fieldName + "=" + value);
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class ExecuteInEditModeAttribute : Attribute
    {
    }

    // Kept in a file whose path the host sets; setting the path reads that file.
    public static class PlayerPrefs
    {
        static string file;

        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (File.Exists(file))
                {
                    foreach (var line in File.ReadAllLines(file))
                    {
                        string[] pair = line.Split('\t');
                        values[pair[0]] = pair[1];
                    }
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            if (file != null)
            {
                // Each set rewrites the whole file at once, where Unity writes on PlayerPrefs.Save
                // or on quit.
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
            }
        }
    }
}
