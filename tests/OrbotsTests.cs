/*
 * Drives the Orbots shop through simulated clicks and key presses, then checks prices, balances
 * and what stays saved. Each test enters the shop from the world selection, through its button and
 * a transition screen. Robots are stepped with JoystickButton5, and skins with JoystickButton11 or
 * JoystickButton8. The starting balance these tests expect is 10 zetium and 0 coins, which is why
 * the shortfall messages read 30 zetium and 1000 coins.
 */
using System.Linq;
using Menu.Screens;
using UnityEngine;
using Xunit;

public class OrbotsTests : GameTest {
    [Fact]
    public void ARobotUnlockedForZetiumAndUsedStaysActive() {
        toWorlds();
        // This is exactly the price of robot 2, so the unlock leaves 40 - 40 = 0.
        GeneralInfo.totalZetium = 40;
        click("buttons/btn_orbots");
        Assert.IsType<TransitionToOrbots>(screen);
        // The transition screen needs two frames before the shop replaces it.
        frames(2);
        Assert.IsType<Orbots>(screen);

        press(KeyCode.JoystickButton5);
        Assert.Contains("40 to unlock", texts);
        click("buttons/btn_unlock");
        Assert.False(GeneralInfo.robotLocked(2));
        Assert.Equal(0, GeneralInfo.totalZetium);

        frames(1);
        click("buttons/btn_use");
        Assert.IsType<TransitionFromOrbots>(screen);
        frames(2);
        Assert.IsType<WorldSelection>(screen);

        // Restarting and launching again shows that the choice of robot 2 was stored, not just
        // held in memory.
        restart();
        launch();
        Assert.Equal(2, GeneralInfo.activeRobot);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ALockedSkinUnlocksForCoinsAndShortOfThemSaysHowManyMore() {
        toOrbots();
        press(KeyCode.JoystickButton11);
        Assert.Contains("1000 to unlock", texts);
        // Single throws unless exactly one skinDetails exists, so this also checks that the shop
        // builds only one.
        var details = (skinDetails)Object.FindObjectsOfType(typeof(skinDetails)).Single();
        Assert.Equal("robotNr1SciFi2", details.selectedSkinMaterialName);
        Assert.Equal("robot_no1", details.selectedRobotMaterialName);

        click("buttons/btn_unlock");
        frames(1);
        Assert.Contains(texts, t => t.StartsWith("You need 1000 more coins to unlock this skin."));
        press(KeyCode.Return);
        Assert.IsType<Orbots>(screen);

        // 1600 - 1000 leaves 600, and buying the skin also makes it robot 1's active ball.
        GeneralInfo.totalCoins = 1600;
        press(KeyCode.JoystickButton11);
        click("buttons/btn_unlock");
        Assert.False(GeneralInfo.skinLocked(1, 2));
        Assert.Equal(600, GeneralInfo.totalCoins);
        Assert.Equal(2, GeneralInfo.activeBall[1]);
    }

    [Fact]
    public void LaterSkinRowsAndTheThirdRobotCostMore() {
        toOrbots();
        // Each press of JoystickButton8 moves to a later row of skins, and the price rises from
        // 1000 to 1500 to 2000.
        press(KeyCode.JoystickButton8);
        Assert.Contains("1500 to unlock", texts);
        press(KeyCode.JoystickButton8);
        Assert.Contains("2000 to unlock", texts);

        // Two robot steps reach robot 3, priced at 60 against robot 2's 40.
        press(KeyCode.JoystickButton5);
        press(KeyCode.JoystickButton5);
        Assert.Contains("60 to unlock", texts);
    }

    [Fact]
    public void ARobotShortOfZetiumSaysHowMuchMoreAndStaysLocked() {
        toOrbots();
        press(KeyCode.JoystickButton5);
        click("buttons/btn_unlock");
        frames(1);
        Assert.Contains(texts, t => t.StartsWith("You need 30 more zetium to unlock this orbot."));

        press(KeyCode.Return);
        Assert.IsType<Orbots>(screen);
        Assert.True(GeneralInfo.robotLocked(2));
        // Declining the message keeps the 10 zetium, which with the 30 shortfall puts robot 2 at
        // 40.
        Assert.Equal(10, GeneralInfo.totalZetium);
    }

    [Fact]
    public void FiveHundredCoinsTradeForOneZetium() {
        toOrbots();
        click("buttons/btn_coins_to_zetium");
        frames(1);
        Assert.Contains(texts, t => t.StartsWith("You don't have enough coins, you need at least 500."));
        press(KeyCode.Return);
        Assert.IsType<Orbots>(screen);

        // 600 - 500 = 100 coins, and 10 + 1 = 11 zetium.
        GeneralInfo.totalCoins = 600;
        click("buttons/btn_coins_to_zetium");
        Assert.Equal(100, GeneralInfo.totalCoins);
        Assert.Equal(11, GeneralInfo.totalZetium);
    }

    [Fact]
    public void UseActivatesAnOwnedRobotButBackLeavesTheActiveOne() {
        toWorlds();
        GeneralInfo.totalZetium = 40;
        // Robot 2 is owned and robot 1 is active from the start, so the only question is whether
        // leaving the shop changes the active robot.
        GeneralInfo.unlockRobot(2);
        GeneralInfo.setActiveBall(1, 1);
        click("buttons/btn_orbots");
        frames(2);
        press(KeyCode.JoystickButton5);
        press(KeyCode.Escape);
        frames(2);
        Assert.IsType<WorldSelection>(screen);
        Assert.Equal(1, GeneralInfo.activeRobot);

        click("buttons/btn_orbots");
        frames(2);
        press(KeyCode.JoystickButton5);
        // JoystickButton0 acts like the Use button on the selected robot.
        press(KeyCode.JoystickButton0);
        Assert.Equal(2, GeneralInfo.activeRobot);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Shared entry for tests that start inside the shop; it fails early if the transition does not
    /// land on Orbots after two frames.
    /// </summary>
    void toOrbots() {
        toWorlds();
        click("buttons/btn_orbots");
        frames(2);
        Assert.IsType<Orbots>(screen);
    }
}
