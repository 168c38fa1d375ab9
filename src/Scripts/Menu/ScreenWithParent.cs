/*
 * Screen that remembers the screen it was opened from and returns to it when back is pressed,
 * either immediately or after a delay.
 */
using UnityEngine;
using System.Collections;

namespace Scripts.Menu {

	public class ScreenWithParent : global::Menu.ScreenBase {

		public readonly global::Menu.ScreenBase previous;

		#region ctor

		public ScreenWithParent(global::Menu.ScreenBase previous) : base(previous.menu) {
			this.previous = previous;
		}

		#endregion

		#region update

		public override void Update() {
			base.Update();
			if (global::Utils.Controls.backPressed) {
				goBack();
			}
		}

		#endregion

		#region nav

		public virtual void goBack() {
			menu.screen = previous;
		}

		public void goBack(float delay) {
			// Runs on the menu's coroutine runner and then calls the virtual goBack, so overrides
			// also apply to delayed returns.
			menu.StartCoroutine(goBackCoroutine(delay));
		}

		private IEnumerator goBackCoroutine(float delay) {
			yield return new WaitForSeconds(delay);
			goBack();
		}

		#endregion
	}

}
