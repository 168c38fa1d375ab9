using UnityEngine;

public class hittable : MonoBehaviour {
  //klase kura satur sevi apraksitas objektus kurus vrheacu sist ar ikiem nelaid (piem spineth spearsus)
	public GameObject ps;//particlesistems kas resposeots par partiklu efektu kad objects stiept iet
	private float psDelay = 0;//particlesistems noiet pec laika nevel pec scripta atsvabinasanas(iespejams pievnesit izmantosanai visur)
	void Start () {	}
	void OnTriggerEnter(Collider col) {//kad kaut kas saskartas ar colliders
    if(col.gameObject.CompareTag("enemy")) {//parparbauda tagu kas ir objektam
			// Destroy takes effect at the end of the frame, so the particle spawn below still uses
			// this transform.
			Destroy(gameObject);
			Destroy(col.gameObject);
			ps = Instantiate(ps, transform.position, Quaternion.identity) as GameObject;
			// This object goes before its Update could count down, so the effect is timed to go in 3 seconds.
			Destroy(ps, 3);
		}
	}
	void Update () {
    // A value of zero or less means no effect is waiting to be removed.
    if(psDelay>0) {//nosaka laiku partilul sisstemai
			psDelay -= Time.deltaTime;
      if(psDelay <= 0) Destroy(ps);
		}
	}
}
