/*
 * Pops objToPulse up from a tiny scale after the player first enters this trigger, overshooting
 * before settling.
 */
using UnityEngine;

public class PulseUp : MonoBehaviour {
	public GameObject objToPulse;
	bool itsOn = false;
	int speed = 4;
	bool goinUp = true;
	void Start () {
		objToPulse.transform.localScale  = new Vector3 (0.01f,0.01f,0.01f);
	}

	void Update () {
		if(itsOn){
			if(goinUp){
				objToPulse.transform.localScale += new Vector3(Time.deltaTime*speed, Time.deltaTime*speed, Time.deltaTime*speed);
				// Growth is 4 units per second, so going from 0.01 past 1.5 takes about 0.37 s;
				// shrinking then stops on the first frame that x is at or below 1.2.
				if(objToPulse.transform.localScale.x > 1.5f){
					goinUp = false;
				}
			}
			else{
				if(objToPulse.transform.localScale.x > 1.2f){
					objToPulse.transform.localScale -= new Vector3(Time.deltaTime*speed, Time.deltaTime*speed, Time.deltaTime*speed);
				}
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag (GeneralInfo.TAG_PLAYER) && !itsOn) {
			itsOn = true;
		}
	}
}
