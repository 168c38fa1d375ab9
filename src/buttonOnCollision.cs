/*
 * Swaps one particle system for another when an object with the configured tag enters the trigger.
 * It either switches emission or activates and deactivates the systems' GameObjects. It then
 * disables its own collider so it reacts only once.
 */
using UnityEngine;
using Data;
using Utils;
using Menu;

public class ButtonOnCollision : MonoBehaviour
{
	public ParticleSystem particleSystemToDisable;
	public ParticleSystem particleSystemToEnable;
	/// <summary>
	/// When true, only emission is switched and both GameObjects stay active.
	/// </summary>
	public bool toggleEmitting = false;
	public string triggeredByTag = GeneralInfo.TAG_PLAYER;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag(triggeredByTag))
		{
			if (toggleEmitting)
			{
				particleSystemToDisable.enableEmission = false;
				particleSystemToEnable.enableEmission = true;
			}
			else
			{
				particleSystemToDisable.gameObject.SetActive(false);
				particleSystemToEnable.gameObject.SetActive(true);
			}

			collider.enabled = false;
		}
	}
}
