using UnityEngine;
using Menu;
using Menu.Screens;
using Utils;

public class RunZone : MonoBehaviour {
	private bool inside = false;
    private bool activated = true;
	private GameObject b1;
    private float initialSpeed = 13f;

	public bool conditionVelZNegative = false;


    private bool p1;
	public float yRot = 0f;

    void Start () 
	{

	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.gameObject.CompareTag ("veik")) 
		{
            if(!conditionVelZNegative || other.gameObject.rigidbody.velocity.z < 0)
            {
                if (!inside && activated)
                {
                    activated = false;
                    p1 = true;
                    b1 = other.gameObject;
                    GameObject player = ((ballMeta)LevelInfo.robot.GetComponent("ballMeta")).actualBall;
					player.animation["run"].speed = 1.1f * b1.rigidbody.velocity.magnitude/initialSpeed;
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
		if (other.gameObject.CompareTag ("veik") && inside)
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

		if (inside && !player.animation.isPlaying) {
			player.animation.Play ("run");
		}

		if (inside)
		{

			player.animation["run"].speed = 1.1f * b1.rigidbody.velocity.magnitude/initialSpeed;

			b1.transform.rotation = new Quaternion(0,0,0,0);
			b1.transform.Rotate(new Vector3(0,180+yRot,0));
			b1.rigidbody.angularVelocity *= 0;
            if (b1.rigidbody.velocity.magnitude < 5)
            {
                goBall();
            }
		} else if (!player.animation.isPlaying && p1 && !((LevelRun) Menu.MenuBehaviour.menu.screen).isBusy()){
            p1 = false;
			player.animation.Play("roll");
		}

	
	}

}
