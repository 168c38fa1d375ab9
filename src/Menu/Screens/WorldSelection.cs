/*
 * A paged, horizontally scrolling menu of worlds. OnEnter moves the paging to the stored selected
 * world, creates the static texture array the first time, reloads every world's locked or unlocked
 * picture and shifts the camera. OnGUI draws a button for each world close to the current page,
 * scaled by its distance. Clicking the centred world opens LevelSelection or a "locked" popup;
 * clicking a side world pages towards it. Update drives paging, the shared menu GUI, dev-build
 * coin keys and controller input.
 */
namespace Menu.Screens
{
    using global::Menu.Popups;
    using UnityEngine;
    using Scripts.Menu;
    using System;


    public class WorldSelection : ScreenWithParent
    {
        private readonly Paging paging;
        /// <summary>
        /// Static, so it is created once by loadResources and shared by every WorldSelection; it
        /// has one entry per world.
        /// </summary>
        private static Texture[] worldTextures;
        private static TextureDetails gsWorlds;
        private readonly CommonGUI commonGui;

        private readonly Ok worldLockedPopup;

        public WorldSelection(ScreenBase previous)
            : base(previous)
        {
            paging = new Paging(Data.LevelInfo.worlds);
            commonGui = new CommonGUI(this, CommonGUI.Options.Builder.apply()
                .withBack(goBack)
                .withHighScore(() => this.menu.screen = ShowHighscores.apply(this))
                .withAchievements(() => Highscores.Highscores.Instance.showAchievements())
                .withScreenLabel("Select World")
                .build());

            // Built once and shown again each time a locked world is chosen.
            worldLockedPopup = new Ok(this, "This world is locked!\n\nComplete the previous world to unlock.");
        }

        #region InMenuScreen implementation
        public override void OnEnter()
        {
            base.OnEnter();
            commonGui.OnEnter();

            paging.hOffsetPageInt = GeneralInfo.selectedWorld;
            // Must run before refreshWorldTextures, which writes into this array.
            if (worldTextures == null)
            {
                loadResources();
            }

            refreshWorldTextures();
            // Places the camera 14 units left of its origin on x for this menu.
            UnityEngine.Camera.main.transform.position = Initial.cameraPosOrigin + new Vector3(-14, 0, 0);
        }

        public override void OnGUI()
        {
            base.OnGUI();
            paging.OnGUI();
            commonGui.OnGUI();

            foreach (int i in paging)
                createWorld(i);



            if (Utils.Device.isGamestick)
                UnityEngine.GUI.DrawTexture(gsWorlds.position, gsWorlds.texture);
        }

        public override void Update()
        {
            base.Update();
            paging.Update();
            commonGui.Update();
            if (Utils.Device.devBuild)
                devCoinHacks();
            handleGamestickInput();
        }
        #endregion

        /// <summary>
        /// Switches one entry to the unlocked picture path, without the "_locked" suffix; relies on
        /// OnEnter having created worldTextures.
        /// </summary>
        public void worldUnlocked(int idx)
        {
            worldTextures[idx] = Resources.Load(string.Format("Worlds/world{0}", idx)) as Texture;
        }

        private void createWorld(int renderedWorldIdx)
        {
            // Fractional while paging scrolls, e.g. -0.3 for a world just left of centre.
            var distanceFromCenter = renderedWorldIdx - paging.hOffsetPage;

            // Worlds more than 1.5 pages away are not drawn.
            if (Mathf.Abs(distanceFromCenter) > 1.5)
            {
                return;
            }
            // 1 at the centre, falling linearly to 0.5 at a distance of 0.5 and staying there: a
            // distance of 0.25 gives 0.75, a distance of 1 gives 0.5.
            var scaleFactor = Mathf.Min(1, Mathf.Max(0.5f, 1f - Mathf.Abs(distanceFromCenter)));

            var scaledWidth = MenuAssets.Instance.worldWidth * scaleFactor;
            var scaledHeight = MenuAssets.Instance.worldHeight * scaleFactor;

            // The button's centre x is Screen.width/2*(d+1): d=0 is mid-screen, d=-1 the left
            // edge, d=1 the right edge, so neighbours show half off-screen.
            var rect = new Rect(Screen.width / 2 * (distanceFromCenter + 1) - scaledWidth / 2, 
                Screen.height / 2 - scaledHeight / 2,
                scaledWidth, scaledHeight);

            var texture = worldTextures[renderedWorldIdx];

            if (OGUI.button(rect, texture, ScaleMode.ScaleToFit) && !paging.offsetLocked)
            {
                // The scale is exactly 1 only at distance 0, that is, when paging rests on this
                // world.
                if (scaleFactor == 1)
                {
                    worldClicked(renderedWorldIdx);
                }
                else if (distanceFromCenter < 0)
                {
                    paging.MoveLeft();
                }
                else if (distanceFromCenter > 0)
                {
                    paging.MoveRight();
                }
            }
        }

        private void worldClicked(int index)
        {
            menu.screen = GeneralInfo.worldUnlocked(index)
                ? new LevelSelection(this, index) as ScreenBase
                : worldLockedPopup;
        }

        private void refreshWorldTextures()
        {
            for (int i = 0; i < worldTextures.Length; i++)
            {
                // Example: locked world 2 loads "Worlds/world2_locked" and unlocked world 2 loads
                // "Worlds/world2".
                worldTextures[i] = Resources.Load(string.Format("Worlds/world{0}{1}", i,GeneralInfo.worldUnlocked(i) ? string.Empty : "_locked")) as Texture;
            }
        }

        private void loadResources()
        {
            worldTextures = new Texture[Data.LevelInfo.worlds];
            // The Gamestick hint is centred horizontally at 85% of the screen height; the rect is
            // fixed with the screen size at first load.
            gsWorlds = new TextureDetails(
                new Rect(
                    (Screen.width / 2 - MenuAssets.Instance.gsw / 2),
                    Screen.height * 0.85f,
                    MenuAssets.Instance.gsw,
                    MenuAssets.Instance.gsh
                    ),
                Resources.Load("gamestickNotes/info_4") as Texture);
        }
        private void devCoinHacks()
        {
            // Keypad keys, or Right Shift with = or 8, for keyboards without a keypad.
            if (Input.GetKeyDown(KeyCode.KeypadPlus) || (Input.GetKeyDown(KeyCode.Equals) && Input.GetKey(KeyCode.RightShift)))
                GeneralInfo.hackCoins();

            if (Input.GetKeyDown(KeyCode.KeypadMultiply) || (Input.GetKeyDown(KeyCode.Alpha8) && Input.GetKey(KeyCode.RightShift)))
                GeneralInfo.hackZetium();
        }

        private void handleGamestickInput()
        {
            // Action is checked first, so it wins over a direction in the same frame; it opens the
            // world at the rounded current page.
            if (Utils.Controls.actionPressed)
            {
                worldClicked(paging.hOffsetPageInt);
            }
            else if (Utils.Controls.dPadLeft || Utils.Controls.analogLeft)
            {
                paging.MoveLeft();
            }
            else if (Utils.Controls.dPadRight || Utils.Controls.analogRight)
            {
                paging.MoveRight();
            }
        }
    }
}
