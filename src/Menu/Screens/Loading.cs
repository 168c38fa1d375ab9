/*
 * Clears the current scene behind a loading image, loads a new scene and then hands control to the
 * next screen. The constructor destroys every object the menu does not keep, and the load starts
 * on the first OnGUI. OnLevelWasLoaded removes duplicate menu-tagged objects before switching
 * screens.
 */
using Analytics;
using UnityEngine;

namespace Menu.Screens
{
	class Loading : ScreenBase
	{
		readonly string sceneToLoad;
		readonly ScreenBase next;
		
		Texture loadingTexture;
		Rect loadingRect;
		
		GameObject menuGameObject;
		
		bool done = false;
		
		public Loading (Menu menu, ScreenBase next, string sceneToLoad) : base (menu)			
		{
			this.sceneToLoad = sceneToLoad;
			this.next = next;
			
			// A fresh camera replaces the main one so the loading image still renders while
			// everything else is destroyed.
			GameObject c = (GameObject)Object.Instantiate (Resources.Load ("EmptyCamera"));
			c.camera.enabled = true;
			Camera.main.enabled = false;
			
			GameObject[] allObjects = (GameObject[])(Object.FindObjectsOfType (typeof(GameObject)));
			foreach (GameObject o in allObjects) {
				if (!menu.mustKeepInScene(o) && o != c) {
					Object.Destroy (o);
				}
				if (o.CompareTag (GeneralInfo.TAG_MENU)) {
					menuGameObject = o;
				}
			}
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			Analytics.instance.get.sendData ();
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			
			if (loadingTexture == null) {
				loadingTexture = Resources.Load ("loading_screen") as Texture;
				const int SRCWIDTH = 1024;
				const int SRCHEIGHT = 342;
				// Integer math keeps the 1024:342 ratio at full width: a width of 1920 gives h =
				// 656640 / 1024 = 641.
				float h = Screen.width * SRCHEIGHT / SRCWIDTH;
				loadingRect = new Rect (0, Screen.height / 2 - h / 2, Screen.width, h);
			}
		
			GUI.DrawTexture (loadingRect, loadingTexture);
			
			// done keeps the load from being requested again on later GUI calls.
			if (!done) {
				done = true;
				Application.LoadLevel (sceneToLoad);
			}
		}
		
		public override void OnLevelWasLoaded ()
		{
			base.OnLevelWasLoaded ();
			
			GameObject[] allObjects = (GameObject[])(Object.FindObjectsOfType (typeof(GameObject)));
			foreach (GameObject o in allObjects) {
				if (o.CompareTag (GeneralInfo.TAG_MENU) && o != menuGameObject) {
					Object.Destroy (o);
				}
			}
			menu.screen = next;
		}
	}	
}
