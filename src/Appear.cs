/*
 * A pop-in effect: the object starts at 30% scale, grows each frame until it passes 1.5 times its
 * size, plays the particle system, then shrinks until it is at most 0.8 times its size.
 */
using UnityEngine;

public class Appear : MonoBehaviour {
		
	Vector3 originScale;
	bool done = false;
	bool halfDone = false;
	
	public GameObject partikalas;
	public GameObject insideStar;
	
	float tMult = 10.0f;
	
	void Start () {
		originScale = transform.localScale;
		transform.localScale *=0.3f;
	}
	
	void Update () {
		

		if(!done)
		{			
			if(!halfDone)
			{
				if(transform.localScale.x < originScale.x*1.5f)
				{
					transform.localScale *= (1+Time.deltaTime*tMult);
				}
				else
				{
					halfDone = true;
					
					partikalas.particleSystem.Play();
				}
			}
			else
			{
				if(transform.localScale.x > originScale.x*0.8f)
				{
					transform.localScale *= (1-Time.deltaTime*tMult);
				}
				else
				{
					// Snaps to exactly 0.8 times, since the last multiplicative step can
					// overshoot.
					transform.localScale = originScale*0.8f;
					
					done = true;
				}
			}
		}
	}
}
