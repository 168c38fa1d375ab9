/*
 * Local highscore backend that reports itself unsupported, logs in place of contacting any service
 * and keeps submitted leaderboard values in PlayerPrefs.
 */
using System;
using Highscores;
using Menu;
using Menu.Popups;

namespace Highscores.Generic
{
	class Highscores : HighscoresBase
	{
		
		
		public Highscores()
		{
			supported = false;
		}
		
		/// <summary>
		/// Completes each achievement on a background thread after a two-second pause, then queues
		/// completer.completed onto the main thread through Loom.
		/// </summary>
		protected override void completeAchievement(Utils.PersistentStorage.PersistentCompleter completer, string achievementId)
		{
			UnityEngine.Debug.Log("Starting achievement completion: " + achievementId);
			System.Threading.Thread thread = new System.Threading.Thread(() =>
			                                                             {
				UnityEngine.Debug.Log("Sleeping for 2 seconds before completing achievement " + achievementId);
				System.Threading.Thread.Sleep(2000);
				UnityEngine.Debug.Log("Completing achievement " + achievementId);
					Loom.QueueOnMainThread(() => completer.completed(achievementId));
			});
			thread.Start();
		}

		public override void connect()
		{
			UnityEngine.Debug.Log("fake connecting");
		}
		
		protected override bool showAchievementsImpl()
		{
			// Opens an Ok popup over the current screen, passing that screen as the one it sits
			// on.
			MenuBehaviour.menu.screen = new Ok(MenuBehaviour.menu.screen,
			                                   "Achievements are not yet implemented on your device");

			UnityEngine.Debug.Log("fake showing achievements");
			
			return true;
		}
		
		/// <summary>
		/// Only logs the stored local score; returning true makes the base class send the screen
		/// back.
		/// </summary>
		protected override bool showLeaderboard(Menu.Screens.ShowHighscores screen, String name)
		{
			int value = getLocalValue(new LeaderboardName(name, ScoreKind.Score));
			
			UnityEngine.Debug.Log("fake showing leaderboard " + name + ": " + value);
			
			return true;
		}

		protected override void registerValue(String name, int value)
		{
			UnityEngine.Debug.Log("registering leaderboard " + name + " value: " + value);
			// Stores the value under the leaderboard name itself.
			Utils.PlayerPrefsExts.SetIntAndSave(name, value);
		}
	}
}
