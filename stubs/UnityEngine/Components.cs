// A stand-in for the Unity engine, not the engine: the components that src/ calls. Nothing is rendered,
// played or simulated; each keeps the values that the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        internal Material Copy() => new Material { color = color, offsets = new Dictionary<string, Vector2>(offsets) };
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
        internal override void Copied() => material = material.Copy();
    }

    public class MeshRenderer : Renderer { }

    public enum RigidbodyConstraints2D { None, FreezeAll }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        internal override void Copied() => bools = new Dictionary<string, bool>(bools);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Any active object tagged MainCamera is used whether its camera is enabled or not, unlike
        /// Unity, whose Camera.main takes only an enabled one.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whatever the clip or loop, unlike Unity, where it turns
        /// false once a non-looping clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<System.Action> listeners = new List<System.Action>();
        public void AddListener(System.Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;
        public float value { get => current; set => current = System.Math.Clamp(value, 0, maxValue); }
    }
}
