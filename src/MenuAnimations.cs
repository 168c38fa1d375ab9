/*
 * Loops a menu robot through four states: rolling forward as a ball with a stretched trail,
 * changing into a robot, running back, and changing back into a ball. Only the instance whose
 * robotNr equals GeneralInfo.activeRobot animates; the others stay where they are. The state
 * checks run in sequence within one Update, so the next state's block can also run in the frame a
 * switch happens.
 */
using System;
using UnityEngine;

public class MenuAnimations : MonoBehaviour
{
	public int robotNr;
	public GameObject trailObj;
	public GameObject objToScale;
	public GameObject parentObject;
	private float originTrailScale;
	private int currentState=0;
	float timeToRoll=0.32f;
	private float timeToRun;
	private const int ROLLING=0;
	private const int RUNNING=1;
	private const int TO_BALL=2;
	private const int TO_ROBOT=3;
	void Start() {
		animation["run"].speed=0.9f;
		animation.Play("roll");
		// The trail's starting z scale is the length it grows back to while rolling.
		originTrailScale=objToScale.transform.localScale.z;
	}
	void Update () {
		if (robotNr!=GeneralInfo.activeRobot)
			return;
		if (currentState==ROLLING) {
			if (timeToRoll<=0) { //change to robot
					currentState=TO_ROBOT;
					animation.CrossFade("toRobot");
					// 3 seconds of running back at 1.5 units/s covers 4.5 units, the same distance
					// as the later 1.5-second rolls forward at 3 units/s.
					timeToRun=2*1.5f;
			} else {
				if (!(trailObj.renderer.enabled))
					trailObj.renderer.enabled=true;
				if (objToScale.transform.localScale.z<originTrailScale) {
					// Regrows the trail by at most 0.3 per frame up to its original length, then
					// makes it flicker up to 0.3 longer.
					objToScale.transform.localScale+=new Vector3(0,0,Mathf.Min(originTrailScale-objToScale.transform.localScale.z,0.3f));
				} else
					objToScale.transform.localScale=new Vector3(objToScale.transform.localScale.x,objToScale.transform.localScale.y,originTrailScale + UnityEngine.Random.Range(0f, 0.3f));
				transform.Rotate(new Vector3(Time.deltaTime*1200.0f,0,0));
				timeToRoll-=Time.deltaTime;
				parentObject.transform.position+=new Vector3(0, 0, Time.deltaTime*3.0f);
			}
		}
		if (currentState==TO_ROBOT) {
			transform.rotation=Quaternion.identity;	
			if (objToScale.transform.localScale.z>0.001f)
				objToScale.transform.localScale-=new Vector3(0,0,Mathf.Min(objToScale.transform.localScale.z-0.001f,0.3f));
			if (!animation.isPlaying) {
				transform.rotation=Quaternion.identity;
				animation.Play("run");
				currentState=RUNNING;
				trailObj.renderer.enabled=false;
			}
		}
		if (currentState==RUNNING) {
			timeToRun-=Time.deltaTime;
			parentObject.transform.position-=new Vector3(0, 0, Time.deltaTime*1.5f);
			if (timeToRun<=0) {
				animation.CrossFade("toBall");
				currentState=TO_BALL;
				// Later rolls last 1.5 seconds, not the first 0.32.
				timeToRoll=1.5f;
			}
		}
		if ((currentState==TO_BALL) && !animation.isPlaying) {
			currentState=ROLLING;
			animation.Play("roll");
			trailObj.renderer.enabled=true;
		}
	}
}
