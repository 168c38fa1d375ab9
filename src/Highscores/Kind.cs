/*
 * Leaderboard selector: either the global board or one world's board.
 */
namespace Highscores
{
	public abstract class Kind
	{
		protected Kind()
		{
			
		}

		public class Global : Kind { }

		public class World : Kind
		{
			public readonly int world;

			public World(int world)
			{
				this.world = world;
			}
		}
	}
}
