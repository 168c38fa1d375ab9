/*
 * When the player enters this trigger and the level screen isn't busy, the robot's fall animation
 * plays, the player is turned relative to the camera, its spin slows and the screen is marked
 * busy. Update then waits about three seconds before reporting a loss at the player's position.
 */
using UnityEngine;
using Data;
using Utils;
using Menu.Screens;

public class FallOnColide : MonoBehaviour
{
    GameObject robot;
    bool collided = false;
    float dieCooldown = 3;

    void OnTriggerEnter(Collider other)
    {
        // The busy check stops a second entry, or an entry while the screen is already busy, from
        // starting another fall.
        if (other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER) && !((LevelRun)Menu.MenuBehaviour.menu.screen).isBusy())
        {
            ((ballMeta)Utils.LevelInfo.robot.GetComponent("ballMeta")).actualBall.animation.Play("fall");
            other.gameObject.transform.rotation = Camera.main.transform.localRotation;
            other.gameObject.transform.Rotate(new Vector3(50, 180, 0));
            // Angular velocity is scaled by 0.4, so a spin of 10 becomes 4.
            other.gameObject.rigidbody.angularVelocity *= 0.4f;

            LevelRun screen = (LevelRun)Menu.MenuBehaviour.menu.screen;
            screen.setBusy(true, true);

            collided = true;
            // The player is stored so that Update can report where it is when the countdown ends.
            robot = other.gameObject;
        }
    }

    void Update()
    {
        if (collided)
        {
            // dieCooldown starts at 3 and is never reset. Clearing collided makes doLose run only
            // once.
            if (dieCooldown < 0)
            {
                ((LevelRun)Menu.MenuBehaviour.menu.screen).doLose(robot.transform.position);
                collided = false;
            }
            else
            {
                dieCooldown -= Time.deltaTime;
            }
        }
    }
}
