// Stand-in for the Unity engine's built-in parts and assets. Every GameObject carries the parts
// as plain data holders; nothing is rendered or heard. The rigidbodies move in the frame loop's
// physics step (Host.cs); an animation clip plays for one second of game time.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    static class Part {
        static readonly Type[] types = {
            typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(Animation), typeof(AudioSource),
            typeof(Camera), typeof(ParticleSystem), typeof(GUIText)
        };

        internal static bool isPart(Type type) {
            return Array.IndexOf(types, type) >= 0;
        }
    }

    /// <summary>
    /// No gravity and no collisions: a force changes the velocity (force / mass over one fixed
    /// step) and each fixed step moves the object by its velocity.
    /// </summary>
    public class Rigidbody : Component {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;

        public void AddForce(Vector3 force) {
            velocity += force / mass * Time.fixedDeltaTime;
        }

        public void AddForce(float x, float y, float z) {
            AddForce(new Vector3(x, y, z));
        }
    }

    /// <summary>
    /// There is no level geometry, so a ray finds nothing.
    /// </summary>
    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material : Object {
        public Texture mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) {
            offsets[propertyName] = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) {
            scales[propertyName] = scale;
        }
    }

    public class Texture : Object {
    }

    public class Font : Object {
    }

    public class AudioClip : Object {
    }

    public class AnimationState {
        public float speed = 1;
    }

    public class Animation : Component {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        float endsAt = float.MinValue;

        public string clip { get; private set; }

        public AnimationState this[string name] {
            get {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public bool isPlaying { get { return Time.time < endsAt; } }

        public void Play(string name) {
            clip = name;
            endsAt = Time.time + 1;
        }

        public void CrossFade(string name) {
            Play(name);
        }
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float time;
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Pause() {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                foreach (var go in Host.scene) {
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.camera.enabled) return go.camera;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position) {
            var tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class ParticleSystem : Component {
        public bool enableEmission = true;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }
    }

    public class GUIText : Behaviour {
        public Font font;
        public int fontSize;
    }
}
