/*
 * Holds play paused on a title card for one level until the player picks a control scheme or
 * presses a key, then switches to LevelRun for the same level. The constructor freezes time and
 * marks the level played. The second constructor, used for moving on to the next level, reuses the
 * given controls and starts at once, except in world 0.
 */
using Menu;
using Scripts.Menu;
using UnityEngine;
using Utils;

namespace Menu.Screens
{
	
	class LevelStart : InGameScreen
	{
		TextureDetails tiltTexture;
		TextureDetails touchTexture;
		
		float startTime = 0;
		readonly bool startImmediatelly = false;
		
		public LevelStart (ScreenBase previous, int world, int level, bool bonus) : base (previous, world, level, bonus, false, true, false)
		{
			// Time stands still until LevelRun takes over, so all timing on this screen uses
			// realtimeSinceStartup.
			Time.timeScale = 0f;
		
			LevelInfo.refreshInfo(level, bonus);
			
			// Checked before setPlayedLevel, so the first-opening event fires only on the first
			// visit.
			if (!GeneralInfo.playedLevel(world, level, bonus)) {
				Analytics.instance.get.design.levelOpenedFirstTime(world, level, bonus);
			}
			GeneralInfo.setPlayedLevel(world, level, bonus);
		}

		public LevelStart (ScreenBase previous, int world, int level, bool bonus, Controls.Kind controls) : this(previous, world, level, bonus)
		{
			if (world == 0) {
				return;
			}
		
			GeneralInfo.controls = controls;
			startImmediatelly = true;
		}

		public override void OnGUI ()
		{
			base.OnGUI ();

			OGUI.DrawOutline (new Rect (0, 0, Screen.width, Screen.height), 
				GeneralInfo.getWorldName(GeneralInfo.selectedWorld) + " " + (bonus ? "Bonus \n": string.Empty) + "Level " + level, 
				pausedStyle, 
				Color.black);

			// Blinks the prompt: shown for half a second, hidden for half a second.
			if (Mathf.FloorToInt (Time.realtimeSinceStartup * 2.0f) % 2 == 0) {
				OGUI.DrawOutline (new Rect (0, Screen.height * 0.62f, Screen.width, Screen.height * 0.38f), 
					SystemInfo.deviceType != DeviceType.Desktop ? Device.isGamestick ? "Press A to roll!" : "Choose controlls to start!" : "Press any key to roll!", 
					MenuAssets.Instance.lblStyle, 
					Color.black);
			}
			if (!Device.isGamestick && !Device.isDesktop) {
				drawControlsSwitcher ();
			}
		}
		
		void drawControlsSwitcher ()
		{
			if (touchTexture == null) {
				const float SRCWIDTH = 512;
				const float SRCHEIGHT = 330;
				
				float h = Screen.height * 0.38f;				
				// Keeps the 512:330 art ratio: on a 1080-pixel-high screen h is 410.4 and w is
				// about 636.7, with tilt centered on the left quarter line and touch on the right
				// one.
				float w = h * (SRCWIDTH / SRCHEIGHT);
				
				touchTexture = new TextureDetails (new Rect (Screen.width * 3 / 4 - w / 2, h, w, h), Resources.Load ("buttons/touch_button") as Texture);
				tiltTexture = new TextureDetails (new Rect (Screen.width / 4 - w / 2, h, w, h), Resources.Load ("buttons/tilt_button") as Texture);
			}

			if (tiltTexture.button (false)) {
				GeneralInfo.controls = Controls.Kind.Tilt;
				startLevel ();
			}
			if (touchTexture.button (false)) {
				GeneralInfo.controls = Controls.Kind.Touch;
				startLevel ();
			}
		}
		
		public override void Update ()
		{
			base.Update ();
			
			if (startImmediatelly) {
				startLevel ();
			} else if (startTime > 0 && startTime < Time.realtimeSinceStartup) {
				menu.screen = new LevelRun (previous, world, level, bonus);
			} else if ((Device.isDesktop || Device.isGamestick) && Controls.anyKeyPressed) {
				startTime = Time.realtimeSinceStartup + 0.1f;
			}
		}
		
		protected override void pauseAction ()
		{
			startLevel ();
		}
		
		void startLevel ()
		{
			menu.screen = new LevelRun (previous, world, level, bonus);
		}
	}
}
