/*
 * Popup with one cancel button that runs an optional callback and then returns to the previous
 * screen; the action and back controls do the same.
 */
using UnityEngine;
using Menu;
using Utils;

namespace Menu.Popups {
	public class Cancel : PopupScreenBase {

        private System.Action onCancelAction;
		private readonly ScreenBase previous;
        public static TextureDetails cancelTexture;

		#region ctor
		
		public Cancel(ScreenBase previousScreen, string text, System.Action onCancelAction) : base(previousScreen.menu, text) {
            this.onCancelAction = onCancelAction;
			previous = previousScreen;
		}

        public override void OnEnter() {
            base.OnEnter();
            // The button texture loads on first entry, after the base constructor has set the
            // popup button metrics, and is then shared by every Cancel popup.
            if (cancelTexture == null) {
                loadResources();
            }
        }

		#endregion
	
		#region render
		
		public override void OnGUI(){
			base.OnGUI();

            if (cancelTexture.button()) {
                onCancel();
            }
		}
		
		#endregion
		
		#region update
		
		public override void Update() {
			base.Update();
			
			handleInput();
		}
		
		/// <summary>
		/// The callback runs while this popup is still the current screen, and a null callback is
		/// skipped; any screen the callback sets is then replaced by previous.
		/// </summary>
		private void onCancel(){
			if(onCancelAction != null){
				onCancelAction();
			}
			menu.screen = previous;
		}

		private void handleInput(){
			if(Controls.actionPressed || Controls.backPressed){
				onCancel();
			}
		}

        #endregion
	
		#region utils

        private static void loadResources() {
            cancelTexture = popupButtonTexture("cancel", new Rect(Screen.width / 2 - popupButtonWidth / 2, popupButtonY, popupButtonWidth, popupButtonHeight));
		}
		
		#endregion
		
	}

}
