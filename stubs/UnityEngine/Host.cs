// Stand-in for the Unity engine's player loop, with its static services (Time, Application,
// Screen, Debug, SystemInfo). Host is the stand-in's own class for the program that plays the
// engine's part: it loads a scene, steps frames, feeds input and reads what a frame drew. The
// screen is 1280 by 720, and the player is a released build, not a development one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        public const float frameSeconds = 0.02f;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static string levelToLoad;
        static bool quitAsked;
        static float fixedTime;

        /// <summary>
        /// Builds a loaded scene's own objects; the stand-in adds only the main camera.
        /// </summary>
        public static Action<string> sceneBuilder;

        /// <summary>
        /// What the last frame's OnGUI calls drew, in order.
        /// </summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();

        /// <summary>
        /// Exceptions thrown by the game's messages; the loop logs each and goes on, as the engine
        /// does.
        /// </summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static bool quit { get; private set; }

        /// <summary>
        /// A fresh start of the program: no objects, time at zero, no input, and PlayerPrefs read
        /// back from their file.
        /// </summary>
        public static void Launch() {
            foreach (var go in scene.ToList()) destroyNow(go);
            scene.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            timedDestroys.Clear();
            drawn.Clear();
            errors.Clear();
            levelToLoad = null;
            quitAsked = quit = false;
            fixedTime = 0;
            Time.reset();
            Input.reset();
            PlayerPrefs.load();
        }

        /// <summary>
        /// Loads the first scene at once, as the player does at start.
        /// </summary>
        public static void LoadScene(string name) {
            buildScene(name);
        }

        public static void Press(KeyCode key) {
            Input.press(key);
        }

        public static void Hold(KeyCode key) {
            Input.hold(key);
        }

        public static void Release(KeyCode key) {
            Input.release(key);
        }

        /// <summary>
        /// A click of the left button at a point of the screen in GUI coordinates (origin top left),
        /// pressed and released in the next frame.
        /// </summary>
        public static void Click(float x, float y) {
            Input.click(x, y);
        }

        /// <summary>
        /// Sends a message by name to every behaviour on the object, as the engine does for
        /// contacts.
        /// </summary>
        public static void Send(GameObject target, string message, object argument) {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList()) {
                send(behaviour, message, argument);
            }
        }

        public static void Frame() {
            if (quit) return;
            Time.beginFrame();
            foreach (var b in behaviours()) ensureStarted(b);

            fixedTime += Time.deltaTime;
            while (fixedTime >= frameSeconds - 1e-6f) {
                fixedTime -= frameSeconds;
                Time.inFixedStep = true;
                foreach (var b in behaviours()) call(b, "FixedUpdate");
                foreach (var body in scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToList()) {
                    // Bodies only move by velocity times the fixed step in this stub, with no
                    // gravity, drag or collision, unlike Unity's physics, which by default also
                    // pulls a body down under gravity.
                    body.transform.position += body.velocity * frameSeconds;
                }
                Time.inFixedStep = false;
            }

            // There is no LateUpdate pass in this loop, unlike Unity, which calls LateUpdate on
            // running behaviours after Update.
            foreach (var b in behaviours()) call(b, "Update");
            foreach (var c in coroutines.ToList()) {
                if (c.owner.destroyed || c.owner.gameObject.destroyed) c.done = true;
                else if (!c.done && c.ready && c.owner.gameObject.activeInHierarchy) guard(c.step);
            }
            coroutines.RemoveAll(c => c.done);

            drawn.Clear();
            GUI.beginFrame();
            // OnGUI is called once per frame here; Unity calls it once for each GUI event, so
            // several times in a frame (layout, repaint and input events).
            foreach (var b in behaviours()) call(b, "OnGUI");

            destroyPending();
            Input.endFrame();
            if (levelToLoad != null) loadLevel();
            if (quitAsked) {
                foreach (var b in behaviours()) send(b, "OnApplicationQuit", null);
                PlayerPrefs.Save();
                quit = true;
            }
        }

        internal static void loadLevel(string name) {
            levelToLoad = name;
        }

        internal static void askQuit() {
            quitAsked = true;
        }

        static void loadLevel() {
            var name = levelToLoad;
            levelToLoad = null;
            foreach (var go in scene.Where(go => go.transform.parent == null && !go.keepOnLoad).ToList()) destroyNow(go);
            buildScene(name);
            // The level index passed is always 0 in this stub, whereas Unity passes the build
            // index of the loaded scene.
            foreach (var b in behaviours()) send(b, "OnLevelWasLoaded", 0);
            destroyPending();
        }

        static void buildScene(string name) {
            new GameObject("Main Camera") { tag = "MainCamera" }.GetComponent<Camera>();
            Application.loadedLevelName = name;
            if (sceneBuilder != null) sceneBuilder(name);
        }

        static List<MonoBehaviour> behaviours() {
            return scene.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool runs(MonoBehaviour b) {
            return !b.destroyed && !b.gameObject.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Awake and OnEnable when a behaviour is added; templates from Resources get neither.
        /// </summary>
        internal static void awake(Component component) {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.gameObject.asset || !behaviour.gameObject.activeInHierarchy) return;
            send(behaviour, "Awake", null);
            if (behaviour.enabled) send(behaviour, "OnEnable", null);
        }

        static void ensureStarted(MonoBehaviour b) {
            if (b.started || !runs(b)) return;
            b.started = true;
            send(b, "Start", null);
        }

        static void call(MonoBehaviour b, string message) {
            if (!runs(b)) return;
            ensureStarted(b);
            send(b, message, null);
        }

        /// <summary>
        /// Finds the message by name on the behaviour's type, private or public, with no parameter
        /// or with one.
        /// </summary>
        static void send(MonoBehaviour behaviour, string message, object argument) {
            var type = behaviour.GetType();
            var key = type.FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method)) {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[key] = method;
            }
            if (method == null) return;
            var arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            guard(() => method.Invoke(behaviour, arguments));
        }

        static void guard(Action action) {
            try {
                action();
            } catch (Exception e) {
                var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(cause);
                Console.WriteLine("Exception: " + cause);
            }
        }

        internal static void destroyLater(Object o) {
            toDestroy.Add(o);
        }

        internal static void destroyAt(Object o, float time) {
            timedDestroys.Add(new KeyValuePair<Object, float>(o, time));
        }

        static void destroyPending() {
            toDestroy.AddRange(timedDestroys.Where(d => d.Value <= Time.time).Select(d => d.Key));
            timedDestroys.RemoveAll(d => d.Value <= Time.time);
            while (toDestroy.Count > 0) {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                var component = o as Component;
                if (component != null) {
                    destroyComponent(component);
                    component.gameObject.components.Remove(component);
                } else {
                    destroyNow((GameObject)o);
                }
            }
        }

        static void destroyNow(GameObject go) {
            foreach (var child in go.transform.children.ToList()) destroyNow(child.gameObject);
            foreach (var component in go.components) destroyComponent(component);
            go.transform.setParent(null);
            go.destroyed = true;
            scene.Remove(go);
        }

        static void destroyComponent(Component component) {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && runs(behaviour)) send(behaviour, "OnDisable", null);
            component.destroyed = true;
        }
    }

    public class Drawn {
        public readonly string texture;
        public readonly string text;
        public readonly Rect rect;

        internal Drawn(string texture, string text, Rect rect) {
            this.texture = texture;
            this.text = text;
            this.rect = rect;
        }

        public override string ToString() {
            return (texture != null ? "texture " + texture : "text \"" + text.Replace("\n", "\\n") + "\"") + " at " + rect;
        }
    }

    public static class Time {
        static float scaledDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1;
        /// <summary>
        /// Fixed at 0.02 and read-only here; in Unity fixedDeltaTime can be set, and 0.02 is only
        /// its default.
        /// </summary>
        public static float fixedDeltaTime { get { return Host.frameSeconds; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void reset() {
            timeScale = 1;
            time = realtimeSinceStartup = scaledDelta = 0;
            frameCount = 0;
        }

        internal static void beginFrame() {
            frameCount++;
            // realtimeSinceStartup and deltaTime advance by a fixed 0.02 seconds per frame in this
            // stub, not by measured wall-clock time as in Unity; with timeScale 0.5, deltaTime is
            // 0.01 and time gains 0.01 per frame.
            realtimeSinceStartup += Host.frameSeconds;
            scaledDelta = Host.frameSeconds * timeScale;
            time += scaledDelta;
        }
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// The scene changes after the frame that asks for it.
        /// </summary>
        public static void LoadLevel(string name) {
            Host.loadLevel(name);
        }

        public static void OpenURL(string url) {
            // Only writes the address to the console; Unity opens it in the system's browser.
            Console.WriteLine("Opening URL: " + url);
        }

        public static void Quit() {
            Host.askQuit();
        }
    }

    public enum ScreenOrientation {
        AutoRotation
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public static class Screen {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        /// <summary>
        /// These settings are only stored here; in Unity they change the device's sleep timer and
        /// screen rotation.
        /// </summary>
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum LogType {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message) {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum DeviceType {
        Desktop
    }

    public static class SystemInfo {
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceModel { get { return "Desktop computer"; } }
    }
}
