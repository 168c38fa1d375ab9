/*
 * Places scene behaviour components on new objects and checks their transforms, animations, audio
 * and settings after set numbers of frames. The checks assume frames of 0.02 seconds, so 25 frames
 * make half a second. The first test samples one object every frame to find how far it swings,
 * while the others look only at end states.
 */
using UnityEngine;
using Utils;
using Xunit;

public class SceneBehaviourTests : GameTest {
    /// <summary>
    /// Creates a GameObject named after the component type and adds that component to it.
    /// </summary>
    static T place<T>() where T : Component {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    [Fact]
    public void MovingBehavioursTurnMoveAndScaleTheirObjectsEveryFrame() {
        roll();
        var rotate = place<Rotate>();
        // 90 degrees a second over 25 frames of 0.02 s gives the 45 checked below.
        rotate.yRotation = 90;
        var onZ = place<RotateOnZ>();
        var onX = place<rotateOnX>();
        var onY = place<rotateOnY>();
        var sides = place<MoveToSides>();
        sides.ampl = 0.3f;
        var wrap = place<mooveOnZ>();
        var follow = place<fallowPosition>();
        follow.obj = LevelInfo.robot;
        follow.transform.position = new Vector3(0, 0, -7);
        var look = place<LookAtCamera>();
        look.transform.position = new Vector3(3, 0, 0);
        var around = place<ScaleAround>();
        var shrink = place<ScaleDownIfRendered>();
        var menu = place<MenuAnimations>();
        menu.robotNr = 1;
        menu.trailObj = new GameObject("trail");
        menu.objToScale = new GameObject("scaled");
        menu.parentObject = new GameObject("parent");
        place<Animated>();
        place<Endless>();

        // Both bounds start at 0 so the range includes the resting position; the first 25 frames
        // find the positive peak and the later 50 the negative one.
        float min = 0, max = 0;
        for (var i = 0; i < 25; i++) {
            frames(1);
            min = Mathf.Min(min, sides.transform.position.x);
            max = Mathf.Max(max, sides.transform.position.x);
        }
        Assert.Equal(45, rotate.transform.eulerAngles.y, 1);
        Assert.Equal(30, onZ.transform.eulerAngles.z, 1);
        Assert.Equal(10, onX.transform.eulerAngles.x, 1);
        Assert.Equal(45, onY.transform.eulerAngles.y, 1);
        // An amplitude of 0.3 puts the peak between 0.3 and 0.33.
        Assert.InRange(max, 0.3f, 0.33f);
        Assert.Equal(-7, wrap.transform.position.z, 1);
        Assert.Equal(LevelInfo.robot.transform.position.x, follow.transform.position.x);
        Assert.Equal(LevelInfo.robot.transform.position.y, follow.transform.position.y);
        Assert.Equal(-7, follow.transform.position.z);
        var toCamera = (Camera.main.transform.position - look.transform.position).normalized;
        Assert.True(Vector3.Dot(toCamera, look.transform.forward) > 0.999f);
        Assert.InRange(around.transform.localScale.x, 1, 1.03f);
        // Shrinking by 0.975 each frame gives 0.975^25, about 0.531, after 25 frames.
        Assert.Equal(Mathf.Pow(0.975f, 25), shrink.transform.localScale.x, 3);
        Assert.Equal("toRobot", menu.animation.clip);
        Assert.True(menu.parentObject.transform.position.z > 0.9f);

        // Fifty more frames, 1.5 s in all, carry the side mover through its lowest point and move
        // the z mover on to between 14 and 16.
        for (var i = 0; i < 50; i++) {
            frames(1);
            min = Mathf.Min(min, sides.transform.position.x);
        }
        Assert.InRange(min, -0.33f, -0.3f);
        Assert.InRange(wrap.transform.position.z, 14, 16);
        // The shrinking object has destroyed itself by now, and Unity's == then reports it as
        // null.
        Assert.True(shrink == null);
        Assert.Equal("run", menu.animation.clip);
        Assert.False(menu.trailObj.renderer.enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TriggeredBehavioursAnimateTheirTargets() {
        roll();
        var move = Program.touch("MoveOnTrigger", new[] { "distanceToMove=0,0,5" }).GetComponent<MoveOnTrigger>();
        var turn = Program.touch("RotateOnTrigger", new[] { "rotation=0,90,0" }).GetComponent<RotateOnTrigger>();
        var pulse = Program.touch("PulseUp", new string[0]).GetComponent<PulseUp>();
        var appear = place<Appear>();
        appear.partikalas = new GameObject("particles");

        seconds(0.3f);
        // After 15 frames of 0.02 s, the pulse has grown from 0.01 by 0.02 * 4 a frame, to 1.21.
        Assert.Equal(0.01f + 0.02f * 4 * 15, pulse.objToPulse.transform.localScale.x, 3);
        seconds(0.8f);
        // By 1.1 seconds the move and turn have reached their full 5 units and 90 degrees.
        Assert.Equal(new Vector3(0, 0, 5), move.targets[0].gameObject.transform.position);
        Assert.Equal(90, turn.targets[0].gameObject.transform.eulerAngles.y, 1);
        Assert.InRange(pulse.objToPulse.transform.localScale.x, 1.12f, 1.2f);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), appear.transform.localScale);
        Assert.True(appear.partikalas.particleSystem.isPlaying);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AHitObjectGoesWithItsEnemyAndItsEffectThreeSecondsLater() {
        roll();
        var hit = place<hittable>();
        hit.ps = new GameObject("effect");
        var enemy = new GameObject("enemy") { tag = "enemy" };
        // The enemy's collider is sent directly, as if it had entered the hit object's trigger.
        Host.Send(hit.gameObject, "OnTriggerEnter", enemy.collider);
        frames(1);
        var effect = hit.ps;
        Assert.True(hit == null);
        Assert.True(enemy == null);
        // The effect outlives the hit object and the enemy, and goes 3 seconds later.
        Assert.True(effect != null);

        seconds(3.1f);
        Assert.True(effect == null);
    }

    [Fact]
    public void StartingBehavioursFitTheirObjectsToTheScreenAndTheSettings() {
        launch();
        var scale = place<AdjustScale>();
        scale.vScale = 2;
        var font = place<AdjustFontSize>();
        var width = place<ScaleWidthFromHeight>();
        var skip = place<skipStartMusic>();
        skip.startPos = 12;
        var music = place<MuteMusic>();
        music.clips = new[] { new AudioClip(), new AudioClip() };
        var skin1 = place<DressCorrectSkin>();
        skin1.robotNr = 1;
        var skin2 = place<DressCorrectSkin>();
        skin2.robotNr = 2;
        frames(1);

        // With a 1280 by 720 screen, 0.5634 divided by the aspect of about 1.778 and multiplied by
        // vScale 2 is about 0.634.
        Assert.Equal(0.5634f / (1280f / 720) * 2, scale.transform.localScale.x, 4);
        Assert.Equal(27, font.guiText.fontSize);
        // The width from the height is 720 / 1280 = 0.5625.
        Assert.Equal(720f / 1280, width.transform.localScale.x, 4);
        // A startPos of 12 makes the music start 12 seconds in.
        Assert.Equal(12, skip.audio.time);
        Assert.True(music.audio.isPlaying);
        Assert.Contains(music.audio.clip, music.clips);
        // Only the DressCorrectSkin for the active robot shows; robot 1 is active here, and
        // setActiveBall(2, 1) switches to robot 2.
        Assert.True(skin1.renderer.enabled);
        Assert.False(skin2.renderer.enabled);

        GeneralInfo.musicOn = false;
        GeneralInfo.setActiveBall(2, 1);
        frames(1);
        Assert.False(music.audio.isPlaying);
        Assert.False(skin1.renderer.enabled);
        Assert.True(skin2.renderer.enabled);

        Assert.True(GeneralInfo.getUnlocked(1, 1));
        // One frame after ClearMemory is placed, even level 1 of world 1 shows as locked.
        place<ClearMemory>();
        frames(1);
        Assert.False(GeneralInfo.getUnlocked(1, 1));
        Assert.Empty(Host.errors);
    }
}
