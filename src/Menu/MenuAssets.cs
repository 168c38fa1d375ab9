using UnityEngine;

namespace Menu
{
    /// <summary>
    /// Sizes and text styles shared by the menus, worked out once from the screen size on first
    /// use.
    /// </summary>
    public class MenuAssets
    {
        private static MenuAssets instance;

        public static MenuAssets Instance
        {
            get { return instance ?? (instance = new MenuAssets()); }
        }

        public readonly float spacing;
        public readonly float btnWSquare, btnHSquare;
        public readonly float lvlFW, lvlFH;
        public readonly float gsw, gsh;
        public readonly float worldWidth, worldHeight;
        public readonly Rect textRect;
        public readonly Font font;
        public readonly GUIStyle lblStyle, lblLargerStyle, smallFont, storeTextStyle;

        private MenuAssets()
        {
            spacing = Screen.height * 0.05f;
            btnWSquare = btnHSquare = Screen.height * 0.12f;
            // Level buttons are square; three rows of them fit below the screen label.
            lvlFW = lvlFH = Screen.height * 0.15f;
            // Game console hints keep the 574:175 aspect of their art.
            gsh = Screen.height * 0.1f;
            gsw = gsh * 574f / 175f;
            worldHeight = Screen.height * 0.5f;
            worldWidth = worldHeight * 1.2f;
            // The screen label sits centred below the top row of buttons and counters.
            textRect = new Rect(Screen.width * 0.3f, Screen.height * 0.17f, Screen.width * 0.4f, Screen.height * 0.08f);
            font = Resources.Load("fonts/menu") as Font;

            lblStyle = getFontStyle(TextAnchor.MiddleCenter);
            lblLargerStyle = getFontStyle(TextAnchor.MiddleLeft);
            lblLargerStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.06f);
            smallFont = getFontStyle(TextAnchor.MiddleCenter);
            smallFont.fontSize = Mathf.RoundToInt(Screen.height * 0.03f);
            storeTextStyle = getFontStyle(TextAnchor.MiddleCenter);
            storeTextStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.04f);
        }

        /// <summary>
        /// A new style on each call, so a caller may change it without touching the others.
        /// </summary>
        public GUIStyle getFontStyle(TextAnchor anchor)
        {
            var style = new GUIStyle();
            style.font = font;
            style.alignment = anchor;
            style.fontSize = Mathf.RoundToInt(Screen.height * 0.05f);
            return style;
        }
    }
}
