/*
 * Turns the rolling ball into a running robot while the player is inside this trigger. Entry plays
 * toRobot, locks the body's heading to 180 + yRot and marks LevelRun running and busy. Entry can
 * optionally be limited to movement toward negative z. Update then plays run at a speed tied to
 * velocity and reapplies the heading. Leaving the zone or slowing below 5 reverts through goBall,
 * and once busy clears a pending roll animation plays.
 */
using UnityEngine;
using Menu;
using Menu.Screens;
using Utils;

public class RunZone : MonoBehaviour {
	private bool inside = false;
    /// <summary>
    /// Cleared on first entry and never set again, so each zone triggers only once.
    /// </summary>
    private bool activated = true;
	private GameObject ball;
    private float initialSpeed = 13f;

	public bool conditionVelZNegative = false;


    private bool rollPending;
	public float yRot = 0f;

    void Start () 
	{

	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.gameObject.CompareTag (GeneralInfo.TAG_PLAYER)) 
		{
            if(!conditionVelZNegative || other.gameObject.rigidbody.velocity.z < 0)
            {
                if (!inside && activated)
                {
                    activated = false;
                    rollPending = true;
                    ball = other.gameObject;
                    GameObject player = ((ballMeta)LevelInfo.robot.GetComponent("ballMeta")).actualBall;
					// Run speed scales against 13: at 13 units/s the clip plays at 1.1x, and at
					// 6.5 units/s at 0.55x.
					player.animation["run"].speed = 1.1f * ball.rigidbody.velocity.magnitude/initialSpeed;
                    inside = true;
                    ((LevelRun)Menu.MenuBehaviour.menu.screen).setRunning(true);
                    player.animation.Play("toRobot");
                    other.gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    other.gameObject.transform.Rotate(new Vector3(0, 180+yRot, 0));
                    other.gameObject.rigidbody.angularVelocity *= 0;
                    ((LevelRun)Menu.MenuBehaviour.menu.screen).setBusy(true, false);
                }
            }
		}
	}

    void goBall()
    {
        inside = false;
        ((LevelRun)Menu.MenuBehaviour.menu.screen).setRunning(false);
        ((ballMeta)LevelInfo.robot.GetComponent("ballMeta")).actualBall.animation.Play("toBall");
        ((LevelRun)Menu.MenuBehaviour.menu.screen).setBusy(false, false);
    }

	void OnTriggerExit (Collider other) 
	{
		if (other.gameObject.CompareTag (GeneralInfo.TAG_PLAYER) && inside)
		{
            goBall();
		}
	}


	void Update () 
	{
        if(LevelInfo.robot == null)
        {
            return;
        }
        GameObject player = LevelInfo.robot.GetComponent<ballMeta>().actualBall;
        if (player == null)
        {
            return;
        }

		// Restarts run whenever the previous clip, such as toRobot, has finished.
		if (inside && !player.animation.isPlaying) {
			player.animation.Play ("run");
		}

		if (inside)
		{

			player.animation["run"].speed = 1.1f * ball.rigidbody.velocity.magnitude/initialSpeed;

			ball.transform.rotation = new Quaternion(0,0,0,0);
			ball.transform.Rotate(new Vector3(0,180+yRot,0));
			ball.rigidbody.angularVelocity *= 0;
            if (ball.rigidbody.velocity.magnitude < 5)
            {
                goBall();
            }
		} else if (!player.animation.isPlaying && rollPending && !((LevelRun) Menu.MenuBehaviour.menu.screen).isBusy()){
            rollPending = false;
			player.animation.Play("roll");
		}

	
	}

}
