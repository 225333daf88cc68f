// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the members the game's
// scripts call, each doing its work in the plainest way. No renderer and no physics engine: a screen point is a world x,y,
// and a ray hits the nearest object whose x,y lies within half a unit of it. Player.cs loads the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // as in Unity, a destroyed object equals null
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            // Destroy takes effect at once here, while Unity waits for the end of the frame. A
            // destroyed component stays in its object's list and is only flagged.
            if (!(o is GameObject go)) { o.destroyed = true; return; }
            go.transform.parent = null;
            foreach (var g in Engine.Hierarchy(go, false).ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original)
        {
            var copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelfValue = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (var c in original.components.Skip(1))
            {
                // Fields are copied shallowly, so references to parts of the original keep
                // pointing there; Unity instead points them at the matching parts of the copy.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelfValue = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool active => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfValue = value;
            // No OnDisable is ever called here, either on deactivation or when a behaviour is
            // disabled, unlike Unity.
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m) Engine.Wake(m);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => Engine.Hierarchy(gameObject, true).SelectMany(g => g.components.OfType<T>()).ToArray();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                bool was = enabledValue;
                enabledValue = value;
                if (value && !was && this is MonoBehaviour m) Engine.Wake(m);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentValue;
            set { parentValue?.children.Remove(this); parentValue = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // Only parent positions are added; parent rotation and scale are ignored, unlike
            // Unity.
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }
        /// <summary>
        /// The angles are simply added to eulerAngles, where Unity composes rotations in local
        /// space.
        /// </summary>
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
        /// <summary>
        /// Only a direct child's exact name matches; Unity also accepts slash-separated paths.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    // Unity's part: the lifecycle of the behaviours, the coroutines and the frames.
    static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static List<Routine> routines = new List<Routine>();
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float until; }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go, bool activeOnly) =>
            new[] { go }.Concat(go.transform.children.Where(c => !activeOnly || c.gameObject.activeSelf)
                .SelectMany(c => Hierarchy(c.gameObject, activeOnly)));

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine("Error in " + b.name + "." + method + ": " + e.InnerException); }
        }

        internal static void Wake(GameObject go)
        {
            foreach (var b in Hierarchy(go, true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (loading || !Live(b)) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Load(Action build)
        {
            foreach (var go in objects.ToList()) Object.Destroy(go);
            routines.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Wake(go);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.WriteLine("Error in coroutine of " + r.owner.name + ": " + e); more = false; }
            if (!more) routines.Remove(r);
            else r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // One frame: Start where it is due, then Update, then the coroutines whose wait is over.
        internal static void Frame()
        {
            Time.frameCount++;
            var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
                if (Live(b) && b.enabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (Live(b) && b.enabled && b.started) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!Live(r.owner)) routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.time >= r.until) Step(r);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// Time is counted in frames at a fixed 60 per second, unlike Unity's measured frame times;
        /// frame 30 gives a time of 0.5.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => frameCount / 60f;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Color { public float r, g, b, a; }

    public struct LayerMask { public int value; }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Transform transform; }

    public enum KeyCode { Escape, Keypad1, Keypad2, Keypad3 }

    public static class Input
    {
        internal static KeyCode? keyDown;
        internal static bool mouseDown;
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
        /// <summary>
        /// The screen point is taken as a world x,y with no projection, unlike Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = new Vector3(point.x, point.y, transform.position.z) };
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, LayerMask mask)
        {
            // maxDistance is ignored and no collider is needed, unlike Unity; among the
            // candidates, the one with the smallest z wins.
            var target = Engine.objects
                .Where(g => g.activeInHierarchy && (mask.value & 1 << g.layer) != 0)
                .Where(g => Math.Abs(g.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(g.transform.position.y - ray.origin.y) <= 0.5f)
                .OrderBy(g => g.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { transform = target?.transform };
            return target != null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which keeps them between
        /// runs.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        // seeded, so that a typed session plays the same levels each time
        static System.Random numbers = new System.Random(1);
        public static int Range(int min, int max) => numbers.Next(min, max);
        public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            float r = t % (2 * length);
            return r > length ? 2 * length - r : r;
        }
    }

    public static class Application
    {
        public static string identifier => "com.vendingmachine.game";
        /// <summary>
        /// Prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        Material[] current = new Material[1];
        public Material[] materials { get => (Material[])current.Clone(); set => current = (Material[])value.Clone(); }
    }

    public class TextMesh : Component { public string text; }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Prints the clip's name instead of playing any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Color color; }

    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the player loads the scene once the frame is over
        internal static int requested = -1;
        public static void LoadScene(int index) => requested = index;
    }
}
