/*
 * Credits screen: draws a credits image and lays invisible hit areas over parts of it; each area
 * opens a site, Facebook or Twitter link and records an analytics event. Layout is static and
 * computed once. Desktop and mobile use different images, and the first link's area sits in a
 * different place on each.
 */
using UnityEngine;
using Utils;

namespace Menu.Screens {
	class Credits : Scripts.Menu.ScreenWithParent {
		private readonly CommonGUI commonGui;

		#region ctor		
		
		public Credits(ScreenBase previous) : base(previous){
            // Back-only overlay; its back button and the back control both return to previous.
            commonGui = new CommonGUI(this, CommonGUI.Options.Builder.backOnly(goBack).build());
		    if (creditsTexture == null) {
		        float height = Screen.height * 0.63f;
		        float width = height * 2;

		        creditsTexture = new TextureDetails(
		            new Rect(Screen.width / 2 - width / 2, Screen.height * 0.15f, width, height),
		            Resources.Load("credits" + (Device.isDesktop ? string.Empty : "_mobile")) as Texture);
		        LORVARELRect = new Rect(
		            Screen.width / 2 - width / 2 + Screen.height * (Device.isDesktop ? 0.05f : 0.09f),
		            Screen.height * (Device.isDesktop ? 0.23f : 0.46f), width * 0.32f, width * 0.25f * 0.8f);
		        // MelvifenRect is computed but no button uses it.
		        MelvifenRect = new Rect(Screen.width / 2 - width / 2 + Screen.height * 0.09f,
		            Screen.height * 0.2f, width * 0.32f, width * 0.25f * 0.7f);
		        FacebookRect = new Rect(Screen.width / 2 + Screen.height * 0.112f,
		            Screen.height * 0.625f, width * 0.1f, width * 0.1f);
		        // The Facebook and Twitter areas are each 0.1 of the image width and start 0.11
		        // apart. At 1000 px high the image is 1260 wide, so each area is 126 px with a
		        // 12.6 px gap between them.
		        TwitterRect = new Rect(Screen.width / 2 + Screen.height * 0.112f + width * 0.11f,
		            Screen.height * 0.625f, width * 0.1f, width * 0.1f);
		    }
		}
		
        private static Rect LORVARELRect, MelvifenRect, FacebookRect, TwitterRect;
        private static TextureDetails creditsTexture;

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

            // The overlay is drawn before the image, so the image covers it wherever they overlap.
            commonGui.OnGUI();

            GUI.DrawTexture(creditsTexture.position, creditsTexture.texture);

            var design = Analytics.instance.get.design;
            // GUIContent.none with GUIStyle.none draws nothing but still reports clicks inside the
            // rect.
            if (GUI.Button(LORVARELRect, GUIContent.none, GUIStyle.none)) {
				Application.OpenURL(Data.Links.WEB);
                design.creditsLORVARELLinkClicked();
			}
			if(GUI.Button(FacebookRect, GUIContent.none, GUIStyle.none)){
				Application.OpenURL(Data.Links.FACEBOOK);
                design.creditsFacebookLinkClicked();
			}
			if(GUI.Button(TwitterRect, GUIContent.none, GUIStyle.none)){
				Application.OpenURL(Data.Links.TWITTER);
                design.creditsTwitterLinkClicked();
			}
		}

        #endregion
	}
}
