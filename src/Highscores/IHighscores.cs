/*
 * Highscore service contract: support and login flags, per-level score registration that returns a
 * RegisterResult, leaderboard and achievement display, and connecting.
 */
using Menu.Screens;
using Data;

namespace Highscores {
  public interface IHighscores {
    bool supported { get; }
    bool loginRegistered { get; }

    RegisterResult register(int world, int level, bool bonus, int score, float time);

    void showLeaderboard(ShowHighscores screen, Kind kind);

    void submitAchievements();

    void achieve(Achievement achievement);
    void showAchievements();
    void connect();
  }

  public enum ScoreKind {
    Score,
    Time
  }
}
