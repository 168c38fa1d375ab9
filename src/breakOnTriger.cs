/*
 * Breaks a glass piece when the player passes through its trigger faster than speed 4. On a break
 * it plays a randomly pitched sound if sound is on, and reports the break to Utils.LevelInfo with
 * a flag for evil glass. It then spawns a dropped object near the glass, facing the camera, hides
 * the intact piece and reveals its shards. A slower player turns the trigger into a solid collider
 * instead.
 */
using UnityEngine;
using Data;
using Utils;

public class BreakOnTriger : MonoBehaviour
{
    public bool isEvil;
    /// <summary>
    /// These shard objects get their renderer and collider switched on when the glass breaks.
    /// </summary>
    public GameObject[] partsToShow;
    /// <summary>
    /// This intact piece has its renderer and collider switched off when the glass breaks.
    /// </summary>
    public GameObject partToHide;
    public GameObject objToDrop;
    public GameObject objToDropEvil;
    public float glassMass = .2f;
    
    void Start()
    {
    
    }
    
    void Update()
    {
    
    }

    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER))
        {
            // Speed is the magnitude of the rigidbody's velocity, so a speed of exactly 4 does not
            // break the glass.
            if (other.rigidbody.velocity.magnitude > 4)
            {
                if(GeneralInfo.soundOn){
                    // With float arguments, Random.Range returns a pitch between 0.6 and 1.8 on
                    // each break.
                    audio.pitch = Random.Range(.6f, 1.8f);
                    audio.Play();	
                }
                
                if(isEvil){
                    Utils.LevelInfo.breakGlass(true);
                    Quaternion rot = Quaternion.identity;
                    // Points the spawned object's forward axis from the player toward the camera.
                    rot.SetLookRotation(Camera.main.transform.position - other.transform.position);
                    
                    // The spawn point is shifted by velocity / 7, so a player moving at 14 along z
                    // puts the object 2 units ahead of the glass.
                    GameObject go = Instantiate(objToDropEvil, transform.position + (other.rigidbody.velocity / 7), rot) as GameObject;
                    // This branch only runs above speed 4, so v / 4 is over 1, the minimum clamps
                    // to 1 and the upward force is 2.
                    go.rigidbody.AddForce(new Vector3(0, 2 * Mathf.Min(1, other.rigidbody.velocity.magnitude/4), 0));
                }else{
                    Utils.LevelInfo.breakGlass(false);
                    
                    Quaternion rot = Quaternion.identity;
                    rot.SetLookRotation(Camera.main.transform.position - other.transform.position);
                    
                    GameObject go = Instantiate(objToDrop, transform.position + (other.rigidbody.velocity / 7), rot) as GameObject;
                    go.rigidbody.AddForce(new Vector3(0, 2 * Mathf.Min(1, other.rigidbody.velocity.magnitude/4), 0));
                }
                
                partToHide.collider.enabled = false;
                partToHide.renderer.enabled = false;
                
                foreach (GameObject go in partsToShow)
                {
                    go.renderer.enabled = true;
                    go.collider.enabled = true;
                    // Each shard gets glassMass, which is 0.2 unless set in the inspector.
                    go.rigidbody.mass = glassMass;
                }
            }
            else
            {
                // After a slow touch the collider is solid, so later contacts collide physically
                // and no longer reach OnTriggerEnter.
                collider.isTrigger = false;
            }
        }
    }
}
