/*
 * Moves an object back and forth around its start position on the chosen axes while timeScale is
 * above 0, after an initial delay. x and z move at speed and y at speedY, and the direction flips
 * when any enabled axis goes more than ampl past its start.
 */
using UnityEngine;

public class MoveToSides : MonoBehaviour {

	public float speed = 1.0f;
	public float speedY = 1.0f;
	public float ampl = 5;
	public bool moveOnX = true;
	public float delay;
	public bool moveOnY, moveOnZ;
	private	int dir=1;
	private float startX, startZ, startY;
	// Use this for initialization
	void Start () {
		startX=transform.position.x;
		startZ=transform.position.z;
		startY=transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
	    if (Time.timeScale>0) {
		if (delay>0) {
			delay-=Time.deltaTime;
			return;
		}
		if (dir==1) {
			transform.position=new Vector3(transform.position.x+ ((moveOnX) ? Time.deltaTime*speed:0),
			                               transform.position.y+ (moveOnY ? Time.deltaTime*speedY:0),
			                               transform.position.z+ (moveOnZ ? Time.deltaTime*speed:0));
			// Example: with speed 1 and ampl 5 on x, the object moves about 5 seconds to just past
			// start+5, then back to just past start-5.
			if (((transform.position.x-startX>ampl) && moveOnX) || ((transform.position.z-startZ>ampl) && moveOnZ) || ((transform.position.y-startY>ampl) && moveOnY))
				dir=0;
		} else {
			transform.position=new Vector3(transform.position.x- ((moveOnX) ? Time.deltaTime*speed:0),
			                               transform.position.y- ((moveOnY) ? Time.deltaTime*speedY:0),
			                               transform.position.z- ((moveOnZ) ? Time.deltaTime*speed:0));
			// Only enabled axes are checked, so a disabled axis never flips the direction.
			if (((transform.position.x-startX<-ampl) && moveOnX)|| ((transform.position.z-startZ<-ampl) && moveOnZ) || ((transform.position.y-startY<-ampl) && moveOnY))
				dir=1;
		}
		}
	}
}
