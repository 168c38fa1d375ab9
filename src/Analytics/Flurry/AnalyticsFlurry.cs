/*
 * Turns each analytics call into an event name plus a string-to-string parameter dictionary and
 * hands both to the static Flurry.log helper. Design methods either use the log shortcuts, which
 * convert each value with ToString, or start from toDict, which flattens a Data.Level into level,
 * controls, score, bucketed time and coins before event-specific keys are added. Level keys come
 * from Data.levelStr, so they match across events, and times are grouped into fixed-width buckets
 * by Flurry.timeToString. mustKeepInScene never claims an object for this backend.
 */
using Menu;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Data = Analytics.Data;

namespace Analytics.Flurry {
    /// <summary>
    /// Builds its Business, Design and Quality once and exposes them through properties with
    /// private setters.
    /// </summary>
    public class Analytics : IAnalytics
    {
        #region constants

        private const string ID = "YOUR_FLURRY_API_KEY";

        #endregion

        #region private fields
        
        private bool sessionStarted;
        
        #endregion

        public Analytics() {
            business = new Business();
            design = new Design();
            quality = new Quality();
        }

        #region IAnalytics implementation
        
        public IBusiness business { get; private set; }
        public IDesign design { get; private set; }
        public IQuality quality { get; private set; }
        
        public void startSession() {
        }
        
        public void endSession() {
        }
        
        public void sendData() {
        }
        
        /// <summary>
        /// Returns false for every object, so in a combined setup this backend never causes an
        /// object to be kept.
        /// </summary>
        public bool mustKeepInScene(GameObject gameObject) {
            return false;
        }
        
        #endregion

    }

    class Business : IBusiness
    {
        #region constants

        #endregion

        public Business() {
        }

        #region IBusiness implementation
        
        /// <summary>
        /// Sends type, amount, currency and price as string parameters under the event "bought";
        /// the numbers are converted with ToString.
        /// </summary>
        public void bought(string productId, string type, int amount, string currency, int price) {
            const string eventName = "bought";
            var paramaters = new Dictionary<string, string>();
            paramaters.Add("type", type);
            paramaters.Add("amount", amount.ToString());
            paramaters.Add("currency", currency);
            paramaters.Add("price", price.ToString());

            Flurry.log(eventName, paramaters);
        }

        #endregion

    }
    
    /// <summary>
    /// Maps each IDesign call to a fixed kebab-case event name. Parameter keys come from the P_
    /// constants, so the same key text is reused across events.
    /// </summary>
    class Design : IDesign
    {
        #region constants

        private const string TWITTER = "twitter";

        #region parameters

        private const string P_SCREEN = "screen";
        private const string P_ENABLED = "enabled";
        private const string P_TYPE = "type";
        private const string P_LEVEL = "level";
        private const string P_ROBOT = "robot";
        private const string P_SKIN = "skin";
        private const string P_NEEDED_ZETIUM = "needed-zetium";
        private const string P_NEEDED_COINS = "needed-coins";
        private const string P_CONTROLS = "controls";
        private const string P_POSITION = "position";
        private const string P_DEATH_KIND = "kind";
        private const string P_STARS = "stars";
        private const string P_SCORE = "score";
        private const string P_TIME = "time";
        private const string P_COINS = "coins";
        private const string P_STRENGTH = "strength";
        private const string P_AMOUNT = "amount";

        #endregion

        #region types

        /// <summary>
        /// Used, together with TWITTER, as the type value for both credits link events and
        /// free-zetium link events.
        /// </summary>
        private const string GOOGLE_PLUS = "google-plus";
        private const string FACEBOOK = "facebook";

        #endregion

        #endregion

        public Design() {
        }

        #region IDesign implementation

        public void gameLaunched() {
            gameLaunched(false);
        }

        public void gameLaunchedFirstTime() {
            gameLaunched(true);
        }

        /// <summary>
        /// Both launch calls become one "game-launched" event. They are told apart by the
        /// "first-time" parameter, which bool.ToString writes as True or False.
        /// </summary>
        private void gameLaunched(bool firstTime) {
            Flurry.log("game-launched", "first-time", firstTime);
        }

        /// <summary>
        /// The screen goes through the shortcut's ToString, so the logged value is whatever
        /// ScreenBase.ToString returns, and a null screen throws there.
        /// </summary>
        public void screenEntered(ScreenBase screen) {
            Flurry.log("screen-entered", P_SCREEN, screen);
        }

        public void buyClicked(string type, int amount) {
            Flurry.log("buy-clicked", P_TYPE, type, P_AMOUNT, amount);
        }

        public void buySuccess(string type, int amount) {
            Flurry.log("buy-success", P_TYPE, type, P_AMOUNT, amount);
        }

        public void buyFailure(string type, int amount) {
            Flurry.log("buy-failure", P_TYPE, type, P_AMOUNT, amount);
        }

        public void musicChanged(bool enabled) {
            Flurry.log("music-changed", P_ENABLED, enabled);
        }

        public void soundChanged(bool enabled) {
            Flurry.log("sound-changed", P_ENABLED, enabled);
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
        
        /// <summary>
        /// All five credits links share one event; only the P_TYPE value differs.
        /// </summary>
        private void creditsLinkClicked(string name) {
            Flurry.log("credits-link-clicked", P_TYPE, name);
        }

        /// <summary>
        /// Level events key the level with Data.levelStr, for example "w1:l3", or "w1:l3b" for a
        /// bonus level.
        /// </summary>
        public void unlockLevelClicked(int world, int level, bool bonus) {
            Flurry.log("unlock-level-clicked", P_LEVEL, Data.levelStr(world, level, bonus));
        }

        public void unlockLevelSuccess(int world, int level, bool bonus) {
            Flurry.log("unlock-level-success", P_LEVEL, Data.levelStr(world, level, bonus));
        }

        public void unlockLevelCancel(int world, int level, bool bonus) {
            Flurry.log("unlock-level-cancel", P_LEVEL, Data.levelStr(world, level, bonus));
        }

        public void unlockLevelBuyZetiumPopup(int world, int level, bool bonus) {
            Flurry.log("unlock-level-buy-zetium-popup", P_LEVEL, Data.levelStr(world, level, bonus));
        }

        public void unlockRobotClicked(int robot) {
            Flurry.log("unlock-robot-clicked", P_ROBOT, robot);
        }

        public void unlockRobotSuccess(int robot) {
            Flurry.log("unlock-robot-success", P_ROBOT, robot);
        }

        public void unlockRobotBuyZetiumPopup(int robot, int neededZetium) {
            Flurry.log("unlock-robot-buy-zetium-popup", P_ROBOT, robot, P_NEEDED_ZETIUM, neededZetium);
        }

        public void unlockSkinClicked(int robot, int skin) {
            Flurry.log("unlock-skin-clicked", P_ROBOT, robot, P_SKIN, skin);
        }

        public void unlockSkinSuccess(int robot, int skin) {
            Flurry.log("unlock-skin-success", P_ROBOT, robot, P_SKIN, skin);
        }

        public void unlockSkinBuyCoinsPopup(int robot, int skin, int neededCoins) {
            Flurry.log("unlock-skin-buy-coins-popup", P_ROBOT, robot, P_SKIN, skin, P_NEEDED_COINS, neededCoins);
        }

        public void robotUsed(int robot, int skin) {
            Flurry.log("robot-used", P_ROBOT, robot, P_SKIN, skin);
        }

        public void notEnoughZetiumBuyClicked(int neededZetium) {
            Flurry.log("not-enough-zetium-buy-clicked", P_NEEDED_ZETIUM, neededZetium);
        }

        public void notEnoughZetiumCancelClicked(int neededZetium) {
            Flurry.log("not-enough-zetium-cancel-clicked", P_NEEDED_ZETIUM, neededZetium);
        }

        public void notEnoughCoinsBuyClicked(int neededCoins) {
            Flurry.log("not-enough-coins-buy-clicked", P_NEEDED_COINS, neededCoins);
        }

        public void notEnoughCoinsCancelClicked(int neededCoins) {
            Flurry.log("not-enough-coins-cancel-clicked", P_NEEDED_COINS, neededCoins);
        }

        public void levelOpenedFirstTime(int world, int level, bool bonus) {
            Flurry.log("level-opened-first-time", P_LEVEL, Data.levelStr(world, level, bonus));
        }

        /// <summary>
        /// Uses the longest shortcut, four pairs. controls is logged as its enum member name
        /// through ToString.
        /// </summary>
        public void levelStarted(int world, int level, bool bonus, Controls.Kind controls, int robot, int skin) {
            Flurry.log("level-started", P_LEVEL, Data.levelStr(world, level, bonus), P_CONTROLS, controls, P_ROBOT, robot, P_SKIN, skin);
        }

        /// <summary>
        /// Starts from toDict and adds keys it does not already contain. Dictionary.Add throws on a
        /// duplicate key, so added keys must differ from level, controls, score, time and coins.
        /// </summary>
        public void levelDied(Data.Level levelData, Vector3 position, bool fell) {
            var paramaters = toDict(levelData);
            paramaters.Add(P_POSITION, position.ToString());
            paramaters.Add(P_DEATH_KIND, fell ? "fell" : "crashed");
            
            Flurry.log("level-died", paramaters);
        }

        public void levelFinished(Data.Level levelData, int stars) {
            var paramaters = toDict(levelData);
            // Stars are added on top of the common level keys. levelStarUnlocked below builds the
            // same shape under a different event name.
            paramaters.Add(P_STARS, stars.ToString());
            
            Flurry.log("level-finished", paramaters);
        }

        public void levelStarUnlocked(Data.Level levelData, int stars) {
            var paramaters = toDict(levelData);
            paramaters.Add(P_STARS, stars.ToString());
            
            Flurry.log("level-star-unlocked", paramaters);
        }

        public void levelRetryClicked(Data.Level levelData) {
            Flurry.log("level-retry-clicked", toDict(levelData));
        }

        public void levelNextClicked(Data.Level levelData) {
            Flurry.log("level-next-clicked", toDict(levelData));
        }

        /// <summary>
        /// The robot argument gets its own key here because toDict leaves out the snapshot's robot
        /// and skin.
        /// </summary>
        public void levelUsedAbility(Data.Level levelData, int robot, float strength, Vector3 position) {
            var paramaters = toDict(levelData);
            paramaters.Add(P_ROBOT, robot.ToString());
            paramaters.Add(P_POSITION, position.ToString());
            paramaters.Add(P_STRENGTH, strength.ToString());

            Flurry.log("level-used-ability", paramaters);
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

        /// <summary>
        /// Same pattern as the credits links: one event, with the network name in P_TYPE.
        /// </summary>
        private void freeZetiumLinkClicked(string type) {
            Flurry.log("free-zetium-link-clicked", P_TYPE, type);
        }


        #endregion

        /// <summary>
        /// Flattens a snapshot into the common level parameters. Time is bucketed rather than
        /// exact, and the bonus flag is not a separate key because it is already inside the level
        /// key.
        /// </summary>
        private static Dictionary<string, string> toDict(Data.Level data) {
            var dict = new Dictionary<string, string>();
            dict.Add(P_LEVEL, Data.levelStr(data));
            dict.Add(P_CONTROLS, data.controls.ToString());
            dict.Add(P_SCORE, data.score.ToString());
            dict.Add(P_TIME, Flurry.timeToString(data.time));
            dict.Add(P_COINS, data.coins.ToString());
            return dict;
        }
    }

    /// <summary>
    /// Static helper that holds the base log overloads, the time bucketing and the shortcuts that
    /// build dictionaries from key/value pairs.
    /// </summary>
    static class Flurry
    {
        #region methods
        
        internal static void log(string eventName) {
        }

        internal static void log(string eventName, Dictionary<string, string> parameters) {
        }

        #endregion

        #region helper

        /// <summary>
        /// Rounds time down to a multiple of step and reports the upper edge of that bucket,
        /// capping everything past max at max + step. With the defaults, 12.3 gives 2×5+5 = 15.
        /// 94.9 gives 18×5+5 = 95. 97 gives 19×5+5 = 100, which is not below 100, so it becomes
        /// 105; any time of 95 or more yields 105.
        /// </summary>
        internal static string timeToString(float time, float max = 100f, float step = 5) {
            var val = (step + (Mathf.FloorToInt(time / step) * step));
            return (val < max ? val : max + step).ToString();
        }

        #region log shortcuts

        /// <summary>
        /// Each value is converted with ToString, so a null value throws before log is reached. In
        /// the longer overloads, a repeated key throws from the collection initializer's Add.
        /// </summary>
        internal static void log(string eventName, string key1, object val1) {
            log(eventName, new Dictionary<string, string> {{key1, val1.ToString()}});
        }

        internal static void log(string eventName, string key1, object val1, string key2, object val2) {
            log(eventName, new Dictionary<string, string> {{key1, val1.ToString()}, {key2, val2.ToString()}});
        }

        internal static void log(string eventName, string key1, object val1, string key2, object val2, string key3, object val3) {
            log(eventName, new Dictionary<string, string> {{key1, val1.ToString()}, {key2, val2.ToString()}, {key3, val3.ToString()}});
        }
        
        internal static void log(string eventName, string key1, object val1, string key2, object val2, string key3, object val3, string key4, object val4) {
            log(eventName, new Dictionary<string, string> {{key1, val1.ToString()}, {key2, val2.ToString()}, {key3, val3.ToString()}, {key4, val4.ToString()}});
        }

        #endregion

        #endregion

    }

    public class Quality : IQuality
    {
        public Quality() {
        }

        #region IQuality implementation

        public void logHandler(string logString, string stackTrace, LogType type) {
        }

        #endregion

        
    }
}
