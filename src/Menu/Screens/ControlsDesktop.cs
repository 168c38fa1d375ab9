/*
 * Screen showing a static controls picture under a back-only overlay titled Controls, with the
 * back control handled by the ScreenWithParent base.
 */
using UnityEngine;
using Utils;

namespace Menu.Screens {
	class ControlsDesktop : Scripts.Menu.ScreenWithParent {

        private readonly CommonGUI commonGui;

		#region ctor
		
		public ControlsDesktop(ScreenBase previous) : base(previous){
            // The goBack method group binds to the parameterless overload, so the back button
            // returns to previous at once.
            commonGui = new CommonGUI(this, CommonGUI.Options.Builder.backOnly(goBack).withScreenLabel("Controls").build());
			if(controls == null){
				loadResources();
			}
		}
		
		#endregion

        #region update

        public override void Update(){
            base.Update();
            commonGui.Update();
        }

        #endregion
        
		#region render
		
		public override void OnGUI(){
			base.OnGUI();
			
			GUI.DrawTexture(controls.position, controls.texture);

            commonGui.OnGUI();
		}
		
		#endregion
		
		#region resources
		
		private static TextureDetails controls;
		
		private Rect screenRect;
		
		private void loadResources(){
			// The image is twice as wide as it is tall, with a height of 0.63 of the screen
			// height; it is centred and starts 0.15 of the height from the top.
			float height = Screen.height * 0.63f;
			float width = height * 2;
			
            controls = new TextureDetails(
				new Rect(Screen.width / 2 - width / 2, Screen.height * 0.15f, width, height),
				Resources.Load("controls_pc") as Texture
			);
			
		}
		
		#endregion
		
	}

}
