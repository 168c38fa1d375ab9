/*
 * Checks play inside a level. A key on the prompt rolls the ball and starts the clock, and the
 * arrow keys steer. Each robot's held-Space ability changes the ball's velocity in its own way. P
 * pauses and R retries, and Back from the pause leaves for the level grid. A tutorial hint stops
 * time until a key and shows once per pick from the grid. fireAbility sets the robot and fires its
 * ability so that the tests can compare velocities before and after.
 */
using System.Linq;
using Menu.Screens;
using UnityEngine;
using Utils;
using Xunit;

public class LevelRunTests : GameTest {
    static Rigidbody ball { get { return LevelInfo.robot.rigidbody; } }

    [Fact]
    public void AKeyOnThePromptRollsTheBallAndTheClockRuns() {
        launch("Level1_5");
        Assert.IsType<LevelStart>(screen);
        Assert.Contains("Press any key to roll!", texts);
        var sound = Host.drawn.Last(d => d.texture == "buttons/btn_sound_on").rect;
        // The sound button ends at or before the pause button's left edge, so the two do not
        // overlap.
        Assert.True(sound.x + sound.width <= Host.drawn.Last(d => d.texture == "buttons/btn_pause").rect.x);

        press(KeyCode.Space);
        frames(2);
        // Two frames after the key, the prompt screen is still up. The run begins within the next
        // 0.1 s.
        Assert.IsType<LevelStart>(screen);
        seconds(0.1f);
        Assert.IsType<LevelRun>(screen);
        Assert.Equal(GeneralInfo.TAG_PLAYER, LevelInfo.robot.tag);
        Assert.True(ball.velocity.z > 4);

        var z = LevelInfo.robot.transform.position.z;
        seconds(3);
        Assert.True(LevelInfo.robot.transform.position.z > z + 20);
        Assert.False(LevelInfo.crashed);
        // The clock counts 3 s of frames plus the short time after the run started.
        Assert.InRange(LevelInfo.levelTime, 3, 3.2f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheArrowKeysPushTheBallSideways() {
        roll();
        Host.Hold(KeyCode.RightArrow);
        seconds(0.2f);
        Host.Release(KeyCode.RightArrow);
        Assert.True(ball.velocity.x > 1);

        Host.Hold(KeyCode.LeftArrow);
        seconds(0.5f);
        Assert.True(ball.velocity.x < 0);
    }

    /// <summary>
    /// Makes robot number robot active with skin 1 and rolls for 1.2 s. It then holds Space for 0.6
    /// s and waits 0.2 s after releasing. It returns the velocity from before the hold, and the
    /// caller reads the ball's velocity afterwards.
    /// </summary>
    Vector3 fireAbility(int robot) {
        launch("Level1_5");
        GeneralInfo.setActiveBall(robot, 1);
        press(KeyCode.Space);
        seconds(0.2f);
        seconds(1);
        var before = ball.velocity;
        Host.Hold(KeyCode.Space);
        seconds(0.6f);
        Host.Release(KeyCode.Space);
        seconds(0.2f);
        return before;
    }

    [Fact]
    public void Robot1SlowsDown() {
        var before = fireAbility(1);
        // The hold must cut the speed to less than half without crashing.
        Assert.True(ball.velocity.magnitude < before.magnitude / 2);
        Assert.False(LevelInfo.crashed);
    }

    [Fact]
    public void Robot2Jumps() {
        var before = fireAbility(2);
        // A vertical speed of 0 before the hold means the ball was rolling on the ground.
        Assert.Equal(0, before.y);
        Assert.True(ball.velocity.y > 5);
    }

    [Fact]
    public void Robot3Boosts() {
        var before = fireAbility(3);
        Assert.True(ball.velocity.magnitude > before.magnitude + 20);
    }

    [Fact]
    public void PStopsTheLevelUntilPressedAgain() {
        roll();
        var robot = LevelInfo.robot;
        press(KeyCode.P);
        Assert.IsType<LevelPaused>(screen);
        Assert.Contains("GAME PAUSED", texts);
        var time = LevelInfo.levelTime;
        var position = robot.transform.position;
        seconds(1);
        // While paused, neither the clock nor the ball moves at all.
        Assert.Equal(time, LevelInfo.levelTime);
        Assert.Equal(position, robot.transform.position);

        press(KeyCode.P);
        seconds(0.5f);
        Assert.IsType<LevelRun>(screen);
        // Resuming keeps the same robot object instead of creating a new one.
        Assert.Same(robot, LevelInfo.robot);
        Assert.True(LevelInfo.levelTime > time + 0.4f);
        Assert.True(robot.transform.position.z > position.z);
    }

    [Fact]
    public void RRetriesTheSameLevelAfresh() {
        roll();
        Program.touch("coin", new[] { "coinValue=5" });
        seconds(1);
        var old = LevelInfo.robot;

        press(KeyCode.R);
        frames(2);

        Assert.IsType<LevelRun>(screen);
        Assert.Equal("Level1_5", Application.loadedLevelName);
        Assert.True(old == null);
        Assert.NotNull(LevelInfo.robot);
        Assert.Equal(0, LevelInfo.coinsCollected);
        // The clock restarts near zero, and the collected coins are cleared.
        Assert.True(LevelInfo.levelTime < 0.1f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BackFromThePauseLeavesForTheLevelGridWithTimeRunning() {
        roll();
        press(KeyCode.P);
        press(KeyCode.Escape);
        frames(2);

        Assert.IsType<LevelSelection>(screen);
        Assert.Equal(GeneralInfo.MAIN_SCENE, Application.loadedLevelName);
        // Leaving from the pause restores normal time scale.
        Assert.Equal(1, Time.timeScale);
        Assert.True(LevelInfo.robot == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ATutorialHintWaitsForAKeyAndShowsOncePerPickFromTheGrid() {
        roll("Level1_1");
        Program.touch("ShowTutorialOnCollide", new[] { "tutorNumber=1" });
        frames(1);
        Assert.IsType<Tutorial>(screen);
        Assert.Contains("tutorial/tutorial_left_pc", textures);
        // While the hint is shown, time scale is 0, so the level is frozen.
        Assert.Equal(0, Time.timeScale);

        // A key pressed right away does not close the hint. One after 0.5 s does.
        press(KeyCode.Space);
        Assert.IsType<Tutorial>(screen);
        seconds(0.5f);
        press(KeyCode.Space);
        Assert.IsType<LevelRun>(screen);
        Assert.Equal(1, Time.timeScale);

        // A second touch in the same run shows nothing. So does a touch after an R retry.
        Program.touch("ShowTutorialOnCollide", new[] { "tutorNumber=1" });
        Assert.IsType<LevelRun>(screen);
        press(KeyCode.R);
        frames(2);
        Program.touch("ShowTutorialOnCollide", new[] { "tutorNumber=1" });
        Assert.IsType<LevelRun>(screen);

        press(KeyCode.Escape);
        frames(2);
        // Picking the level again from the grid lets the hint show once more.
        click("Levels/level01_closed");
        frames(2);
        press(KeyCode.Space);
        seconds(0.2f);
        Program.touch("ShowTutorialOnCollide", new[] { "tutorNumber=1" });
        Assert.IsType<Tutorial>(screen);
        Assert.Empty(Host.errors);
    }
}
