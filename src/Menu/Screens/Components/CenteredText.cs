using UnityEngine;

namespace Menu.Screens.Components {
    /// <summary>
    /// A message in the middle of the screen; a null text shows nothing.
    /// </summary>
    public class CenteredText {
        public string text { get; set; }

        public CenteredText() : this(null) {
        }

        public CenteredText(string text) {
            this.text = text;
        }

        /// <summary>
        /// Tells whether a text was drawn.
        /// </summary>
        public bool OnGUI() {
            if (text == null) {
                return false;
            }
            OGUI.DrawOutline(new Rect(0, 0, Screen.width, Screen.height), text, MenuAssets.Instance.lblStyle, Color.black);
            return true;
        }
    }
}
