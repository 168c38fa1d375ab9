using UnityEngine;

namespace Utils {
  /// <summary>
  /// The running attempt at a level: the player's ball, the score, the time and the targets.
  /// There is no table per level: every level gives 30 seconds to finish, silver from 5000 points
  /// and gold from 7500, which the time bonus alone reaches by finishing in 30 and in 15 seconds.
  /// </summary>
  public static class LevelInfo {
    const int SECONDS_TO_FINISH = 30;
    const int POINTS_FOR_SILVER = 5000;
    const int POINTS_FOR_GOLD = 7500;
    const int POINTS_PER_COIN = 10;
    const int POINTS_PER_KEY = 500;
    const int POINTS_PER_GLASS = 50;

    public static GameObject robot;
    public static int points;
    public static int pointsForTime;
    public static float levelTime;
    public static int coinsCollected;
    public static int keysCollected;
    public static bool won;
    public static bool crashed;
    public static int secondsToFinish;
    public static int pointsForSilver;
    public static int pointsForGold;

    /// <summary>
    /// Starts a fresh attempt: no ball yet, nothing collected, the clock at zero.
    /// </summary>
    public static void refreshInfo(int level, bool bonus) {
      robot = null;
      points = pointsForTime = coinsCollected = keysCollected = 0;
      levelTime = 0;
      won = crashed = false;
      secondsToFinish = SECONDS_TO_FINISH;
      pointsForSilver = POINTS_FOR_SILVER;
      pointsForGold = POINTS_FOR_GOLD;
    }

    /// <summary>
    /// Coins count for the level and go to the player's total at once.
    /// </summary>
    public static void collectCoin(int value) {
      coinsCollected += value;
      points += value * POINTS_PER_COIN;
      GeneralInfo.totalCoins += value;
    }

    public static void collectKey() {
      keysCollected++;
      points += POINTS_PER_KEY;
    }

    /// <summary>
    /// Plain glass gives points and evil glass takes them, down to zero at most.
    /// </summary>
    public static void breakGlass(bool evil) {
      points = evil ? Mathf.Max(0, points - POINTS_PER_GLASS) : points + POINTS_PER_GLASS;
    }

    /// <summary>
    /// Example: world 2, bonus level 3 is "Levelb2_3".
    /// </summary>
    public static string getSceneName(int world, int level, bool bonus) {
      return string.Format("Level{0}{1}_{2}", bonus ? "b" : string.Empty, world, level);
    }
  }
}
