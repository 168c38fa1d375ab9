/*
 * A common in-game GUI that extends CommonGUI with a pause toggle in the top right and a menu
 * button in the bottom left. Each is drawn only when its callback is set in the options. The pause
 * button is also hidden on Gamestick. The nested Options carries the two callbacks. Its Builder
 * starts from a preset with most shared elements off and adds pause and menu setters. Both button
 * textures are static and loaded by the first instance.
 */
using System;
using Scripts.Menu;
using UnityEngine;
using Utils;

namespace Menu.Screens
{
	public class InGameCommonGui : CommonGUI
	{
		private static TextureDetails btnPause;
		private static TextureDetails btnMenu;
		private readonly Options options;

		public InGameCommonGui (ScreenBase currentScreen, Options options) : base(currentScreen, options)
		{
			this.options = options;
			
			if (btnMenu == null) {
				this.loadResources ();
			}
		}

		public override void OnGUI ()
		{
			base.OnGUI ();

			// The flag passed to button() is true while Time.timeScale is zero, that is while the
			// game is frozen.
			if (options.pauseButtonAction != null && !Device.isGamestick && btnPause.button (Time.timeScale == 0f)) {
				options.pauseButtonAction ();
			}

			if (options.menuButtonAction != null && btnMenu.button ()) {
				options.menuButtonAction ();
			}
		}

		private void loadResources ()
		{
			var btnPauseHeight = Screen.height * 0.09f;
			var btnPauseWidth = btnPauseHeight * 237f / 142f;

			// The pause art keeps a 237:142 aspect. Its x leaves a right margin of 0.46 button
			// widths.
			btnPause = new TextureDetails (new Rect (Screen.width - btnPauseWidth * 1.46f, Screen.height * 0.05f, btnPauseWidth, btnPauseHeight), Resources.Load ("buttons/btn_pause") as Texture, Resources.Load ("buttons/btn_play") as Texture);

			var menuBtnHeight = Screen.height * (Device.isGamestick ? 0.16f : 0.15f);
			var menuBtnWidth = menuBtnHeight * (Device.isGamestick ? 3 : 3);
			// The menu button sits in the bottom-left corner, inset 3% of screen height. On
			// Gamestick it loads the "btn_gs_menu" art.
			btnMenu = new TextureDetails (new Rect (Screen.height * 0.03f, Screen.height * 0.83f, menuBtnWidth, menuBtnHeight), Resources.Load ("buttons/btn_" + (Device.isGamestick ? "gs_" : string.Empty) + "menu") as Texture);
		}

		public new class Options : CommonGUI.Options
		{
			public readonly Action pauseButtonAction;
			public readonly Action menuButtonAction;

			/// <summary>
			/// The two extra callbacks are stored here; every other option goes to
			/// CommonGUI.Options unchanged.
			/// </summary>
			public Options (bool showControls, Action onHighScore, Action onAchievements, Action onBack, bool showGoogleServices, bool showOrbots, string screenLabel, bool showSoundButtons, bool showInfoButton, bool showCoinsAndZetium, Action pauseButtonAction, Action menuButtonAction) : base(showControls, onHighScore, onAchievements, onBack, showGoogleServices, showOrbots, screenLabel, showSoundButtons, showInfoButton, showCoinsAndZetium)
			{
				this.pauseButtonAction = pauseButtonAction;
				this.menuButtonAction = menuButtonAction;
			}
			
			public new class Builder : CommonGUI.Options.Builder
			{
				private Action pauseButtonAction;
				private Action menuButtonAction;

				protected Builder() { }

				/// <summary>
				/// This preset turns off back, coins and zetium, controls, high score,
				/// achievements, orbots, label, info and Google services. It leaves sound buttons
				/// at the base builder's default. The chain is cast back to this Builder so
				/// withPauseButton and withMenuButton stay callable.
				/// </summary>
				public new static Builder apply ()
				{
					return (Builder)new Builder()
						.withBack (null)
						.withCoinsAndZetium (false)
						.withControls (false)
						.withHighScore (null)
						.withAchievements(null)
						.withOrbots (false)
						.withScreenLabel(null)
						.withInfoButton(false)
						.withGoogleServices(false);
				}

				/// <summary>
				/// This yields options with neither pause nor menu callback, so OnGUI draws neither
				/// button.
				/// </summary>
				public static CommonGUI.Options create ()
				{
					return apply ().build ();
				}

				public Builder withPauseButton (Action value)
				{
					this.pauseButtonAction = value;
					return this;
				}

				public Builder withMenuButton (Action value)
				{
					this.menuButtonAction = value;
					return this;
				}

				/// <summary>
				/// This hides the base build rather than overriding it. Only a reference typed as
				/// this Builder produces options carrying the pause and menu callbacks.
				/// </summary>
				public new InGameCommonGui.Options build ()
				{
					return new InGameCommonGui.Options (this.showControls, this.onHighscore, this.onAchievements, this.onBack, this.showGoogleServices, this.showOrbots, this.screenLabel, this.showSoundButtons, this.showInfoButton, this.showCoinsAndZetium, this.pauseButtonAction, this.menuButtonAction);
				}
			}
		}
	}
}
