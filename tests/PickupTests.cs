/*
 * Rolls a level and fires trigger messages at level pieces to check what each pickup, hazard and
 * glass does to the ball, the score and the run state. Program.touch is given a piece name and
 * field settings such as coinValue=5, and returns the touched GameObject. touchAgain repeats the
 * enter message on that same object with the robot's collider. Most tests roll and wait 0.8
 * seconds first, so the ball is moving forward before anything is touched. The ball and movement
 * helpers read the live robot and the current screen each time they are used.
 */
using Menu.Screens;
using UnityEngine;
using Utils;
using Xunit;

public class PickupTests : GameTest {
    static Rigidbody ball { get { return LevelInfo.robot.rigidbody; } }

    /// <summary>
    /// The cast throws if the current screen is not a LevelRun, so use this only while a level is
    /// running.
    /// </summary>
    static MovementProps movement { get { return ((LevelRun)screen).getMovementProps(); } }

    static readonly string[] none = new string[0];

    /// <summary>
    /// Sends the enter message a second time, to check that a piece reacts only once.
    /// </summary>
    static void touchAgain(GameObject target) {
        Host.Send(target, "OnTriggerEnter", LevelInfo.robot.collider);
    }

    [Fact]
    public void CoinsAndKeysCountOnceForTheLevelAndTheTotal() {
        roll();
        seconds(0.8f);
        var coins = GeneralInfo.totalCoins;
        var coin = Program.touch("coin", new[] { "coinValue=5" });
        touchAgain(coin);
        touchAgain(Program.touch("BlackCoin", none));
        frames(1);

        // Unity's overloaded == reports a destroyed object as null, so this checks that the coin
        // removed itself.
        Assert.True(coin == null);
        Assert.Equal(5, LevelInfo.coinsCollected);
        Assert.Equal(1, LevelInfo.keysCollected);
        // A coinValue of 5 counts 5 coins and 5 * 10 = 50 points, the key adds 500, and the
        // repeated touches add nothing.
        Assert.Equal(5 * 10 + 500, LevelInfo.points);
        Assert.Equal(coins + 5, GeneralInfo.totalCoins);
        restart();
        launch();
        // The coin total is still 5 higher after a restart, so it was saved when the coin was
        // collected.
        Assert.Equal(coins + 5, GeneralInfo.totalCoins);
    }

    [Fact]
    public void ABoostSpeedsUpAlongTheHeadingOnceWhileTheBallJumps() {
        roll();
        seconds(0.8f);
        var speed = ball.velocity.magnitude;
        var boost = Program.touch("collectable", new[] { "power=60" });
        frames(1);

        Assert.True(boost == null);
        // A boost with power 60 raises the speed along z, the forward heading, by more than 15.
        Assert.True(ball.velocity.z > speed + 15);
        Assert.True(((LevelRun)screen).isBusy());
        // The busy state ends within 1.1 seconds of the boost.
        seconds(1.1f);
        Assert.False(((LevelRun)screen).isBusy());
    }

    [Fact]
    public void ALiftSetsTheVelocityOnlyOnceInTwoSeconds() {
        roll();
        seconds(0.8f);
        var lift = Program.touch("LiftUp", new[] { "vectorToLift=0,10,5" });
        Assert.Equal(new Vector3(0, 10, 5), ball.velocity);

        // A new velocity is set, so a second lift push would show up as (0, 10, 5) again.
        ball.velocity = new Vector3(0, 0, 9);
        touchAgain(lift);
        Assert.Equal(new Vector3(0, 0, 9), ball.velocity);
        // After more than two seconds the same lift acts again.
        seconds(2.1f);
        touchAgain(lift);
        Assert.Equal(new Vector3(0, 10, 5), ball.velocity);
    }

    [Fact]
    public void AWormholeMovesTheBallToItsExitAtTheSpawnSpeed() {
        roll();
        seconds(0.8f);
        Assert.True(LevelInfo.robot.transform.position.z > 5);
        Program.touch("wormholeColider", new[] { "spawnSpeed=20" });

        // The ball lands at the exit at the origin, moving forward at spawnSpeed, with the camera
        // one unit up and one back.
        Assert.Equal(Vector3.zero, LevelInfo.robot.transform.position);
        Assert.Equal(new Vector3(0, 0, 20), ball.velocity);
        Assert.Equal(new Vector3(0, 1, -1), Camera.main.transform.position);
        seconds(0.5f);
        // Half a second at 20 units a second is at most 10 along z, and the lower bound of 5
        // allows for slowing.
        Assert.InRange(LevelInfo.robot.transform.position.z, 5, 10);
    }

    [Fact]
    public void ARunZoneTurnsTheBallIntoARunningRobotUntilItLeaves() {
        roll();
        seconds(0.8f);
        var zone = Program.touch("RunZone", none);
        var robot = LevelInfo.robot.GetComponent<ballMeta>().actualBall;
        Assert.True(movement.running);
        Assert.True(((LevelRun)screen).isBusy());
        Assert.Equal("toRobot", robot.animation.clip);
        seconds(1.1f);
        Assert.Equal("run", robot.animation.clip);

        // Leaving the zone undoes running and busy, and plays the reverse change.
        Host.Send(zone, "OnTriggerExit", LevelInfo.robot.collider);
        Assert.False(movement.running);
        Assert.False(((LevelRun)screen).isBusy());
        Assert.Equal("toBall", robot.animation.clip);
    }

    [Fact]
    public void FastBallsBreakGlassForPointsOrLosePointsOnEvilGlass() {
        roll();
        seconds(0.8f);
        var glass = Program.touch("BreakOnTriger", none).GetComponent<BreakOnTriger>();
        // A fast ball breaks ordinary glass for 50 points, hides the whole pane and enables the
        // pieces' colliders.
        Assert.Equal(50, LevelInfo.points);
        Assert.False(glass.partToHide.renderer.enabled);
        Assert.True(glass.partsToShow[0].collider.enabled);

        Program.touch("BreakOnTriger", new[] { "isEvil=true" });
        Program.touch("BreakOnTriger", new[] { "isEvil=true" });
        // Two evil panes take the 50 points down to 0.
        Assert.Equal(0, LevelInfo.points);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SlowBallsTurnGlassSolid() {
        roll();
        seconds(0.8f);
        // At 4 units a second the ball is too slow to break the glass, and the glass becomes a
        // solid collider instead.
        ball.velocity = new Vector3(0, 0, 4);
        var glass = Program.touch("BreakOnTriger", none).GetComponent<BreakOnTriger>();

        Assert.False(glass.collider.isTrigger);
        Assert.True(glass.partToHide.renderer.enabled);
        Assert.Equal(0, LevelInfo.points);
    }

    [Fact]
    public void AButtonSwapsItsParticlesOnce() {
        roll();
        seconds(0.8f);
        var button = Program.touch("ButtonOnCollision", none).GetComponent<ButtonOnCollision>();
        Assert.False(button.particleSystemToDisable.gameObject.activeInHierarchy);
        Assert.True(button.particleSystemToEnable.gameObject.activeInHierarchy);
        // The button disables its own collider, so it cannot be pressed twice.
        Assert.False(button.collider.enabled);

        // With toggleEmitting, the old system keeps its object active but stops emitting.
        button = Program.touch("ButtonOnCollision", new[] { "toggleEmitting=true" }).GetComponent<ButtonOnCollision>();
        Assert.False(button.particleSystemToDisable.enableEmission);
        Assert.True(button.particleSystemToEnable.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AFallLosesAboutThreeSecondsLater() {
        roll();
        seconds(0.8f);
        Program.touch("FallOnColide", none);
        Assert.True(movement.fell);
        Assert.Equal("fall", LevelInfo.robot.GetComponent<ballMeta>().actualBall.animation.clip);
        // The crash comes between 2.9 and 3.1 seconds after the fall.
        seconds(2.9f);
        Assert.False(LevelInfo.crashed);
        seconds(0.2f);
        Assert.True(LevelInfo.crashed);
        Assert.False(LevelInfo.won);
    }

    [Fact]
    public void TheEndWinsAndStopsTheClockAndTheCrashCheck() {
        roll();
        seconds(0.8f);
        var end = Program.touch("EndColider", none);
        Assert.True(LevelInfo.won);
        Assert.False(end.collider.enabled);
        var time = LevelInfo.levelTime;
        // A stopped ball would otherwise count as a crash, but after a win it does not, and the
        // level time stays frozen.
        ball.velocity = Vector3.zero;
        seconds(1);
        Assert.Equal(time, LevelInfo.levelTime);
        Assert.False(LevelInfo.crashed);
    }

    [Fact]
    public void ASlowBallCrashesOnlyAfterTheStartPush() {
        launch("Level1_5");
        press(KeyCode.Space);
        // At 0.12 seconds in, a crawl at 0.5 does not crash, while the same kind of crawl a second
        // later does.
        seconds(0.12f);
        ball.velocity = new Vector3(0, 0, 0.5f);
        frames(5);
        Assert.False(LevelInfo.crashed);

        seconds(1);
        ball.velocity = new Vector3(0, 0, 1);
        frames(1);
        Assert.True(LevelInfo.crashed);
        // A crash also stops the ball.
        Assert.Equal(Vector3.zero, ball.velocity);
    }

    [Fact]
    public void HoldingTheSlowdownOfRobot1HalvesTheCrashLimit() {
        roll();
        seconds(0.8f);
        GeneralInfo.setActiveBall(1, 1);
        // With robot 1 active, a speed of 1.5 is not a crash while Space is held, and the same
        // speed crashes once it is released.
        Host.Hold(KeyCode.Space);
        frames(1);
        ball.velocity = new Vector3(0, 0, 1.5f);
        frames(1);
        Assert.False(LevelInfo.crashed);

        Host.Release(KeyCode.Space);
        frames(2);
        Assert.True(LevelInfo.crashed);
    }

    [Fact]
    public void TheLastHazardLevelNeverCrashesASlowBall() {
        roll("Level3_30");
        seconds(0.8f);
        // A speed of 1, which crashes in Level1_5, is allowed in this level.
        ball.velocity = new Vector3(0, 0, 1);
        frames(5);
        Assert.False(LevelInfo.crashed);
    }
}
