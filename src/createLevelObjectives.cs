using UnityEngine;
using Data;

/// <summary>
/// Holds no logic.
/// </summary>
public class CreateLevelObjectives : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
