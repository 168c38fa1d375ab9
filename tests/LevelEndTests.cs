/*
 * Checks the result screens at the end of a level. A loss lists points with no time bonus, and a
 * retry starts the level afresh. A win saves stars that follow time targets and never drop, pays
 * zetium once and unlocks the next level. Fifteen stars open a world's first bonus level, and the
 * last level opens the next world. winAfter, rows and blinks drive the game and read back the
 * result table and blinking labels.
 */
using System.Linq;
using Menu.Popups;
using Menu.Screens;
using UnityEngine;
using Utils;
using Xunit;

public class LevelEndTests : GameTest {
    /// <summary>
    /// Rolls for the given time, reaches the end and waits for the result rows to slide in.
    /// </summary>
    static void winAfter(float rolling) {
        seconds(rolling);
        Program.touch("EndColider", new string[0]);
        // The first wait reaches the won screen. The second lets the result rows finish sliding
        // in.
        seconds(2.1f);
        Assert.IsType<LevelWon>(screen);
        seconds(2.1f);
    }

    static void retry() {
        press(KeyCode.R);
        frames(2);
    }

    /// <summary>
    /// The labels that blink are drawn in every other half second of game time.
    /// </summary>
    static bool blinks(string text) {
        // 30 frames last 0.6 s, longer than one 0.5 s hidden phase, so a blinking label appears at
        // least once.
        for (var i = 0; i < 30; i++) {
            frames(1);
            if (texts.Contains(text)) return true;
        }
        return false;
    }

    /// <summary>
    /// The result rows from "Points" on, each outlined text once.
    /// </summary>
    static string[] rows() {
        var all = texts.SkipWhile(t => t != "Points").ToList();
        // Outlined text draws the same string more than once in a row. Dropping repeats leaves the
        // rows, and ten entries are the five label-value pairs.
        return all.Where((t, i) => i == 0 || all[i - 1] != t).Take(10).ToArray();
    }

    [Fact]
    public void ALossListsTheResultWithoutTimeBonusAndRetryStartsAfresh() {
        roll("Level1_5");
        // Collects a coin worth 3 and the key.
        Program.touch("coin", new[] { "coinValue=3" });
        Program.touch("BlackCoin", new string[0]);
        seconds(0.5f);
        // Stopping the ball ends the run as a loss.
        LevelInfo.robot.rigidbody.velocity = Vector3.zero;
        seconds(2.1f);
        Assert.IsType<LevelLost>(screen);
        seconds(2.1f);

        Assert.Contains("Level failed", texts);
        // With no time bonus, the total equals the points.
        Assert.Equal(new[] { "Points", "530", "Time bonus", "0", "Coins", "3", "Keys", "1", "Total", "530" }, rows());
        Assert.Equal(0, GeneralInfo.getStars(1, 5));
        Assert.False(GeneralInfo.getUnlocked(1, 6));

        click("buttons/btn_retry_bottom");
        frames(2);
        Assert.IsType<LevelRun>(screen);
        Assert.Equal("Level1_5", Application.loadedLevelName);
        Assert.Equal(0, LevelInfo.points);
        Assert.Equal(0, LevelInfo.keysCollected);
        Assert.False(LevelInfo.crashed);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AWinListsTheResultSavesThreeStarsAwardsZetiumAndUnlocksTheNextLevel() {
        roll("Level1_5");
        var zetium = GeneralInfo.totalZetium;
        Program.touch("coin", new[] { "coinValue=5" });
        Program.touch("BlackCoin", new string[0]);
        winAfter(1);

        var time = LevelInfo.levelTime;
        // Traced for a 1 s run: 10000 × 59 / 60 = 9833.3, floored to 9833. The bonus reaches 0 by
        // 60 s, as the 61 s run below shows.
        var bonus = Mathf.FloorToInt(10000 * (60 - time) / 60);
        Assert.Contains("Level completed!", texts);
        Assert.Equal(new[] { "Points", "550", "Time bonus", bonus.ToString(), "Coins", "5", "Keys", "1", "Total", (550 + bonus).ToString() },
            rows());
        Assert.Equal(3, GeneralInfo.getStars(1, 5));
        Assert.True(GeneralInfo.getUnlocked(1, 6));
        // Three stars on a first win pay one zetium.
        Assert.Equal(zetium + 1, GeneralInfo.totalZetium);
        Assert.True(blinks("Zetium awarded!"));

        press(KeyCode.Space);
        frames(2);
        Assert.IsType<LevelRun>(screen);
        Assert.Equal("Level1_6", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StarsFollowTheTargetsAndNeverDropAndTheTimeBonusEndsAtTwiceTheTimeToFinish() {
        roll("Level1_5");
        // Traced: 40 s earns 1 star and 20 s earns 2. 61 s gives no time bonus, yet the stars stay
        // at 2.
        winAfter(40);
        Assert.Equal(1, GeneralInfo.getStars(1, 5));

        retry();
        winAfter(20);
        Assert.Equal(2, GeneralInfo.getStars(1, 5));

        retry();
        winAfter(61);
        Assert.Equal(0, LevelInfo.pointsForTime);
        Assert.Equal(2, GeneralInfo.getStars(1, 5));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OnlyTheFirstThreeStarsOfALevelGiveZetium() {
        roll("Level1_5");
        var zetium = GeneralInfo.totalZetium;
        winAfter(1);
        retry();
        winAfter(1);

        Assert.Equal(zetium + 1, GeneralInfo.totalZetium);
        // Without a payout, the award label is not shown.
        Assert.False(blinks("Zetium awarded!"));
    }

    [Fact]
    public void FifteenStarsInAWorldUnlockItsFirstBonusLevel() {
        roll("Level1_1");
        // Levels 1 to 4 won with three stars each make 12, one win short of the bonus level.
        for (var level = 1; level <= 4; level++) {
            winAfter(1);
            press(KeyCode.Space);
            frames(2);
        }
        Assert.False(GeneralInfo.getUnlocked(1, 1, true));

        winAfter(1);
        // The fifth win brings 12 to 15. That opens bonus level 1 only.
        Assert.Equal(15, GeneralInfo.getTotalStars(1));
        Assert.True(GeneralInfo.getUnlocked(1, 1, true));
        Assert.False(GeneralInfo.getUnlocked(1, 2, true));
    }

    [Fact]
    public void WinningTheLastLevelOfAWorldCongratulatesAndOpensTheNextWorld() {
        roll("Level1_30");
        winAfter(1);
        press(KeyCode.Space);
        frames(2);

        Assert.IsType<Ok>(screen);
        Assert.Contains("Congratulations! You have completed Haste world. Now try Puzzle world!", texts);
        // The next world becomes the selected one.
        Assert.Equal(2, GeneralInfo.selectedWorld);
        Assert.True(GeneralInfo.worldUnlocked(2));

        press(KeyCode.Return);
        Assert.IsType<WorldSelection>(screen);
        Assert.Empty(Host.errors);
    }
}
