/*
 * Builds the 3D scene and the sliding score table shown when a level ends. The constructor adds
 * the time bonus to the shared level totals, moves the main camera, and hangs a platform prefab
 * and the active robot from it. Update then rocks the platform back and forth and starts the win
 * or lose animation once. Subclasses call drawCommonLevelEndStuff from their GUI code with a
 * rising phase time, so the score rows slide in one after another.
 */
using Menu;
using UnityEngine;

namespace Assets.Scripts.Menu
{
    internal abstract class LevelEndScreen : global::Menu.InGameScreen
    {
        private GameObject robot;
        private GameObject platform;

        protected static Color blueish = new Color(0.12f, 0.57f, 0.86f);
        /// <summary>
        /// push is the distance from a row's resting x to the right screen edge, read from
        /// Screen.width once, when the class is first used. On a 1920 px wide screen, 1920/2.3 ≈
        /// 835, so push ≈ 1085.
        /// </summary>
        protected static float leftDiv = 2.3f, topDiv = 4f, push = Screen.width - Screen.width/leftDiv, textShiftSpeed = 2.5f;

        private bool playingA;
        private bool won;
        /// <summary>
        /// dirFwd is the rocking direction (-1 or 1), and rot tracks the platform's swing in
        /// degrees between 0 and 60. Starting at 60 with -1 makes the first Update flip the
        /// direction to 1.
        /// </summary>
        private int dirFwd = -1;
        private float rot = 60;

        public LevelEndScreen(ScreenBase previous, int world, int level, bool bonus, bool won = false)
            : base(previous, world, level, bonus, false, false, false)
        {
            this.won = won;
            // The bonus falls linearly from 10000 at zero seconds to 0 at twice secondsToFinish,
            // is clamped at 0, and is 0 on a loss. Example: secondsToFinish 30 and levelTime 45
            // give 10000*(60-45)/60 = 2500.
            Utils.LevelInfo.pointsForTime = !won ? 0 : Mathf.Max(0, Mathf.FloorToInt(10000f * (Utils.LevelInfo.secondsToFinish * 2 - Utils.LevelInfo.levelTime) / (Utils.LevelInfo.secondsToFinish * 2)));
            // From here on, points includes the bonus, so the table and the HUD show points minus
            // pointsForTime as the base score.
            Utils.LevelInfo.points += Utils.LevelInfo.pointsForTime;

            Camera.main.transform.position = new Vector3(-30, 3, 0);
            Camera.main.transform.eulerAngles = new Vector3(0, 1, 0);

            // The platform is parented to the camera so it stays in front of it. The reference is
            // then swapped for the inner platform object held by EndStateRotate, which carries the
            // robot and is what Update rotates.
            platform = (GameObject)GameObject.Instantiate(Resources.Load("platform"), Camera.main.transform.position, Quaternion.identity);
            platform.transform.parent = Camera.main.transform;
            platform.transform.localPosition = new Vector3(1.6f, -1.15f, 4f);
            platform.transform.Rotate(new Vector3(0, 180, 0));
            platform = ((EndStateRotate)platform.GetComponent("EndStateRotate")).platform;

            // The robot prefab is picked by the active robot index and spawned at the inner
            // platform's position and rotation.
            robot = (GameObject)GameObject.Instantiate(Resources.Load("robot_no" + GeneralInfo.activeRobot), platform.transform.position, platform.transform.rotation);

            ((robotRenderer)robot.GetComponent("robotRenderer")).rendererGameObject.renderer.material = Resources.Load("BallMats/robotNr" + GeneralInfo.activeRobot + "SciFi" + GeneralInfo.activeBall[GeneralInfo.activeRobot]) as Material;
            robot.animation.Play("idleShop");
            // The robot is parented before the platform's final -90° turn, so that turn carries
            // the robot with it.
            robot.transform.parent = platform.transform;
            robot.transform.Rotate(new Vector3(0, 90, 0));
            robot.transform.localPosition += new Vector3(0, 0.5f, 0);
            platform.transform.Rotate(new Vector3(0, -90, 0));
        }

        /// <summary>
        /// Draws the end-of-level table and returns true once every row has arrived. Row n (1 to 5,
        /// top to bottom) sits push*max(0, n - phaseTime) to the right of its resting x, so it
        /// slides in as phaseTime passes n. At phaseTime 1.5 the Points row is home, Time bonus is
        /// still push*0.5 off, and the later rows are further out. Each row draws a left-aligned
        /// label and a right-aligned value into the same rect.
        /// </summary>
        protected bool drawCommonLevelEndStuff(float phaseTime)
        {
            OGUI.DrawOutline(
                new Rect(Screen.width / leftDiv + Mathf.Max(0, 1 - phaseTime) * push, Screen.height / topDiv, Screen.width / 2.2f, Screen.height / 20),
                "Points",
                leftStyle,
                Color.black
                );
                OGUI.DrawOutline(
                    new Rect(Screen.width / leftDiv + Mathf.Max(0, 1 - phaseTime) * push, Screen.height / topDiv, Screen.width / 2.2f, Screen.height / 20),
                    (Utils.LevelInfo.points - Utils.LevelInfo.pointsForTime).ToString(),
                    rightStyle,
                    Color.black
                );

                OGUI.DrawOutline(
                    new Rect(Screen.width / leftDiv + Mathf.Max(0, 2 - phaseTime) * push, Screen.height / topDiv + Screen.height/15, Screen.width / 2.2f, Screen.height / 20),
                    "Time bonus",
                    leftStyle,
                    Color.black
                );
                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 2 - phaseTime) * push, Screen.height/topDiv + Screen.height/15, Screen.width/2.2f, Screen.height/20),
                    Utils.LevelInfo.pointsForTime.ToString(),
                    rightStyle,
                    Color.black
                );

                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 3 - phaseTime)*push, Screen.height/topDiv + Screen.height*2/15, Screen.width/2.2f, Screen.height/20),
                    "Coins",
                    leftStyle,
                    Color.black
                );
                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 3 - phaseTime)*push, Screen.height/topDiv + Screen.height*2/15, Screen.width/2.2f, Screen.height/20),
                    Utils.LevelInfo.coinsCollected.ToString(),
                    rightStyle,
                    Color.black
                );

                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 4 - phaseTime)*push, Screen.height/topDiv + Screen.height*3/15, Screen.width/2.2f, Screen.height/20),
                    "Keys",
                    leftStyle,
                    Color.black
                );
                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 4 - phaseTime)*push, Screen.height/topDiv + Screen.height*3/15, Screen.width/2.2f, Screen.height/20),
                    Utils.LevelInfo.keysCollected.ToString(),
                    rightStyle,
                    Color.black
                );

                // The Total heading has no slide offset, so it is visible from the first frame.
                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv, Screen.height/topDiv + Screen.height*4.1f/15f, Screen.width/2.2f, Screen.height/20),
                    "Total",
                    titleStyle,
                    blueish
                );

                OGUI.DrawOutline(
                    new Rect(Screen.width/leftDiv + Mathf.Max(0, 5 - phaseTime)*push, Screen.height/topDiv + Screen.height*5f/15f, Screen.width/2.2f, Screen.height/20),
                    Utils.LevelInfo.points.ToString(),
                    centerStyle,
                    Color.black
                );

            // True only after phaseTime 5, when the last row, the total, has settled.
            return phaseTime > 5;
        }

        public override void Update()
        {
            base.Update();

            if (dirFwd < 0)
            {
                if (rot >= 60)
                    dirFwd *= -1;
            }
            else
            {
                if (rot <= 0)
                    dirFwd *= -1;
            }

            // step is negative while dirFwd is 1, so rot drops toward 0, and positive while dirFwd
            // is -1. At 10 degrees per second, each 60-degree half-swing takes six seconds.
            float step = Time.deltaTime * -10 * dirFwd;
            rot += step;
            platform.transform.Rotate(new Vector3(0, step, 0));

            // The cross-fade runs only on the first Update, so the idleShop clip started in the
            // constructor blends into the win or lose clip.
            if(!playingA)
            {
                robot.animation.CrossFade(won ? "win" : "lose");
                playingA = true;
            }
        }
    }
}
