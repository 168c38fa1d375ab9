/*
 * Checks the opening sequence. The splash lasts about 3 s, then the title prompt blinks. A key
 * pans the camera to the world carousel, and Escape on the title asks before quitting. A level
 * scene launched directly shows its own prompt, and Back from it leads to that world's level grid.
 * promptChanges counts how often the prompt appears or disappears over a run of frames.
 */
using System.Linq;
using Menu.Screens;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest {
    const string prompt = "Press any key\nto PLAY!";

    /// <summary>
    /// How often the title prompt appears or disappears in the next frames.
    /// </summary>
    static int promptChanges(int count) {
        var changes = 0;
        // Starts from whatever is showing now, so the first frame counts only if it changes that
        // state.
        var shown = texts.Contains(prompt);
        for (var i = 0; i < count; i++) {
            frames(1);
            if (texts.Contains(prompt) != shown) changes++;
            shown = texts.Contains(prompt);
        }
        return changes;
    }

    [Fact]
    public void TheSplashGivesWayToTheBlinkingTitleAndAnyKeyPansToTheWorlds() {
        launch();
        seconds(2.9f);
        Assert.IsType<SplashScreen>(screen);
        seconds(0.2f);
        Assert.IsType<Initial>(screen);
        // Shown and hidden in turns of 0.5 s: about 4 changes in 2 s.
        Assert.InRange(promptChanges(100), 3, 5);

        press(KeyCode.Space);
        frames(5);
        Assert.IsType<Initial>(screen);
        // Still on the title screen, but the camera has started moving left.
        Assert.True(Camera.main.transform.position.x < Initial.cameraPosOrigin.x);
        seconds(0.5f);
        Assert.IsType<WorldSelection>(screen);
        // The pan ends 14 units left of the title position, compared to 3 decimal places.
        Assert.Equal(Initial.cameraPosOrigin.x - 14, Camera.main.transform.position.x, 3);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EscapeOnTheTitleAsksBeforeQuitting() {
        launch();
        seconds(3.1f);
        press(KeyCode.Escape);
        Assert.IsType<QuitConfirm>(screen);
        Assert.Contains("Do you really want to quit?", texts);

        // Escape on the question cancels it and nothing quits.
        press(KeyCode.Escape);
        Assert.IsType<Initial>(screen);
        Assert.False(Host.quit);

        press(KeyCode.Escape);
        // Escape asks again, and Return confirms the quit.
        press(KeyCode.Return);
        Assert.True(Host.quit);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheTitleBlinksAsBeforeAfterTheQuitQuestion() {
        launch();
        seconds(3.1f);
        press(KeyCode.Escape);
        seconds(0.3f);
        press(KeyCode.Escape);

        // Asking the question and cancelling it leave the blink rate unchanged.
        Assert.InRange(promptChanges(100), 3, 5);
    }

    [Fact]
    public void ALevelLaunchedStraightAwayShowsItsPromptAndBackLeadsToItsWorld() {
        launch("Level1_5");
        Assert.IsType<LevelStart>(screen);
        Assert.Contains("Haste Level 5", texts);

        press(KeyCode.Escape);
        frames(2);
        Assert.IsType<LevelSelection>(screen);
        Assert.Contains("Haste", texts);
        // Back from a level loads scene sc2 with the world's level grid on top.
        Assert.Equal("sc2", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }
}
