using UnityEngine;

public class rotateOnY : MonoBehaviour {
  //klase ar skriptu kurs lauj kustino apli uz Y ass
  public int speed = 90;//parmata kontrole nosakmais rotacijas atringrumu
  public bool hackIt = false;//perdaes parmanets
	public bool mainHack = false;//perdax mainigo piessladzesu
	void Start () {	}
	
	void Update () {
    // Followers copy the angle saved by the mainHack object, so they stay in step with it.
    if (hackIt && !mainHack) {//pieskatisties vai mainigais mainHack paleists karata izvelei
      transform.eulerAngles = GeneralInfo.hackedRotation;
    } else if (mainHack){ //hackIt pieskatisties jaa veik rotaciju
      transform.eulerAngles += new Vector3(0, Time.deltaTime * speed, 0);//rotee ap Y
      // Followers that update before this object in a frame see last frame's angle.
      GeneralInfo.hackedRotation = transform.eulerAngles;// kompenseets preti visas pieseribas
    } else {
      transform.eulerAngles += new Vector3(0, Time.deltaTime * speed, 0);//rotee ap Y
    }
	}
}
