/*
 * Runs one level of a rolling-ball game as the active in-game screen. FixedUpdate first steers and
 * drives the robot ball, then moves the camera after it. The ball and all its motion state live in
 * a static Utils.MovementProps that the public setters and the physics code share. MP and the ball
 * are only created when no robot exists yet, so a later LevelRun built while the ball still exists
 * carries on with the same state. Once the level is won or crashed, the camera flies forward until
 * endCooldown runs out. The scene is then cleared and a LevelWon or LevelLost screen replaces this
 * one.
 */
using UnityEngine;

namespace Menu.Screens
{
    /// <summary>
    /// Screen for a level in progress; special-ability charging, steering input and the
    /// end-of-level transition all run from its FixedUpdate.
    /// </summary>
    class LevelRun : InGameScreen
    {
        /// <summary>
        /// On-screen ability button drawn on touch devices; texture is the pressed look and
        /// altTexture the released look.
        /// </summary>
        TextureDetails btnSlow;
        /// <summary>
        /// Reused as the decay factor for the rotation gap in processRotation and as the per-step
        /// cut to stepXZ while busy.
        /// </summary>
        const float spinMod = 0.3f;
        /// <summary>
        /// Camera roll speed in degrees per second while steering; the roll returns to level at
        /// three times this rate.
        /// </summary>
        const float degToSpin = 15f;
        /// <summary>
        /// Ability bar textures, loaded once on the first frame the bar is drawn.
        /// </summary>
        Texture specialTexture;
        Texture specialUse;
        Texture specialCooldown;
        /// <summary>
        /// Touch-space area of the ability button; Input touch positions count y from the bottom,
        /// so a rect at y 0 covers the same bottom strip where btnSlow is drawn in GUI space.
        /// </summary>
        Rect powerBtnRect;
        /// <summary>
        /// Full charge of the special ability; the bar fills and doSpecial scales its effect
        /// against this value.
        /// </summary>
        const float maxSpecialCooldown = 3f;
        /// <summary>
        /// Static, so it outlives this screen object and is shared by every LevelRun while the
        /// robot exists.
        /// </summary>
        static Utils.MovementProps MP;

        public LevelRun(ScreenBase previous, int world, int level, bool bonus)
            : base(previous, world, level, bonus, true)
        {
            // Physics and Time.deltaTime run at normal speed from here on, whatever the previous
            // screen left in timeScale.
            Time.timeScale = 1;
            loadResources();
            // The ball and its movement state are created only once; a LevelRun made while the
            // robot still exists keeps the existing MP.
            if (Utils.LevelInfo.robot == null)
            {
                MP = new Utils.MovementProps();
                // A starting direction of +z is needed because steering and boosting are built
                // from oldForce before the ball has moved.
                MP.oldForce = new Vector3(0, 0, 1);
                Utils.LevelInfo.robot = (GameObject)Object.Instantiate(Resources.Load("PlayerBall"), Vector3.zero, Quaternion.identity);
                Utils.LevelInfo.robot.rigidbody.AddForce(MP.oldForce);
                Utils.LevelInfo.robot.rigidbody.velocity += MP.oldForce * 5;
            }

            Analytics.instance.get.design.levelStarted(world, level, bonus, GeneralInfo.controls, GeneralInfo.activeRobot, GeneralInfo.activeBall[GeneralInfo.activeRobot]);
        }

        public void wormholed()
        {
            // Consumed by the next oldMoveStuff step, which resets oldPosition so the jump in
            // position is not read as a travel direction.
            MP.wormholed = true;
        }

        public void setRunning(bool value)
        {
            MP.running = value;
        }

        public void setBusy(bool value, bool fell = false)
        {
            // dontRotate stops the rotation update in processRotation and changes how the camera
            // eases stepY and stepXZ; fell makes the camera react more strongly to speed and is
            // passed to analytics on death.
            MP.dontRotate = value;
            MP.fell = fell;
        }

        public bool isBusy()
        {
            return MP.dontRotate;
        }

        public void accelerate(float power)
        {
            // Ignored for 0.2 s after a boost has been applied; the stored power is applied and
            // cleared in oldMoveStuff on the next physics step.
            if (MP.accelerateCooldown <= 0)
                MP.acceleratePower = power;
        }

        public void resetOldForce()
        {
            MP.oldForce = Vector3.zero;
        }

        public Utils.MovementProps getMovementProps()
        {
            return MP;
        }

        /// <summary>
        /// Applies the active robot's ability, scaled by how far the charge had risen when it
        /// fired. With a full charge of 3: robot 1 slows for 1 s, robot 2 gets an upward push of 35
        /// times its speed, and robot 3 gets a boost of 80. Any other robot id throws.
        /// </summary>
        void doSpecial()
        {
            int id = GeneralInfo.activeRobot;
            Transform tr = Utils.LevelInfo.robot.transform;
            float power;
            switch (id)
            {
                case 1:
                    // slowEffect doubles as a countdown in seconds, drained at the end of
                    // oldMoveStuff while it applies extra drag.
                    MP.slowEffect = power = MP.specialCooldown / maxSpecialCooldown;
                    break;
                case 2:
                    // The upward force grows with both charge and current speed; at charge 1.8 and
                    // speed 10 the power is 29 and the force is (0, 290, 0).
                    power = 20 + MP.specialCooldown * 5;
                    Vector3 force = tr.rigidbody.velocity.magnitude * new Vector3(0, power, 0);
                    tr.rigidbody.AddForce(force);
                    break;
                case 3:
                    power = 40 + MP.specialCooldown * 40 / maxSpecialCooldown;
                    // Goes through accelerate, so the push lands on the next physics step and is
                    // skipped if a boost happened within the last 0.2 s.
                    accelerate(power);
                    break;
                default:
                    throw new System.Exception("Unknown robot " + id);
            }
            Analytics.instance.get.design.levelUsedAbility(new Analytics.Data.Level(world, level, bonus), id, power, tr.position);
        }

        /// <summary>
        /// A touch inside powerBtnRect counts as holding the ability button. Without one, the Space
        /// key or the controller's A button decides.
        /// </summary>
        void processSlow()
        {
            foreach (Touch t in Input.touches)
            {
                if (powerBtnRect.Contains(t.position))
                {
                    GeneralInfo.slowPressed = true;
                    return;
                }
            }
            GeneralInfo.slowPressed = Input.GetKey(KeyCode.Space) || Utils.Controls.btnAHolded;
        }

        void slideRight()
        {
            if (MP.slideCooldown <= 0)
            {
                MP.slideCooldown = 0.5f;
                // Sets a sideways nudge perpendicular to the travel direction, normalised by the
                // sum of its absolute components. With oldForce (0,0,18.5) this is (0.05,0,0);
                // oldMoveStuff adds it to the position and shrinks it by 10% each step.
                MP.slideVect = new Vector3(MP.oldForce.z, 0, -MP.oldForce.x) * 0.05f / (Mathf.Abs(MP.oldForce.x) + Mathf.Abs(MP.oldForce.z));
            }
        }

        void slideLeft()
        {
            if (MP.slideCooldown <= 0)
            {
                MP.slideCooldown = 0.5f;
                MP.slideVect = new Vector3(-MP.oldForce.z, 0, MP.oldForce.x) * 0.05f / (Mathf.Abs(MP.oldForce.x) + Mathf.Abs(MP.oldForce.z));
            }
        }

        /// <summary>
        /// Callers must ensure at least one touch exists. If the first touch is on the ability
        /// button, the second touch, if any, decides the side.
        /// </summary>
        bool touchingLeft()
        {
            if (powerBtnRect.Contains(Input.touches[0].position))
                return Input.touches.Length > 1 ? Input.touches[1].position.x < Screen.width / 2 : false;
            return Input.touches[0].position.x < Screen.width / 2;
        }

        bool touchingRight()
        {
            if (powerBtnRect.Contains(Input.touches[0].position))
                return Input.touches.Length > 1 ? Input.touches[1].position.x > Screen.width / 2 : false;
            return Input.touches[0].position.x > Screen.width / 2;
        }

        protected override void pauseAction()
        {
            menu.screen = new LevelPaused(previous, world, level, bonus);
        }

        public override void OnGUI()
        {
            base.OnGUI();
            drawSpecial();
        }

        public override void Update()
        {
            base.Update();
            // Level time stops accumulating as soon as the level is won or crashed.
            if (!Utils.LevelInfo.won && !Utils.LevelInfo.crashed) Utils.LevelInfo.levelTime += Time.deltaTime;
        }


        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Movement runs before the camera so the camera follows this step's ball position.
            oldMoveStuff();
            cameraFollowStuff();
        }

        void cameraFollowStuff()
        {
            if (Utils.LevelInfo.robot == null) return;
            GameObject robot = Utils.LevelInfo.robot;
            // When the end countdown expires, every GameObject is destroyed except the main
            // camera, objects tagged as lights and those the menu must keep; the end screen is
            // then shown.
            if (MP.endCooldown <= 0)
            {
                MP.timeHasPassed = true;
                Camera.main.fieldOfView = 60;
                var objs = (Object.FindObjectsOfType(typeof(GameObject))) as GameObject[];
                for (var i = 0; i < objs.Length; i++)
                {
                    if (!menu.mustKeepInScene(objs[i]) && objs[i] != Camera.main.gameObject && (!objs[i].CompareTag(GeneralInfo.TAG_LIGHTS))) Object.Destroy(objs[i]);

                }
                showEndScreen();
            }
            else
            {
                if (Utils.LevelInfo.crashed || Utils.LevelInfo.won)
                {
                    // The ball's renderer is hidden only on the first end-phase step; after that
                    // viz stays false.
                    if (MP.viz) robot.GetComponent<ballMeta>().actualBall.GetComponent<robotRenderer>().rendererGameObject.renderer.enabled = false;
                    MP.viz = false;
                    MP.endCooldown -= Time.deltaTime;
                    // During the end phase the camera dollies forward 1.5 units per second until
                    // endCooldown reaches zero.
                    Camera.main.transform.position += Camera.main.transform.forward * 1.5f * Time.deltaTime;
                }
                else
                {
                    if (MP.running)
                    {
                        if (MP.stepY > 1) MP.stepY -= 0.08f;
                    }
                    else
                        if (MP.dontRotate && MP.stepY < 5)
                        {
                            MP.stepY += 0.05f;
                            if (MP.stepXZ > 10) MP.stepXZ -= spinMod;
                        }

                    if (!MP.dontRotate && MP.stepY != 3)
                    {
                        // Eases stepY a fifth of the way toward 3 each step and snaps to it once
                        // within 0.2, so it settles instead of creeping forever.
                        MP.stepY += (3 - MP.stepY) / 5;
                        if (Mathf.Abs(MP.stepY - 3) < 0.2) MP.stepY = 3;
                    }
                    if (!MP.dontRotate && MP.stepXZ != 22)
                    {
                        MP.stepXZ += (22 - MP.stepXZ) / 5;
                        if (Mathf.Abs(MP.stepXZ - 22) < 0.2) MP.stepXZ = 22;
                    }

                    Vector3 vel = Utils.LevelInfo.robot.rigidbody.velocity;
                    Vector3 cameraVect;
                    if (MP.running)
                    {
                        // When running, the target is ahead of the ball along its facing.
                        // Otherwise it is behind the ball along its velocity.
                        cameraVect = Utils.LevelInfo.robot.transform.position + Utils.LevelInfo.robot.transform.forward * MP.multi * 3;
                    }
                    else
                    {
                        cameraVect = Utils.LevelInfo.robot.transform.position - vel / vel.magnitude * 0.01f;
                        // The trailing distance grows with speed until 30 and then stays fixed. At
                        // multi 1, speed 10 gives 1.2 units back and speed 60 gives 3.6.
                        cameraVect -= vel / (vel.magnitude > 30f ? vel.magnitude / 30 : 1) * 0.12f * Mathf.Pow(MP.multi, 2.684f);
                    }

                    // Higher speed gives the target more weight, so the camera keeps up. Not
                    // fallen, speed 30 gives modifier 2 and x becomes (target·2 + old·13)/15.
                    float modifier = Mathf.Max(1, vel.magnitude / (MP.fell ? 5 : 15));
                    // Height blends the ball's y against the camera's old y with weight 18. The
                    // lift (2 when running, 0.9·modifier otherwise) is added to the numerator, so
                    // it is divided down by the total weight.
                    Camera.main.transform.position = new Vector3((cameraVect.x * modifier + Camera.main.transform.position.x * 13) / (13 + modifier), (Utils.LevelInfo.robot.transform.position.y * Mathf.Max(1, modifier / 2) + (MP.running ? 2 : 0.9f * modifier) + Camera.main.transform.position.y * 18) / (18 + Mathf.Max(1, modifier / 2)), (cameraVect.z * modifier + Camera.main.transform.position.z * 13) / (13 + modifier));

                    // Field of view is seven times the sum of the absolute x, y and z distances to
                    // the ball, clamped to 60–100. A total distance of 10 gives 70.
                    Camera.main.fieldOfView = Mathf.Min(Mathf.Max(60, (Mathf.Abs(Camera.main.transform.position.x - Utils.LevelInfo.robot.gameObject.transform.position.x) + Mathf.Abs(Camera.main.transform.position.z - Utils.LevelInfo.robot.gameObject.transform.position.z) + Mathf.Abs(Camera.main.transform.position.y - Utils.LevelInfo.robot.gameObject.transform.position.y)) * 7), 100);

                    // The pre-LookAt angles are kept so the new look direction can be blended in
                    // at one third, smoothing the turn.
                    Vector3 oldAngle = Camera.main.transform.eulerAngles;
                    Camera.main.transform.LookAt(Utils.LevelInfo.robot.transform.position + new Vector3(0, 0, 0));
                    // Shifting the old angle by 360 keeps the average from crossing the 0/360 seam
                    // the long way. Old y 5 and new 355 become 365 and 355, averaging to about
                    // 361.7, which is 1.7.
                    if (oldAngle.x < 50)
                    {
                        if (Camera.main.transform.eulerAngles.x > 310)
                        {
                            oldAngle.x += 360;
                        }
                    }
                    if (oldAngle.x > 210)
                    {
                        if (Camera.main.transform.eulerAngles.x < 150)
                        {
                            oldAngle.x -= 360;
                        }
                    }
                    if (oldAngle.y < 50)
                    {
                        if (Camera.main.transform.eulerAngles.y > 310)
                        {
                            oldAngle.y += 360;
                        }
                    }
                    if (oldAngle.y > 210)
                    {
                        if (Camera.main.transform.eulerAngles.y < 150)
                        {
                            oldAngle.y -= 360;
                        }
                    }

                    // Roll (z) is kept from the old angle so the steering tilt applied in
                    // oldMoveStuff survives the LookAt.
                    Camera.main.transform.eulerAngles = new Vector3((oldAngle.x * 2 + Camera.main.transform.eulerAngles.x) / 3, (oldAngle.y * 2 + Camera.main.transform.eulerAngles.y) / 3, oldAngle.z);
                }
            }
        }

        /// <summary>
        /// One physics step of ball control: slide, rotation, drag, forward drive, steering, boost,
        /// the stall check and start push, the special ability, and slow drag. Nothing runs once
        /// the level is won or crashed.
        /// </summary>
        void oldMoveStuff()
        {
            if (Utils.LevelInfo.robot == null || Utils.LevelInfo.won || Utils.LevelInfo.crashed) return;
            GameObject robot = Utils.LevelInfo.robot;
            robot.transform.position += MP.slideVect;
            MP.slideVect *= 0.9f;
            setInitialAccelerometerValues();
            if (MP.slideCooldown > 0) MP.slideCooldown -= Time.deltaTime;
            processRotation();
            if (MP.accelerateCooldown > 0) MP.accelerateCooldown -= Time.deltaTime;
            // Horizontal velocity loses 1.2·deltaTime of itself each step, a linear drag that
            // leaves vertical motion alone.
            Vector3 fixVelocity = new Vector3(robot.transform.rigidbody.velocity.x * (-Time.deltaTime * 1.2f), 0, robot.transform.rigidbody.velocity.z * -Time.deltaTime * 1.2f);
            robot.transform.rigidbody.velocity += fixVelocity;
            if (MP.wormholed)
            {
                MP.wormholed = false;
                MP.oldPosition = robot.transform.position;
            }
            else
                if (MP.dontAcc <= 0)
                {
                    // The travel direction is the horizontal displacement since the last step,
                    // rescaled to length 18.5. A zero displacement is left as zero.
                    MP.oldForce = new Vector3(robot.transform.position.x - MP.oldPosition.x, 0, robot.transform.position.z - MP.oldPosition.z);
                    if (MP.oldForce.magnitude != 0)
                        MP.oldForce *= 18.5f / MP.oldForce.magnitude;
                    MP.oldPosition = robot.transform.position;
                    // At zMult 1 the extra factor is 1; at the maximum tilt zMult of 1.4 it
                    // becomes 1.2.
                    robot.rigidbody.AddForce(MP.oldForce * 52.5f * Time.deltaTime * ((MP.zMult - 1) / 2 + 1));
                }
                else
                {
                    MP.dontAcc -= Time.deltaTime;
                }

            float rotationAngle = 0f;
            if (SystemInfo.deviceType != DeviceType.Desktop) rotationAngle = Input.acceleration.x * 90;

            rotationAngle = 0f;

            if (Input.GetKey(KeyCode.RightArrow) || Utils.Controls.dPadRightHeld || Utils.Controls.analogX > 0 || Input.GetKey(KeyCode.D) || ((Input.touches.Length > 0 && touchingRight()) || rotationAngle > 0))
            {
                float power = Utils.Controls.analogX != 0 ? Utils.Controls.analogX : 1;
                // Steering pushes perpendicular to travel at 60% of oldForce's size, growing with
                // speed (double at 60) and scaled by analog stick deflection when present.
                robot.transform.rigidbody.AddForce(new Vector3(MP.oldForce.z / 2, 0, -MP.oldForce.x / 2) * 1.2f * (1 + robot.rigidbody.velocity.magnitude / 60) * Mathf.Abs(power));
                if (MP.cameraAngle < 30)
                {
                    // The camera rolls at most 30 degrees toward the turn, tracked in cameraAngle
                    // since eulerAngles wrap around 360.
                    Camera.main.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * degToSpin);
                    MP.cameraAngle += Time.deltaTime * degToSpin;
                }
            }
            else
                if (Input.GetKey(KeyCode.LeftArrow) || Utils.Controls.dPadLeftHeld || Utils.Controls.analogX < 0 || Input.GetKey(KeyCode.A) || ((Input.touches.Length > 0 && touchingLeft()) || rotationAngle < 0))
                {
                    float power = Utils.Controls.analogX != 0 ? Utils.Controls.analogX : 1;
                    robot.transform.rigidbody.AddForce(new Vector3(-MP.oldForce.z / 2, 0, MP.oldForce.x / 2) * 1.2f * (1 + robot.rigidbody.velocity.magnitude / 60) * Mathf.Abs(power));
                    if (MP.cameraAngle > -30)
                    {
                        Camera.main.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * degToSpin);
                        MP.cameraAngle -= Time.deltaTime * degToSpin;
                    }
                }
                else
                    if (MP.cameraAngle < 0)
                    {
                        // With no steering input the roll returns toward zero at three times the
                        // speed, capped so it never passes zero.
                        Camera.main.transform.eulerAngles -= new Vector3(0, 0, Mathf.Min(Time.deltaTime * degToSpin * 3, -MP.cameraAngle));
                        MP.cameraAngle += Mathf.Min(Time.deltaTime * degToSpin * 3, -MP.cameraAngle);
                    }
                    else
                        if (MP.cameraAngle > 0)
                        {
                            Camera.main.transform.eulerAngles += new Vector3(0, 0, Mathf.Min(Time.deltaTime * degToSpin * 3, MP.cameraAngle));
                            MP.cameraAngle -= Mathf.Min(Time.deltaTime * degToSpin * 3, MP.cameraAngle);
                        }
            // Copies the tilt multiplier for the camera, which uses multi to scale its trailing
            // distance.
            MP.multi = MP.zMult;
            if (MP.acceleratePower != 0)
            {
                MP.accelerateCooldown = 0.2f;
                // A queued boost is applied along the travel direction, and the 0.2 s cooldown
                // starts so accelerate ignores new requests for that time.
                robot.transform.rigidbody.AddForce(MP.oldForce * MP.acceleratePower);
                MP.acceleratePower = 0;
            }


            // Falling below 2.5 speed loses the level, but only after the start push. For robot 1
            // holding its ability the limit halves to 1.25.
            if (robot.transform.rigidbody.velocity.magnitude < 2.5f / (GeneralInfo.activeRobot == 1 && GeneralInfo.slowPressed ? 2 : 1) && MP.started)
            {
                // This one level is exempt from the stall loss.
                if (!(GeneralInfo.selectedWorld == 3 && level == 30))
                {
                    ((LevelRun)MenuBehaviour.menu.screen).doLose(robot.transform.position);
                    // doLose runs before crashed is set, because it returns early once crashed is
                    // true. The ball is then frozen and made non-colliding.
                    robot.rigidbody.velocity = new Vector3(0, 0, 0);
                    robot.rigidbody.angularVelocity = new Vector3(0, 0, 0);
                    robot.rigidbody.useGravity = false;
                    robot.collider.enabled = false;
                    Utils.LevelInfo.crashed = true;
                    // The crash sound plays at most once per MovementProps, guarded by
                    // crashPlayed.
                    if (GeneralInfo.soundOn)
                        if (!MP.crashPlayed)
                        {
                            MP.crashPlayed = true;
                            GameObject GO = (GameObject)Object.Instantiate(Resources.Load("CrashSound"), robot.transform.position, Quaternion.identity);
                            GO.audio.Play();
                        }
                }
            }
            else
            {
                if (!MP.started)
                {
                    // Before the start, startedCooldown counts down; when it expires the ball gets
                    // a +z push and the stall check becomes active.
                    MP.startedCooldown -= Time.deltaTime;
                    if (MP.startedCooldown <= 0)
                    {
                        robot.transform.rigidbody.AddForce(0, 0, 70);
                        robot.transform.rigidbody.velocity += new Vector3(0, 0, 2);
                        MP.started = true;
                    }
                }
            }


            processSlow();
            // Charge cycle: holding at speed above 5 starts at 0.6 and fills at 4.8 per second. It
            // fires once when full (0.5 s) or on release with the partial charge, then drains at 1
            // per second. Releasing after 0.25 s fires at charge 1.8.
            if (GeneralInfo.slowPressed || Utils.Controls.actionPressed)
            {
                if (robot.transform.rigidbody.velocity.magnitude > 5)
                {
                    // A new charge can only begin once the previous one has fully drained while
                    // the button is held.
                    if (MP.specialCooldown <= 0)
                    {
                        MP.specialFired = false;
                        MP.specialCooldown = 0.6f;
                    }
                    if (!MP.specialFired && MP.specialCooldown < maxSpecialCooldown)
                    {
                        MP.specialCooldown += Time.deltaTime * 4.8f;
                    }
                    else
                    {
                        if (!MP.specialFired)
                        {
                            MP.specialFired = true;
                            doSpecial();
                        }

                        MP.specialCooldown -= Time.deltaTime;
                    }
                }
                else
                {
                    // At speed 5 or below holding cannot charge; any charge already built fires
                    // and drains as if released.
                    if (MP.specialCooldown > 0)
                    {
                        if (!MP.specialFired)
                        {
                            MP.specialFired = true;
                            doSpecial();
                        }

                        MP.specialCooldown -= Time.deltaTime;
                    }
                }
            }
            else
            {
                if (MP.specialCooldown > 0)
                {
                    if (!MP.specialFired)
                    {
                        MP.specialFired = true;
                        doSpecial();
                    }

                    MP.specialCooldown -= Time.deltaTime;
                }
            }

            if (MP.slowEffect > 0)
            {
                MP.slowEffect -= Time.deltaTime;
                // Extra drag proportional to speed squared. At speed 20 with a 0.02 s step,
                // velocity loses 40% that step.
                robot.transform.rigidbody.velocity -= (robot.transform.rigidbody.velocity * Time.deltaTime) * robot.transform.rigidbody.velocity.magnitude;
            }
        }

        void setInitialAccelerometerValues()
        {
            return;
        }

        void processRotation()
        {
            GameObject robot = Utils.LevelInfo.robot;
            if (MP.oldRot.x < 60)
            {
                if (robot.transform.localRotation.x > 660)
                {
                    MP.oldRot.x += 720;
                }
            }
            if (MP.oldRot.y < 60)
            {
                if (robot.transform.localRotation.y > 660)
                {
                    MP.oldRot.y += 720;
                }
            }
            if (MP.oldRot.z < 60)
            {
                if (robot.transform.localRotation.z > 660)
                {
                    MP.oldRot.z += 720;
                }
            }
            if (MP.oldRot.x > 660)
            {
                if (robot.transform.localRotation.x < 60)
                {
                    MP.oldRot.x -= 720;
                }
            }
            if (MP.oldRot.y > 660)
            {
                if (robot.transform.localRotation.y < 60)
                {
                    MP.oldRot.y -= 720;
                }
            }
            if (MP.oldRot.z > 660)
            {
                if (robot.transform.localRotation.z < 60)
                {
                    MP.oldRot.z -= 720;
                }
            }

            // The gap is a decaying running sum: each step keeps 30% of the previous gap and adds
            // this step's change in rotation.
            MP.gap = new Quaternion(
                MP.gap.x * spinMod + robot.transform.localRotation.x - MP.oldRot.x,
                MP.gap.y * spinMod + robot.transform.localRotation.y - MP.oldRot.y,
                MP.gap.z * spinMod + robot.transform.localRotation.z - MP.oldRot.z,
                MP.gap.w * spinMod + robot.transform.localRotation.w - MP.oldRot.w
            );
            if (!MP.dontRotate)
            {
                // The gap is fed back into the rotation 40·zMult² times per second of the gap, or
                // 10·zMult² while the ability button is held.
                float mod = (GeneralInfo.slowPressed ? 10 : 40) * Mathf.Pow(MP.zMult, 2);
                robot.transform.localRotation = new Quaternion(
                    robot.transform.localRotation.x + MP.gap.x * Time.deltaTime * mod,
                    robot.transform.localRotation.y + MP.gap.y * Time.deltaTime * mod,
                    robot.transform.localRotation.z + MP.gap.z * Time.deltaTime * mod,
                    robot.transform.localRotation.w + MP.gap.w * Time.deltaTime * mod
                );
            }
            // Stored so the next step can measure how far the rotation changed.
            MP.oldRot = robot.transform.localRotation;
        }

        /// <summary>
        /// Derives zMult from accelerometer z relative to initialZ, clamped so zMult stays between
        /// 1 and 1.4. It triggers a slide when the tilt angle jumps more than 40 degrees past the
        /// average of lastRotations toward one side.
        /// </summary>
        void doTiltStuff(float rotationAngle)
        {
            float val = 0;
            if (MP.initialX < 0)
            {
                if (Input.acceleration.y > 0)
                {
                    val = 1f + MP.initialZ + (1 + Input.acceleration.z);
                }
                else
                {
                    val = (Input.acceleration.z - MP.initialZ) * -1;
                }
            }
            else
            {
                val = (Input.acceleration.z - MP.initialZ) * -1;
            }

            val = Mathf.Min(0.4f, val);
            val = Mathf.Max(0, val);

            MP.zMult = 1 + val;

            float averageRotation = 0f;
            foreach (float rotation in MP.lastRotations)
            {
                averageRotation += rotation;
            }

            averageRotation /= MP.lastRotations.Length;

            // A slide needs a recent average near level (under 10 or above -10), a current angle
            // beyond ±30, and a jump of over 40 from the average.
            if (averageRotation < 10 && rotationAngle > 30 && rotationAngle - averageRotation > 40)
            {
                slideLeft();
            }

            if (averageRotation > -10 && rotationAngle < -30 && rotationAngle - averageRotation < -40)
            {
                slideRight();
            }
        }

        void drawSpecial()
        {
            // The ability button is drawn only on touch devices, in its pressed look while
            // slowPressed is set.
            if (!Utils.Device.isDesktop && !Utils.Device.isGamestick) GUI.DrawTexture(btnSlow.position, GeneralInfo.slowPressed ? btnSlow.texture : btnSlow.altTexture);
            if (MP.specialCooldown > 0)
            {
                float height = Screen.height * 0.09f;
                // The bar is 9% of screen height tall and keeps a 397:104 width-to-height ratio.
                float width = height * 397 / 104;
                if (specialTexture == null)
                {
                    specialTexture = Resources.Load("ability_bar_empty") as Texture;
                    specialUse = Resources.Load("ability_bar_inuse") as Texture;
                    specialCooldown = Resources.Load("ability_bar_cooldown") as Texture;
                }
                float x = (Screen.width - width) / 2;
                float y = Screen.height * (Utils.Device.isGamestick || Utils.Device.isDesktop ? 0.98f : 0.75f) - height;
                GUI.DrawTexture(new Rect(x, y, width, height), specialTexture);
                // The group clips the fill to the charge fraction. The fill shows the cooldown
                // look once fired and the in-use look while charging.
                GUI.BeginGroup(new Rect(x, y, width * MP.specialCooldown / maxSpecialCooldown, height));
                GUI.DrawTexture(new Rect(0, 0, width, height), MP.specialFired ? specialCooldown : specialUse);
                GUI.EndGroup();
            }
        }

        /// <summary>
        /// Only the first end event counts; a win after a crash, or a second win, changes nothing.
        /// </summary>
        public void doWin()
        {
            if (Utils.LevelInfo.won || Utils.LevelInfo.crashed) return;
            Utils.LevelInfo.won = true;
        }

        public void doLose(Vector3 position)
        {
            if (Utils.LevelInfo.won || Utils.LevelInfo.crashed) return;
            // The achievement is granted whenever the value returned by
            // GeneralInfo.registerDeath() is 100 or more.
            if (GeneralInfo.registerDeath() >= 100)
            {
                Highscores.Highscores.Instance.achieve(Data.Achievement.Die100Times);
            }

            Analytics.instance.get.design.levelDied(new Analytics.Data.Level(world, level, bonus), position, MP.fell);
            Object.Instantiate(Resources.Load("EndEffect"), position, Quaternion.identity);
        }

        public void showTutorial(int tutorialNumber)
        {
            menu.screen = new Tutorial(previous, world, level, bonus, tutorialNumber);
        }

        public void showEndScreen()
        {
            // The end screen is chosen by the won flag alone; anything not won counts as lost.
            menu.screen = Utils.LevelInfo.won ? (ScreenBase)new LevelWon(previous, world, level, bonus) : new LevelLost(previous, world, level, bonus);
        }

        void loadResources()
        {
            // The button textures and touch rect exist only on touch devices. On desktop or
            // gamestick, btnSlow and powerBtnRect stay unset and are not used for drawing.
            if (!Utils.Device.isGamestick && !Utils.Device.isDesktop)
            {
                float width = Screen.width * 0.95f;
                float height = width * 136 / 1024;
                // The texture name follows the active robot: 1 is slowdown, 2 is jump, and any
                // other value is boost. The button spans 95% of the screen width with a 1024:136
                // aspect ratio.
                btnSlow = new TextureDetails(
                    new Rect(Screen.width / 2 - width / 2, Screen.height - height, width, height),
                    Resources.Load("buttons/btn_" + (GeneralInfo.activeRobot == 1 ? "slowdown" : GeneralInfo.activeRobot == 2 ? "jump" : "boost") + "_on") as Texture,
                    Resources.Load("buttons/btn_" + (GeneralInfo.activeRobot == 1 ? "slowdown" : GeneralInfo.activeRobot == 2 ? "jump" : "boost") + "_off") as Texture
                );

                width = Screen.width * 0.95f;
                height = width * 136 / 1024;

                powerBtnRect = new Rect(Screen.width / 2 - width / 2, 0, width, height);
            }
        }
    }
}
