/*
 * Shared menu overlay that a screen draws over its own content: a top-right row of square buttons,
 * back and orbots buttons along the bottom, an optional title bar, and the coin and zetium
 * counters. An Options object, built through its Builder, chooses which parts appear and which
 * callbacks run. Textures and layout are static and loaded by the first instance. Each instance
 * computes the group offset and expansion in checkGroupPosition, and the owning screen forwards
 * its OnGUI and Update calls here.
 */
using System;
using UnityEngine;
using Menu;
using Utils;

namespace Menu.Screens {
    public class CommonGUI {

        private readonly ScreenBase currentScreen;
        private readonly Options options;

        #region ctor

        /// <summary>
        /// Without options, every flag is on and there are no callbacks. loadResources must run
        /// before checkGroupPosition, which moves btnMore.
        /// </summary>
        public CommonGUI(ScreenBase currentScreen, Options options = null) {
			this.currentScreen = currentScreen;
            this.options = options ?? Options.Builder.create();
			if(btnControls == null){
				loadResources();
			}
            checkGroupPosition();
		}

        #endregion

        #region data and resources

        /// <summary>
        /// Immutable set of choices for one overlay; a null action hides the matching button.
        /// </summary>
        public class Options {
            public readonly bool showControls;
            public readonly System.Action onHighScore;
            public readonly System.Action onAchievements;
            public readonly bool showGoogleServices;
            public readonly System.Action onBack;
            public readonly bool showOrbots;
            public readonly string screenLabel;
            public readonly bool showSoundButtons;
            public readonly bool showInfoButton;
            public readonly bool showCoinsAndZetium;

            /// <summary>
            /// Parameter order differs from field order (onBack comes before showGoogleServices),
            /// so positional callers must follow this list, as build does.
            /// </summary>
            public Options(bool showControls, Action onHighScore, Action onAchievements, Action onBack, bool showGoogleServices, bool showOrbots, string screenLabel, bool showSoundButtons, bool showInfoButton, bool showCoinsAndZetium) {
                this.showControls = showControls;
                this.onHighScore = onHighScore;
                this.onAchievements = onAchievements;
                this.showGoogleServices = showGoogleServices;
                this.onBack = onBack;
                this.showOrbots = showOrbots;
                this.screenLabel = screenLabel;
                this.showSoundButtons = showSoundButtons;
                this.showInfoButton = showInfoButton;
                this.showCoinsAndZetium = showCoinsAndZetium;
            }

            /// <summary>
            /// Fluent builder: bool flags start true and actions and the label start null, so
            /// create() gives the full overlay with no callbacks.
            /// </summary>
            public class Builder {

                protected bool showControls = true;
                protected System.Action onHighscore;
                protected System.Action onAchievements;
                protected System.Action onBack;
                protected bool showGoogleServices = true;
                protected bool showOrbots = true;
                protected string screenLabel;
                protected bool showSoundButtons = true;
                protected bool showInfoButton = true;
                protected bool showCoinsAndZetium = true;

                protected Builder() {}

                public static Builder apply() {
                    return new Builder();
                }

                public static Options create() {
                    return apply().build();
                }

                /// <summary>
                /// Preset with every flag off and only the back action set; further with-calls can
                /// be chained before build.
                /// </summary>
                public static Builder backOnly(System.Action onBack) {
                    return apply().withControls(false).withOrbots(false)
                        .withSoundButtons(false).withInfoButton(false).withGoogleServices(false).withCoinsAndZetium(false).withBack(onBack);
                }

                public static Builder backAndCoinsOnly(System.Action onBack) {
                    return backOnly(onBack).withCoinsAndZetium(true);
                }

                public Builder withControls(bool value) {
                    showControls = value;
                    return this;
                }

                public Builder withHighScore(System.Action action) {
                    onHighscore = action;
                    return this;
                }
                
                public Builder withAchievements(System.Action action) {
                    onAchievements = action;
                    return this;
                }

                public Builder withBack(System.Action action) {
                    onBack = action;
                    return this;
                }

                public Builder withGoogleServices(bool value) {
                    showGoogleServices = value;
                    return this;
                }

                public Builder withOrbots(bool value) {
                    showOrbots = value;
                    return this;
                }

                public Builder withScreenLabel(string value) {
                    screenLabel = value;
                    return this;
                }

                public Builder withSoundButtons(bool value) {
                    showSoundButtons = value;
                    return this;
                }

                public Builder withInfoButton(bool value) {
                    showInfoButton = value;
                    return this;
                }

                public Builder withCoinsAndZetium(bool value) {
                    showCoinsAndZetium = value;
                    return this;
                }


                public Options build() {
                    return new Options(showControls, onHighscore, onAchievements, onBack, showGoogleServices, showOrbots, screenLabel,
                        showSoundButtons, showInfoButton, showCoinsAndZetium);
                }
            }
        }

        /// <summary>
        /// Textures and layout shared by all instances. On gamestick devices btnMore, btnFree,
        /// btnAchievements, btnSound, btnMusic and btnInfo stay null, and the drawing paths that
        /// use them are guarded by !Device.isGamestick.
        /// </summary>
        private static TextureDetails
			btnControls,
			btnHighScore,
			btnAchievements,
			btnGoogleServices,
			btnBack,
			btnOrbots,
			btnSound,
			btnMusic,
			btnInfo,
			btnMore,
			topLblBackground,
			coins,
			zetium,
			btnFree,
			btnGoogle,
			btnFacebook;
		
		private static Rect coinsTextRect, zetiumTextRect;
						
		/// <summary>
		/// groupWidth is the top group's width, topGap its y offset, leftGap its x shift (in pixels
		/// after checkGroupPosition), and expansion 0 when collapsed or 1 when open.
		/// </summary>
		private static float groupWidth,
							leftGap,
							topGap,	
							expansion;


		/// <summary>
		/// An instance method that writes only statics; the constructor calls it while btnControls
		/// is still null.
		/// </summary>
		private void loadResources(){
            topLblBackground = new TextureDetails(MenuAssets.Instance.textRect, Resources.Load("Textures/UI/levels_top_line") as Texture);
			float height = Screen.height * 0.15f;
            float width = height * (Device.isGamestick ? 3 : 3);
            // Back sits bottom-left and orbots bottom-right. Each is 0.15 of the screen height
            // tall and three times that wide, lifted by half the menu spacing.
            btnBack = new TextureDetails(new Rect(Screen.height * 0.03f, Screen.height - MenuAssets.Instance.spacing / 2 - height, width, height), getButtonTexture("back"));
            btnOrbots = new TextureDetails(new Rect(Screen.width - width - Screen.height * 0.03f, Screen.height - MenuAssets.Instance.spacing / 2 - height, width, height), getButtonTexture("orbots"));
            
            var ma = MenuAssets.Instance;
            {
                // Counter layout at 1000 px high: w = 80 and h = 60, so the coin icon is at x 54
                // with its text at 154 (320 wide), and the zetium icon is at 454 with its text at
                // 546 (240 wide), all at y 60.
                float w = Screen.height * 0.08f;
                float h = Screen.height * 0.06f;
                coins = new TextureDetails(new Rect(h * 0.9f, h, w, w), Resources.Load("coin1") as Texture);
                coinsTextRect = new Rect(h * 0.9f + w * 1.25f, h, w * 4, w);
                zetium = new TextureDetails(new Rect(h * 0.9f + w * 5, h, w, w), Resources.Load("crystal") as Texture);
                zetiumTextRect = new Rect(h * 0.9f + w * 6.15f, h, w * 3, w);
            }
			
            // The group stops 2.5 square widths from the right edge, leaving room for the more and
            // free buttons at 2.5 and 1.5 widths.
            groupWidth      = Screen.width - ma.btnWSquare * 2.5f;
            topGap          = Screen.height * (Device.isGamestick ? 0.038f : 0.05f);
			
            // Buttons inside the group are right-aligned by slot, at x = groupWidth - btnWSquare *
            // n: 1 high score, 2 achievements, 3 sound, 4 music, 5 controls (2 on gamestick), and
            // 5 or 6 for info.
            btnHighScore = new TextureDetails(new Rect(groupWidth - ma.btnWSquare * 1, 0, ma.btnWSquare, ma.btnHSquare), getButtonTexture("highscores"));

            btnControls = new TextureDetails(new Rect(groupWidth - ma.btnWSquare * (Device.isGamestick ? 2 : 5), 0, ma.btnWSquare, ma.btnHSquare), getButtonTexture("controls"));

			if(!Device.isGamestick){				
				btnMore = new TextureDetails(new Rect(Screen.width - ma.btnWSquare * 2.5f, Screen.height * 0.05f, ma.btnWSquare, ma.btnHSquare),
                    Resources.Load("buttons/btn_more") as Texture, Resources.Load("buttons/btn_less") as Texture);

                btnFree = new TextureDetails(new Rect(Screen.width - ma.btnWSquare * 1.5f, Screen.height * 0.05f, ma.btnWSquare, ma.btnHSquare),
                    Resources.Load("buttons/btn_free") as Texture);
				
				btnAchievements = new TextureDetails(
					new Rect(groupWidth - ma.btnWSquare * 2, 0, ma.btnWSquare, ma.btnHSquare),
                    getButtonTexture("achievements")
				);
				
				btnGoogleServices = new TextureDetails(
					new Rect(Screen.width - ma.btnWSquare * 1.4f, Screen.height * 0.07f + ma.btnHSquare, ma.btnWSquare * 1.2f, ma.btnHSquare * 1.2f),
					getButtonTexture("googleServices")
				);
				
				btnSound = new TextureDetails(
					new Rect(groupWidth - ma.btnWSquare * 3, 0, ma.btnWSquare, ma.btnHSquare),
                    Resources.Load("buttons/btn_sound_on") as Texture, Resources.Load("buttons/btn_sound_off") as Texture
				);
				
				btnMusic = new TextureDetails(
					new Rect(groupWidth - ma.btnWSquare * 4, 0, ma.btnWSquare, ma.btnHSquare),
                    Resources.Load("buttons/btn_music_on") as Texture, Resources.Load("buttons/btn_music_off") as Texture
				);
				
				// On mobile, info shares slot 5 with controls without clashing, because controls
				// are drawn only on gamestick or desktop, and on desktop info moves to slot 6.
				btnInfo = new TextureDetails(
					new Rect(groupWidth - ma.btnWSquare * (Device.isDesktop ? 6 : 5), 0, ma.btnWSquare, ma.btnHSquare),
					Resources.Load("buttons/btn_info") as Texture
				);
			}
		}

        private static Texture getButtonTexture(string name) {
            // Gamestick builds load an alternate art set: the name back loads buttons/btn_gs_back
            // there and buttons/btn_back elsewhere.
            return Resources.Load(string.Format("buttons/btn{0}_{1}", Device.isGamestick ? "_gs" : string.Empty, name)) as Texture;
        }

        #endregion

        #region rendering

        /// <summary>
        /// Drawn only off gamestick with the info button shown. The more button toggles expansion
        /// between 0 and 1 and is passed whether the group is open; the free button appears only
        /// while hasUnfollowedNetwork is true.
        /// </summary>
        private void drawNonExpanded() {
            if (btnMore.button(expansion == 1)) {
                expansion = expansion == 1 ? 0 : 1;
            }
            if (GeneralInfo.hasUnfollowedNetwork && btnFree.button()) {
                currentScreen.menu.screen = new FreeZetiumPopup(currentScreen);
            }
        }
        
		/// <summary>
		/// Recomputes expansion and offsets, which depend on hasUnfollowedNetwork and so can differ
		/// between visits.
		/// </summary>
		public void OnEnter(){
            checkGroupPosition();
		}

        private void checkGroupPosition() {
            // The group starts collapsed only off gamestick when the info button is shown; in
            // every other case it stays open and the more button is not drawn.
            expansion = options.showInfoButton ? (Device.isGamestick ? 1 : 0) : 1;
            // leftGap starts as a count of square widths: 2 with no more or free button, 0 when
            // free is shown so more keeps its place, and 1 otherwise so more moves into the free
            // slot.
            if (Device.isGamestick) {
                leftGap = 2;
            } else if (!options.showInfoButton) {
                leftGap = 2;
            } else if (GeneralInfo.hasUnfollowedNetwork) {
                leftGap = 0;
            } else {
                leftGap = 1;
            }
            if (!Device.isGamestick) {
                btnMore.position.x = Screen.width - MenuAssets.Instance.btnWSquare * (2.5f - leftGap);
            }
            // Converted to pixels. When expanded, the group's right edge lands at Screen.width -
            // 2.5 squares + leftGap, exactly where btnMore now starts.
            leftGap = MenuAssets.Instance.btnWSquare * leftGap;
        }
		
		public virtual void OnGUI(){

            if (!Device.isGamestick && options.showInfoButton) {
                drawNonExpanded();
            }

            // GUI.BeginGroup clips to its rect. Collapsed, the group is zero wide at x = leftGap +
            // groupWidth and hides every button in it; expanded, it spans leftGap to leftGap +
            // groupWidth.
            GUI.BeginGroup(new Rect(leftGap + groupWidth - groupWidth * expansion, topGap, groupWidth * expansion, MenuAssets.Instance.btnHSquare));

            if(options.showControls){
                if (Device.isGamestick || Device.isDesktop) {
                    if (btnControls.button()) {
                        switchToControls(currentScreen);
                    }
                }
            }

            if (options.onHighScore != null && btnHighScore.button()) {
                options.onHighScore();
			}

            if (options.onAchievements != null && !Device.isGamestick && btnAchievements.button()) {
                options.onAchievements();
			}

            if (!Device.isGamestick) {
                nonGamestickButtons(currentScreen);
			}

			GUI.EndGroup();

            if (options.onBack != null && btnBack.button()) {
                options.onBack();
            }
            if (options.showOrbots && btnOrbots.button()) {
                switchToOrbots();
            }
			
            if (options.screenLabel != null) {
				
                GUI.DrawTexture(topLblBackground.position, topLblBackground.texture);
                OGUI.DrawOutline(topLblBackground.position, options.screenLabel, MenuAssets.Instance.lblStyle, Color.black);
			}
			
            if (options.showCoinsAndZetium) {
                // Counters show while the group is collapsed, or when it cannot collapse. In dev
                // builds, tapping an icon calls the matching GeneralInfo method.
                if (expansion == 0 || !options.showInfoButton || Device.isGamestick) {
                    if (coins.button() && Device.devBuild) {
                        GeneralInfo.hackCoins();
                    }
                    OGUI.DrawOutline(coinsTextRect, GeneralInfo.totalCoins.ToString(), MenuAssets.Instance.lblLargerStyle, Color.black);

                    if (zetium.button() && Device.devBuild) {
                        GeneralInfo.hackZetium();
                    }
                    OGUI.DrawOutline(zetiumTextRect, GeneralInfo.totalZetium.ToString(), MenuAssets.Instance.lblLargerStyle, Color.black);
                }
			}
		}

		#endregion

        #region update

        /// <summary>
        /// Controller shortcuts: Start opens controls, Y runs the high score action and X opens
        /// orbots. Each checks the same option as its button, and several can fire in one frame.
        /// </summary>
        public void Update() {
            if (options.showControls && Controls.btnStart) {
                switchToControls(currentScreen);
            }
            if (options.onHighScore != null && Controls.btnY) {
                options.onHighScore();
			}	
            if (options.showOrbots && Controls.btnX) {
                switchToOrbots();
			}			
        }
        
        #endregion

		#region nav

        private void nonGamestickButtons(ScreenBase current) {
            if (options.showSoundButtons) {
                // The flag passed to each toggle is true when that audio is off; a click flips the
                // stored setting.
                if (btnMusic.button(!GeneralInfo.musicOn)) {
                    GeneralInfo.musicOn = !GeneralInfo.musicOn;
                }
                if (btnSound.button(!GeneralInfo.soundOn)) {
                    GeneralInfo.soundOn = !GeneralInfo.soundOn;
                }
            }
            if (options.showInfoButton && btnInfo.button()) {
                currentScreen.menu.screen = new Credits(current);
            }
		}
		
		private void switchToControls(ScreenBase current){
            // Gamestick opens its configuration screen and other devices open the desktop controls
            // screen; both receive this screen as previous.
            currentScreen.menu.screen = (Device.isGamestick) ? (ScreenBase)new GamestickConfiguration(current) : new ControlsDesktop(current);
		}
		
        private void switchToOrbots() {
            currentScreen.menu.screen = new TransitionToOrbots(currentScreen, Camera.main.transform.eulerAngles);
		}

        #endregion
    }

}
