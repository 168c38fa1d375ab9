/*
 * Gives level counts per world: world 0 has 5 levels and no bonus levels, and every other world
 * has 30.
 */
using UnityEngine;

namespace Data
{
    public class LevelInfo
    {
		public const int worlds = 4;

		public static int getLevelCount(int world)
		{
			if(world == 0) return 5;
			else return 30;
		}
		
		public static int getBonusLevelCount(int world)
		{		
			// There is one bonus level per five regular levels, so a 30-level world gets 30 / 5 =
			// 6.
			if(world == 0) return 0;
			else return Mathf.FloorToInt(getLevelCount(world) / 5);
		}
    }
}
