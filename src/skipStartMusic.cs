using UnityEngine;

public class skipStartMusic : MonoBehaviour {
	public float startPos;//cik sekundes skipot
	void Start () {
    // Seeks the clip to startPos seconds when the object starts.
    audio.time = startPos;//uzstada musikas startpoziciju
	}
	
	void Update () {}
}
