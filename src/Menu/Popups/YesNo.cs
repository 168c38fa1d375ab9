using UnityEngine;
using Menu;
using Utils;

namespace Menu.Popups {
	/// <summary>
	/// Question popup: the yes button or action answers yes, the no button or back answers no.
	/// </summary>
	public abstract class YesNo : PopupScreenBase {

		#region resources

		private static TextureDetails yesTexture, noTexture;

		#endregion

		#region ctor

		protected YesNo(Menu menu, string text) : base(menu, text) {
			if (yesTexture == null) {
				loadResources();
			}
		}

		#endregion

		#region render

		public override void OnGUI() {
			base.OnGUI();

			if (yesTexture.button()) {
				onYesPressed();
			} else if (noTexture.button()) {
				onNoPressed();
			}
		}

		#endregion

		#region update

		public override void Update() {
			base.Update();

			if (Controls.actionPressed) {
				onYesPressed();
			} else if (Controls.backPressed) {
				onNoPressed();
			}
		}

		#endregion

		#region utils

		private static void loadResources() {
			// No sits left of the centre and yes right of it, 3% of the height apart from it.
			float gap = Screen.height * 0.03f;
			noTexture = popupButtonTexture("no", new Rect(Screen.width / 2 - gap - popupButtonWidth, popupButtonY, popupButtonWidth, popupButtonHeight));
			yesTexture = popupButtonTexture("yes", new Rect(Screen.width / 2 + gap, popupButtonY, popupButtonWidth, popupButtonHeight));
		}

		protected abstract void onYesPressed();
		protected abstract void onNoPressed();

		#endregion
	}

}
