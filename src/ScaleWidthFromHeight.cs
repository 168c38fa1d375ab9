using UnityEngine;

public class ScaleWidthFromHeight : MonoBehaviour  {
	public ScaleWidthFromHeight()
	{
	}

	// Use this for initialization
	void Start() 
	{
		// Applied once: on a 1920x1080 screen, x is multiplied by 0.5625.
		gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x*Screen.height/Screen.width, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
