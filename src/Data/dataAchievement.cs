/*
 * Builds achievement identifiers from world, robot or level numbers and passes them to the
 * Achievement base constructor. Mastery identifiers get a "b" suffix for bonus worlds. A
 * fast-track achievement can only be created through TryApply. TryApply returns an instance when a
 * non-bonus run of a listed level finishes within that level's time limit, and null otherwise.
 */
using UnityEngine;
using System;

namespace Data
{
	public class AchievementUnlockWorld: Achievement
	{
		public AchievementUnlockWorld(int world): base(string.Format("com.melvifen.orborun.achievement.unlock_world_{0}", world)) { }
	}

	public class AchievementUnlockRobot: Achievement
	{
		public AchievementUnlockRobot(int robot): base(string.Format("com.melvifen.orborun.achievement.have_robot_{0}", robot)) { }
	}

	public class AchievementMastery: Achievement
	{
		/// <summary>
		/// For world 2 with bonus set, the identifier ends in mastery_w2b; without bonus it ends in
		/// mastery_w2.
		/// </summary>
		public AchievementMastery(int world, bool bonus): base(string.Format("com.melvifen.orborun.achievement.mastery_w{0}{1}", world, bonus ? "b" : string.Empty)) { }
	}

	public class AchievementFastTrack: Achievement
	{
		/// <summary>
		/// The constructor is private so that fast-track achievements only exist when TryApply's
		/// time table approves them.
		/// </summary>
		private AchievementFastTrack(int world, int level, bool bonus): base(string.Format("com.melvifen.orborun.achievement.fasttrack_w{0}_{1}{2}", world, level, bonus ? "b" : string.Empty)) { }

		public static AchievementFastTrack TryApply(int world, int level, bool bonus, float time)
		{
			// match tests one table row: world, level and limit. A bonus run never matches, and a
			// time equal to the limit still qualifies.
			Func<int, int, float, bool> match = (w, l, t) => { return world == w && level == l && !bonus && time <= t; };
			// Rows are tried in order until one matches. For example, world 1 level 11 with time
			// 9.5 meets limit 10 and returns an achievement, while 10.5 returns null. Leading
			// zeros are plain decimal in C#, so 08 means level 8.
			return match(1, 06, 14) ||
			       match(1, 11, 10) ||
				   match(1, 25, 21) ||
				   match(1, 27, 13) ||
				   match(1, 29, 12) ||
				   match(1, 30, 14) ||
				   match(2, 08, 07) ||
				   match(2, 10, 24) ||
				   match(2, 12, 21) ||
				   match(2, 16, 07) ||
				   match(2, 17, 16) ||
				   match(2, 19, 14) ||
				   match(2, 20, 07) ||
				   match(2, 21, 09) ||
				   match(2, 22, 27) ||
				   match(2, 23, 04) ||
				   match(2, 24, 12) ||
				   match(2, 26, 07) ||
				   match(2, 30, 14) ||
				   match(3, 03, 13) ||
				   match(3, 05, 09) ||
				   match(3, 12, 16) ||
				   match(3, 18, 14) ||
				   match(3, 20, 21) ||
				   match(3, 23, 13) ||
				   match(3, 29, 38)
				   ? new AchievementFastTrack(world, level, bonus)
				   : null;
		}
	}
}
