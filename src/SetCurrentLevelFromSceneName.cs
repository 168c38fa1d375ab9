/*
 * Lets a level scene run without going through the menu: when no menu exists, it parses world,
 * level and a bonus flag from the loaded scene name and initializes the menu for that level.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

using Menu;

public class SetCurrentLevelFromSceneName : MonoBehaviour {
    public SetCurrentLevelFromSceneName()
    {
    }

    /// <summary>
    /// For example, Levelb2_7 gives bonus true, world 2 and level 7, while Level3_12 gives normal
    /// level 12 of world 3.
    /// </summary>
    static readonly Regex LevelRegex = new Regex("Level(b?)(\\d+)_(\\d+)");
	void Start() {
			if(Menu.MenuBehaviour.menu == null) {
			var match = LevelRegex.Match(Application.loadedLevelName);
			if(!match.Success) {
				Debug.LogError(String.Format("Cannot get level info from level name '{0}'", Application.loadedLevelName));
				return;
			}

			var bonus = match.Groups[1].Value == "b";
			var world = Convert.ToInt32(match.Groups[2].Value);
			var level = Convert.ToInt32(match.Groups[3].Value);

			Debug.Log(String.Format("Parsed level name as world {0}, {1}level {2}", world, (bonus ? "bonus " : String.Empty), level));

			GeneralInfo.selectedWorld = world;

			MenuBehaviour.initializeMenuHack(this, world, level, bonus);
		}
	}
}
