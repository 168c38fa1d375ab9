/*
 * Pickup that, when the player enters it, accelerates the current level by power, plays the
 * player's sound if sound is on, optionally animates the player, and then destroys itself.
 */
using Menu;
using Menu.Screens;
using UnityEngine;

public class collectable : MonoBehaviour{

	public bool playAnimation=true;
	public float power=60;
	
  //visus itemus traucumsproces aptiek
  
	void OnTriggerEnter (Collider other) {
    // The current menu screen is cast to LevelRun, so this expects to run only while a level is
    // active.
    if(other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER)) {
      var veik = other.gameObject;
      ((LevelRun)MenuBehaviour.menu.screen).accelerate (power);
      if(GeneralInfo.soundOn) veik.audio.Play();
      if (playAnimation) veik.GetComponent<PlayerJumpRollHandler>().animate(gameObject);
      Destroy(gameObject);
    }
	}
}
