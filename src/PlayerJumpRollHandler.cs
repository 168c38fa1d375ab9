/*
 * Plays the ball's boostJump animation in a coroutine, keeping the player turned toward the camera
 * with its spin stopped and the LevelRun screen marked busy. When the animation ends, it restores
 * the saved angular velocity, clears busy and switches to roll.
 */
using UnityEngine;
using System.Collections;

using Menu.Screens;
using Menu;
using Utils;

public class PlayerJumpRollHandler : MonoBehaviour {

	public void animate(GameObject collectable) {
		StartCoroutine(animateCoroutine(collectable));	
	}

	IEnumerator animateCoroutine(GameObject collectable) {
		Vector3 oldAR = gameObject.rigidbody.angularVelocity;
		setAnimationProperties();
		((LevelRun)Menu.MenuBehaviour.menu.screen).setBusy(true, false);
		GameObject ball = ((ballMeta)LevelInfo.robot.GetComponent("ballMeta")).actualBall;
		ball.animation.Play("boostJump");
		while(ball.animation.isPlaying) {
			setAnimationProperties();
			yield return null;
		}
		gameObject.rigidbody.angularVelocity = oldAR;
		((LevelRun)Menu.MenuBehaviour.menu.screen).setBusy(false, false);
		ball.animation.Play("roll");
	}

	private void setAnimationProperties() { 
		transform.rotation = Camera.main.transform.localRotation;
		transform.Rotate(new Vector3(50, 180, 0));
		rigidbody.angularVelocity = new Vector3(0, 0, 0);
	}

}
