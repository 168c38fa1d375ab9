// Stand-in for the Unity engine's immediate-mode GUI. Nothing is rendered: every texture and
// label drawn is recorded in Host.drawn, and a button answers the host's click of this frame.
// The first button under the click takes it, as the engine uses up the event.
using System.Collections.Generic;

namespace UnityEngine {
    public enum ScaleMode {
        ScaleToFit
    }

    public enum TextAnchor {
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public class RectOffset {
        public int left, right, top, bottom;
    }

    public class GUIStyleState {
        public Color textColor = Color.white;
    }

    public class GUIStyle {
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public RectOffset padding = new RectOffset();
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();

        public GUIStyle() {
        }

        public GUIStyle(GUIStyle other) {
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
            normal = new GUIStyleState { textColor = other.normal.textColor };
            hover = new GUIStyleState { textColor = other.hover.textColor };
            focused = new GUIStyleState { textColor = other.focused.textColor };
            active = new GUIStyleState { textColor = other.active.textColor };
        }

        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUIContent {
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public static class GUI {
        /// <summary>
        /// Each open group: its top-left corner and the part of the screen it shows.
        /// </summary>
        static readonly Stack<Rect[]> groups = new Stack<Rect[]>();
        static bool clickUsed;

        internal static void beginFrame() {
            groups.Clear();
            clickUsed = false;
        }

        static Rect origin { get { return groups.Count > 0 ? groups.Peek()[0] : new Rect(0, 0, 0, 0); } }
        static Rect clip { get { return groups.Count > 0 ? groups.Peek()[1] : new Rect(0, 0, Screen.width, Screen.height); } }

        static Rect onScreen(Rect rect) {
            return new Rect(rect.x + origin.x, rect.y + origin.y, rect.width, rect.height);
        }

        static bool visible(Rect rect) {
            var c = clip;
            return rect.x < c.x + c.width && rect.x + rect.width > c.x && rect.y < c.y + c.height && rect.y + rect.height > c.y;
        }

        static void record(string texture, string text, Rect rect) {
            rect = onScreen(rect);
            if (visible(rect)) Host.drawn.Add(new Drawn(texture, text, rect));
        }

        public static void DrawTexture(Rect position, Texture image) {
            if (image != null) record(image.name, null, position);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
            // The scale mode is ignored and the whole rect is recorded, whereas Unity's ScaleToFit
            // draws the texture inside the rect at the texture's own aspect ratio.
            DrawTexture(position, image);
        }

        /// <summary>
        /// The style is ignored here; Unity draws the text with the style's font, size, alignment
        /// and padding.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) {
            if (text != null) record(null, text, position);
        }

        /// <summary>
        /// Content and style are ignored, and the button is neither drawn nor recorded in
        /// Host.drawn, whereas Unity draws the button's content with its style.
        /// </summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style) {
            var click = Input.guiClick;
            if (clickUsed || click == null || !clip.Contains(click.Value) || !onScreen(position).Contains(click.Value)) return false;
            clickUsed = true;
            return true;
        }

        public static void BeginGroup(Rect position) {
            var rect = onScreen(position);
            var c = clip;
            float left = Mathf.Max(rect.x, c.x), top = Mathf.Max(rect.y, c.y);
            float right = Mathf.Min(rect.x + rect.width, c.x + c.width), bottom = Mathf.Min(rect.y + rect.height, c.y + c.height);
            groups.Push(new[] { rect, new Rect(left, top, Mathf.Max(0, right - left), Mathf.Max(0, bottom - top)) });
        }

        public static void EndGroup() {
            groups.Pop();
        }
    }
}
