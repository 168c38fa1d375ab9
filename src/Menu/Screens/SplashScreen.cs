/*
 * Shows two splash images over a black background, then switches to the Initial screen. cooldown
 * starts at 3 seconds and drops every frame; the first image shows while it is at least 0, the
 * alternate image after that.
 */
using UnityEngine;
using Utils;

namespace Menu.Screens {
    class SplashScreen : ScreenBase {
        TextureDetails lorvarelTexture;
        Texture blackT;
        Rect blackRect;

        float cooldown = 3;
        float cooldownLimit;

        public SplashScreen(Menu menu) : base(menu) {
            if (blackT == null) {
                loadResources();
            }
            // Gamestick and desktop leave as soon as cooldown falls below 0, after about 3
            // seconds, showing only the first image. Other devices wait until it falls below -3,
            // showing the second image for 3 more seconds.
            cooldownLimit = Device.isGamestick || SystemInfo.deviceType == DeviceType.Desktop ? 0 : -3;
        }

        public override void OnGUI() {
            base.OnGUI();
            GUI.DrawTexture(blackRect, blackT);
            GUI.DrawTexture(lorvarelTexture.position, (cooldown >= 0) ? lorvarelTexture.texture : lorvarelTexture.altTexture);
        }

        public override void Update() {
            base.Update();
            cooldown -= Time.deltaTime;
            if (cooldown < cooldownLimit) {
                menu.screen = new Initial(menu);
            }
        }

        void loadResources() {
            float height = Screen.height * 0.5f;
            // The image is half the screen height, 1496/711 as wide, and centred on both axes.
            float width = height * 1496 / 711;
            lorvarelTexture = new TextureDetails(new Rect(Screen.width / 2 - width / 2f, Screen.height / 2 - height / 2f, width, height), Resources.Load("splashscreen_lorvarel") as Texture,
                                            Resources.Load("splashscreen_melvifen") as Texture);

            blackT = Resources.Load("black") as Texture;
            blackRect = new Rect(0, 0, Screen.width, Screen.height);
        }
    }
}
