/*
 * Holds the immutable snapshot of a played level that analytics calls pass around, along with
 * shared type constants and the text key used to name a level. A Level is built either from
 * explicit values or, through the short constructor, from the game's global state at the moment of
 * the call.
 */
using UnityEngine;
using Menu;
using Utils;

namespace Analytics {
    public static class Data
    {
        /// <summary>
        /// Every field is readonly, so a snapshot can be shared between backends without being
        /// altered.
        /// </summary>
        public class Level
        {
            public readonly int world;
            public readonly int level;
            public readonly bool bonus;
            public readonly Controls.Kind controls;
            public readonly int robot;
            public readonly int skin;
            public readonly int score;
            public readonly float time;
            public readonly int coins;

            public Level(int world, int level, bool bonus, Controls.Kind controls,
                    int robot, int skin, int score, float time, int coins) {
                this.world = world;
                this.level = level;
                this.bonus = bonus;
                this.controls = controls;
                this.robot = robot;
                this.skin = skin;
                this.score = score;
                this.time = time;
                this.coins = coins;
            }

            /// <summary>
            /// Reads GeneralInfo and LevelInfo at call time, so it must run while that state still
            /// describes the level being reported. The skin is the activeBall entry indexed by the
            /// active robot.
            /// </summary>
            public Level(int world, int level, bool bonus) : this (
                    world, level, bonus, GeneralInfo.controls, GeneralInfo.activeRobot,
                    GeneralInfo.activeBall[GeneralInfo.activeRobot], LevelInfo.points,
                    LevelInfo.levelTime, LevelInfo.coinsCollected) {
            }

            /// <summary>
            /// Whole seconds via Mathf.RoundToInt: a time of 12.4 gives 12, and 12.6 gives 13.
            /// </summary>
            public int timeS {
                get {
                    return Mathf.RoundToInt(time);
                }
            }

            /// <summary>
            /// Milliseconds, rounded: a time of 1.2341 gives 1234.
            /// </summary>
            public int timeMs {
                get {
                    return Mathf.RoundToInt(time * 1000);
                }
            }
        }

        #region constants

        public const string TypeZetium = "zetium";
        public const string TypeCoins = "coins";

        #endregion

        /// <summary>
        /// Builds the level key: world 2, level 5, bonus true gives "w2:l5b". With bonus false the
        /// suffix is empty, giving "w2:l5".
        /// </summary>
        public static string levelStr(int world, int level, bool bonus) {
            return string.Format("w{0}:l{1}{2}", world, level, bonus ? "b" : string.Empty);
        }
        
        /// <summary>
        /// Builds the same key from a snapshot, so it matches keys built from the separate values.
        /// </summary>
        public static string levelStr(Level data) {
            return levelStr(data.world, data.level, data.bonus);
        }
    }
}
