// Stand-in for the Unity engine's Input: keys, mouse buttons and axes as the host feeds them
// (Host.Press, Hold, Release, Click). There is no touch screen, stick or accelerometer.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None,
        Return,
        Escape,
        Space,
        Equals,
        Alpha8,
        A,
        D,
        P,
        R,
        KeypadMultiply,
        KeypadPlus,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        RightShift,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton4,
        JoystickButton5,
        JoystickButton7,
        JoystickButton8,
        JoystickButton9,
        JoystickButton10,
        JoystickButton11
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        static bool clicked;

        internal static Vector2? guiClick;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0 || clicked; } }

        /// <summary>
        /// All three answer true only in the one frame of a host click, so Down and Up fall in the
        /// same frame and the button never reads as held any longer, unlike Unity, where Down and
        /// Up mark separate press and release frames and GetMouseButton stays true while the button
        /// is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && clicked; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && clicked; }

        /// <summary>
        /// In screen pixels with the origin at the bottom left.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) {
            return touches[index];
        }

        public static Vector3 acceleration { get { return Vector3.zero; } }

        /// <summary>
        /// The host moves no stick and no mouse, so every axis rests at 0.
        /// </summary>
        public static float GetAxis(string axisName) {
            return 0;
        }

        internal static void reset() {
            held.Clear();
            down.Clear();
            releaseAfterFrame.Clear();
            clicked = false;
            guiClick = null;
            mousePosition = Vector3.zero;
        }

        internal static void press(KeyCode key) {
            hold(key);
            releaseAfterFrame.Add(key);
        }

        internal static void hold(KeyCode key) {
            if (held.Add(key)) down.Add(key);
        }

        internal static void release(KeyCode key) {
            held.Remove(key);
        }

        internal static void click(float x, float y) {
            clicked = true;
            guiClick = new Vector2(x, y);
            mousePosition = new Vector3(x, Screen.height - y, 0);
        }

        internal static void endFrame() {
            down.Clear();
            clicked = false;
            guiClick = null;
            foreach (var key in releaseAfterFrame) release(key);
            releaseAfterFrame.Clear();
        }
    }
}
