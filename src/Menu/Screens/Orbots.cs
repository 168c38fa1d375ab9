/*
 * Shows the orbot and ball-skin picker. OnEnter spawns the bSpinner prefab under the main camera,
 * stores its skinDetails component in the static CS, narrows the field of view and puts the active
 * robot model on the picker's platform. Each frame, Update swaps the model when CS.spinnedRobot
 * changes, lets a drag in the robot area turn the platform and randomly starts emotion or roll
 * animations. OnGUI and the gamestick handlers both send the use/unlock action to useClick. It
 * unlocks a robot with zetium or a skin with coins, or it applies the choice and leaves. OnExit
 * destroys the picker and sets the view back to 60 degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Highscores;
using Menu.Popups;
using Menu.Screens.Components;
using Scripts.Menu;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

namespace Menu.Screens {
    class Orbots : ScreenWithParent {
        /// <summary>
        /// Maps a key passed to GeneralInfo.checkIfSkinsUnlocked to the achievement granted when
        /// that check holds for every robot from 1 to Data.Robots.count; useClick tests all entries
        /// after each successful skin unlock.
        /// </summary>
        public static readonly Dictionary<int, Data.Achievement> skinAchievements = new Dictionary<int, Data.Achievement> {
            {3, Data.Achievement.Purchase2SkinsEach},
            {Data.Robots.skins, Data.Achievement.PurchaseEverySkin}
        };

        /// <summary>
        /// Values of robotState: BALL after the fromShop animation has rolled the model up, ROBOT
        /// while it stands in its idleShop pose.
        /// </summary>
        const int BALL = 0;
        const int ROBOT = 1;

        /// <summary>
        /// Layout textures and the picker reference are static, so all instances share them;
        /// loadResources and OnEnter rebuild them on every entry.
        /// </summary>
        static TextureDetails gsSkins;
        static TextureDetails btnUse;
        static TextureDetails lockedT;
        static TextureDetails currencyTexture;
        static TextureDetails coinsToZetiumMobile;
        static skinDetails CS;
        static Rect unlockTextRect;
        static GUIStyle descriptionText;

        /// <summary>
        /// Built once and shown each time a coins-to-zetium exchange fails, from either the mobile
        /// button or the gamestick Y button.
        /// </summary>
        readonly Popups.Ok canNotChangeCoinsPopup;
        readonly CommonGUI commonGui;

        GameObject ballPicker;
        int currentRobot;
        int robotState = ROBOT;
        /// <summary>
        /// Seconds before another random animation may start; Update counts it down and each
        /// started animation resets it to 5.
        /// </summary>
        float emoCooldown = 5f;
        /// <summary>
        /// True while a drag that began inside the robot area is held, so the platform follows the
        /// pointer instead of the idle spin.
        /// </summary>
        bool spinningRobot;
        /// <summary>
        /// Robot and skin active on entry; useClick sends the robotUsed analytics event only when
        /// the applied choice differs from them.
        /// </summary>
        int startingRobot;
        int startingSkin;

        public Orbots(ScreenBase returnScreen, Vector3 originCameraRotation)
            : base(new TransitionFromOrbots(originCameraRotation, returnScreen)) {
            canNotChangeCoinsPopup = new Popups.Ok(this,
                "You don't have enough coins, you need at least {0}. Go play some more or buy zetium!".enforceFormatWith(GeneralInfo.COINS_FOR_ZETIUM));
            commonGui = new CommonGUI(this, CommonGUI.Options.Builder.backAndCoinsOnly(goBack).withScreenLabel("Orbots").build());
        }

        public override void OnEnter() {
            base.OnEnter();
            commonGui.OnEnter();
            loadResources();

            // The picker is parented to the main camera at a fixed local offset, so it stays in
            // view wherever the camera is.
            ballPicker = UnityEngine.Object.Instantiate(Resources.Load("bSpinner"), Camera.main.transform.position, Quaternion.identity) as GameObject;
            ballPicker.transform.parent = Camera.main.transform;
            ballPicker.transform.localPosition = new Vector3(1.6f, -1.15f, 4);
            ballPicker.transform.Rotate(new Vector3(0, 180, 0));

            CS = ballPicker.GetComponent<skinDetails>();

            // Field of view follows aspect ratio: 80/aspect is clamped to 45..60, then pulled
            // toward 60 by 9/15 of the gap. At 16:9, 80/1.78 = 45 gives 60 - 15 * 0.6 = 51; at
            // 4:3, 80/1.33 = 60 stays 60, so the result lies between 51 and 60.
            float aspect_ratio = (float)Screen.width / Screen.height;
            float dFov = 80f / aspect_ratio;

            dFov = Mathf.Min(dFov, 60);
            dFov = Mathf.Max(dFov, 45);
            dFov = 60 - (60 - dFov) * (15f - 6f) / 15f;
            Camera.main.fieldOfView = dFov;

            // The prefab name is robot_no followed by the robot index; parenting to the platform
            // makes the model turn with it, and it is rotated 90 degrees and lifted 0.5 units.
            CS.robot = UnityEngine.Object.Instantiate(Resources.Load("robot_no" + GeneralInfo.activeRobot), CS.platform.transform.position, CS.platform.transform.rotation) as GameObject;
            CS.robot.animation.Play("idleShop");
            CS.robot.transform.parent = CS.platform.transform;
            CS.robot.transform.Rotate(new Vector3(0, 90, 0));
            CS.robot.transform.localPosition = CS.robot.transform.localPosition + new Vector3(0, 0.5f, 0);

            // Seeding currentRobot and CS.spinnedRobot with the active robot keeps Update from
            // respawning the same model on its first frame.
            startingRobot = currentRobot = CS.spinnedRobot = GeneralInfo.activeRobot;
            startingSkin = GeneralInfo.activeBall[startingRobot];
        }

        public override void OnExit() {
            base.OnExit();
            UnityEngine.Object.Destroy(ballPicker);
            // Undoes the field of view that OnEnter narrowed.
            Camera.main.fieldOfView = 60;
        }

        public override void Update() {
            base.Update();
            commonGui.Update();
            handleInput();

            // When CS.spinnedRobot no longer matches currentRobot, the old model is destroyed and
            // the newly selected one spawned with the same placement as in OnEnter; updating
            // currentRobot stops the swap repeating next frame.
            if (currentRobot != CS.spinnedRobot) {
                UnityEngine.Object.Destroy(CS.robot);
                CS.robot = UnityEngine.Object.Instantiate(Resources.Load("robot_no" + CS.spinnedRobot), CS.platform.transform.position, CS.platform.transform.rotation) as GameObject;
                CS.robot.animation.Play("idleShop");
                CS.robot.transform.parent = CS.platform.transform;
                CS.robot.transform.Rotate(new Vector3(0, 90, 0));
                CS.robot.transform.localPosition = CS.robot.transform.localPosition + new Vector3(0, 0.5f, 0);
                currentRobot = CS.spinnedRobot;
            }

            if (!Device.isGamestick) {
                if (Input.GetMouseButtonDown(0) || Controls.touchBegan) {
                    // Desktop reads the mouse position, other devices the first touch.
                    Vector2 pos = new Vector2(Device.isDesktop
                                                  ? Input.mousePosition.x
                                                  : Input.touches[0].position.x, Device.isDesktop
                                                                                     ? Input.mousePosition.y
                                                                                     : Input.touches[0].position.y);
                    // A press starts spinning only inside the robot area: x between one sixth and
                    // 1/2.1 of the width, y between 20% and 80% of the height. On a 1280 x 720
                    // screen that is x 213..610 and y 144..576.
                    if (pos.x < Screen.width / 2.1f && pos.x > Screen.width / 6 && pos.y > Screen.height * 0.2f && pos.y < Screen.height * 0.8f) {
                        spinningRobot = true;
                    }
                }
            }

            if (spinningRobot) {
                // Spinning ends when the finger lifts on touch devices or the left mouse button is
                // released on desktop; the inner check then skips rotation for that frame.
                if (!Device.isDesktop && !Controls.touching) {
                    spinningRobot = false;
                }
                if (Device.isDesktop && !Input.GetMouseButton(0)) {
                    spinningRobot = false;
                }

                if (spinningRobot) {
                    // Movement is scaled by 1280 / Screen.width so the same fraction of the screen
                    // gives the same turn: a 10 pixel touch drag on a 640 pixel wide screen turns
                    // the platform -20 degrees.
                    float xMove = (Device.isDesktop
                                       ? Controls.xAxis * -10
                                       : Input.touches[0].deltaPosition.x * -1) * (1280f / Screen.width);
                    CS.platform.transform.Rotate(new Vector3(0, xMove, 0));
                }
            }
            else {
                // With no drag held, the platform turns at a constant 20 degrees per second.
                CS.platform.transform.Rotate(new Vector3(0, Time.deltaTime * -20, 0)); //spinning back
            }

            // Once the cooldown has run out, each frame draws fresh random values. While standing,
            // there is about a 0.5% chance per frame to play the emotion and about the same chance
            // to roll into ball form. In ball form, the chance to stand up again is the same.
            // Every started animation resets the cooldown to 5 seconds.
            if (emoCooldown < 0) {
                if (Random.value < 0.005f && robotState == ROBOT) {
                    CS.robot.animation.CrossFade("emotion");
                    emoCooldown = 5;
                }
                else if (Random.value > 0.995f && robotState == ROBOT) {
                    CS.robot.animation.CrossFade("fromShop");
                    robotState = BALL;
                    emoCooldown = 5;
                }
                else if (Random.value < 0.005f && robotState == BALL) {
                    CS.robot.animation.CrossFade("toShop");
                    robotState = ROBOT;
                    emoCooldown = 5;
                }
            }
            else {
                emoCooldown -= Time.deltaTime;
            }

            // When a one-shot animation ends, the looping pose for the current state resumes: roll
            // in ball form, idleShop otherwise.
            if (!CS.robot.animation.isPlaying) {
                CS.robot.animation.Play(robotState == BALL ? "roll" : "idleShop");
            }
        }

        /// <summary>
        /// Acts on the robot and skin currently shown. A locked robot is handled first, and the
        /// skin purchase is tried only for an unlocked robot, so one press never unlocks both. A
        /// failed unlock opens a popup for the missing amount. A successful one clears the lock
        /// flag, so the next press applies the choice.
        /// </summary>
        void useClick() {
            int robot = CS.spinnedRobot;
            int skin = CS.spinnedBall[robot];

            if (CS.robotLocked) {
                if (!GeneralInfo.unlockRobot(robot)) {
                    int needed = GeneralInfo.zetiumNeededForRobotUnlock(robot);
                    Analytics.instance.get.design.unlockRobotBuyZetiumPopup(robot, needed);
                    menu.screen = NotEnoughZetiumPopup.getCorrectPopup(this, needed, "unlock this orbot");
                }
                else {
                    Analytics.instance.get.design.unlockRobotSuccess(robot);
                    Highscores.Highscores.Instance.achieve(new Data.AchievementUnlockRobot(robot));
                    CS.robotLocked = false;
                }
            }
            else if (CS.skinLocked) {
                if (!GeneralInfo.unlockSkin(robot, skin)) {
                    int needed = GeneralInfo.coinsNeededForSkinUnlock(skin);
                    Analytics.instance.get.design.unlockSkinBuyCoinsPopup(robot, skin, needed);
                    menu.screen = NotEnoughCoinsPopup.getCorrectPopup(this, needed, "unlock this skin");
                }
                else {
                    CS.skinLocked = false;
                    Analytics.instance.get.design.unlockSkinSuccess(robot, skin);
                    // Each skinAchievements entry whose check holds for every robot from 1 to
                    // Data.Robots.count is passed to achieve.
                    foreach (var skinsAndAchievement in skinAchievements.Where(pair => Enumerable.Range(1, Data.Robots.count).All(r => GeneralInfo.checkIfSkinsUnlocked(r, pair.Key)))) {
                        Highscores.Highscores.Instance.achieve(skinsAndAchievement.Value);
                    }
                }
            }
            else {
                // The choice is saved as active only when both robot and skin are unlocked, and
                // then the screen is left.
                GeneralInfo.setActiveBall(robot, skin);
                if (robot != startingRobot || skin != startingSkin) {
                    Analytics.instance.get.design.robotUsed(robot, skin);
                }
                goBack();
            }
        }

        public override void OnGUI() {
            base.OnGUI();
            commonGui.OnGUI();
            // Gamestick shows a static controls image; other devices get a tappable
            // coins-to-zetium button, and a failed exchange shows the shared popup.
            if (Device.isGamestick) {
                GUI.DrawTexture(gsSkins.position, gsSkins.texture);
            }
            else {
                if (coinsToZetiumMobile.button()) {
                    if (!GeneralInfo.coinsToZetium()) {
                        menu.screen = canNotChangeCoinsPopup;
                    }
                }
            }

            // For a locked selection, the label shows the skin price if the skin is locked,
            // otherwise the robot price. The icon matches: coin texture for skins, crystal alt
            // texture for robots, the same currencies useClick asks for.
            if (CS.skinLocked || CS.robotLocked) {
                GUI.DrawTexture(lockedT.position, lockedT.texture);
                OGUI.DrawOutline(unlockTextRect, "{0} to unlock".enforceFormatWith(CS.skinLocked ? GeneralInfo.getSkinPrice(CS.spinnedBall[CS.spinnedRobot]) : GeneralInfo.getRobotPrice(CS.spinnedRobot)),
                                 MenuAssets.Instance.lblStyle, Color.black);
                GUI.DrawTexture(currencyTexture.position, CS.skinLocked ? currencyTexture.texture : currencyTexture.altTexture);
            }
            // The lock state is passed to the use button, which loadResources built with a use
            // texture and an unlock alt texture.
            if (btnUse.button(CS.skinLocked || CS.robotLocked)) {
                useClick();
            }
            // Locked robots get a description: index 2 gets the jump text and every other index
            // the speed boost text.
            if (CS.robotLocked) {
                OGUI.DrawOutline(new Rect(Screen.width / 2, Screen.height * 0.2f, Screen.width * 0.4f, Screen.height * 0.4f),
                                 CS.spinnedRobot == 2 ? Data.Robots.name(CS.spinnedRobot) + " Orbot\n\nUse him to jump over gaps and obstacles!" : Data.Robots.name(CS.spinnedRobot) + " Orbot\n\nGet incredible speed boosts with this one!",
                                 descriptionText, Color.black);
            }
        }

        void handleInput() {
            handleGamestickInput();
        }

        void handleGamestickInput() {
            handleGamestickDPad();
            handleGamestickButtons();
        }

        /// <summary>
        /// D-pad or analog stick moves the skin selection, with skins numbered from 1. Left and
        /// right step by 1 within 1..Data.Robots.skins; up adds 3 only below 7 and down subtracts 3
        /// only above 3, so skin 4 goes up to 7 and skin 5 down to 2. Locked robots ignore this,
        /// and the request goes to CS.gsSelectSkin, not spinnedBall.
        /// </summary>
        void handleGamestickDPad() {
            if (CS.robotLocked) return;
            if (Controls.dPadRight || Controls.analogRight) {
                if (CS.spinnedBall[CS.spinnedRobot] < Data.Robots.skins) {
                    CS.gsSelectSkin = CS.spinnedBall[CS.spinnedRobot] + 1;
                }
            } else if (Controls.dPadLeft || Controls.analogLeft) {
                if (CS.spinnedBall[CS.spinnedRobot] > 1) {
                    CS.gsSelectSkin = CS.spinnedBall[CS.spinnedRobot] - 1;
                }
            } else if (Controls.dPadUp || Controls.analogUp) {
                if (CS.spinnedBall[CS.spinnedRobot] < 7) {
                    CS.gsSelectSkin = CS.spinnedBall[CS.spinnedRobot] + 3;
                }
            } else if (Controls.dPadDown || Controls.analogDown) {
                if (CS.spinnedBall[CS.spinnedRobot] > 3) {
                    CS.gsSelectSkin = CS.spinnedBall[CS.spinnedRobot] - 3;
                }
            }
        }

        /// <summary>
        /// Shoulder buttons request the next or previous robot within 1..Data.Robots.count through
        /// CS.gsSelectRobot; Y tries the coins-to-zetium exchange and A acts like the use button.
        /// </summary>
        void handleGamestickButtons() {
            if (Controls.btnRightShoulder) {
                if (CS.spinnedRobot < Data.Robots.count) {
                    CS.gsSelectRobot = CS.spinnedRobot + 1;
                }
            } else if (Controls.btnLeftShoulder) {
                if (CS.spinnedRobot > 1) {
                    CS.gsSelectRobot = CS.spinnedRobot - 1;
                }
            }
            if (Controls.btnY) {
                if (!GeneralInfo.coinsToZetium()) {
                    menu.screen = canNotChangeCoinsPopup;
                }
            }
            if (Controls.btnA) {
                useClick();
            }
        }

        /// <summary>
        /// Sizes are fractions of Screen.height, so the layout scales with resolution. The use
        /// button is three times as wide as it is tall and sits near the bottom-right corner; at
        /// 720 pixels tall it is 108 x 324.
        /// </summary>
        void loadResources() {
            float btnHeight = Screen.height * 0.15f;
            float btnWidth = btnHeight * (Device.isGamestick ? 3 : 3);
            btnUse = new TextureDetails(new Rect(Screen.width - btnWidth - Screen.height * 0.03f, Screen.height - Screen.height * 0.023f - btnHeight, btnWidth, btnHeight), Resources.Load("buttons/btn_" + ((Device.isGamestick) ? "gs_" : string.Empty) + "use") as Texture,
                                        Resources.Load("buttons/btn_" + ((Device.isGamestick) ? "gs_" : string.Empty) + "unlock") as Texture);

            float height = Screen.height * 0.35f;
            // The lock image is 243/349 as wide as it is tall; at 720 pixels tall it is about 175
            // x 252, placed left of the screen centre.
            float width = height * 243 / 349;
            lockedT = new TextureDetails(new Rect(Screen.width / 2 - width * 1.5f, Screen.height * 0.3f, width, height), Resources.Load("locked") as Texture, null);
            descriptionText = MenuAssets.Instance.getFontStyle(TextAnchor.MiddleCenter);
            // The description font is 4% of the screen height and wraps inside its rectangle.
            descriptionText.fontSize = Mathf.RoundToInt(Screen.height * .04f);
            descriptionText.wordWrap = true;

            // Currency icon and price text share a height of 6% of the screen at 70% down, with
            // the text starting just right of the icon.
            width = height = Screen.height * 0.06f;
            currencyTexture = new TextureDetails(new Rect(Screen.width / 2f, Screen.height * 0.7f, width, height), Resources.Load("coin1") as Texture, Resources.Load("crystal") as Texture);
            unlockTextRect = new Rect(Screen.width / 1.9f + width * 1.1f, Screen.height * 0.7f, Screen.width * 0.3f, height);

            // Only the control for this platform is built, gsSkins on gamestick and
            // coinsToZetiumMobile otherwise, matching the branch in OnGUI that draws them.
            if (Device.isGamestick) {
                float height_gs = Screen.height * 0.1f;
                float width_gs = height_gs * 574 / 175;
                gsSkins = new TextureDetails(new Rect(Screen.width / 2 - width_gs / 2, Screen.height * 0.85f, width_gs, height_gs), Resources.Load("gamestickNotes/info_7") as Texture, null);
            }
            else {
                height = Screen.height * 0.118f;
                width = height * 452 / 137;
                coinsToZetiumMobile = new TextureDetails(new Rect((Screen.width - width) / 2, Screen.height - Screen.height * 0.0367f - height, width, height), Resources.Load("buttons/btn_coins_to_zetium") as Texture, null);
            }
        }
    }
}
