/*
 * Base for screens drawn over a running level. It can draw a translucent black backdrop. Unless
 * top buttons are hidden, it also draws a shared top bar with pause and menu buttons, a retry
 * button, and the points and time readouts. Keyboard R/P and controller Y/B/Start are polled in
 * every Update, whether the bar is shown or not, and lead to retry, going back, or the subclass's
 * pauseAction. Layout and styles are static and built on the first construction, from the screen
 * size at that moment.
 */
using System;
using Analytics;
using Scripts.Menu;
using UnityEngine;
using Utils;

namespace Menu
{
    public abstract class InGameScreen : ScreenWithParent
    {
        /// <summary>
        /// These static fields are shared by all instances and filled once by loadResources, which
        /// runs while btnTopRetry is null.
        /// </summary>
        private static TextureDetails btnTopRetry;
        private static TextureDetails pointsIndicator;
        private static TextureDetails timeIndicator;
        private static Rect pointsRect;
        private static Rect timeRect;

        protected static GUIStyle pausedStyle;
        protected static GUIStyle titleStyle, leftStyle, rightStyle, centerStyle, centerStyleMin;

        private static Texture black;

        protected int world, level;
        protected bool bonus;

        private readonly bool drawBlackBackground;
        private readonly bool hideTopButtons;
        private readonly Screens.InGameCommonGui commonGui;

        /// <summary>
        /// Wired to the pause button, the P key and the controller Start button.
        /// </summary>
        protected abstract void pauseAction();

        protected InGameScreen(ScreenBase previous, int world, int level, bool bonus, bool withoutMenuButton = false, bool withBlackBackground = true, bool hideTopButtons = false)
            :base(previous)
        {
            this.world = world;
            this.level = level;
            this.bonus = bonus;
            this.hideTopButtons = hideTopButtons;
            this.drawBlackBackground = withBlackBackground;
            
            // menuCallback stays null when withoutMenuButton is set and is passed to the builder
            // as is.
            Action menuCallback = null;

            if (!withoutMenuButton)
                menuCallback = menuButtonAction;

            // commonGui exists only when top buttons are shown. OnGUI and Update check the same
            // flag before using it.
            if (!hideTopButtons)
            {
                var options = Screens.InGameCommonGui.Options.Builder.apply()
                    .withPauseButton(pauseAction)
                    .withMenuButton(menuCallback)
                    .build();

                commonGui = new Screens.InGameCommonGui(this, options);
            }

            // Built once, so the sizes match the screen as it was when the first in-game screen
            // was created.
            if (btnTopRetry == null)
                loadResources();
        }

        public override void OnGUI()
        {
            if (drawBlackBackground)
            {
                // Loaded on the first draw and cached in the static field.
                if (black == null) black = Resources.Load("black_transparent") as Texture;

                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
            }

            // The backdrop is drawn before base.OnGUI, so anything the parent draws sits on top of
            // it.
            base.OnGUI();

            if (!hideTopButtons)
            {
                commonGui.OnGUI();

                if (btnTopRetry.button())
                    doRetry();

                drawPointsIndicators();
            }
        }

        private void drawPointsIndicators()
        {
            GUI.DrawTexture(pointsIndicator.position, pointsIndicator.texture);
            GUI.DrawTexture(timeIndicator.position, timeIndicator.texture);

            // Base points exclude the time bonus. The time text is cut to 5 characters, or 6 from
            // 10 seconds up, so 3.14159 shows as "3.141" and 12.3456 as "12.345". The Min keeps
            // short strings such as "7" from making Substring throw.
            string timeToDraw = LevelInfo.levelTime.ToString();

            OGUI.DrawOutline(pointsRect, (LevelInfo.points - LevelInfo.pointsForTime).ToString(), MenuAssets.Instance.lblLargerStyle, Color.black);
            OGUI.DrawOutline(timeRect, timeToDraw.Substring(0, Mathf.Min(LevelInfo.levelTime >= 10 ? 6 : 5, timeToDraw.Length)), MenuAssets.Instance.lblLargerStyle, Color.black);
        }

        public override void Update()
        {
            base.Update();

            if (!hideTopButtons)
                commonGui.Update();

            // Input is polled even when the top bar is hidden.
            handleControllerButtons();
            handleDesktopButtons();
        }

        private void handleDesktopButtons()
        {
            if (Input.GetKeyDown(KeyCode.R)) doRetry();
            if (Input.GetKeyDown(KeyCode.P)) pauseAction();
        }

        private void handleControllerButtons()
        {
            if (Controls.btnY) doRetry();
            if (Controls.btnB) goBack();
            if (Controls.btnStart) pauseAction();
        }

        protected void doRetry()
        {
            // Logs the retry, then loads the level scene through a Loading screen whose next
            // screen is a fresh LevelStart. That LevelStart gets the same previous screen, so
            // backing out returns to the same place. The scene name uses
            // GeneralInfo.selectedWorld, while analytics and LevelStart use this screen's world
            // field.
            Analytics.instance.get.design.levelRetryClicked(new Analytics.Data.Level(world, level, bonus));
            menu.screen = new Screens.Loading(menu, new Screens.LevelStart(previous, world, level, bonus, GeneralInfo.controls), LevelInfo.getSceneName(GeneralInfo.selectedWorld, level, bonus));
        }

        public override void goBack()
        {
            // Goes back through a Loading screen for the main scene, and resets Time.timeScale to
            // 1 so time is not left scaled after leaving the level.
            menu.screen = new Screens.Loading(menu, previous, GeneralInfo.MAIN_SCENE);
            Time.timeScale = 1;
        }

        private void loadResources()
        {
            // The retry button is 9% of screen height (10% when Device.isGamestick) and keeps the
            // 443:140 aspect of its art. At 1080 px high, that is 97.2 × about 307.6.
            float height = Screen.height * (Device.isGamestick ? 0.1f : 0.09f),
                   width = height * 443f / 140f;

            btnTopRetry = new TextureDetails(new Rect(Screen.height * 0.06f, Screen.height * 0.05f, width, height), Resources.Load("buttons/btn_" + (Device.isGamestick ? "gs_" : string.Empty) + "retry") as Texture);

            pausedStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);
            pausedStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.09f);
            // The negative top padding lifts the paused text well above the middle of its rect.
            pausedStyle.padding.top = Mathf.RoundToInt(Screen.height * -0.45f);

            titleStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);
            titleStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.063f);
            // Every state gets the same colour, so the title does not change on hover, focus or
            // press.
            titleStyle.normal.textColor = titleStyle.hover.textColor = titleStyle.focused.textColor = titleStyle.active.textColor = new Color(0.7f, 0.92f, 1f);

            leftStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleLeft);
            rightStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleRight);
            centerStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);
            centerStyleMin = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);

            var fontSize = Mathf.RoundToInt(Screen.height * 0.045f);

            leftStyle.fontSize = rightStyle.fontSize = centerStyle.fontSize = fontSize;
            centerStyleMin.fontSize = Mathf.RoundToInt(fontSize * 0.9f);

            // The icons are squares 5.2% of screen height, with the timer on top and the score 1.2
            // icon heights below. Each icon sits 4.9 icon widths left of centre, and its text rect
            // starts 1.5 widths further right and spans 5 widths. At 1080 px high, the icons are
            // 56.16 px and the text starts at Screen.width/2 - 190.9.
            height = width = Screen.height * 0.052f;
            pointsIndicator = new TextureDetails(new Rect(Screen.width / 2 - width * 4.9f, Screen.height * 0.032f + height * 1.2f, width, height), Resources.Load("icon_score") as Texture);
            timeIndicator = new TextureDetails(new Rect(Screen.width / 2 - width * 4.9f, Screen.height * 0.032f, width, height), Resources.Load("icon_timer") as Texture);
            timeRect = new Rect(Screen.width / 2 - width * 3.4f, Screen.height * 0.032f, width * 5 , height);
            pointsRect = new Rect(Screen.width / 2 - width * 3.4f, Screen.height * 0.032f + height * 1.2f, width * 5, height);
        }

        /// <summary>
        /// A named method, so it can be passed as the menu button's Action.
        /// </summary>
        private void menuButtonAction()
        {
            goBack();
        }
    }
}
