/*
 * Reports a win to the current level screen when the player enters the trigger, then disables the
 * collider so the win is reported only once.
 */
using UnityEngine;

using Data;
using Utils;
using Menu.Screens;

public class EndColider : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER))
		{
			((LevelRun)Menu.MenuBehaviour.menu.screen).doWin();
			gameObject.collider.enabled = false;
		}
	}
}
