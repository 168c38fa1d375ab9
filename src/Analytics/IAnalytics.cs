/*
 * Declares the analytics contract in three parts: business events for purchases, design events for
 * player actions across menus, the shop, level unlocking and gameplay, and a quality hook for log
 * messages. Implementations wrap these in a session via startSession and endSession, and sendData
 * pushes what has been collected to a server. mustKeepInScene lets the implementation answer, for
 * a given GameObject, whether it has to stay in the scene.
 */
using UnityEngine;
using Menu;
using Level = Analytics.Data.Level;

namespace Analytics {
  public interface IAnalytics {
    IBusiness business { get; }
    IDesign design { get; }
    IQuality quality { get; }

    void startSession();
    void endSession();
    /// <summary>
    /// Sends collected data to server.
    /// </summary>
    void sendData();

    bool mustKeepInScene(GameObject gameObject);
  }

  public interface IBusiness {
    /// <summary>
    /// Price is an integer, and currency is passed as a separate string, so callers must use one
    /// unit per currency.
    /// </summary>
    void bought(string productId, string type, int amount, string currency, int price);
  }

  public interface IDesign {
    // welcome
    void gameLaunched();
    void gameLaunchedFirstTime();
    // main screens
    void screenEntered(ScreenBase screen);
    // settings
    void musicChanged(bool enabled);
    void soundChanged(bool enabled);
    void creditsMelvifenLinkClicked();
    void creditsLORVARELLinkClicked();
    void creditsFacebookLinkClicked();
    void creditsTwitterLinkClicked();
    void creditsGooglePlusLinkClicked();
    // zetium shop
    void buyClicked(string type, int amount);
    void buySuccess(string type, int amount);
    void buyFailure(string type, int amount);
    // levels screen
    void unlockLevelClicked(int world, int level, bool bonus);
    void unlockLevelSuccess(int world, int level, bool bonus);
    void unlockLevelCancel(int world, int level, bool bonus);
    void unlockLevelBuyZetiumPopup(int world, int level, bool bonus);
    // robot screen
    void unlockRobotClicked(int robot);
    void unlockRobotSuccess(int robot);
    void unlockRobotBuyZetiumPopup(int robot, int neededZetium);
    void unlockSkinClicked(int robot, int skin);
    void unlockSkinSuccess(int robot, int skin);
    /// <summary>
    /// neededCoins is the coin shortfall that made the popup appear.
    /// </summary>
    void unlockSkinBuyCoinsPopup(int robot, int skin, int neededCoins);
    void robotUsed(int robot, int skin);
    // buy zetium not egnough popup
    void notEnoughZetiumBuyClicked(int neededZetium);
    void notEnoughZetiumCancelClicked(int neededZetium);
    // buy coins not enough popup
    void notEnoughCoinsBuyClicked(int neededCoins);
    void notEnoughCoinsCancelClicked(int neededCoins);
    // gameplay
    void levelOpenedFirstTime(int world, int level, bool bonus);
    void levelStarted(int world, int level, bool bonus, Utils.Controls.Kind controls, int robot, int skin);
    /// <summary>
    /// fell separates a fall from other deaths, and position records where the death happened.
    /// </summary>
    void levelDied(Level levelData, Vector3 position, bool fell);
    void levelFinished(Level levelData, int stars);
    void levelStarUnlocked(Level levelData, int stars);
    // score screen
    void levelRetryClicked(Level levelData);
    void levelNextClicked(Level levelData);
    void levelUsedAbility(Level levelData, int robot, float strength, Vector3 position);
    // free zetium screen
    void freeZetiumTwitterLinkClicked();
    void freeZetiumGooglePlusLinkClicked();
    void freeZetiumFacebookLinkClicked();
  }

  public interface IQuality {
    /// <summary>
    /// The parameters match Unity's Application.LogCallback, so this can be registered directly as
    /// a log callback.
    /// </summary>
    void logHandler(string logString, string stackTrace, LogType type);
  }
}
