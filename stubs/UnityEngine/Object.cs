// Stand-in for the Unity engine's object model: Object (with the engine's rule that a destroyed
// object compares equal to null), GameObject, Component, Behaviour, MonoBehaviour and the
// coroutine types. The frame loop that calls the behaviours lives in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Imitates the engine's objects with plain managed objects: a null or destroyed Object tests
    /// false and equals null, Instantiate rebuilds a GameObject tree and then copies fields into
    /// it, and coroutines are stepped from the frame loop's list. Unlike Unity, ToString gives the
    /// short type name, not the namespace-qualified one.
    /// </summary>
    public class Object {
        internal bool destroyed;
        internal bool keepOnLoad;
        string _name = string.Empty;

        public virtual string name {
            get { return _name; }
            set { _name = value; }
        }

        static bool alive(Object o) {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o) {
            return alive(o);
        }

        public static bool operator ==(Object a, Object b) {
            if (!alive(a) || !alive(b)) return alive(a) == alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other is Object ? this == (Object)other : false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original) {
            var go = original is Component ? ((Component)original).gameObject : original as GameObject;
            return go == null ? Instantiate(original, Vector3.zero, Quaternion.identity) : Instantiate(original, go.transform.position, go.transform.rotation);
        }

        /// <summary>
        /// Copies the whole tree of the original (a template from Resources or a scene object); any
        /// other object, such as a texture, is copied alone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var component = original as Component;
            var source = component != null ? component.gameObject : original as GameObject;
            if (source == null) {
                var clone = (Object)original.MemberwiseClone();
                clone.name = original.name + "(Clone)";
                return clone;
            }
            var copies = new Dictionary<Object, Object>();
            var copy = GameObject.copyTree(source, null, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) {
                copyFields((Component)pair.Key, (Component)pair.Value, copies);
            }
            foreach (var go in copies.Values.OfType<GameObject>().ToList()) {
                foreach (var c in go.components.ToList()) Host.awake(c);
            }
            return component != null ? copies[component] : copy;
        }

        /// <summary>
        /// Unlike Unity's serialisation, only public fields are copied: private [SerializeField]
        /// fields keep their defaults, public fields Unity skips, such as [NonSerialized] ones, are
        /// copied, and the walk stops before MonoBehaviour, so a MonoBehaviour clone's enabled is
        /// always true where Unity keeps the original's value.
        /// </summary>
        static void copyFields(Component from, Component to, Dictionary<Object, Object> copies) {
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
                    field.SetValue(to, remap(field.GetValue(from), copies));
                }
            }
        }

        /// <summary>
        /// Only arrays are walked for references into the copied tree; a List&lt;T&gt; field still
        /// points at the original's objects, whereas Unity remaps references held in lists too.
        /// </summary>
        static object remap(object value, Dictionary<Object, Object> copies) {
            var array = value as Array;
            if (array != null) {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i), copies), i);
                return copy;
            }
            Object mapped;
            return value is Object && copies.TryGetValue((Object)value, out mapped) ? mapped : value;
        }

        /// <summary>
        /// The object goes at the end of the frame, with its children.
        /// </summary>
        public static void Destroy(Object o) {
            if (alive(o)) Host.destroyLater(o);
        }

        /// <summary>
        /// The object goes at the end of the first frame that is the given seconds of game time on.
        /// </summary>
        public static void Destroy(Object o, float seconds) {
            if (alive(o)) Host.destroyAt(o, Time.time + seconds);
        }

        public static void DontDestroyOnLoad(Object o) {
            var go = o is Component ? ((Component)o).gameObject : o as GameObject;
            if (go != null) go.keepOnLoad = true;
        }

        /// <summary>
        /// Returns an array of the type asked for, so it can be cast to that array type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) {
            var found = Host.scene.Where(go => go.activeInHierarchy)
                .SelectMany(go => type == typeof(GameObject) ? new Object[] { go } : go.components.Where(type.IsInstanceOfType).Cast<Object>())
                .ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            asset = Resources.building;
            transform = new Transform();
            attach(transform);
            if (!asset) Host.scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public bool CompareTag(string value) {
            return tag == value;
        }

        /// <summary>
        /// A tag that no active object has gives null here; Unity throws instead when the tag is
        /// not defined in its tag list, and this stub has no such list.
        /// </summary>
        public static GameObject FindWithTag(string value) {
            return Host.scene.FirstOrDefault(go => go.activeInHierarchy && go.CompareTag(value));
        }

        internal void attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public Component AddComponent(Type type) {
            var component = (Component)Activator.CreateInstance(type, true);
            attach(component);
            Host.awake(component);
            return component;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The built-in parts are on every object: asking for one makes it.
        /// </summary>
        public Component GetComponent(Type type) {
            var found = components.FirstOrDefault(type.IsInstanceOfType);
            // Unity returns null when the object lacks the part instead of creating one.
            if (found == null && Part.isPart(type)) {
                found = (Component)Activator.CreateInstance(type, true);
                attach(found);
            }
            return found;
        }

        public T GetComponent<T>() where T : Component {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string typeName) {
            return components.FirstOrDefault(c => c.GetType().Name == typeName);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        /// <summary>
        /// Copies the object, its parts and its children; fields are copied later by Instantiate,
        /// once every copy exists to point at.
        /// </summary>
        internal static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.setParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform))) {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.attach(clone);
                copies[component] = clone;
            }
            foreach (var child in source.transform.children.ToList()) {
                copyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string value) {
            return gameObject.CompareTag(value);
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string typeName) {
            return gameObject.GetComponent(typeName);
        }

        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Animation animation { get { return gameObject.animation; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Camera camera { get { return gameObject.camera; } }
        public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
        public GUIText guiText { get { return gameObject.guiText; } }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public bool useGUILayout { get; set; }

        /// <summary>
        /// Runs the routine to its first yield at once; the frame loop resumes it after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            // Unity refuses to start a coroutine on an inactive object and logs an error; this
            // stub starts it whatever activeInHierarchy is.
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.step();
            return coroutine;
        }
    }

    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        float resumeAt;
        int steppedInFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool ready {
            get {
                if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
                if (waitingFor is Coroutine) return ((Coroutine)waitingFor).done;
                return steppedInFrame < Time.frameCount;
            }
        }

        internal void step() {
            steppedInFrame = Time.frameCount;
            if (!routine.MoveNext()) {
                done = true;
                return;
            }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitingFor).seconds;
        }
    }
}
