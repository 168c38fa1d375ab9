/*
 * Teleports a player that enters this trigger to destinationWormhole and launches it along that
 * wormhole's forward direction at spawnSpeed, with spin cleared. It moves the main camera behind
 * and above the player, plays the destination sound when sound is on, and notifies the running
 * level.
 */
using Menu;
using Menu.Screens;
using UnityEngine;

public class wormholeColider : MonoBehaviour {
  public GameObject destinationWormhole;//ceru izeja
  public float spawnSpeed; //ieejas kustibas paatrums
  void Start () {}
	
  void OnTriggerEnter(Collider other) {
    // Does nothing when no destination is set.
    if(other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER) && destinationWormhole != null) {//vai paatrums ir cervorma
      other.gameObject.transform.position = destinationWormhole.transform.position;//teleport to next worm
      // Puts the camera one unit above the destination and one unit back along its forward
      // direction.
      Camera.main.transform.position = destinationWormhole.transform.position + new Vector3(0, 1, 0) - (destinationWormhole.transform.forward);
      other.gameObject.rigidbody.velocity = destinationWormhole.transform.forward * spawnSpeed;//paatrumi un ass no kur izlek

      if (GeneralInfo.soundOn) {
        destinationWormhole.audio.Play();
      }
			
			// Clears spin so that only the new launch velocity carries over.
			other.gameObject.rigidbody.angularVelocity = Vector3.zero;
      ((LevelRun)MenuBehaviour.menu.screen).resetOldForce();
      ((LevelRun)MenuBehaviour.menu.screen).wormholed();
    }
  }
  void Update () {}
}
