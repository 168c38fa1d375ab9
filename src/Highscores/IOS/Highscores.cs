/*
 * Game Center backend for the shared highscore logic. It authenticates the local user, reports
 * totals with ReportScore and achievements through ReportProgress, and passes the results to the
 * persistent completer. Construction signs in again when an earlier login was remembered, and
 * showing a leaderboard signs in on demand before opening the Game Center UI. Every authentication
 * result goes through onAuthentication, which runs onConnection and then the caller's callback.
 */
using System;
using Menu;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;

namespace Highscores.IOS
{
	class Highscores : HighscoresBase
	{

		private readonly GameCenterPlatform gameCenter;
		private IAchievement[] achievements;

		internal Highscores()
		{
			gameCenter = new GameCenterPlatform();
			supported = true;

			var authenticated = gameCenter.localUser.authenticated;
			// Only a user who connected before is asked to sign in here; otherwise sign-in waits
			// for connect or a leaderboard request.
			if (!authenticated && loginRegistered)
			{
				gameCenter.localUser.Authenticate(onAuthentication());
			}
		}

		protected override void completeAchievement(Utils.PersistentStorage.PersistentCompleter completer, String achievementId)
		{
			var achievement = gameCenter.CreateAchievement();
			achievement.id = achievementId;
			achievement.percentCompleted = 1d;
			Debug.Log(string.Format("Reporting achievement {0} to game center.", achievementId));

			// Success confirms the id with the completer; failure passes it back through
			// completionFailed.
			achievement.ReportProgress(success =>
			{
				if (success)
				{
					completer.completed(achievementId);
				}
				else
				{
					completer.completionFailed(achievementId);
				}

				Debug.Log(string.Format(success 
				                        ? "Achievement {0} successfully reported to game center."
				                        : "Achievement {0} failed to report to game center.",
				                        achievementId));
			});
		}

		public override void connect()
		{
			gameCenter.localUser.Authenticate(onAuthentication());
		}
		
		protected override bool showAchievementsImpl()
		{
			MenuBehaviour.menu.screen = new Menu.Popups.Ok(MenuBehaviour.menu.screen,
			                                          "Achievements are not yet implemented on your device");
			
			return true;
		}
		
		protected override bool showLeaderboard(Menu.Screens.ShowHighscores screen, String name)
		{
			var showOnSuccess = new Action<bool>(success =>
			{
				if (success)
				{
					GameCenterPlatform.ShowLeaderboardUI(name, TimeScope.AllTime);
				}
				else
				{
					screen.centeredText.text = "Cannot connect to game center :(";
				}
			});
			
			if (!gameCenter.localUser.authenticated)
			{
				gameCenter.localUser.Authenticate(onAuthentication(showOnSuccess));
			}
			else
			{
				showOnSuccess(true);
			}
			
			// If sign-in was only just requested this may still be false, which keeps the base
			// class from sending the screen back.
			return gameCenter.localUser.authenticated;
		}

		protected override void registerValue(String name, int value)
		{
			// Scores earned while signed out are not sent here; they reach Game Center when
			// onConnection submits all totals again.
			if (gameCenter.localUser.authenticated)
			{
				gameCenter.ReportScore(value, name, getCallback(name, value));
			}
			else
			{
				Debug.Log(string.Format("Not registering leaderboard {0} score {1} with Game Center because we're not connected.", name, value));
			}
		}

		private Action<bool> getCallback(string name, int value)
		{
			return new Action<bool>(success => {
				var desc = string.Format("Reporting value {0} to iOS leaderboard {1} from user {2} (id: {3})", value, name,
				                         gameCenter.localUser.userName, gameCenter.localUser.id);
				if (success)
				{
					Debug.Log(desc + " successful.");
				}
				else
				{
					Debug.LogError(desc + " failed.");
				}
			});
		}
		
		private Action<bool> onAuthentication(Action<bool> callback)
		{
			return new Action<bool>(success => {
				// onConnection runs before the success check, so it fires for both outcomes.
				onConnection();
				if (success)
				{
					Debug.Log(string.Format("Authenticated with iOS game center user {0} (id: {1})",
					                        gameCenter.localUser.userName,
					                        gameCenter.localUser.id));
				}
				else
				{
					Debug.LogError("Failed to authenticate with iOS game center");
				}

				callback(success);
			});
		}

		/// <summary>
		/// Authentication callback for callers that need no result.
		/// </summary>
		private Action<bool> onAuthentication()
		{
			return onAuthentication(success => {});
		}
		
	}
}
