using UnityEngine;

// Put this on a billboard object and it points towards the camera, taking billboard rotations into account properly

public class LookAtCamera : MonoBehaviour {
	
	/// <summary>
	/// When a flag is set, that axis uses this object's own coordinate, so it only turns about the
	/// other axes.
	/// </summary>
	public bool fX = false;
	public bool fY = false;
	public bool fZ = false;
	
	// Update is called once per frame
	void Update () {
		this.gameObject.transform.LookAt(new Vector3(fX ? this.transform.position.x : Camera.main.transform.position.x, fY ? this.transform.position.y : Camera.main.transform.position.y, fZ ? this.transform.position.z : Camera.main.transform.position.z));  
	}
}
