/*
 * Spawns track pieces ahead of this object as it moves along z. Whenever it comes within 15 units
 * of the next spawn point, a prefab from Resources/pipes is placed there and the cursor moves 12
 * units forward. Each spawn after the first has a 10% chance to switch between pipe and open
 * pieces, which drops the cursor by 5 and moves it 5 forward.
 */
using UnityEngine;

public class Endless : MonoBehaviour
{
	int currentX;
	int currentY = -1;
	int currentZ = 5;
	bool pipe;
	bool first = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.z > currentZ - 15)
		{
			if(Random.value < 0.1f && !first)
			{
				pipe = !pipe;
				currentY -= 5;
				currentZ += 5;
			}
			
			first = false;

			
			if(pipe)
			{
				// Integer Range excludes its maximum, so dx is -1, 0 or 1. A dx of 0 gives a
				// straight piece; otherwise the piece turns and shifts the cursor 3 units
				// sideways.
				int dx = Random.Range(-1, 2);
				if(dx == 0)
				{
					// dy becomes 0, -3 or -6. For example, -2 times 3 is -6, which loads p6down
					// and lowers the cursor by 6.
					int dy = Random.Range(-2, 1);
					dy *= 3;
					Instantiate(Resources.Load("pipes/p" + Mathf.Abs(dy) + (dy < 0 ? "down" : "up")), new Vector3(currentX, currentY, currentZ), Quaternion.identity);
					currentY += dy;
					currentZ += 12;
				}
				else
				{
					// Turning pipes can only stay level or drop by 3, because Range(-1, 1) yields
					// -1 or 0.
					int dy = Random.Range(-1, 1);
					dy *= 3;
					Instantiate(Resources.Load("pipes/p" + (dx < 0 ? "l" : "r") + Mathf.Abs(dy) + (dy < 0 ? "down" : "up")), new Vector3(currentX, currentY, currentZ), Quaternion.identity);
					currentY += dy;
					currentZ += 12;
					currentX += dx * 3;
				}
			}
			else
			{
				int dy = Random.Range(-2, 1);
				dy *= 3;
				Instantiate(Resources.Load("pipes/" + Mathf.Abs(dy) + (dy < 0 ? "down" : "up")), new Vector3(currentX, currentY, currentZ), Quaternion.identity);
				currentY += dy;
				currentZ += 12;
			}
		}
	}
}
