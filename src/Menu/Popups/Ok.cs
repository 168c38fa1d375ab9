/*
 * Single-button message popup: clicking OK, or pressing the action or back control, returns to the
 * screen it was opened from.
 */
using UnityEngine;
using Menu;
using Utils;

namespace Menu.Popups {
	public class Ok : PopupScreenBase {

        public static TextureDetails okTexture;

        private readonly ScreenBase previous;

		#region ctor
		
        public Ok(ScreenBase previousScreen, string text)
            : base(previousScreen.menu, text) {
			previous = previousScreen;
		}
		
		public override void OnEnter(){
			base.OnEnter();
            // Loaded on first entry and then shared by every Ok popup; the button is centred
            // horizontally on the shared popup button row.
            if (okTexture == null) {
                loadResources();
            }
		}
		
		#endregion
	
		#region render

        public override void OnGUI() {
			base.OnGUI();

            if(okTexture.button()){
                onOK();
			}
		}
		
		#endregion
		
		#region update
		
		public override void Update() {
			base.Update();
			
			handleInput();
		}
		
		/// <summary>
		/// Only navigates; unlike the cancel popup, no callback runs.
		/// </summary>
		private void onOK(){
			menu.screen = previous;
		}

		private void handleInput(){
            if (Controls.actionPressed || Controls.backPressed) {
				onOK();
			}
		}
		
		#endregion
		
		#region utils

        private static void loadResources() {
            okTexture = popupButtonTexture("ok", new Rect(Screen.width / 2 - popupButtonWidth / 2, popupButtonY, popupButtonWidth, popupButtonHeight));
		}
		
		#endregion
		
	}

}
