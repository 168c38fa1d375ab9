/*
 * Maps 1-based robot numbers to display names and exposes the skin count for each robot.
 */
namespace Data
{
	public static class Robots
	{
		private static readonly string[] names = new string[]{"Orbo", "Jumpy", "Lightning"};
		public static int count { get { return names.Length; } }

		public const int skins = 9;

		public static string name(int robot)
		{
			// Robot numbers start at 1, so name(1) reads the first entry and name(0) throws.
			return names[robot - 1];
		}
	}
}
