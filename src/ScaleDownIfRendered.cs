/*
 * Shrinks the object by 2.5% per frame while its renderer is enabled and destroys it once the x
 * scale is below 0.3; starting from 1.0 this takes 48 shrink frames.
 */
using UnityEngine;

public class ScaleDownIfRendered : MonoBehaviour 
{
	public ScaleDownIfRendered()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
        if (renderer.enabled)
        {
            Vector3 scale = gameObject.transform.localScale;
            if (scale.x < 0.3f)
            {
                Destroy(gameObject);
            }
            else
            {
                scale *= 0.975f;
                gameObject.transform.localScale = scale;
            }
        }

    }
}
