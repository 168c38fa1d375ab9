/*
 * A pause overlay over the running level. Building it sets Time.timeScale to zero and "GAME
 * PAUSED" is drawn over the whole screen. The pause action replaces it with a new LevelRun for the
 * same world, level and bonus flag. On Gamestick, a blinking note texture is drawn near the
 * bottom.
 */
using Scripts.Menu;
using UnityEngine;
using Utils;

namespace Menu.Screens
{
	internal class LevelPaused : InGameScreen
	{
		private static TextureDetails unpause;

		public LevelPaused (ScreenBase previous, int world, int level, bool bonus = false) : base(previous, world, level, bonus, false, true, false)
		{
			Time.timeScale = 0f;
			// The note is loaded only on Gamestick and only drawn there, so it stays null
			// elsewhere.
			if (unpause == null && Device.isGamestick) {
				this.loadResources ();
			}
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			OGUI.DrawOutline (new Rect (0f, 0f, Screen.width, Screen.height), "GAME PAUSED", pausedStyle, Color.black);

			// Real time keeps running while paused, so the note blinks in half-second phases. At
			// 3.2 s, the floor of 6.4 is 6, which is even, so the note is shown. At 3.7 s, the
			// floor of 7.4 is 7, so it is hidden.
			if (Mathf.FloorToInt (Time.realtimeSinceStartup * 2f) % 2 == 0 && Device.isGamestick) {
				GUI.DrawTexture (unpause.position, unpause.texture);
			}
		}

		protected override void pauseAction ()
		{
			menu.screen = new LevelRun (previous, world, level, bonus);
		}

		private void loadResources ()
		{
			if (Device.isGamestick) {
				var btnHeight = Screen.height * 0.05f;
				var btnWidth = btnHeight * 324f / 46f;
				unpause = new TextureDetails (new Rect (Screen.width / 2 - btnWidth / 2, Screen.height * 0.87f, btnWidth, btnHeight), Resources.Load ("gamestickNotes/info_1") as Texture);
			}
		}
	}
}
