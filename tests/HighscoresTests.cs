/*
 * Checks best scores and achievements. register() returns separate new-record flags for score and
 * time. Each new registration prints the world total and the all-worlds total of best scores. The
 * won screen shows its marks only for improvements. Achievements complete on a worker about two
 * seconds later, and their pending and completed state lives in PlayerPrefs across restarts. win()
 * plays a launched level to its result screen, and framesShowing() samples one second of frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Highscores;
using Menu.Screens;
using UnityEngine;
using Xunit;

public class HighscoresTests : GameTest {
    [Fact]
    public void AFinishedLevelShowsItsNewBestsAndReportsTheTotals() {
        launch("Level1_6");
        var log = console(() => win(0.2f));

        Assert.IsType<LevelWon>(screen);
        // A range of 20 to 30 out of 50 frames allows for the mark blinking rather than staying
        // on.
        Assert.InRange(framesShowing("newRecord"), 20, 30);
        Assert.InRange(framesShowing("bestTime"), 20, 30);
        Assert.Contains("lb_w1_score value: " + Utils.LevelInfo.points, log);
        Assert.Contains(".lb_score value: " + Utils.LevelInfo.points, log);
        // The expected id comes from the game's own achievement data for world 1, level 6.
        Assert.Contains("Achievement achieved: " + Data.AchievementFastTrack.TryApply(1, 6, false, 0).id, log);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASlowerReplayWithFewerPointsShowsNoMarks() {
        launch("Level1_5");
        win(0.2f);
        restart();

        launch("Level1_5");
        // The replay rolls 3 s instead of 0.2 s, so it beats neither best kept from the first
        // launch.
        win(3);

        Assert.IsType<LevelWon>(screen);
        Assert.Equal(0, framesShowing("newRecord"));
        Assert.Equal(0, framesShowing("bestTime"));
    }

    [Fact]
    public void AHigherScoreAndALowerTimeWinEachOnItsOwnAcrossLaunches() {
        launch();
        var highscores = Highscores.Highscores.Instance;
        // Traced: 500/20 is the first entry, so both flags are set. 600/25 beats only the score.
        // 100/10 beats only the time.
        Assert.Equal(new RegisterResult(true, true), highscores.register(2, 4, false, 500, 20));
        Assert.Equal(new RegisterResult(true, false), highscores.register(2, 4, false, 600, 25));
        Assert.Equal(new RegisterResult(false, true), highscores.register(2, 4, false, 100, 10));

        restart();
        launch();
        highscores = Highscores.Highscores.Instance;
        // After relaunch, 600 and 10 equal the saved bests. Ties are not records.
        Assert.Equal(new RegisterResult(false, false), highscores.register(2, 4, false, 600, 10));
        // The same world and level with the flag true are tracked apart, so a score of 1 is still
        // a first entry.
        Assert.Equal(new RegisterResult(true, true), highscores.register(2, 4, true, 1, 99));
    }

    [Fact]
    public void TheTotalsAddTheBestScoresOfTheWorldAndOfAllWorlds() {
        launch();
        var highscores = Highscores.Highscores.Instance;
        highscores.register(0, 1, false, 50, 10);
        highscores.register(1, 1, false, 100, 10);
        highscores.register(1, 1, true, 30, 10);

        // 10 beats no best. The totals printed are the stored bests.
        var log = console(() => highscores.register(1, 1, false, 10, 10));

        // World 1 adds its two bests, 100 + 30 = 130. All worlds add 50 as well, giving 180.
        Assert.Contains("lb_w1_score value: 130", log);
        Assert.Contains(".lb_score value: 180", log);
    }

    [Fact]
    public void TheHighscoreAndAchievementButtonsSayTheyAreNotAvailable() {
        toWorlds();
        click("buttons/btn_more");
        click("buttons/btn_highscores");
        frames(1);
        Assert.Contains("Highscores are not supported on your device.", texts);
        press(KeyCode.Return);
        Assert.IsType<WorldSelection>(screen);

        click("buttons/btn_more");
        click("buttons/btn_achievements");
        frames(1);
        Assert.Contains("Achievements are not yet implemented on your device", texts);
        click("popup/btn_popup_ok");
        Assert.IsType<WorldSelection>(screen);

        // The third check starts from the screen that Return opens. Escape on this popup lands on
        // the level grid, not the carousel.
        press(KeyCode.Return);
        click("buttons/btn_more");
        click("buttons/btn_highscores");
        frames(1);
        Assert.Contains("Highscores are not supported on your device.", texts);
        press(KeyCode.Escape);
        Assert.IsType<LevelSelection>(screen);
    }

    [Fact]
    public void AnAchievementIsCompletedTwoSecondsLaterOnTheMainThreadOnlyOnce() {
        toWorlds();
        // Enough zetium for the robot screen's unlock of robot 3 below.
        GeneralInfo.totalZetium = 60;
        click("buttons/btn_orbots");
        frames(2);
        press(KeyCode.JoystickButton5);
        press(KeyCode.JoystickButton5);
        click("buttons/btn_unlock");
        var robot = new Data.AchievementUnlockRobot(3);
        // The unlock has started it already.
        Assert.DoesNotContain("Starting achievement", console(() => Highscores.Highscores.Instance.achieve(robot)));

        // The worker has finished by now, but no frame has run. The completion is queued for the
        // main thread, so it is not yet recorded.
        Thread.Sleep(2200);
        Assert.DoesNotContain(robot.id, completed());
        // A busy machine may wake the worker a little late.
        for (var i = 0; i < 100 && !completed().Contains(robot.id); i++) {
            Thread.Sleep(20);
            frames(1);
        }
        Assert.Contains(robot.id, completed());

        restart();
        launch();
        // After relaunch the achievement is already completed, so it does not start again.
        Assert.DoesNotContain("Starting achievement", console(() => Highscores.Highscores.Instance.achieve(robot)));
        Assert.Contains(robot.id, completed());
    }

    [Fact]
    public void MasteringAWorldAndGoingOnToTheNextEarnTheirAchievements() {
        launch("Level1_30");
        // Gives three stars to levels 1 to 29 of world 1. Winning level 30 then masters the world.
        for (var level = 1; level < 30; level++) {
            GeneralInfo.setStarsAndCheckForAward(new Analytics.Data.Level(1, level, false), 3);
        }

        var log = console(() => {
            win(0.2f);
            // Moving on after the win is what earns the next world's achievement.
            press(KeyCode.Space);
        });

        Assert.Contains("Achievement achieved: " + new Data.AchievementMastery(1, false).id, log);
        Assert.Contains("Achievement achieved: " + new Data.AchievementUnlockWorld(2).id, log);
    }

    [Fact]
    public void OnlyTheSkinThatMakesThreeOnEveryRobotEarnsTheSkinAchievement() {
        toWorlds();
        GeneralInfo.totalCoins = 10000;
        // Robots 2 and 3 own skins 2 and 3. Robot 1 is active with skin 1.
        foreach (var robot in new[] { 2, 3 }) {
            GeneralInfo.unlockSkin(robot, 2);
            GeneralInfo.unlockSkin(robot, 3);
        }
        GeneralInfo.setActiveBall(1, 1);
        click("buttons/btn_orbots");
        frames(2);
        var achieved = "Achievement achieved: " + Data.Achievement.Purchase2SkinsEach.id;

        press(KeyCode.JoystickButton11);
        // Per the test's name, the first purchase leaves some robot short of three skins. Only the
        // second one earns the achievement.
        Assert.DoesNotContain(achieved, console(() => click("buttons/btn_unlock")));
        press(KeyCode.JoystickButton11);
        Assert.Contains(achieved, console(() => click("buttons/btn_unlock")));
    }

    [Fact]
    public void APendingAchievementStartsAgainAfterTheNextLaunch() {
        launch();
        var mastery = new Data.AchievementMastery(2, true);
        // Started but not awaited, so it is still pending when the restart comes.
        Highscores.Highscores.Instance.achieve(mastery);

        restart();
        var log = console(() => launch());

        Assert.Contains("Starting achievement completion: " + mastery.id, log);
    }

    static string[] completed() {
        // Completed ids are stored as one string joined by '|'.
        return PlayerPrefs.GetString("persistent_storage_achievements_completed").Split('|');
    }

    static void win(float seconds) {
        press(KeyCode.Space);
        GameTest.seconds(seconds);
        // Acts as if the ball reached the end collider.
        Program.touch("EndColider", new string[0]);
        GameTest.seconds(2.5f);
    }

    /// <summary>
    /// Of the 50 frames of the next second.
    /// </summary>
    static int framesShowing(string texture) {
        // At 50 frames a second, 50 frames cover one second of game time.
        var count = 0;
        for (var i = 0; i < 50; i++) {
            frames(1);
            if (textures.Contains(texture)) count++;
        }
        return count;
    }
}
