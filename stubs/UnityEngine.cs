// Stand-in for the Unity engine, which is not rebuilt: only what the scripts, the start and the
// other stand-ins call.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Destroys at once and detaches from the parent, unlike Unity, which delays destruction to
        /// the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                go.components.ForEach(Destroy);
                foreach (Transform child in go.transform)
                    Destroy(child.gameObject);
            }
            obj.destroyed = true;
        }

        // Clones the tree, points the clones' fields that refer inside it at the clones, sends Awake.
        public static GameObject Instantiate(GameObject original)
        {
            // Unlike Unity, the clone keeps the original's name without (Clone), and every copied
            // object gets Awake even when inactive.
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            foreach (var go in map.Values.OfType<GameObject>())
                go.SendMessage("Awake");
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.parent = parent;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.GetValueOrDefault(obj, obj);
            if (value is not Object[] array)
                return value;
            var copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++)
                copy[i] = (Object)Remap(copy[i], map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public readonly Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        /// <summary>
        /// This stub only sets the flag, unlike Unity, which also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            c.SendMessage("Awake");
            return c;
        }

        // Calls the named method, public or not, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                c.SendMessage(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A missing receiver is silently ignored here, unlike Unity, which by default logs an
            // error.
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition, unlike Unity's parent setter, which keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Drops trailing zeros, unlike Unity, which prints a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public class BoxCollider : Component
    {
        public Vector3 size, center;
    }

    public class Camera : Component
    {
        public Rect pixelRect;
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // The prefabs the start registers by path.
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset))
                return prefabs.GetValueOrDefault(path) as T;
            // A missing file throws here, unlike Unity, which returns null.
            return new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")) } as T;
        }
    }

    // The player loop: a frame runs what awaits posted back to the main thread, then Update.
    public static class PlayerLoop
    {
        static readonly MainThread mainThread = new MainThread();
        static GameObject scene;

        public static void Load(GameObject root)
        {
            scene = root;
            SynchronizationContext.SetSynchronizationContext(mainThread);
        }

        public static void Frame()
        {
            while (mainThread.posted.TryDequeue(out var work))
                work();
            Update(scene.transform);
        }

        static void Update(Transform t)
        {
            if (!t.gameObject || !t.gameObject.activeSelf)
                return;
            t.gameObject.SendMessage("Update");
            foreach (Transform child in t)
                Update(child);
        }

        class MainThread : SynchronizationContext
        {
            public readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));
        }
    }
}
