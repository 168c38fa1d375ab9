/*
 * Creates the highscore backend on first use and starts achievement submission on every access to
 * Instance.
 */
using Menu;
using Menu.Popups;
using Utils;

namespace Highscores
{
	public class Highscores
	{
		private static IHighscores _instance;

		public static IHighscores Instance {
			get {
				IHighscores instance = _instance ?? (_instance = new global::Highscores.Generic.Highscores());
				instance.submitAchievements();
				return instance;
			}
		}
	}
}
