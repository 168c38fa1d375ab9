using UnityEngine;

public class RotateOnZ : MonoBehaviour
{
	public float step = 60.0f;


	// Use this for initialization
	void Start()
	{
 
	}
	
	// Update is called once per frame
	void Update()
	{
		// step is degrees per second about Z.
		transform.eulerAngles += new Vector3(0, 0, Time.deltaTime*step);
	}
}
