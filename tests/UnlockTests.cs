/*
 * Unlocks levels in world 1's grid by spending zetium through a yes or no popup. Each test starts
 * from 10 zetium: level 2 costs 3 and leaves 7, while the bonus level costs 5 and leaves 5.
 */
using Menu.Screens;
using UnityEngine;
using Xunit;

public class UnlockTests : GameTest {
    [Fact]
    public void TheFirstLockedLevelUnlocksForThreeZetium() {
        toLevels(1);
        // complete_unlock is the badge drawn over the first locked level.
        click("Textures/UI/complete_unlock");
        frames(1);
        Assert.Contains("Do you want to spend 3 zetium to unlock this level?", texts);

        press(KeyCode.Return);

        Assert.IsType<LevelSelection>(screen);
        Assert.True(GeneralInfo.getUnlocked(1, 2));
        Assert.Equal(7, GeneralInfo.totalZetium);
        // After the unlock, the grid draws level 2 with its closed image.
        Assert.Contains("Levels/level02_closed", textures);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void NoChangesNothingAndTheYesButtonUnlocksToo() {
        toLevels(1);
        click("Textures/UI/complete_unlock");
        press(KeyCode.Escape);

        Assert.IsType<LevelSelection>(screen);
        Assert.False(GeneralInfo.getUnlocked(1, 2));
        Assert.Equal(10, GeneralInfo.totalZetium);

        click("Textures/UI/complete_unlock");
        frames(1);
        click("popup/btn_popup_yes");
        Assert.True(GeneralInfo.getUnlocked(1, 2));
        Assert.Equal(7, GeneralInfo.totalZetium);
    }

    [Fact]
    public void ALockedBonusLevelCostsFiveZetium() {
        toLevels(1);
        click("Levels/levelbonus_closed");
        frames(1);
        Assert.Contains("Do you want to spend 5 zetium to unlock this bonus level?", texts);

        press(KeyCode.Return);

        Assert.True(GeneralInfo.getUnlocked(1, 3, true));
        Assert.Equal(5, GeneralInfo.totalZetium);
    }

    [Fact]
    public void TooLittleZetiumSaysHowMuchMoreIsNeeded() {
        toLevels(1);
        // 2 against a price of 3 leaves a shortfall of 1, and Return only closes the message.
        GeneralInfo.totalZetium = 2;
        click("Textures/UI/complete_unlock");
        frames(1);
        Assert.Contains(texts, t => t.StartsWith("You need 1 more zetium to unlock this level."));

        press(KeyCode.Return);

        Assert.IsType<LevelSelection>(screen);
        Assert.False(GeneralInfo.getUnlocked(1, 2));
        Assert.Equal(2, GeneralInfo.totalZetium);
    }

    /// <summary>
    /// Steps the world carousel once per world, waiting half a second for each slide, then opens
    /// the world in front with Return.
    /// </summary>
    void toLevels(int world) {
        toWorlds();
        for (var i = 0; i < world; i++) {
            press(KeyCode.JoystickButton11);
            seconds(0.5f);
        }
        press(KeyCode.Return);
    }
}
