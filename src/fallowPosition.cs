using UnityEngine;

public class fallowPosition : MonoBehaviour {
  //uzstada pozociju ari citiem objektiemm pebez nekadas frilkciojas izmantosanas
	public GameObject obj;
	void Start () {	}
	
	void Update () {
    // Copies x and y from obj every frame but keeps its own z.
    transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, transform.position.z);
	}
}
