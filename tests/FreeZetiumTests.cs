/*
 * Checks the free zetium popup. Following each network opens its link, pays five zetium once and
 * removes that network's button. After all three are followed, the popup closes and the carousel
 * drops its free button. A follow survives a restart, while Back leaves the remaining offer open.
 */
using System.Reflection;
using Menu.Screens;
using UnityEngine;
using Xunit;

public class FreeZetiumTests : GameTest {
    public FreeZetiumTests() {
        // The popup lays out its buttons once per process; a launch of the program starts without
        // that layout, so each test starts without it too.
        typeof(FreeZetiumPopup).GetField("btnFacebook", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    [Fact]
    public void EachNetworkGivesFiveZetiumOnceAndTheOfferEndsWhenAllAreFollowed() {
        toWorlds();
        click("buttons/btn_free");
        Assert.IsType<FreeZetiumPopup>(screen);
        // click() searches the last frame's draw list, so the popup must draw once before its
        // buttons can be clicked.
        frames(1);

        var log = console(() => {
            click("buttons/btn_free_zetium_twitter");
            // 15 after one follow and 25 after three means a start of 10 plus 5 per follow: 10 + 3
            // × 5 = 25.
            Assert.Equal(15, GeneralInfo.totalZetium);
            frames(1);
            Assert.DoesNotContain("buttons/btn_free_zetium_twitter", textures);
            click("buttons/btn_free_zetium_google");
            click("buttons/btn_free_zetium_facebook");
        });

        Assert.Contains("Opening URL: " + Data.Links.TWITTER, log);
        Assert.Contains("Opening URL: " + Data.Links.GOOGLE_PLUS, log);
        Assert.Contains("Opening URL: " + Data.Links.FACEBOOK, log);
        Assert.Equal(25, GeneralInfo.totalZetium);
        // The third follow closes the popup without any key press.
        Assert.IsType<WorldSelection>(screen);
        frames(1);
        Assert.DoesNotContain("buttons/btn_free", textures);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AFollowIsKeptAcrossLaunchesAndBackLeavesTheOfferOpen() {
        toWorlds();
        click("buttons/btn_free");
        frames(1);
        click("buttons/btn_free_zetium_twitter");
        // Escape after one follow returns to the carousel with the offer still there.
        press(KeyCode.Escape);
        Assert.IsType<WorldSelection>(screen);
        Assert.Contains("buttons/btn_free", textures);

        restart();
        toWorlds();
        click("buttons/btn_free");
        frames(1);
        Assert.DoesNotContain("buttons/btn_free_zetium_twitter", textures);
        Assert.Contains("buttons/btn_free_zetium_google", textures);
        // Still 15 after relaunching, so the earlier follow was saved and is not paid again.
        Assert.Equal(15, GeneralInfo.totalZetium);
    }
}
