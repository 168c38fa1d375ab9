/*
 * The end screen for a lost level. It adds a "Level failed" title and a bottom-right retry button
 * to the shared level-end layout. Retry can come from that button, from the pause action or from
 * the A button. The shared text shift is driven by real time since the screen was built. The retry
 * texture is static and loaded by the first instance.
 */
using Assets.Scripts.Menu;
using Scripts.Menu;
using UnityEngine;
using Utils;

namespace Menu.Screens
{
	internal class LevelLost : LevelEndScreen
	{
		private static TextureDetails btnBottomRetry;
		private readonly float loadedTime;

		public LevelLost (ScreenBase previous, int world, int level, bool bonus) : base (previous, world, level, bonus, false)
		{
			// Real time is used because realtimeSinceStartup keeps advancing even when
			// Time.timeScale is zero.
			this.loadedTime = Time.realtimeSinceStartup;

			if (btnBottomRetry == null) {
				this.loadResources ();
			}
		}

		protected override void pauseAction ()
		{
			this.doRetry ();
		}

		public override void Update ()
		{
			base.Update ();
			this.handleGameStickButtons ();
		}

		private void handleGameStickButtons ()
		{
			if (Controls.btnA) {
				this.doRetry ();
			}
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			
			OGUI.DrawOutline (new Rect (Screen.width / leftDiv, Screen.height / topDiv - Screen.height / 16, Screen.width / 2.2f, Screen.height / 20), "Level failed", titleStyle, blueish);

			if (btnBottomRetry.button ()) {
				this.doRetry ();
			}
			
			// Elapsed real seconds times textShiftSpeed gives the distance the shared end-of-level
			// text has shifted so far.
			this.drawCommonLevelEndStuff ((Time.realtimeSinceStartup - this.loadedTime) * textShiftSpeed);
		}

		private void loadResources ()
		{
			var btnBottomHeight = Screen.height * (Device.isGamestick ? 0.16f : 0.15f);
			var btnBottomWidth = btnBottomHeight * (Device.isGamestick ? 3 : 3);
			// The button is three times as tall as wide, anchored bottom-right with a 3%-of-height
			// margin.
			btnBottomRetry = new TextureDetails (new Rect (Screen.width - Screen.height * 0.03f - btnBottomWidth, Screen.height * 0.83f, btnBottomWidth, btnBottomHeight), Resources.Load ("buttons/btn_" + (Device.isGamestick ? "gs_" : string.Empty) + "retry_bottom") as Texture);
		}
	}
}
