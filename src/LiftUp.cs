/*
 * Trigger that launches the player by setting its velocity to vectorToLift and plays a sound and
 * an optional animation. It then ignores further entries for two seconds while Update counts the
 * timeout down.
 */
using UnityEngine;
using Utils;

public class LiftUp : MonoBehaviour
{
	public Vector3 vectorToLift;
	public bool playAnimation;
	private float timeout;
	
	private void OnTriggerEnter(Collider other)
	{
		if (timeout > 0)
			return;
		
		if (other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER)) {
			var veik = other.gameObject;
			veik.transform.rigidbody.velocity = vectorToLift;
			
			if (GeneralInfo.soundOn) {
				veik.audio.Play();
			}
			
			if (playAnimation) {
				veik.GetComponent<PlayerJumpRollHandler>().animate(this.gameObject);
			}
			
			timeout = 2f;
		}
	}

	void Update()
	{
		if (timeout > 0) {
			timeout -= Time.deltaTime;
		}
	}
}
