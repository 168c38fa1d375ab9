/*
 * Shows the given tutorial on the LevelRun screen the first time the player touches this trigger,
 * marks it passed so it never shows again, and removes the trigger object.
 */
using UnityEngine;
using Menu.Screens;
using Menu;

public class ShowTutorialOnCollide : MonoBehaviour {
    public int tutorNumber;


	// Use this for initialization
	void Start()
	{

	}

	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.CompareTag (GeneralInfo.TAG_PLAYER) && !GeneralInfo.tutIsPassed(tutorNumber))
		{
            ((LevelRun) Menu.MenuBehaviour.menu.screen).showTutorial(tutorNumber);
            GeneralInfo.passTutor(tutorNumber);
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
	{

	}
}
