/*
 * Fans each analytics call out to a fixed array of backends, so callers see a single IAnalytics
 * object. At construction, the top-level Analytics keeps the backend array and builds one
 * Business, Design and Quality forwarder from the matching sub-objects of the backends. Each
 * forwarder keeps its own array and replays every call, with the same arguments, to each entry in
 * array order. The forwarders share nothing beyond those arrays. No call order is enforced here:
 * session start, sending and session end pass straight through in whatever order the caller issues
 * them.
 */
using System.Linq;
using Analytics.GameAnalytics;
using Analytics.Flurry;
using Utils;
using Menu;
using UnityEngine;
using Data = Analytics.Data;

namespace Analytics.Combined {
    /// <summary>
    /// With an empty backend array, every method here does nothing and mustKeepInScene returns
    /// false.
    /// </summary>
    class Analytics : IAnalytics
    {
        #region private fields

        /// <summary>
        /// Kept by reference as passed in. Its order fixes the order in which backends receive each
        /// call.
        /// </summary>
        private readonly IAnalytics[] backends;

        #endregion

        public Analytics(IAnalytics[] backends)
        {
            this.backends = backends;
            // Each backend's business, design and quality properties are read only once, here. A
            // sub-object that a backend exposes after construction is never reached through this
            // facade.
            this.business = new Business(backends.map(b => b.business));
            this.design = new Design(backends.map(b => b.design));
            this.quality = new Quality(backends.map(b => b.quality));
        }

        #region IAnalytics implementation        

        public IBusiness business { get; private set; }
        public IDesign design { get; private set; }
        public IQuality quality { get; private set; }

        /// <summary>
        /// No exception handling, here or in any forwarding loop below: if one backend throws, the
        /// backends after it in the array do not get this call, and the exception reaches the
        /// caller.
        /// </summary>
        public void startSession()
        {
            foreach (var backend in backends) {
                backend.startSession();
            }
        }

        public void endSession()
        {
            foreach (var backend in backends) {
                backend.endSession();
            }
        }

        public void sendData()
        {
            foreach (var backend in backends) {
                backend.sendData();
            }
        }

        /// <summary>
        /// True as soon as any backend claims the object. Any stops at the first true, so later
        /// backends are not asked. For example, an object named GA_Controller is kept because the
        /// GameAnalytics backend matches that name, even if every other backend returns false.
        /// </summary>
        public bool mustKeepInScene(GameObject gameObject)
        {
            return backends.Any(backend => backend.mustKeepInScene(gameObject));
        }

        #endregion

    }
    
    /// <summary>
    /// Forwards purchase records unchanged, so the meaning of price and currency is settled by each
    /// backend's own handling.
    /// </summary>
    class Business : IBusiness
    {
        #region private fields
        
        private readonly IBusiness[] backends;
        
        #endregion
        
        public Business(IBusiness[] backends)
        {
            this.backends = backends;
         }

        #region IBusiness implementation

        public void bought(string productId, string type, int amount, string currency, int price) {
            foreach (var backend in backends) {
                backend.bought(productId, type, amount, currency, price);
            }
        }

        #endregion

    }

    /// <summary>
    /// Forwards gameplay and UI events one-to-one. Each method has the same name and parameters as
    /// the IDesign member it calls, so a new IDesign member needs one more loop here before this
    /// class compiles.
    /// </summary>
    class Design : IDesign
    {
        #region private fields
        
        private readonly IDesign[] backends;
        
        #endregion

        public Design(IDesign[] backends) {
            this.backends = backends;
        }

        
        #region IDesign implementation

        public void gameLaunched() {
            foreach (var backend in backends) {
                backend.gameLaunched();
            }
        }

        public void gameLaunchedFirstTime() {
            foreach (var backend in backends) {
                backend.gameLaunchedFirstTime();
            }
        }

        /// <summary>
        /// Passes the ScreenBase object itself, so each backend decides how to turn the screen into
        /// text.
        /// </summary>
        public void screenEntered(ScreenBase screen) {
            foreach (var backend in backends) {
                backend.screenEntered(screen);
            }
        }

        public void buyClicked(string type, int amount) {
            foreach (var backend in backends) {
                backend.buyClicked(type, amount);
            }
        }

        public void buySuccess(string type, int amount) {
            foreach (var backend in backends) {
                backend.buySuccess(type, amount);
            }   
        }

        public void buyFailure(string type, int amount) {
            foreach (var backend in backends) {
                backend.buyFailure(type, amount);
            }   
        }

        public void musicChanged(bool enabled) {
            foreach (var backend in backends) {
                backend.musicChanged(enabled);
            }
        }

        public void soundChanged(bool enabled) {
            foreach (var backend in backends) {
                backend.soundChanged(enabled);
            }
        }

        public void creditsMelvifenLinkClicked() {
            foreach (var backend in backends) {
                backend.creditsMelvifenLinkClicked();
            }
        }

        public void creditsLORVARELLinkClicked() {
            foreach (var backend in backends) {
                backend.creditsLORVARELLinkClicked();
            }
        }

        public void creditsFacebookLinkClicked() {
            foreach (var backend in backends) {
                backend.creditsFacebookLinkClicked();
            }
        }

        public void creditsTwitterLinkClicked() {
            foreach (var backend in backends) {
                backend.creditsTwitterLinkClicked();
            }
        }

        public void creditsGooglePlusLinkClicked() {
            foreach (var backend in backends) {
                backend.creditsGooglePlusLinkClicked();
            }
        }

        /// <summary>
        /// World, level and bonus travel as three separate values, not as a combined level key.
        /// </summary>
        public void unlockLevelClicked(int world, int level, bool bonus) {
            foreach (var backend in backends) {
                backend.unlockLevelClicked(world, level, bonus);
            }
        }

        public void unlockLevelSuccess(int world, int level, bool bonus) {
            foreach (var backend in backends) {
                backend.unlockLevelSuccess(world, level, bonus);
            }
        }

        public void unlockLevelCancel(int world, int level, bool bonus) {
            foreach (var backend in backends) {
                backend.unlockLevelCancel(world, level, bonus);
            }
        }

        public void unlockLevelBuyZetiumPopup(int world, int level, bool bonus) {
            foreach (var backend in backends) {
                backend.unlockLevelBuyZetiumPopup(world, level, bonus);
            }
        }

        public void unlockRobotClicked(int robot) {
            foreach (var backend in backends) {
                backend.unlockRobotClicked(robot);
            }
        }

        public void unlockRobotSuccess(int robot) {
            foreach (var backend in backends) {
                backend.unlockRobotSuccess(robot);
            }
        }

        public void unlockRobotBuyZetiumPopup(int robot, int neededZetium) {
            foreach (var backend in backends) {
                backend.unlockRobotBuyZetiumPopup(robot, neededZetium);
            }
        }

        public void unlockSkinClicked(int robot, int skin) {
            foreach (var backend in backends) {
                backend.unlockSkinClicked(robot, skin);
            }
        }

        public void unlockSkinSuccess(int robot, int skin) {
            foreach (var backend in backends) {
                backend.unlockSkinSuccess(robot, skin);
            }
        }

        public void unlockSkinBuyCoinsPopup(int robot, int skin, int neededCoins) {
            foreach (var backend in backends) {
                backend.unlockSkinBuyCoinsPopup(robot, skin, neededCoins);
            }
        }

        public void robotUsed(int robot, int skin) {
            foreach (var backend in backends) {
                backend.robotUsed(robot, skin);
            }
        }

        public void notEnoughZetiumBuyClicked(int neededZetium) {
            foreach (var backend in backends) {
                backend.notEnoughZetiumBuyClicked(neededZetium);
            }
        }

        public void notEnoughZetiumCancelClicked(int neededZetium) {
            foreach (var backend in backends) {
                backend.notEnoughZetiumCancelClicked(neededZetium);
            }
        }

        public void notEnoughCoinsBuyClicked(int neededCoins) {
            foreach (var backend in backends) {
                backend.notEnoughCoinsBuyClicked(neededCoins);
            }
        }

        public void notEnoughCoinsCancelClicked(int neededCoins) {
            foreach (var backend in backends) {
                backend.notEnoughCoinsCancelClicked(neededCoins);
            }
        }

        public void levelOpenedFirstTime(int world, int level, bool bonus) {
            foreach (var backend in backends) {
                backend.levelOpenedFirstTime(world, level, bonus);
            }
        }

        /// <summary>
        /// Unlike the level calls below, this one carries controls, robot and skin as separate
        /// arguments rather than inside a Data.Level.
        /// </summary>
        public void levelStarted(int world, int level, bool bonus, Controls.Kind controls, int robot, int skin) {
            foreach (var backend in backends) {
                backend.levelStarted(world, level, bonus, controls, robot, skin);
            }
        }

        /// <summary>
        /// Every backend receives the same levelData object. Data.Level has only readonly fields,
        /// so no backend can change what the next one sees.
        /// </summary>
        public void levelDied(Data.Level levelData, Vector3 position, bool fell) {
            foreach (var backend in backends) {
                backend.levelDied(levelData, position, fell);
            }
        }

        public void levelFinished(Data.Level levelData, int stars) {
            foreach (var backend in backends) {
                backend.levelFinished(levelData, stars);
            }
        }

        public void levelStarUnlocked(Data.Level levelData, int stars) {
            foreach (var backend in backends) {
                backend.levelStarUnlocked(levelData, stars);
            }
        }

        public void levelRetryClicked(Data.Level levelData) {
            foreach (var backend in backends) {
                backend.levelRetryClicked(levelData);
            }
        }

        public void levelNextClicked(Data.Level levelData) {
            foreach (var backend in backends) {
                backend.levelNextClicked(levelData);
            }
        }

        /// <summary>
        /// The robot argument travels alongside data, which has its own robot field. Both are
        /// forwarded as given, without being compared.
        /// </summary>
        public void levelUsedAbility(Data.Level data, int robot, float strength, Vector3 position) {
            foreach (var backend in backends) {
                backend.levelUsedAbility(data, robot, strength, position);
            }
        }

        public void freeZetiumTwitterLinkClicked() {
            foreach (var backend in backends) {
                backend.freeZetiumTwitterLinkClicked();
            }
        }

        public void freeZetiumGooglePlusLinkClicked() {
            foreach (var backend in backends) {
                backend.freeZetiumGooglePlusLinkClicked();
            }
        }
        
        public void freeZetiumFacebookLinkClicked() {
            foreach (var backend in backends) {
                backend.freeZetiumFacebookLinkClicked();
            }
        }

        #endregion

    }

    /// <summary>
    /// Forwards log messages. The parameter list (message, stack trace, LogType) matches Unity's
    /// log callback, so the caller can hook an instance's logHandler up there.
    /// </summary>
    public class Quality : IQuality
    {
        #region private fields
        
        private readonly IQuality[] backends;
        
        #endregion

        public Quality(IQuality[] backends) {
            this.backends = backends;
        }

        #region IQuality implementation
        
        /// <summary>
        /// Each backend receives the same message, stack trace and LogType, in array order.
        /// </summary>
        public void logHandler(string logString, string stackTrace, LogType type) {
            foreach (var backend in backends) {
                backend.logHandler(logString, stackTrace, type);
            }
        }

        #endregion
        
    }
}
