using UnityEngine;

namespace Utils {
  /// <summary>
  /// The ball's movement state, read and written by LevelRun on every physics step.
  /// </summary>
  public class MovementProps {
    public Vector3 oldForce;
    public Vector3 oldPosition;
    public Vector3 slideVect;
    public Quaternion oldRot = Quaternion.identity;
    public Quaternion gap;

    /// <summary>
    /// Height and distance steps of the camera, which settle at 3 and 22 when the ball is free.
    /// </summary>
    public float stepY = 3;
    public float stepXZ = 22;
    public float multi = 1;
    /// <summary>
    /// Tilt speed-up, from 1 (level) to 1.4.
    /// </summary>
    public float zMult = 1;
    public float cameraAngle;

    public bool started;
    /// <summary>
    /// Seconds before the start push.
    /// </summary>
    public float startedCooldown = 0.5f;
    public float dontAcc;
    public float accelerateCooldown;
    public float acceleratePower;
    public float slideCooldown;
    public float slowEffect;
    public float specialCooldown;
    public bool specialFired;

    public bool running;
    public bool dontRotate;
    public bool fell;
    public bool wormholed;

    /// <summary>
    /// Seconds the camera drifts on after a win or a crash, before the result screen.
    /// </summary>
    public float endCooldown = 2;
    public bool timeHasPassed;
    public bool viz = true;
    public bool crashPlayed;

    public float initialX;
    public float initialZ;
    public float[] lastRotations = new float[10];
  }
}
