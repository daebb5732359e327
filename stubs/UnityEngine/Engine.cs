// A stand-in for the Unity engine, not the engine: scene objects, behaviours and the frame loop that the
// scripts in src/ rest on. The host (example/) registers scenes, runs frames and sends keys and collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static string scene;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<(MonoBehaviour b, string method, float due)> invokes = new();
        internal static readonly List<(Object obj, float due)> destroys = new();

        public static void Load(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) End(g);
            invokes.Clear();
            destroys.Clear();
            scene = name;
            scenes[name]();
        }

        // A template that the host built is an asset, not a scene object: only its copies run.
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var t in root.transform.children) Prefab(t.gameObject);
            return root;
        }

        public static void Step()
        {
            // Every frame lasts exactly frameTime times timeScale, unlike Unity, whose deltaTime
            // follows the real frame time.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var running = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            // Awake is never sent, unlike Unity; OnEnable and Start of objects made by Instantiate
            // wait for the next Step, whereas Unity runs Awake and OnEnable inside Instantiate.
            foreach (var b in running.Where(b => !b.alive)) { b.alive = true; Send(b, "OnEnable"); }
            foreach (var b in running.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in running) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList()) { invokes.Remove(i); Send(i.b, i.method); }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList()) { destroys.Remove(d); End(d.obj as GameObject); }
            Input.down.Clear();
        }

        // Collisions (or a trigger) as the physics would send them: each object gets the other's collider.
        public static void Collide(GameObject a, GameObject b, bool trigger = false)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                var collider = other.GetComponent<Collider2D>();
                foreach (var m in self.components.OfType<MonoBehaviour>().Where(m => m.started).ToList())
                    Send(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? collider : new Collision2D { collider = collider });
            }
        }

        internal static void Send(MonoBehaviour b, string method, object arg = null)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || b.gameObject.destroyed) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static void End(GameObject g)
        {
            if (g == null || g.destroyed) return;
            foreach (var t in g.transform.children.ToList()) End(t.gameObject);
            // No OnDestroy is sent, unlike Unity, which also calls OnDestroy on the behaviours of
            // a destroyed object.
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.alive)) Send(b, "OnDisable");
            g.destroyed = true;
            objects.Remove(g);
            g.transform.SetParent(null);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// A component given here is never removed, since only GameObjects are ended, unlike Unity,
        /// which destroys just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

        // An independent copy with its children and components; references into the original point at the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? (original as Component).gameObject, map);
            foreach (var c in map.Values.OfType<Component>())
            {
                for (var type = c.GetType(); type != null; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
                if (c is Transform t && t.parent != null) t.parent.children.Add(t);
            }
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.components.Clear();
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.Copied();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var t in source.transform.children) Copy(t.gameObject, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Sends neither OnDisable nor OnEnable, unlike Unity, which sends them when the object's
        /// active state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject FindWithTag(string t) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.CompareTag(t));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool alive, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Parent scale and rotation are ignored, unlike Unity, where they also shape the world
            // position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);

        internal override void Copied() => children = new List<Transform>();
    }
}
