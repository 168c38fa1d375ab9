/*
 * Checks the world carousel and the level grids it opens, mostly through the textures and texts
 * drawn. The helpers step the carousel by clicking its side card and look up where a texture was
 * last drawn. They also test whether one texture was drawn at the same spot as another, which is
 * how badges over level tiles are found.
 */
using System.Linq;
using Menu.Popups;
using Menu.Screens;
using UnityEngine;
using Xunit;

public class WorldsTests : GameTest {
    static void nextWorld() {
        // The side card's centre is the screen's edge, outside the screen.
        Host.Click(1200, 360);
        frames(1);
        seconds(0.6f);
    }

    /// <summary>
    /// Steps forward index times so that world index is the card in front, then clicks it.
    /// </summary>
    static void openWorld(int index) {
        for (var i = 0; i < index; i++) nextWorld();
        click("Worlds/world" + index);
        frames(1);
    }

    /// <summary>
    /// Runs frames until the text is drawn, for a second at most.
    /// </summary>
    static bool shows(string text) {
        for (var i = 0; i < 50 && !texts.Contains(text); i++) frames(1);
        return texts.Contains(text);
    }

    static Rect at(string texture) {
        // Last throws if the texture was never drawn, which fails the test.
        return Host.drawn.Last(d => d.texture == texture).rect;
    }

    static bool drawnAt(string texture, string over) {
        var rect = at(over);
        // Only the corner has to match, so a badge counts as over a tile when both start at the
        // same point.
        return Host.drawn.Any(d => d.texture == texture && d.rect.x == rect.x && d.rect.y == rect.y);
    }

    [Fact]
    public void TheCarouselShowsTwoOpenWorldsAndALockedOneShowsItsPopup() {
        toWorlds();
        Assert.Contains("Worlds/world0", textures);
        Assert.Contains("Worlds/world1", textures);

        nextWorld();
        Assert.Contains("Worlds/world2_locked", textures);
        nextWorld();
        Assert.Contains("Worlds/world3_locked", textures);
        click("Worlds/world2_locked");
        Assert.IsType<Ok>(screen);
        frames(1);
        Assert.Contains("This world is locked!\n\nComplete the previous world to unlock.", texts);

        press(KeyCode.Return);
        Assert.IsType<WorldSelection>(screen);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AWorldOpensOnceTheLastLevelBeforeItHasAStar() {
        GeneralInfo.prepare();
        // One star on level 30 of world 1 is enough to open world 2, while world 3 stays locked.
        GeneralInfo.setStarsAndCheckForAward(new Analytics.Data.Level(1, 30, false), 1);
        toWorlds();
        nextWorld();
        nextWorld();
        Assert.Contains("Worlds/world3_locked", textures);

        click("Worlds/world2");
        frames(1);
        Assert.IsType<LevelSelection>(screen);
        Assert.Contains("Puzzle", texts);
    }

    [Fact]
    public void TheTutorialHasOneRowOfFiveLevels() {
        toWorlds();
        openWorld(0);
        Assert.Contains("Tutorial", texts);
        Assert.Contains("Levels/level05_disabled", textures);
        Assert.DoesNotContain("Levels/level06_disabled", textures);
        Assert.DoesNotContain("Levels/levelbonus_closed", textures);
        // A locked tutorial level is never offered for unlocking.
        Assert.DoesNotContain("Textures/UI/complete_unlock", textures);
    }

    [Fact]
    public void AWorldHasTwoSheetsWithBonusesAndALevelClickStartsTheLevel() {
        toWorlds();
        openWorld(1);
        Assert.Contains("Haste", texts);
        Assert.Contains("Levels/level15_disabled", textures);
        Assert.Contains("0/15", texts);
        Assert.Contains("0/49", texts);

        // The first sheet runs to level 15, and JoystickButton5 turns to the second sheet, which
        // runs to level 30.
        press(KeyCode.JoystickButton5);
        seconds(0.6f);
        Assert.Contains("Levels/level30_disabled", textures);
        Assert.Contains("0/66", texts);
        Assert.Contains("0/100", texts);
        // Level 15 is locked, so nothing on this sheet is offered for unlocking.
        Assert.DoesNotContain("Textures/UI/complete_unlock", textures);

        press(KeyCode.JoystickButton4);
        seconds(0.6f);
        click("Levels/level01_closed");
        frames(2);
        Assert.Equal("Level1_1", Application.loadedLevelName);
        Assert.IsType<LevelStart>(screen);
        Assert.Contains("Haste Level 1", texts);
        Assert.True(shows("Press any key to roll!"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheGridShowsStarsNewLevelsAndOffersOnlyTheFirstLockedLevel() {
        GeneralInfo.prepare();
        // Level 1 has two stars and has been played, level 2 is open but new, and the first bonus
        // level is open, so level 3 is the first locked one.
        GeneralInfo.setStarsAndCheckForAward(new Analytics.Data.Level(1, 1, false), 2);
        GeneralInfo.setPlayedLevel(1, 1, false);
        GeneralInfo.unlockLevel(1, 2);
        GeneralInfo.unlockLevel(1, 1, true);
        toWorlds();
        openWorld(1);

        Assert.True(drawnAt("Textures/UI/complete_2", "Levels/level01_open"));
        Assert.True(drawnAt("new", "Levels/level02_closed"));
        Assert.False(drawnAt("new", "Levels/level01_open"));
        Assert.True(drawnAt("new", "Levels/levelb1_closed"));
        Assert.True(drawnAt("Textures/UI/complete_unlock", "Levels/level03_disabled"));
        // Single confirms that only level 3 gets the unlock badge.
        Assert.Single(textures, "Textures/UI/complete_unlock");
        // An open bonus level shows its stars instead of the stars it needs.
        Assert.True(drawnAt("Textures/UI/complete_0", "Levels/levelb1_closed"));
        Assert.DoesNotContain("2/15", texts);
        Assert.Contains("2/32", texts);

        // Clicking a locked level without the badge stays on the grid, while clicking the badge
        // asks to skip.
        click("Levels/level04_disabled");
        Assert.IsType<LevelSelection>(screen);
        click("Textures/UI/complete_unlock");
        Assert.IsType<SkipLevelConfirm>(screen);
    }
}
