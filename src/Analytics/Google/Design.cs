/*
 * Implements the design-event interface for Google Universal Analytics. Each happening is reported
 * through the shared Client as either an app view or an event with category, action, label and an
 * optional integer value. Level-data calls go through levelEvent, which builds fresh metric and
 * dimension maps from a Data.Level, lets the caller amend them, sends one event and returns the
 * label. Robots and skins get short labels from robotLabel. The client comes from the Google
 * facade, so session and client id are shared with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.beltelor.google_universal_analytics;
using Data;
using Menu;
using Utils;
using Client = com.beltelor.google_universal_analytics.Client;

namespace Analytics.Google {
	class Design : IDesign {
		/// <summary>
		/// These strings are used as category, action or label values, and renaming one changes how
		/// reports group the events.
		/// </summary>
		const string LEVEL = "level";
		const string STARS_UNLOCKED = "stars-unlocked";
		const string STARTED = "started";
		const string CLICKED = "clicked";
		const string SUCCESS = "success";
		const string ROBOT = "robot";
		const string UNLOCK_ROBOT = "unlock-robot";
		const string UNLOCK_SKIN = "unlock-skin";
		const string UNLOCK_LEVEL = "unlock-level";
		const string POPUP = "popup";
		const string BUY = "buy";
		const string CANCEL = "cancel";
		const string NOT_ENOUGH_ZETIUM = "not-enough-zetium";
		const string NOT_ENOUGH_COINS = "not-enough-coins";
		const string CREDITS = "credits";
		const string FREE_ZETIUM = "free-zetium";
		const string LINK_CLICKED = "link-clicked";
		const string OPTIONS = "options";
		const string ENABLED = "enabled";
		const string DISABLED = "disabled";
		
		const string FACEBOOK = "facebook";
		const string TWITTER = "twitter";
		const string GOOGLE_PLUS = "google-plus";

		readonly Client client;

		public Design(Client client) {
			this.client = client;
		}

		public void gameLaunched() {
			// Launches are sent as app views rather than events, so they appear among screen
			// views.
			client.AppView("game-launched");
		}

		public void gameLaunchedFirstTime() {
			client.AppView("game-launched-first-time");
		}

		public void screenEntered(ScreenBase screen) {
			// Calls ToString directly, so a null screen throws NullReferenceException here.
			client.AppView(screen.ToString());
		}

		public void musicChanged(bool enabled) {
			client.Event(OPTIONS, "music", enabled ? ENABLED : DISABLED);
		}

		public void soundChanged(bool enabled) {
			client.Event(OPTIONS, "sound", enabled ? ENABLED : DISABLED);
		}

		public void creditsMelvifenLinkClicked() {
			client.Event(CREDITS, LINK_CLICKED, "melvifen");
		}

		public void creditsLORVARELLinkClicked() {
			client.Event(CREDITS, LINK_CLICKED, "lorvarel");
		}

		public void creditsFacebookLinkClicked() {
			client.Event(CREDITS, LINK_CLICKED, FACEBOOK);
		}

		public void creditsTwitterLinkClicked() {
			client.Event(CREDITS, LINK_CLICKED, TWITTER);
		}

		public void creditsGooglePlusLinkClicked() {
			client.Event(CREDITS, LINK_CLICKED, GOOGLE_PLUS);
		}

		public void freeZetiumTwitterLinkClicked() {
			client.Event(FREE_ZETIUM, LINK_CLICKED, TWITTER);
		}

		public void freeZetiumGooglePlusLinkClicked() {
			client.Event(FREE_ZETIUM, LINK_CLICKED, GOOGLE_PLUS);
		}

		public void freeZetiumFacebookLinkClicked() {
			client.Event(FREE_ZETIUM, LINK_CLICKED, FACEBOOK);
		}

		public void unlockLevelClicked(int world, int level, bool bonus) {
			// Category unlock-level, action taken from the method, and the level string as the
			// label.
			client.Event(UNLOCK_LEVEL, CLICKED, Data.levelStr(world, level, bonus));
		}

		public void unlockLevelSuccess(int world, int level, bool bonus) {
			client.Event(UNLOCK_LEVEL, SUCCESS, Data.levelStr(world, level, bonus));
		}

		public void unlockLevelCancel(int world, int level, bool bonus) {
			client.Event(UNLOCK_LEVEL, CANCEL, Data.levelStr(world, level, bonus));
		}

		public void unlockLevelBuyZetiumPopup(int world, int level, bool bonus) {
			client.Event(UNLOCK_LEVEL, "buy-zetium-popup", Data.levelStr(world, level, bonus));
		}

		public void unlockRobotClicked(int robot) {
			client.Event(UNLOCK_ROBOT, CLICKED, robotLabel(robot));
		}

		public void unlockRobotSuccess(int robot) {
			client.Event(UNLOCK_ROBOT, SUCCESS, robotLabel(robot));
		}

		public void unlockRobotBuyZetiumPopup(int robot, int neededZetium) {
			// The missing zetium goes as the event value, so reports can total or average it.
			client.Event(UNLOCK_ROBOT, "buy-zetium-popup", robotLabel(robot), neededZetium);
		}

		public void unlockSkinClicked(int robot, int skin) {
			client.Event(UNLOCK_SKIN, CLICKED, robotLabel(robot, skin));
		}

		public void unlockSkinSuccess(int robot, int skin) {
			client.Event(UNLOCK_SKIN, SUCCESS, robotLabel(robot, skin));
		}

		public void unlockSkinBuyCoinsPopup(int robot, int skin, int neededCoins) {
			client.Event(UNLOCK_SKIN, "buy-coins-popup", robotLabel(robot, skin), neededCoins);
		}

		public void robotUsed(int robot, int skin) {
			client.Event(ROBOT, "robot-used", robotLabel(robot, skin));
		}

		string robotLabel(int robot) {
			// Robot 3 is labelled "r3".
			return "r" + robot;
		}

		string robotLabel(int robot, int skin) {
			// Robot 2 with skin 5 is labelled "r2-s5".
			return "r" + robot + "-s" + skin;
		}

		public void notEnoughZetiumBuyClicked(int neededZetium) {
			// Both popups share the popup category. The action records buy or cancel, the label
			// records which currency ran short, and the value holds the amount needed.
			client.Event(POPUP, BUY, NOT_ENOUGH_ZETIUM, neededZetium);
		}

		public void notEnoughZetiumCancelClicked(int neededZetium) {
			client.Event(POPUP, CANCEL, NOT_ENOUGH_ZETIUM, neededZetium);
		}

		public void notEnoughCoinsBuyClicked(int neededCoins) {
			client.Event(POPUP, BUY, NOT_ENOUGH_COINS, neededCoins);
		}

		public void notEnoughCoinsCancelClicked(int neededCoins) {
			client.Event(POPUP, CANCEL, NOT_ENOUGH_COINS, neededCoins);
		}
		
		/// <summary>
		/// Sends nothing for this backend.
		/// </summary>
		public void levelOpenedFirstTime(int world, int level, bool bonus) {}

		public void buyClicked(string type, int amount) {
			// The purchase type is the label and the amount is the event value.
			client.Event(BUY, CLICKED, type, amount);
		}

		public void buySuccess(string type, int amount) {
			client.Event(BUY, SUCCESS, type, amount);
		}

		public void buyFailure(string type, int amount) {
			client.Event(BUY, "failure", type, amount);
		}

		public void levelStarted(int world, int level, bool bonus, Utils.Controls.Kind controls, int robot, int skin) {
			var label = Data.levelStr(world, level, bonus);
			// Sends no metrics, only the controls, robot and skin dimensions, each as a string.
			client.Event(LEVEL, STARTED, label, dimensions: new Dictionary<IDimension, string> {
				{Analytics.Dimension.controls, controls.ToString()},
				{Analytics.Dimension.robot, robot.ToString()},
				{Analytics.Dimension.skin, skin.ToString()}
			});
		}

		public void levelDied(Data.Level levelData, UnityEngine.Vector3 position, bool fell) {
			levelEvent("died", levelData, changeDimensions: dimensions => {
				// Adds the death dimension on top of the controls, robot and skin defaults. The
				// position is not sent.
				dimensions.Add(Analytics.Dimension.death, fell ? "fell" : "crashed");
			});
		}

		public void levelFinished(Data.Level levelData, int stars) {
			levelEvent("finished", levelData, metrics => {
				// The star count goes into the stars metric alongside the coins, score and time
				// defaults.
				metrics.Add(Analytics.Metric.stars, (uint) stars);
			});
		}

		public void levelStarUnlocked(Data.Level levelData, int stars) {
			// Two events go out: levelEvent sends one with the plain level label, then a second
			// repeats the metrics with ":N stars" added to the label, for example "<level>:3
			// stars".
			var label = levelEvent(STARS_UNLOCKED, levelData);
			client.Event(LEVEL, STARS_UNLOCKED, label + ":" + stars + " stars", metrics: levelMetrics(levelData));
		}

		public void levelRetryClicked(Data.Level levelData) {
			levelEvent("retry", levelData);
		}

		public void levelNextClicked(Data.Level levelData) {
			levelEvent("next", levelData);
		}

		/// <summary>
		/// Builds the level label, default metrics and default dimensions, runs the optional
		/// callbacks on them, sends one event under category level, and returns the label so
		/// callers can reuse it.
		/// </summary>
		string levelEvent(string action, Data.Level data, Action<IDictionary<IMetric, uint>> changeMetrics = null, Action<IDictionary<IDimension, string>> changeDimensions = null) {
			var label = Data.levelStr(data);
			var metrics = levelMetrics(data);
			// Each call gets fresh maps, so callbacks may change them freely. Dictionary.Add
			// throws on a duplicate key, so a callback must only add keys that are not among the
			// defaults.
			if (changeMetrics != null) changeMetrics(metrics);
			var dimensions = levelDimensions(data);
			if (changeDimensions != null) changeDimensions(dimensions);

			client.Event(LEVEL, action, label, metrics: metrics, dimensions: dimensions);

			return label;
		}

		/// <summary>
		/// Time is taken from timeS. Convert.ToUInt32 throws OverflowException for a negative value
		/// rather than wrapping it.
		/// </summary>
		IDictionary<IMetric, uint> levelMetrics(Data.Level data) {
			return new Dictionary<IMetric, uint> {
				{Analytics.Metric.coins, Convert.ToUInt32(data.coins)},
				{Analytics.Metric.score, Convert.ToUInt32(data.score)},
				{Analytics.Metric.time, Convert.ToUInt32(data.timeS)},
			};
		}

		IDictionary<IDimension, string> levelDimensions(Data.Level data) {
			return new Dictionary<IDimension, string> {
				{Analytics.Dimension.controls, data.controls.ToString()},
				{Analytics.Dimension.robot, data.robot.ToString()},
				{Analytics.Dimension.skin, data.skin.ToString()},
			};
		}

		public void levelUsedAbility(Data.Level data, int robot, float strength, UnityEngine.Vector3 position) {
			var label = Data.levelStr(data);
			// The strength is scaled to an integer value, for example 0.4567 becomes 457. The
			// robot is folded into the label, as in "<level>-robot2".
			client.Event(
				LEVEL, "ability", label + "-robot" + robot, 
				UnityEngine.Mathf.RoundToInt(strength * 1000)
			);
		}
	}
}
