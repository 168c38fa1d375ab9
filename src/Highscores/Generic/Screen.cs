/*
 * Ok popup with a fixed high-scores message, opened over the given previous screen.
 */
using Menu;
using Menu.Popups;

namespace Highscores.Generic
{
	class Screen : Ok
	{
		public Screen(ScreenBase previousScreen)
			: base(previousScreen, "High scores coming soon!")
		{
			
		}
	}
}
