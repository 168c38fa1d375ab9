/*
 * Turns game happenings into GameAnalytics design events by building colon-separated event ids and
 * passing them to GA.API.Design.NewEvent. Public methods choose a fixed action or segment and hand
 * off to small private builders, so each family of events (launch, buy, link, unlock, level) keeps
 * one id shape. Some calls attach a numeric value, such as an amount or a needed currency count.
 * The level-data calls can also attach a world position. The class holds no state, and every
 * public method except the constructor hands its events straight to the SDK.
 */
using UnityEngine;
using Data;
using Menu;
using Utils;

using Kind = Utils.Controls.Kind;

namespace Analytics.GameAnalytics {
	class Design : IDesign
	{
		/// <summary>
		/// These strings become segments of reported event ids, so renaming one changes the ids
		/// sent for every event that uses it and splits the collected data.
		/// </summary>
		const string BUY_ZETIUM_POPUP = "buy-zetium-popup";
		const string CLICKED = "clicked";
		const string SUCCESS = "success";
		const string CANCEL = "cancel";
		const string ZETIUM = "zetium";
		const string COINS = "coins";
		const string BOUGHT = "bought";
		const string CANCELLED = "cancelled";
		const string SCORE = "score";
		const string TIME = "time";
		const string LEVEL = "level";
		
		const string ENABLED = "enabled";
		const string DISABLED = "disabled";
		
		const string FACEBOOK = "facebook";
		const string TWITTER = "twitter";
		const string GOOGLE_PLUS = "google-plus";

		public Design() {}

		public void gameLaunched() {
			// The suffix tells the two launch kinds apart: "game:launched:non-unique" is sent on
			// every launch and "game:launched:unique" on the first.
			gameLaunchedEvent("non-unique");
		}
		
		public void gameLaunchedFirstTime() {
			gameLaunchedEvent("unique");
		}
		
		void gameLaunchedEvent(string name) {
			GA.API.Design.NewEvent("game:launched:" + name);
		}

		public void screenEntered(ScreenBase screen) {
			// String concatenation calls ScreenBase.ToString, and a null screen becomes an empty
			// segment, giving "screen:entered:" rather than an exception.
			GA.API.Design.NewEvent("screen:entered:" + screen);
		}

		public void buyClicked(string type, int amount) {
			buyEvent(type, CLICKED, amount);
		}
		
		public void buySuccess(string type, int amount) {
			buyEvent(type, SUCCESS, amount);
		}
		
		public void buyFailure(string type, int amount) {
			buyEvent(type, "failure", amount);
		}
		
		void buyEvent(string type, string action, int amount) {
			// The amount goes as the event value, not as part of the id. For example, buySuccess
			// with amount 100 sends "buy:<type>:success" with value 100.
			GA.API.Design.NewEvent(string.Format("buy:{0}:{1}", type, action), amount);
		}

		public void musicChanged(bool enabled) {
			GA.API.Design.NewEvent("music:" + (enabled ? ENABLED : DISABLED));
		}
		
		public void soundChanged(bool enabled) {
			GA.API.Design.NewEvent("sound:" + (enabled ? ENABLED : DISABLED));
		}
		
		public void creditsMelvifenLinkClicked() {
			creditsLinkClicked("melvifen");
		}
		
		public void creditsLORVARELLinkClicked() {
			creditsLinkClicked("lorvarel");
		}
		
		public void creditsFacebookLinkClicked() {
			creditsLinkClicked(FACEBOOK);
		}
		
		public void creditsTwitterLinkClicked() {
			creditsLinkClicked(TWITTER);
		}
		
		public void creditsGooglePlusLinkClicked() {
			creditsLinkClicked(GOOGLE_PLUS);
		}
		
		void creditsLinkClicked(string name) {
			// Credits links share one prefix, so the social names line up with the free-zetium
			// ids, for example "link:credits:twitter" next to "link:free-zetium:twitter".
			GA.API.Design.NewEvent("link:credits:" + name);
		}

		public void freeZetiumTwitterLinkClicked() {
			freeZetiumLinkClicked(TWITTER);
		}
		
		public void freeZetiumGooglePlusLinkClicked() {
			freeZetiumLinkClicked(GOOGLE_PLUS);
		}
		
		public void freeZetiumFacebookLinkClicked() {
			freeZetiumLinkClicked(FACEBOOK);
		}
		
		void freeZetiumLinkClicked(string name) {
			GA.API.Design.NewEvent("link:free-zetium:" + name);
		}

		public void unlockLevelClicked(int world, int level, bool bonus) {
			unlockLevelEvent(world, level, bonus, CLICKED);
		}

		public void unlockLevelSuccess(int world, int level, bool bonus) {
			unlockLevelEvent(world, level, bonus, SUCCESS);
		}

		public void unlockLevelCancel(int world, int level, bool bonus) {
			unlockLevelEvent(world, level, bonus, CANCEL);
		}

		public void unlockLevelBuyZetiumPopup(int world, int level, bool bonus) {
			unlockLevelEvent(world, level, bonus, BUY_ZETIUM_POPUP);
		}
		
		void unlockLevelEvent(int world, int level, bool bonus, string name) {
			// The level segment comes from Data.levelStr, so the id reads
			// "level:unlock:<level>:<action>", with action being clicked, success, cancel or
			// buy-zetium-popup.
			GA.API.Design.NewEvent("level:unlock:" + Data.levelStr(world, level, bonus) + ":" + name);
		}

		public void unlockRobotClicked(int robot) {
			unlockRobotEvent(robot, CLICKED);
		}
		
		public void unlockRobotSuccess(int robot) {
			unlockRobotEvent(robot, SUCCESS);
		}
		
		public void unlockRobotBuyZetiumPopup(int robot, int neededZetium) {
			// Unlike the clicked and success variants, this one carries the zetium still missing
			// as the event value.
			GA.API.Design.NewEvent(unlockRobotEventName(robot, BUY_ZETIUM_POPUP), neededZetium);
		}
		
		string unlockRobotEventName(int robot, string name) {
			// For robot 3 and CLICKED this yields "unlock-robot:3:clicked".
			return "unlock-robot:" + robot + ":" + name;
		}
		
		void unlockRobotEvent(int robot, string name) {
			GA.API.Design.NewEvent(unlockRobotEventName(robot, name));
		}
		
		public void unlockSkinClicked(int robot, int skin) {
			unlockSkinEvent(robot, skin, CLICKED);
		}
		
		public void unlockSkinSuccess(int robot, int skin) {
			unlockSkinEvent(robot, skin, SUCCESS);
		}
		
		public void unlockSkinBuyCoinsPopup(int robot, int skin, int neededCoins) {
			GA.API.Design.NewEvent(unlockSkinEventName(robot, skin, "buy-coins-popup"), neededCoins);
		}
		
		string unlockSkinEventName(int robot, int skin, string name) {
			// For robot 2, skin 5 and the coins popup this yields
			// "unlock-skin:2:5:buy-coins-popup".
			return "unlock-skin:" + robot + ":" + skin + ":" + name;
		}
		
		void unlockSkinEvent(int robot, int skin, string name) {
			GA.API.Design.NewEvent(unlockSkinEventName(robot, skin, name));
		}
		
		public void robotUsed(int robot, int skin) {
			GA.API.Design.NewEvent("robot-used:" + robot + ":" + skin);
		}

		public void notEnoughZetiumBuyClicked(int neededZetium) {
			notEnoughPopupEvent(ZETIUM, neededZetium, BOUGHT);
		}
		
		public void notEnoughZetiumCancelClicked(int neededZetium) {
			notEnoughPopupEvent(ZETIUM, neededZetium, CANCELLED);
		}
		
		public void notEnoughCoinsBuyClicked(int neededCoins) {
			notEnoughPopupEvent(COINS, neededCoins, BOUGHT);
		}
		
		public void notEnoughCoinsCancelClicked(int neededCoins) {
			notEnoughPopupEvent(COINS, neededCoins, CANCELLED);
		}
		
		void notEnoughPopupEvent(string name, int amount, string type) {
			// The currency name is spliced into the prefix, so notEnoughZetiumBuyClicked(40) sends
			// "not-enough-zetium-popup:bought" with value 40.
			GA.API.Design.NewEvent("not-enough-" + name + "-popup:" + type, amount);
		}
		
		public void levelOpenedFirstTime(int world, int level, bool bonus) {
			GA.API.Design.NewEvent(string.Format(
				"level:opened-first-time:{0}", 
				Data.levelStr(world, level, bonus)
			));
		}
		
		public void levelStarted(int world, int level, bool bonus, Kind controls, int robot, int skin) {
			// The id holds the level string and the controls name, and no value is attached.
			GA.API.Design.NewEvent(string.Format(
				"level:started:{0}:{1}",
				Data.levelStr(world, level, bonus), controls.ToString()
			));
		}

		public void levelDied(Data.Level levelData, Vector3 position, bool fell) {
			var deathTypeStr = fell ? "fell" : "crashed";
			// The death kind follows the shared prefix, so the ids become
			// "level:died:<level>:<controls>:fell:score" and so on, once for each of the three
			// metrics.
			var fullName = levelDataName("died", levelData) + ":" + deathTypeStr;
			
			levelDataEvent(fullName, levelData, position);
		}
		
		public void levelFinished(Data.Level levelData, int stars) {
			var prefix = levelDataName("finished", levelData);
			levelDataEvent(prefix, levelData);
			// Six events go out: three under the plain prefix and three under the prefix with
			// ":stars-N" added, so finishes can be counted with or without splitting by star
			// count.
			levelDataEvent(prefix + ":stars-" + stars, levelData);
		}

		public void levelStarUnlocked (Data.Level levelData, int stars) {
			levelDataEvent(levelDataName("star-unlocked", levelData) + ":" + stars, levelData);
		}

		public void levelRetryClicked (Data.Level levelData) {
			levelDataEvent(levelDataName("retry", levelData), levelData);
		}

		public void levelNextClicked (Data.Level levelData) {
			levelDataEvent(levelDataName("next", levelData), levelData);
		}
		
		string levelDataName(string name, Data.Level data) {
			// The shared prefix for level-data events is "level:<name>:<level>:<controls>", and
			// string.Format calls ToString on the controls value.
			return string.Format(
				"{0}:{1}:{2}:{3}",
				LEVEL, name, Data.levelStr(data), data.controls
			);
		}
		
		/// <summary>
		/// Sends three events, one each for score, time and coins, under the same name with a
		/// suffix. A position is attached only when the caller supplies one, which here is only
		/// levelDied.
		/// </summary>
		void levelDataEvent(string name, Data.Level data, Vector3? position = null) {
			if (position == null) {
				GA.API.Design.NewEvent(name + ":score", data.score);
				GA.API.Design.NewEvent(name + ":time", data.time);
				GA.API.Design.NewEvent(name + ":coins", data.coins);
			}
			else {
				GA.API.Design.NewEvent(name + ":score", data.score, position.Value);
				GA.API.Design.NewEvent(name + ":time", data.time, position.Value);
				GA.API.Design.NewEvent(name + ":coins", data.coins, position.Value);
			}
		}
		
		public void levelUsedAbility(Data.Level data, int robot, float strength, Vector3 position) {
			// The robot index is appended after the shared prefix, and the ability strength goes
			// as the value together with the position.
			GA.API.Design.NewEvent(string.Format("{0}:{1}", levelDataName("ability", data), robot), strength, position);
		}
	}
}
