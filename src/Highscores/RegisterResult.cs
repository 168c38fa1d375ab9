/*
 * Immutable result of registering a level, telling whether the score and the time each beat the
 * stored best.
 */
namespace Highscores
{
	public struct RegisterResult
	{
		public readonly bool isBetterScore;
		public readonly bool isBetterTime;

		public RegisterResult(bool isBetterScore, bool isBetterTime)
		{
			this.isBetterScore = isBetterScore;
			this.isBetterTime = isBetterTime;
		}
	}
}
