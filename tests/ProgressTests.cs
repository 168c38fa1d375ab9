/*
 * Buys and earns progress, restarts without quitting, then checks that the changes were kept.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {
    [Fact]
    public void UnlocksStarsAndTheActiveRobotAndSkinAreThereOnTheNextLaunch() {
        launch();
        GeneralInfo.totalCoins = 1500;
        GeneralInfo.totalZetium = 40;
        Assert.True(GeneralInfo.unlockRobot(2));
        Assert.True(GeneralInfo.unlockSkin(2, 4));
        GeneralInfo.setStarsAndCheckForAward(new Analytics.Data.Level(1, 1, false), 3);
        GeneralInfo.unlockLevel(1, 7);

        // These are saved at once, so they outlast a launch that ends without quitting.
        restart();
        launch();

        // Robot 2 and skin 4 used up the 1500 coins and 40 zetium, and unlockLevel(1, 7) opens
        // level 7 but not level 8.
        Assert.Equal(0, GeneralInfo.totalCoins);
        Assert.Equal(1, GeneralInfo.totalZetium);
        Assert.False(GeneralInfo.robotLocked(2));
        Assert.Equal(2, GeneralInfo.activeRobot);
        Assert.Equal(4, GeneralInfo.activeBall[2]);
        Assert.Equal(3, GeneralInfo.getStars(1, 1));
        Assert.True(GeneralInfo.getUnlocked(1, 7));
        Assert.False(GeneralInfo.getUnlocked(1, 8));
    }
}
