/*
 * A popup that rewards the player with zetium for following social network pages. The back,
 * Twitter, Google+ and Facebook button textures are static: the first instance loads them, and
 * later instances reuse them. Each OnGUI pass draws the back button and a button for each network
 * not yet followed. A click on a network button marks it followed, opens its link, logs the click,
 * closes the gap in the row and adds the reward. When no unfollowed network is left, or on back,
 * the popup returns to the screen it was opened from.
 */
using Scripts.Menu;
using UnityEngine;

namespace Menu.Screens
{
	internal class FreeZetiumPopup : PopupScreenBase
	{
		private static TextureDetails btnFacebook;
		private static TextureDetails btnGoogle;
		private static TextureDetails btnTwitter;
		private static TextureDetails backTexture;

		private readonly ScreenBase previous;

		public FreeZetiumPopup (ScreenBase previous) : base(previous.menu, "Follow us on social networks and get free zetium!")
		{
			this.previous = previous;

			// The Facebook texture serves as the marker for all four, since loadResources fills
			// them together.
			if (btnFacebook == null) {
				this.loadResources ();
			}
		}

		private void goBack ()
		{
			this.menu.screen = this.previous;
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			var design = Analytics.instance.get.design;
			// The back button is handled first. If it fires, the network buttons are still
			// processed in the same pass.
			if (backTexture.button ()) {
				this.goBack ();
			}
			// The short-circuit means a network that is already followed never has button()
			// called, so its button is neither drawn nor clickable.
			if (!GeneralInfo.followedTwitter && btnTwitter.button ()) {
				GeneralInfo.followTwitter ();
				Application.OpenURL (Data.Links.TWITTER);
				design.freeZetiumTwitterLinkClicked ();
				// This runs after the follow flag is set, so the clicked button drops out and the
				// rest close up.
				this.repositionButtons ();
				GeneralInfo.totalZetium += GeneralInfo.ZETIUM_FOR_FOLLOWING;
				if (!GeneralInfo.hasUnfollowedNetwork) {
					this.goBack ();
				}
			} 
			if (!GeneralInfo.googlePlus && btnGoogle.button ()) {
				GeneralInfo.followGoogle ();
				Application.OpenURL (Data.Links.GOOGLE_PLUS);
				design.freeZetiumGooglePlusLinkClicked ();
				this.repositionButtons ();
				GeneralInfo.totalZetium += GeneralInfo.ZETIUM_FOR_FOLLOWING;
				if (!GeneralInfo.hasUnfollowedNetwork) {
					this.goBack ();
				}
			}
			if (!GeneralInfo.likedFacebook && btnFacebook.button ()) {
				GeneralInfo.followFacebook ();
				Application.OpenURL (Data.Links.FACEBOOK);
				design.freeZetiumFacebookLinkClicked ();
				this.repositionButtons ();
				GeneralInfo.totalZetium += GeneralInfo.ZETIUM_FOR_FOLLOWING;
				if (!GeneralInfo.hasUnfollowedNetwork) {
					this.goBack ();
				}
			}
		}

		public override void Update ()
		{
			base.Update ();
			if (Utils.Controls.backPressed) {
				this.goBack ();
			}
		}

		/// <summary>
		/// The row has one slot for back plus one per unfollowed network. Back is slot 1, then
		/// Twitter, Google+ and Facebook fill the next slots in that order. For example, with only
		/// Google+ followed, count is 3: back is 1, Twitter is 2 and Facebook is 3.
		/// </summary>
		private void repositionButtons ()
		{
			var count = 1;
			if (!GeneralInfo.likedFacebook) {
				count++;
			}
			if (!GeneralInfo.followedTwitter) {
				count++;
			}
			if (!GeneralInfo.googlePlus) {
				count++;
			}

			backTexture.position = getButtonRect (1, count);

			var nextId = 2;
			if (!GeneralInfo.followedTwitter) {
				btnTwitter.position = getButtonRect (nextId, count);
				nextId++;
			}
			if (!GeneralInfo.googlePlus) {
				btnGoogle.position = getButtonRect (nextId, count);
				nextId++;
			} 
			// This check is last, so nextId is not advanced past it.
			if (!GeneralInfo.likedFacebook) {
				btnFacebook.position = getButtonRect (nextId, count);
			}
		}

		private void loadResources ()
		{
			// The positions start empty; the repositionButtons call at the end sets the real ones.
			// A followed network keeps its old rect but is never drawn.
			backTexture = popupButtonTexture ("cancel", new Rect (0, 0, 0, 0));
			btnTwitter = new TextureDetails (new Rect (0, 0, 0, 0), Resources.Load ("buttons/btn_free_zetium_twitter") as Texture);
			btnGoogle = new TextureDetails (new Rect (0, 0, 0, 0), Resources.Load ("buttons/btn_free_zetium_google") as Texture);
			btnFacebook = new TextureDetails (new Rect (0, 0, 0, 0), Resources.Load ("buttons/btn_free_zetium_facebook") as Texture);
			this.repositionButtons ();
		}

		/// <summary>
		/// This centres a row of count square buttons with gaps of 3% of screen height. For count
		/// 4, id 1 starts 2 widths plus 4.5% of height left of centre. Id 4 starts 1 width plus
		/// 4.5% of height right of it, so its right edge is 2 widths out. With count 1, the single
		/// button is centred exactly.
		/// </summary>
		private static Rect getButtonRect (int id, int count)
		{
			var ma = MenuAssets.Instance;
			return new Rect (
				Screen.width / 2 + ma.btnWSquare * (id - (1 + count / 2f)) + Screen.height * ((id - 0.5f * (count + 1)) * 0.03f),
				popupButtonY,
				ma.btnWSquare,
				ma.btnHSquare);
		}
	}
}
