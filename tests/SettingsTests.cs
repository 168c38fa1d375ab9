/*
 * Opens the top bar of the world selection and checks its toggles, the controls screen and the
 * credits hotspots. The more helper clicks the bar open and waits a frame, so its buttons are
 * drawn before the next check. The sound settings are checked across a quit and a restart to show
 * that they are saved.
 */
using Menu.Screens;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest {
    static void more() {
        click("buttons/btn_more");
        frames(1);
    }

    [Fact]
    public void TheMoreButtonOpensAndClosesTheTopBar() {
        toWorlds();
        Assert.DoesNotContain("buttons/btn_music_on", textures);

        more();
        Assert.Contains("buttons/btn_less", textures);
        Assert.Contains("buttons/btn_music_on", textures);
        Assert.Contains("buttons/btn_sound_on", textures);
        Assert.Contains("buttons/btn_controls", textures);
        Assert.Contains("buttons/btn_info", textures);
        // The coin row makes room for the bar.
        Assert.DoesNotContain("coin1", textures);

        click("buttons/btn_less");
        frames(1);
        Assert.DoesNotContain("buttons/btn_info", textures);
        Assert.Contains("coin1", textures);
    }

    [Fact]
    public void MusicAndSoundStaySwitchedOffOnTheNextLaunch() {
        toWorlds();
        more();
        click("buttons/btn_music_on");
        click("buttons/btn_sound_on");
        frames(1);
        Assert.Contains("buttons/btn_music_off", textures);
        Assert.Contains("buttons/btn_sound_off", textures);
        // Two Escapes reach the quit question, and Return confirms it.
        press(KeyCode.Escape);
        press(KeyCode.Escape);
        press(KeyCode.Return);
        Assert.True(Host.quit);

        restart();
        toWorlds();
        more();
        Assert.Contains("buttons/btn_music_off", textures);
        Assert.Contains("buttons/btn_sound_off", textures);
    }

    [Fact]
    public void TheControlsScreenShowsThePcControlsAndGoesBack() {
        toWorlds();
        more();
        click("buttons/btn_controls");
        frames(1);
        Assert.IsType<ControlsDesktop>(screen);
        Assert.Contains("controls_pc", textures);
        Assert.Contains("Controls", texts);

        click("buttons/btn_back");
        Assert.IsType<WorldSelection>(screen);
        // The game pad's start button opens the same screen.
        press(KeyCode.JoystickButton7);
        Assert.IsType<ControlsDesktop>(screen);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheCreditsLinksOpenTheirAddressesAndReachAnalytics() {
        toWorlds();
        more();
        click("buttons/btn_info");
        frames(1);
        Assert.IsType<Credits>(screen);
        Assert.Contains("credits", textures);

        // The hotspots over the picture: the studio's name, then the two icons below right.
        var log = console(() => {
            Host.Click(300, 250);
            frames(1);
            Host.Click(760, 490);
            frames(1);
            Host.Click(860, 490);
            frames(1);
        });
        // console captures what the block logs, and each opened link shows up there as text.
        Assert.Contains("Opening URL: " + Data.Links.WEB, log);
        Assert.Contains("Opening URL: " + Data.Links.FACEBOOK, log);
        Assert.Contains("Opening URL: " + Data.Links.TWITTER, log);
        Assert.Contains("link:credits:facebook", log);
        Assert.Contains("link:credits:twitter", log);
        // Each of the three clicks logs one analytics event, so the split yields four pieces.
        Assert.Equal(3, log.Split("event_id=link:credits:").Length - 1);

        press(KeyCode.Escape);
        Assert.IsType<WorldSelection>(screen);
    }
}
