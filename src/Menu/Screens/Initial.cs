/*
 * A title screen that shows a blinking "press to play" prompt. A back press opens a quit
 * confirmation. Any other key slides the camera left for a short time and then opens world
 * selection. The camera's starting position and the Gamestick exit note are static and captured or
 * loaded once by the first instance. OnEnter resets the camera to that start and starts the blink
 * coroutine unless one is already running. The coroutines run on the menu object and share the
 * transitioning, blinkingEnabled and showText flags.
 */
using System.Collections;
using UnityEngine;
using Utils;

namespace Menu.Screens
{
	public class Initial : ScreenBase
	{
		private const float blinkInterval = 0.5f;
		public static Vector3 cameraPosOrigin;
		private static TextureDetails gsExit = null;
		private bool transitioning;
		private static bool resourcesLoaded;
		private bool blinkingEnabled;
		private bool showText = true;

		private static Camera camera { get { return Camera.main; } }

		public Initial (Menu menu) : base(menu)
		{
			if (!resourcesLoaded) {
				this.loadResources ();
			}
		}

		public override void OnEnter ()
		{
			// The transition moves the camera, so entering again needs it back at its start.
			camera.transform.position = cameraPosOrigin;
			// Back from the quit question the prompt is still blinking; a second blink would upset it.
			if (!blinkingEnabled) {
				menu.StartCoroutine (this.blink (blinkInterval));
			}
		}

		public override void Update ()
		{
			// While the slide runs, input is ignored so a second key press cannot start another
			// transition.
			if (transitioning) {
				return;
			}
			if (Controls.backPressed) {
				menu.screen = new QuitConfirm (menu, this);
			} else if (Controls.anyKeyPressed) {
				menu.StartCoroutine (this.switchToWorldSelection (0.45f));
			}
		}

		/// <summary>
		/// shift is a duration in seconds. At 30 units per second, 0.45 s moves the camera about
		/// 13.5 units left. The last frame may overshoot by up to one frame's step.
		/// </summary>
		IEnumerator switchToWorldSelection (float shift)
		{
			transitioning = true;
			// Clearing this ends the blink loop at its next wake-up, and showText stays false so
			// the prompt is hidden.
			blinkingEnabled = false;
			showText = false;

			while (shift > 0f) {
				shift -= Time.deltaTime;
				camera.transform.position += new Vector3 (-Time.deltaTime * 30f, 0, 0);
				yield return null;
			}
			transitioning = false;
			menu.screen = new WorldSelection (this);
		}

		private IEnumerator blink (float interval)
		{
			// The loop flips the prompt every interval until blinkingEnabled is cleared.
			blinkingEnabled = true;
			var wait = new WaitForSeconds (interval);
			while (blinkingEnabled) {
				showText = !showText;
				yield return wait;
			}
		}

		public override void OnGUI ()
		{
			if (showText) {
				OGUI.DrawOutline (new Rect (0f, Screen.height * .8f, Screen.width, Screen.height * .02f), Device.isDesktop ? "Press any key\nto PLAY!" : Device.isGamestick ? "Press A to PLAY!" : "Touch the screen\nto PLAY!", MenuAssets.Instance.lblStyle, Color.black);
			}
			if (Device.isGamestick) {
				GUI.DrawTexture (gsExit.position, gsExit.texture);
			}
		}

		private void loadResources ()
		{
			resourcesLoaded = true;

			// This is captured only on the first load, so later instances reset to the camera
			// position at that time.
			cameraPosOrigin = Camera.main.transform.position;

			var btnHeight = Screen.height * 0.05f;
			var btnWidth = btnHeight * 194f / 64f;
			gsExit = new TextureDetails (new Rect (Screen.width / 2 - btnWidth / 2, Screen.height * 0.9f, btnWidth, btnHeight), Resources.Load ("gamestickNotes/info_2") as Texture);

		}
	}
}
