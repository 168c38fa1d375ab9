/*
 * Two-choice popup that adds subclass-supplied A and B buttons and a shared cancel button that
 * returns to the previous screen. Clicks and the X, Y and back controls map to onAPressed,
 * onBPressed and goBack, and the else-if chains allow at most one action per frame.
 */
using UnityEngine;
using Menu;
using Utils;

namespace Menu.Popups{
	public abstract class AB : PopupScreenBase {

		private readonly TextureDetails aTexture, bTexture;
		private readonly ScreenBase previous;
		
		#region resources
		
		private static Rect aPosition, bPosition;
		private static TextureDetails backTexture;

		#endregion

        #region ctor

        protected AB(string text, TextureDetails aTexture, TextureDetails bTexture, ScreenBase previous) : base(previous.menu, text){
			this.aTexture = aTexture;
			this.bTexture = bTexture;			
			this.previous = previous;

			if(backTexture == null){
				loadResources();
			}
		}
		
		#endregion
		
		#region render
		
		public override void OnGUI(){
			base.OnGUI();

            if (aTexture.button()) {
                onAPressed();
            } else if (bTexture.button()) {
                onBPressed();
            } else if (backTexture.button()) {
                goBack();
            }
		}
		
		#endregion
		
		#region update
		
		public override void Update() {
			base.Update();
			
			handleInput();
		}
		
		private void handleInput(){
			if (Controls.btnX){
                onAPressed();
            }else if(Controls.btnY){
                onBPressed();
            }else if(Controls.backPressed){
				goBack();
			}
		}
		
		
		#endregion
		
		#region nav
		
		private void goBack(){
			menu.screen = previous;
		}
		
		#endregion
		
		#region utils
		
		private static void loadResources(){
            // Places the cancel button one and a half button widths left of centre, minus a gap of
            // 0.03 of the height, using the popupButton values the base constructor has already
            // set.
            float x = Screen.width / 2 - popupButtonWidth * 3 / 2 - Screen.height * 0.03f;
			backTexture = popupButtonTexture("cancel", new Rect(x, popupButtonY, popupButtonWidth, popupButtonHeight));
		}

        /// <summary>
        /// Subclasses decide what A and B do; neither path here changes the screen.
        /// </summary>
        protected abstract void onAPressed();
        protected abstract void onBPressed();
		
		#endregion
		
	}

}
