/*
 * A pause-style overlay that shows one tutorial picture, picked by the number given to the
 * constructor, over the running level, then replaces itself with a LevelRun built from the same
 * world, level and bonus arguments. The constructor sets Time.timeScale to 0 and records the real
 * time. Update ignores input until half a second of real time has passed, then any key leaves.
 * OnGUI calls tutorialStuff every frame, which loads its textures on first use and keeps them in
 * fields. Case 6, and case 2 on a Gamestick, switch straight to LevelRun without drawing anything.
 */
namespace Menu.Screens
{



    class Tutorial : InGameScreen
    {

        /// <summary>
        /// Each texture is loaded from Resources the first time its case is drawn and then reused
        /// on every later OnGUI call.
        /// </summary>
        private UnityEngine.Texture tutor1Tilt,tutor1,tutor2, tutor1pc, tutor2pc, tutor3, tutor4, tutor5, tutor6, tutor7, tutor8;
        /// <summary>
        /// Selects the branch in tutorialStuff; a value outside 1 to 8 draws nothing, but the
        /// screen still waits for a key press.
        /// </summary>
        private readonly int tutorialId;
        private UnityEngine.Texture black;
        /// <summary>
        /// Real time at construction; unscaled time is used because timeScale is 0 while this
        /// screen is shown.
        /// </summary>
        private float loadedTime = 0;

        /// <summary>
        /// Seconds of real time after opening during which key presses are ignored, so a key still
        /// held from gameplay does not dismiss the overlay at once.
        /// </summary>
        private float cooldown = 0.5f;

        public Tutorial(ScreenBase previous, int world, int level, bool bonus, int tutorialNumber)
            : base(previous, world, level, bonus)
        {
            this.tutorialId = tutorialNumber;
            // With timeScale at 0, code driven by Time.deltaTime stops, so the level stays frozen
            // behind the picture.
            UnityEngine.Time.timeScale = 0;
            loadedTime = UnityEngine.Time.realtimeSinceStartup;
        }

        public override void Update()
        {
            base.Update();
            // Example: opened at real time 10.0, so presses are ignored until 10.5.
            if (cooldown > UnityEngine.Time.realtimeSinceStartup - loadedTime)
                return;

            if (Utils.Controls.anyKeyPressed)
            {
                goBack();
            }
        }

        public override void OnGUI()
        {
            base.OnGUI();
            tutorialStuff();
        }

        protected override void pauseAction()
        {
            // Pausing leads to the same LevelRun as goBack, so a pause request just closes the
            // tutorial.
            menu.screen = new LevelRun(previous, world, level, bonus);
        }

        public override void goBack()
        {
            menu.screen = new LevelRun(previous, world, level, bonus);
        }


        /// <summary>
        /// Each visible case draws a dimming layer first and the picture second, so the picture
        /// sits on top of the dimmed level.
        /// </summary>
        private void tutorialStuff()
        {
            if (black == null)
                black = UnityEngine.Resources.Load("black_transparent") as UnityEngine.Texture;
            switch (tutorialId)
            {
                case 1:
                    if (Utils.Device.isGamestick)
                    {
                        if (tutor1pc == null)
                            tutor1pc = UnityEngine.Resources.Load("tutorial/tutorial_gamestick") as UnityEngine.Texture;
                        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                        // Gamestick layout: full width, with height half the width, centred
                        // vertically; at 1920x1080 that gives y = 540 - 480 = 60 and height 960.
                        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor1pc);
                    }
                    else
                    {
                        // Desktop and mobile get different pictures and layouts: desktop dims the
                        // whole screen, mobile dims only one half.
                        if (UnityEngine.SystemInfo.deviceType == UnityEngine.DeviceType.Desktop)
                        {
                            if (tutor1pc == null)
                                tutor1pc = UnityEngine.Resources.Load("tutorial/tutorial_left_pc") as UnityEngine.Texture;
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                            // A square of half the screen width, centred; at 1920x1080 it is
                            // 960x960 at (480, 60).
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 4, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width / 2, UnityEngine.Screen.width / 2), tutor1pc);
                        }
                        else
                        {
                            if (tutor1 == null)
                                tutor1 = UnityEngine.Resources.Load("tutorial/tutorial_left") as UnityEngine.Texture;
                            // Only the left half is dimmed, widened by 2 pixels, and the square
                            // picture fills that half.
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width / 2 + 2/*just in case*/, UnityEngine.Screen.height), black);
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width / 2, UnityEngine.Screen.width / 2), tutor1);
                        }
                    }
                    break;

                case 2:
                    if (!Utils.Device.isGamestick)
                    {
                        if (UnityEngine.SystemInfo.deviceType == UnityEngine.DeviceType.Desktop)
                        {
                            if (tutor2pc == null)
                                tutor2pc = UnityEngine.Resources.Load("tutorial/tutorial_right_pc") as UnityEngine.Texture;

                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 4, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width / 2, UnityEngine.Screen.width / 2), tutor2pc);
                        }
                        else
                        {
                            if (tutor2 == null)
                                tutor2 = UnityEngine.Resources.Load("tutorial/tutorial_right") as UnityEngine.Texture;
                            // Mirrors case 1 on mobile, using the right half of the screen.
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2, 0, UnityEngine.Screen.width / 2 + 2/*just in case*/, UnityEngine.Screen.height), black);
                            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width / 2, UnityEngine.Screen.width / 2), tutor2);
                        }
                    }
                    else
                    {
                        // On a Gamestick there is no picture for this case, so the screen is
                        // replaced during the first OnGUI call.
                        menu.screen = new LevelRun(previous, world, level, bonus);
                    }
                    break;

                // Cases 3, 4, 5, 7 and 8 share the full-width layout used for the Gamestick in
                // case 1.
                case 3:
                    if (tutor3 == null)
                        tutor3 = UnityEngine.Resources.Load("tutorial/tutorial_boosts") as UnityEngine.Texture;
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor3);
                    break;
                case 4:
                    if (tutor4 == null)
                        tutor4 = UnityEngine.Resources.Load("tutorial/tutorial_keys") as UnityEngine.Texture;
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor4);
                    break;

                case 5:
                    if (tutor5 == null)
                        tutor5 = UnityEngine.Resources.Load("tutorial/tutorial_coins") as UnityEngine.Texture;
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor5);
                    break;

                case 6:
                    // Nothing is drawn for this number; the level resumes on the first OnGUI call.
                    menu.screen = new LevelRun(previous, world, level, bonus);
                    break;
                case 7:
                    if (tutor7 == null)
                        tutor7 = UnityEngine.Resources.Load("tutorial/tutorial_blueglass") as UnityEngine.Texture;
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor7);
                    break;
                case 8:
                    if (tutor8 == null)
                        tutor8 = UnityEngine.Resources.Load("tutorial/tutorial_redglass") as UnityEngine.Texture;
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), black);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, UnityEngine.Screen.height / 2 - UnityEngine.Screen.width / 4, UnityEngine.Screen.width, UnityEngine.Screen.width / 2), tutor8);
                    break;
            }
        }
    }
}
