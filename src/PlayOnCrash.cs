/*
 * Plays a crash effect once. On the first Update it can scatter ten debris prefabs from Resources
 * around the object with random pushes (three each of Part1 to Part3 and one Part4), then starts
 * the attached particle system. On every later frame, when dropParts is set, it sets
 * LevelInfo.crashed to true, so the crash flag is raised one frame after the debris appears.
 */
using UnityEngine;
using Utils;

public class PlayOnCrash : MonoBehaviour {
	/// <summary>
	/// Guards the one-shot spawn; it is never reset, so the effect fires at most once per component
	/// instance.
	/// </summary>
	bool played;
	public bool dropParts = true;

	void Start () {
	}

	void Update () {
		if(!played) {
			played = true;
            if(dropParts) {
				// The force uses the int overload of Random.Range, so each axis gets a whole
				// number from -20 to 19 because the upper bound is exclusive.
				int FORCE_MAX = 20;
				// Each piece is offset by (Random.value - 0.5) * RANGE per axis, which places it
				// within ±0.1 units of this object.
				float RANGE=0.2f;
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part1" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part2" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part3" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part4" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));

				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part1" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part2" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part3" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part1" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part2" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
				((GameObject)GameObject.Instantiate(Resources.Load("parts/Part3" ),transform.position + new Vector3((Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE,(Random.value-0.5f)*RANGE),  Quaternion.identity)).rigidbody.AddForce(new Vector3(Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX),Random.Range(-FORCE_MAX,FORCE_MAX)));
			}


			// The particles start whether or not parts were dropped.
			particleSystem.Play();
        } else {
			// Only objects that drop parts mark the level as crashed, and the flag is written
			// again on every frame after the first.
			if(dropParts)
				LevelInfo.crashed = true;
		}
    }
}
