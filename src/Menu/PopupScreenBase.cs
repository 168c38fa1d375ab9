/*
 * Base for modal popups: draws a shared backdrop texture and an outlined, word-wrapped message,
 * and parks the main camera at (-1000, 0, 0) while active, restoring its saved position on exit.
 * Layout and text style are static and computed once, on first construction, from the current
 * screen size. Subclasses place their buttons with the popupButton values and popupButtonTexture,
 * so they need this constructor to have run first.
 */
using UnityEngine;
using Utils;

namespace Menu {
    public class PopupScreenBase : ScreenBase{

		#region resources
		
		public static TextureDetails popupTexture;
		public static GUIStyle popupTextStyle;
        public static Rect textRect;
		/// <summary>
		/// Button metrics shared with subclasses; at 1080 px high the width is 1080*23.5/139 ≈
		/// 182.6, the height 108, and Y = 216 + 378 = 594, because Screen.height / 5 is integer
		/// division.
		/// </summary>
		protected static float popupButtonHeight, popupButtonWidth, popupButtonY;

		#endregion

        private readonly string text;
        private static readonly Vector3 cameraPosition = new Vector3(-1000f, 0f, 0f);

		#region ctor

		protected PopupScreenBase(Menu menu, string text) : base(menu){
			this.text = text;
			if(popupTextStyle == null){
				loadResources();		
			}
		}

		#endregion

        #region lifecycle

        private Vector3 originalCameraPosition;

        public override void OnEnter(){
            base.OnEnter();
            originalCameraPosition = Camera.main.transform.position;
            Camera.main.transform.position = cameraPosition;
        }

        public override void OnExit() {
            base.OnExit();
            Camera.main.transform.position = originalCameraPosition;
        }

		#endregion
		
		#region render
		
		public override void OnGUI(){
			GUI.DrawTexture(popupTexture.position, popupTexture.texture);
            OGUI.DrawOutline(textRect, text, popupTextStyle, Color.black);
		}
		
		#endregion
		
		#region utils
		
		private void loadResources(){
			popupButtonWidth = Screen.height * 23.5f / 139f;
			popupButtonHeight = Screen.height * 0.1f;
            popupButtonY = Screen.height / 5 + Screen.height * 0.35f;
			
			popupTextStyle = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);
            popupTextStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.0375f * 0.85f);
            popupTextStyle.wordWrap = true;
			
			textRect = new Rect(Screen.width / 4 + Screen.width * 0.05f, Screen.height / 5 + Screen.height * 0.07f, Screen.width / 2 - Screen.width * 0.1f, Screen.height / 2); 
			// The popup is centred and 860/1024 of the screen height wide, computed in integer
			// math: at 1080 px it is 907 px wide and 540 px high.
			popupTexture = new TextureDetails(new Rect(Screen.width / 2 - Screen.height * 860 / 1024 / 2, Screen.height / 5, Screen.height * 860 / 1024, Screen.height / 2), Resources.Load("popup/popup") as Texture);
		}

		protected static TextureDetails popupButtonTexture(string name, Rect position) {
			return new TextureDetails(position, (Resources.Load("popup/btn_" + (Device.isGamestick ? "gs_" : "popup_") + name) as Texture));
		}
		
		#endregion
	}

}
