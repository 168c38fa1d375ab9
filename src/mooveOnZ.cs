using UnityEngine;

public class mooveOnZ : MonoBehaviour {

	void Start () {}
	
	void Update () {//uzasa marshetus i un marshetu isankumus un hakus
    // Moves toward -z at 14 units per second but never past -18. goal is the distance left.
    var goal = -18 - transform.position.z;
		transform.position += new Vector3(0, 0, Mathf.Max(- Time.deltaTime * 14, goal));

    // Wraps to near 18, minus the unused part of this frame's step. Example: from -17.5 with a 1.4
    // step, z becomes 17.1.
    if (transform.position.z <= -18) {
      transform.position =
        new Vector3(0, -1.2f, 18 + (- Time.deltaTime * 14 - goal));
    }
	}
}
