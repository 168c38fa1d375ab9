/*
 * Shared leaderboard and achievement logic for platform backends. Level results are kept as local
 * best values in PlayerPrefs, world and global totals are summed from them, and only those totals
 * are handed to the subclass's registerValue. Achievements go into a persistent completer that the
 * subclass serves through completeAchievement once submitAchievements starts completion. When a
 * subclass calls onConnection, the login is remembered and every world total plus the global total
 * is submitted again.
 */
using System;
using Menu;
using Menu.Popups;
using Utils;
using UnityEngine;
using Match = Utils.Match.Match;

namespace Highscores
{
	abstract class HighscoresBase : IHighscores
	{
		private const string REGISTERED_WITH_SERVICE = "highscores_service_logged_in";
		/// <summary>
		/// Times are stored as whole milliseconds: 12.3456 s becomes 12346.
		/// </summary>
		private const int MILLIS = 1000;
		
		protected readonly Utils.PersistentStorage.PersistentCompleter achievementsCompleter;

		protected HighscoresBase()
		{
			// Passes the subclass's completeAchievement as the callback that performs each
			// completion.
			achievementsCompleter = new Utils.PersistentStorage.PersistentCompleter(
				"achievements", completeAchievement
				);
		}
		
		protected abstract void completeAchievement(Utils.PersistentStorage.PersistentCompleter completer, String achievementId);

		public bool supported { get; protected set; }

		public void showLeaderboard(Menu.Screens.ShowHighscores screen, Kind kind)
		{
			// The screen goes back after one second only when the backend reports that it handled
			// the request.
			if(showLeaderboard(screen, getLeaderboardName(kind)))
			{
				screen.goBack(1f);
			}
		}
		
		protected abstract bool showAchievementsImpl();
		
		protected abstract bool showLeaderboard(Menu.Screens.ShowHighscores screen, String name);
		
		public void showAchievements()
		{
			showAchievementsImpl();
		}
		
		public void submitAchievements()
		{
			achievementsCompleter.startCompletion();
		}
		
		public void achieve(Data.Achievement achievement)
		{
			Debug.Log ("Achievement achieved: " + achievement);
			// Only queues the id; it is sent when submitAchievements runs.
			achievementsCompleter.add(achievement.id);
		}

		public abstract void connect();

		protected virtual void onConnection()
		{
			Debug.Log("Connected to highscores service.");
			// Queued onto the main thread through Loom, where the PlayerPrefs write and the
			// leaderboard submissions run.
			Loom.QueueOnMainThread(() =>
			{
				loginRegistered = true;
				registerAllLeaderboards();
			});
		}

		public bool loginRegistered
		{
			get
			{
				var regSet = PlayerPrefs.GetInt(REGISTERED_WITH_SERVICE, 0);
				Debug.Log("HighscoresBase#loginRegistered = " + regSet);
				return regSet == 1;
			} 
			private set {
				var val = value ? 1 : 0;
				Debug.Log("HighscoresBase#loginRegistered := " + val);
				PlayerPrefsExts.SetIntAndSave(REGISTERED_WITH_SERVICE, val);
			}
		}

		private void registerAllLeaderboards()
		{
			// Submits each world's total first, then the global total.
			for (int world = 0; world < Data.LevelInfo.worlds; world++)
			{
				string lb = getLeaderboardName(world);
				int value = worldValue(world);
				
				registerValue(lb, value);
			}

			registerValue(getLeaderboardName(), globalValue());
		}
		
		/// <summary>
		/// Stores the per-level best score and time locally, then submits the updated world and
		/// global totals; per-level values are never handed to registerValue.
		/// </summary>
		public RegisterResult register(int world, int level, bool bonus, int score, float time)
		{
			var scores = getLeaderboardName (world, level, bonus, ScoreKind.Score);
			var times = getLeaderboardName (world, level, bonus, ScoreKind.Time);
			string lbWorld = getLeaderboardName (world);
			string lbGlobal = getLeaderboardName ();
			bool isBetterScore = updateLocalValue (scores, score);
			bool isBetterTime = updateLocalValue(times, Mathf.RoundToInt(time * MILLIS));
			// One save covers both SetInt calls in updateLocalValue, which does not save by
			// itself.
			PlayerPrefs.Save();

			registerValue (lbWorld, worldValue (world));
			registerValue (lbGlobal, globalValue ());

			return new RegisterResult(isBetterScore, isBetterTime);
		}

		private bool updateLocalValue(LeaderboardName lb, int value)
		{
			int oldValue = getLocalValue (lb);
			bool isBetter = HighscoresBase.isBetter (lb.kind, oldValue, value);
			
			// Keeps the old value when the new one is not better, so the stored value is a running
			// best.
			int newValue = isBetter ? value : oldValue;
			
			PlayerPrefs.SetInt (lb.name, newValue);
			
			return isBetter;
		}

		/// <summary>
		/// Higher scores and lower times win; an equal value is not better.
		/// </summary>
		private static bool isBetter(ScoreKind kind, int oldValue, int newValue)
		{
			switch (kind)
			{
				case ScoreKind.Score:
					return newValue > oldValue;
				case ScoreKind.Time:
					return newValue < oldValue;
				default:
					throw new Exception("Unhandled score kind: " + kind);
			}
		}

		internal static int getLocalValue(LeaderboardName lb)
		{
			return PlayerPrefs.GetInt(lb.name, defaultValue(lb.kind));
		}

		/// <summary>
		/// Adds the stored best score of every normal and bonus level in the world; unplayed levels
		/// count as 0.
		/// </summary>
		private static int worldValue(int world)
		{
			int levelCount = Data.LevelInfo.getLevelCount(world);
			int bonusLevelCount = Data.LevelInfo.getBonusLevelCount(world);
			int points = 0;

			for (int level = 1; level <= levelCount; level++)
			{
				points += PlayerPrefs.GetInt(getLeaderboardName(world, level, false, ScoreKind.Score).name, defaultValue(ScoreKind.Score));
			}

			for (int level = 1; level <= bonusLevelCount; level++)
			{
				points += PlayerPrefs.GetInt(getLeaderboardName(world, level, true, ScoreKind.Score).name, defaultValue(ScoreKind.Score));
			}

			return points;
		}

		private static int globalValue()
		{
			int sum = 0;
			
			for (int i = 0; i < Data.LevelInfo.worlds; i++)
			{
				sum += worldValue(i);
			}

			return sum;
		}

		/// <summary>
		/// Kind.Global maps to the global leaderboard id and Kind.World to that world's id.
		/// </summary>
		private static string getLeaderboardName(Kind kind)
		{
			return Match.match(kind)
				.returning<string>()
				.when((Kind.Global _) => getLeaderboardName())
				.when((Kind.World kw) => getLeaderboardName(kw.world))
				.get();
		}

		private static string getLeaderboardName()
		{
			return "com.melvifen.orborun.leaderboard.lb_score";
		}
		
		private static string getLeaderboardName(int world)
		{
			return string.Format("com.melvifen.orborun.leaderboard.lb_w{0}_score", world);
		}

		/// <summary>
		/// Example: world 1, level 5, bonus, Time gives lb_w1_l5b_time.
		/// </summary>
		private static LeaderboardName getLeaderboardName(int world, int level, bool bonus, ScoreKind kind)
		{
			string name = string.Format("lb_w{0}_l{1}{2}_{3}", world, level, bonus ? "b" : string.Empty,
			                                 kind.ToString().ToLowerInvariant());

			return new LeaderboardName(name, kind);
		}

		/// <summary>
		/// Time defaults to int.MaxValue, so any first recorded time beats it.
		/// </summary>
		private static int defaultValue(ScoreKind kind)
		{
			switch (kind)
			{
				case ScoreKind.Score:
					return 0;
				case ScoreKind.Time:
					return int.MaxValue;
				default:
					throw new Exception("Unknown score kind " + kind);
			}
		}

		protected abstract void registerValue (string name, int value);

		public class LeaderboardName
		{
			public readonly string name;
			public readonly ScoreKind kind;

			public LeaderboardName(string name, ScoreKind kind)
			{
				this.name = name;
				this.kind = kind;
			}
		}
	}
}
