using UnityEngine;

public class ScaleAround : MonoBehaviour {
	private float scaleX;

	// Use this for initialization
	void Start () {
		scaleX = transform.localScale.x;
	}

	// Update is called once per frame
	void Update () {
		// X jitters between the base scale and base+0.03. Since it uses the value captured in
		// Start, it never drifts.
		transform.localScale = new Vector3(scaleX+Random.value*0.03f,transform.localScale.y, transform.localScale.z);
	}
}
