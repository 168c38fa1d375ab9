/*
 * Plays a sprite-sheet animation by moving the main texture's UV offset and scale across a grid of
 * tiles each frame.
 */
using UnityEngine;

public class Animated : MonoBehaviour
{
	float uTime = 0;
	
	public bool startRandom = false;
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10.0f;
	
	void Start ()
	{
		if(startRandom)
		{
			// Starts at a random point up to ten seconds into the animation, so copies of the
			// object do not play in step.
			uTime = Random.value * 10;
		}
	}
	
	void Update () 
	{
		uTime += Time.deltaTime;
		int index = Mathf.RoundToInt(uTime * framesPerSecond);
		
		// wrap animation
		index = index % ( uvAnimationTileX * uvAnimationTileY );
		
		// split into horizontal and vertical index
		Vector2 size = new Vector2 ((float)1 / uvAnimationTileX, (float)1 / uvAnimationTileY);

		// With a 24x1 grid at 10 fps, 2.6 s gives index 26, which wraps to 2, so u is 2/24 and v
		// is 0.
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		
		// build offset
		Vector2 offset = new Vector2(uIndex * size.x, 1 - size.y - vIndex * size.y);
		
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);
	}
}
