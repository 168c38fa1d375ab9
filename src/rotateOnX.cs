/*
 * Spins its object about the world X axis at 20 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class rotateOnX : MonoBehaviour {

	void Start () {}
	
	void Update () {
		transform.Rotate(new Vector3(Time.deltaTime * 20, 0, 0), Space.World);
	}
}
